/*
 * Toggles a set of UI objects on and off with a button, flipping the button icon each time.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoIcon : MonoBehaviour {
  public GameObject[] hiders;
  Quaternion startRot;
  // Use this for initialization
  void Start () {
    Button button = this.GetComponent<Button>();
    button.onClick.AddListener(toggleView);
    startRot = this.gameObject.transform.rotation;
  }

  void toggleView() {
    for(int i = 0; i < hiders.Length; i++) {
      // Each object flips on its own, so objects that start in different states stay opposite.
      this.hiders[i].SetActive(!this.hiders[i].activeInHierarchy);
    }
    if(this.gameObject.transform.rotation == startRot) {
      // This quaternion is a half turn about z. Comparing against the starting rotation alternates
      // between the two orientations.
      this.gameObject.transform.rotation = new Quaternion(0, 0, 1, 0);
    } else {
      this.gameObject.transform.rotation = startRot;
    }

  }
}
