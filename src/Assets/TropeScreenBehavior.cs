/*
 * Lists the tropes shared by the lure and cast bubbles, rebuilding the whole list each time the
 * panel is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class TropeScreenBehavior : MonoBehaviour {
  public GameObject tropeBox;
  public void SetGraph(bool n) {
    this.gameObject.SetActive(n);
    // The first two children are kept, and every box from earlier calls is destroyed.
    for(int i = 2; i < this.transform.childCount; i++) {
      Destroy(this.transform.GetChild(i).gameObject);
    }
    if(!n) {
      return;
    }
    // Needs both lureBubble and castBubble set, which holds when SetWindow(2) calls this.
    string[] tropes = VisualizationManager.GetTropeList();

    GameObject.FindGameObjectWithTag("TropeTitle").GetComponent<Text>().text = "Tropes shared between \"" + VisualizationManager.lureBubble.GetComponent<BubbleBehavior>().work.GetName() + "\" and \"" + VisualizationManager.castBubble.GetComponent<BubbleBehavior>().work.GetName() + "\"";
    for(int i = 0; i < tropes.Length; i++) {
      Instantiate(tropeBox).transform.SetParent(this.gameObject.transform);
      // SetParent places the new box last, so the final child is the one just created.
      GameObject box = this.transform.GetChild(this.transform.childCount - 1).gameObject;
      box.GetComponentInChildren<Text>().text = tropes[i];

      RectTransform rect = box.transform.GetComponent<RectTransform>();
      // Boxes step 30 units down from -35, so the third box sits at -95.
      rect.localPosition = new Vector3(0, -35 + (-30 * i), 0);
      rect.localScale = Vector3.one;
    }
  }
}
