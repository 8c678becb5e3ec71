/*
 * Fills a three-bar chart of the bubbles that share the most tropes with the lure bubble. Each
 * bar's button recasts to that bubble.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GraphBehavior : MonoBehaviour {
  public GameObject[] bars;
  public float top;
  public float bottom;
  private GameObject[] topTier;
  private int[] tierCount;

  void Start () {
    // The first three buttons among the children map, in order, to the first, second and third
    // bars.
    Button[] buttons = this.transform.GetComponentsInChildren<Button>();
    buttons[0].onClick.AddListener(Cast0);
    buttons[1].onClick.AddListener(CastI);
    buttons[2].onClick.AddListener(CastII);
  }

  /// <summary>
  /// Deactivating the panel returns at once, leaving the last tiers in place for the button
  /// handlers.
  /// </summary>
  public void SetGraph(bool n) {
    this.gameObject.SetActive(n);
    if(!n) {
      return;
    }
    this.topTier = new GameObject[bars.Length];
    this.tierCount = new int[topTier.Length];
    GameObject[] bubbleList = VisualizationManager.bubbles;
    MediaInfo original = VisualizationManager.lureBubble.GetComponent<BubbleBehavior>().work;
    GameObject.FindGameObjectWithTag("GraphTitle").GetComponent<Text>().text = "Similar to " + original.GetName();
    for (int j = 0; j < bubbleList.Length; j++) {
      if(bubbleList[j] == VisualizationManager.lureBubble) {
        continue;
      }
      int count = original.GetSimilarTropes(bubbleList[j].GetComponent<BubbleBehavior>().work).Length;
      // This is an insertion into a sorted top-three list. Because the test is >=, a later bubble
      // with an equal count pushes an earlier one down a tier.
      if(count >= this.tierCount[0]) {
        this.tierCount[2] = this.tierCount[1];
        this.tierCount[1] = this.tierCount[0];
        this.tierCount[0] = count;
        this.topTier[2] = this.topTier[1];
        this.topTier[1] = this.topTier[0];
        this.topTier[0] = bubbleList[j];
      } else if (count >= this.tierCount[1]) {
        this.tierCount[2] = this.tierCount[1];
        this.tierCount[1] = count;
        this.topTier[2] = this.topTier[1];
        this.topTier[1] = bubbleList[j];
      } else if (count >= this.tierCount[2]) {
        this.tierCount[2] = count;
        this.topTier[2] = bubbleList[j];
      }
    }

    VisualizationManager vm = FindObjectOfType<VisualizationManager>();
    // The axis maximum is made even and nonzero so the midpoint label is whole: 0 becomes 2, 5
    // becomes 6, and 4 stays 4.
    int max = this.tierCount[0];
    if(max == 0) {
      max++;
    }
    if(max % 2 != 0) {
      max++;
    }

    GameObject.FindGameObjectWithTag("Max").GetComponent<Text>().text = "" + max;
    GameObject.FindGameObjectWithTag("Mid").GetComponent<Text>().text = "" + (max / 2.0f);

    for (int i = 0; i < this.bars.Length; i++) {
      MediaInfo info = this.topTier[i].GetComponent<BubbleBehavior>().work;
      bars[i].GetComponentInChildren<Text>().text = info.GetName();
      Color newColor = vm.colors[Array.IndexOf(vm.mediaTypes, info.GetMediaType())];
      newColor = new Color(newColor.r, newColor.g, newColor.b, 1.0f);
      bars[i].GetComponentInChildren<Image>().color = newColor;

      RectTransform parentRect = bars[i].GetComponent<RectTransform>();
      float scale = (this.top - this.bottom);
      // The bar's top edge is bottom plus the share of the range. With bottom 0, top 200, count 3
      // and max 4, it lands at 150.
      parentRect.offsetMax = new Vector2(parentRect.offsetMax.x, this.bottom + (scale * this.tierCount[i] / max));
    }
  }

  void Cast0() {
    // A bar with no shared tropes does nothing when clicked.
    if(this.tierCount[0] <= 0) {
      return;
    }
    Cast(this.topTier[0]);
  }

  void CastI() {
    if(this.tierCount[1] <= 0) {
      return;
    }
    Cast(this.topTier[1]);
  }

  void CastII() {
    if(this.tierCount[2] <= 0) {
      return;
    }
    Cast(this.topTier[2]);
  }

  void Cast(GameObject g) {
    FindObjectOfType<VisualizationManager>().Recast(g);
  }
}
