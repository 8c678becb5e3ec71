/*
 * Drives one media bubble. SetWork sizes and colors it from its MediaInfo, Start creates a text
 * label on the canvas, and Update pins that label to the bubble's screen position every frame.
 * Mouse clicks pass the bubble to VisualizationManager.Recast, which then calls GlowOn, SetVisible
 * and SetFade on every bubble to show the current selection.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Linq;

public class BubbleBehavior : MonoBehaviour {

  public MediaInfo work;
  public Boolean lockGlow = false;
  public GameObject textOverlay;
  private GameObject myOverlay;
  private SpriteRenderer glow;
  public Color glowColor;
  private Boolean setName = false;
  public bool isVisible = true;

  // Use this for initialization
  void Start() {
    // The glow sprite must be the first child; GlowOn swaps its color between glowColor and clear.
    this.glow = this.transform.GetChild(0).GetComponent<SpriteRenderer>();
    this.myOverlay = Instantiate(textOverlay);
    this.myOverlay.transform.SetParent(FindObjectOfType<Canvas>().gameObject.transform);
    // SetParent keeps the world transform, so local scale is reset to keep the label at its
    // designed size.
    this.myOverlay.transform.localScale = Vector2.one;
  }

  void Update() {
    Vector2 worldPosition = this.gameObject.transform.position;
    // Viewport coordinates run from 0 to 1 across the screen, the same space as anchors. Putting
    // both anchors at this point and zeroing the offset centers the label on the bubble.
    Vector2 screenPosition = Camera.main.WorldToViewportPoint(worldPosition);

    RectTransform myRect = myOverlay.GetComponent<RectTransform>();
    myRect.anchorMin = screenPosition;
    myRect.anchorMax = screenPosition;
    myRect.anchoredPosition = Vector2.zero;
    // The name is filled in on the first frame. Moving the label to first sibling draws it behind
    // later canvas UI.
    if(!this.setName) {
      myOverlay.GetComponent<Text>().text = this.work.GetName();
      this.setName = true;
      myOverlay.transform.SetAsFirstSibling();
    }
  }

  void OnMouseOver () {
    if (Input.GetMouseButtonDown (1)) {
      // A right click opens the work's page in a browser.
      ExternalLink.LinkWork(work.GetName(), work.GetMediaType());
    }
  }

  // Cast bubbles onto screen
  void OnMouseDown () {
    if(OverUI()) {
     return;
    }
    FindObjectOfType<VisualizationManager>().Recast(this.gameObject);
  }

  void OnMouseEnter () {
    if (OverUI()) {
     return;
    }
    GlowOn(true);
  }

  void OnMouseExit () {
    if (OverUI()) {
     return;
    }
    // The glow stays on when the pointer leaves a bubble that is the lure or cast selection.
    if(VisualizationManager.Selected(this.gameObject)) {
      GlowOn(true);
    } else {
      GlowOn(false);
    }
  }

  Boolean OverUI() {
    return false;
  }
  public void GlowOn(Boolean n) {
    if(n) {
      this.glow.color = this.glowColor;
    } else {
      this.glow.color = Color.clear;
    }

  }

  void DebugTropes() {
    MediaInfo mi = this.work;
    String[] tropes = mi.GetTropes();
    Debug.Log("Name: " + mi.GetName());
    Debug.Log("Type: " + mi.GetMediaType());
    for(int i = 0; i < tropes.Length; i++) {
      Debug.Log(tropes[i]);
    }
  }

  public void SetWork(MediaInfo m) {
    this.work = m;
    // Scale is the square root of the trope count, so area grows in step with it: 16 tropes give
    // scale 4.
    float scale = Mathf.Sqrt(this.work.Size());
    this.transform.localScale = new Vector2(scale, scale);
    VisualizationManager vm = FindObjectOfType<VisualizationManager>();
    // Colors pair with mediaTypes by index, and alpha is forced to 1.
    Color newColor = vm.colors[Array.IndexOf(vm.mediaTypes, this.work.GetMediaType())];
    newColor = new Color(newColor.r, newColor.g, newColor.b, 1.0f);
    this.GetComponent<SpriteRenderer>().color = newColor;
  }

  /// <summary>
  /// Hides the bubble if it lacks any of the given tropes; an empty array leaves it visible.
  /// </summary>
  public void Filter(String[] tropes) {
    for (int i = 0; i < tropes.Length; i++) {
      if(!work.GetTropes().Contains(tropes[i])) {
        SetVisible(false);
        return;
      }
    }
    SetVisible(true);
  }

  public void SetVisible(bool b) {
    this.isVisible = b;
    this.GetComponent<SpriteRenderer>().enabled = isVisible;
    // Disabling the collider also stops mouse events, so a hidden bubble can't be clicked.
    this.GetComponent<CircleCollider2D>().enabled = isVisible;
    this.myOverlay.GetComponent<Text>().enabled = isVisible;
  }

  /// <summary>
  /// true dims sprite and label to alpha 0.2 and false restores 1, keeping their RGB.
  /// </summary>
  public void SetFade(bool b) {
    float f = 1.0f;
    if(b) {
      f = 0.2f;
    }
    Color old = this.GetComponent<SpriteRenderer>().color;
    Color newColor = new Color(old.r, old.g, old.b, f);
    this.GetComponent<SpriteRenderer>().color = newColor;
    old = this.myOverlay.GetComponent<Text>().color;
    newColor = new Color(old.r, old.g, old.b, f);
    this.myOverlay.GetComponent<Text>().color = newColor;
  }
}
