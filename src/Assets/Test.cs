/*
 * Parses testString as a CSV line on click and logs the name, type and each trope, to check how
 * MediaInfo splits a line.
 */
using UnityEngine;

public class Test : MonoBehaviour {

  public string testString;
  void OnMouseDown() {
    MediaInfo mi = new MediaInfo(testString);
    string[] tropes = mi.GetTropes();
    Debug.Log("Name: " + mi.GetName());
    Debug.Log("Type: " + mi.GetMediaType());
    for(int i = 0; i < tropes.Length; i++) {
      Debug.Log(tropes[i]);
    }
  }
}
