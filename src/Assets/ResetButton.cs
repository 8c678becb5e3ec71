/*
 * Clears both bubble selections and the trope filter when the button is clicked, returning the
 * view to its starting state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResetButton : MonoBehaviour {
  // Use this for initialization
  void Start () {
    this.GetComponent<Button>().onClick.AddListener(Reset);
  }

  void Reset() {
    FindObjectOfType<VisualizationManager>().Recast(null, false, true);
  }
}
