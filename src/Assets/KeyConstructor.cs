/*
 * Builds the color legend: one entry per media type, labeled with the type name and tinted with
 * the matching color.
 */
using UnityEngine;

public class KeyConstructor : MonoBehaviour {

  public GameObject entry;
  public float offset;
  public Vector2 properPlacement;
  // Use this for initialization
  void Start () {
    Color[] cList = FindObjectOfType<VisualizationManager>().colors;
    string[] typelist = FindObjectOfType<VisualizationManager>().mediaTypes;
    for(int i = 0; i < typelist.Length; i++) {
      // SetParent places the new entry last, so GetChild(childCount - 1) is the entry just
      // created.
      Instantiate(entry).transform.SetParent(this.gameObject.transform);
      GameObject keyEntry = this.gameObject.transform.GetChild(this.transform.childCount - 1).gameObject;
      RectTransform rect = keyEntry.GetComponent<RectTransform>();
      // Entries stack 30 units downward from properPlacement, so the third entry sits 60 below it.
      rect.localPosition = new Vector3(0 + this.properPlacement.x, (i * -30) + this.properPlacement.y, 0);
      keyEntry.GetComponentInChildren<UnityEngine.UI.Text>().text = typelist[i];
      Color newColor = cList[i];
      // Alpha is forced to 1 so the legend matches the opaque bubbles.
      newColor = new Color(newColor.r, newColor.g, newColor.b, 1.0f);
      keyEntry.GetComponentInChildren<UnityEngine.UI.Image>().color = newColor;
      // Scale is reset because SetParent keeps world scale.
      rect.localScale = Vector3.one;
    }
  }
}
