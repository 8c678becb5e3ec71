/*
 * Acts as one trope entry in the shared-trope panel. A left click toggles the trope in the filter,
 * and a right click opens the trope's wiki page.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TropeBehavior : MonoBehaviour, IPointerClickHandler {

  public string tropeName;
  private float alpha = 0.4f;

  // Use this for initialization
  void Start () {
    Button button = this.GetComponentInChildren<Button>();
    button.onClick.AddListener(toggleTrope);
    // The trope name comes from the child label that TropeScreenBehavior fills in before this
    // Start runs.
    tropeName = this.GetComponentInChildren<Text>().text;
    Color old = this.GetComponent<Image>().color;
    // Entries are recreated whenever the panel rebuilds, so a trope in the active filter shows at
    // full alpha and others at 0.4.
    if(CanvasManager.sharedTropes.Contains(this.tropeName)) {
      this.alpha = 1.0f;
    }
    this.GetComponent<Image>().color = new Color(old.r, old.g, old.b, this.alpha);
  }

  void toggleTrope() {
    // Process triggers a Recast, which rebuilds the panel, so the toggle shows through the new
    // entries' alpha.
    CanvasManager.Process(this.tropeName);
  }
  
    #region IPointerClickHandler implementation
    public void OnPointerClick (PointerEventData eventData)
    {
      if(eventData.button == PointerEventData.InputButton.Right) {
        ExternalLink.LinkTrope(this.tropeName);
      }
    }
  #endregion
}
