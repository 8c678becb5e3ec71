/*
 * Loads works from a CSV text asset, one bubble per line, and joins each pair with a line. It then
 * moves bubbles for a number of frames so that similar works end up close together. Recast holds
 * the two-step selection (lure, then cast) and re-applies visibility, fading, glow and panel state
 * to every bubble after any change.
 */
using UnityEngine;
using System;

public class VisualizationManager : MonoBehaviour {
  public TextAsset t;
  public GameObject mediaBubbleTemplate;
  public GameObject connection;
  public string[] mediaTypes;
  public Color[] colors;

  public static GameObject[] bubbles;
  public float[] binRanks;
  public float[] binUnits;

  public float force;
  public float buffer;



  int frameCount = 0;
  public int frameMax;
  public static GameObject lureBubble;
  public static GameObject castBubble;

  float linescale = 0f;

  void Start () {
    // Each newline-separated line becomes a bubble, including a trailing empty line if present.
    string[] csv = t.text.Split('\n');
    int csvl = csv.Length;
    bubbles = new GameObject[csvl];
    for(int i = 0; i < csvl; i++) {
      GameObject bubble = Instantiate(mediaBubbleTemplate);
      // Bubbles start on a four-wide grid, so i = 5 starts at (1, 1). LayoutBubbles then moves
      // them apart.
      bubble.transform.position = new Vector2(i % 4, i / 4);
      bubble.GetComponent<BubbleBehavior>().SetWork(new MediaInfo(csv[i]));
      bubbles[i] = bubble;
    }
    DrawLines();
    for(int i = 0; i < bubbles.Length; i++) {
      for(int j = i + 1; j < bubbles.Length; j++) {
            float x = GetRawSimValue(bubbles[i], bubbles[j]);
            if (x > this.linescale) {
                this.linescale = x;
            }
        }
    }
    // Both panels start hidden with nothing selected.
    FindObjectOfType<CanvasManager>().SetWindow(0);
  }

  void Update () {
    // Layout runs for frameMax frames, or forever when frameMax is -1.
    if(frameCount < frameMax || frameMax == -1 ) {
      frameCount++;
      LayoutBubbles();
    }
  }

  public void Recast(GameObject g = null, bool justTheTropes = false, bool clear = false) {


    // clear drops both selections. Otherwise, unless only the trope filter changed, g updates the
    // selection.
    if(clear) {
      castBubble = null;
      lureBubble = null;
      CanvasManager.Clear();
    } else if (!justTheTropes) {
      // The first pick becomes the lure. Picking the lure again promotes the cast to lure. Picking
      // the cast again deselects it, and any other pick replaces the cast. The cast is only set
      // while a lure exists.
      if(lureBubble == null) {
        lureBubble = g;
      } else if (lureBubble == g) {
        lureBubble = castBubble;
        castBubble = null;
      } else if (castBubble == g) {
        castBubble = null;
      } else {
        castBubble = g;
      }
      // Changing the selection empties the trope filter.
      CanvasManager.Clear();
    }

    for(int i = 0; i < bubbles.Length; i++) {
      BubbleBehavior b = bubbles[i].GetComponent<BubbleBehavior>();
      b.GlowOn(false);
      b.SetVisible(true);
      // Bubbles that share no tropes with the lure are hidden.
      if(lureBubble != null && GetRawSimValue(bubbles[i], lureBubble) == 0) {
        b.SetVisible(false);
      }
      Boolean fade = false;
      // With a cast set, bubbles fade if they share nothing with it or lack any trope in the
      // filter.
      if(castBubble != null ) {
        if(GetRawSimValue(bubbles[i], castBubble) == 0) {
          fade = true;
        } else {
          string[] st = CanvasManager.tropeList();
          for (int ia = 0; ia < st.Length; ia++) {
            if(!b.work.HasTrope(st[ia])) {
              fade = true;
              break;
            }
          }
        }
      }
      b.SetFade(fade);
    }

    // The pane state counts selections: 0 hides the panels, 1 shows the graph for the lure, and 2
    // adds the shared-trope list.
    int paneState = 0;
    if (castBubble != null) {
      paneState++;
      castBubble.GetComponent<BubbleBehavior>().GlowOn(true);
    }
    if(lureBubble != null) {
      paneState++;
      lureBubble.GetComponent<BubbleBehavior>().GlowOn(true);
    }
    FindObjectOfType<CanvasManager>().SetWindow(paneState);
  }

  void DrawLines() {
    // Creates n(n-1)/2 lines, one for each unordered pair.
    for(int m = 0; m < bubbles.Length; m++) {
      for(int n = m + 1; n < bubbles.Length; n++) {
          GameObject line = Instantiate(connection);
          ConnectionInfo ci = line.GetComponent<ConnectionInfo>();
        ci.SetPoints(bubbles[m], bubbles[n], this.GetRawSimValue(bubbles[m], bubbles[n]));
      }
    }
  }

  /// <summary>
  /// Spring-like relaxation. The target distance is (1 - similarity) * 100, so a similarity of 0.75
  /// gives 25 units.
  /// </summary>
  void LayoutBubbles() {
    for(int i = 0; i < bubbles.Length; i++) {
      for(int j = i + 1; j < bubbles.Length; j++) {
        if(i == j) {
          continue;
        }
        float expectedDistance = GetSimDistance(bubbles[i], bubbles[j]) * 100.0f;
        float actualDistance = Vector2.Distance(bubbles[i].transform.position, bubbles[j].transform.position);
        // Within buffer of the target nothing moves. Otherwise both bubbles step by force along
        // the line between them.
        if(Mathf.Abs(expectedDistance - actualDistance) > this.buffer) {
          int flip = 1;
          // When the pair is too close, flip is -1 and pushes them apart. When too far, it pulls
          // them together.
          if(expectedDistance > actualDistance) {
            flip = -1;
          }
          Vector2 direction = (bubbles[i].transform.position - bubbles[j].transform.position).normalized;
          bubbles[j].transform.Translate(direction * this.force * flip);
          bubbles[i].transform.Translate(direction * this.force * -flip);
        }
      }
    }
  }

  float GetRawSimValue(GameObject a, GameObject b) {
    return a.GetComponent<BubbleBehavior>().work.AverageSimilarityValue(b.GetComponent<BubbleBehavior>().work);
  }

  float GetSimDistance(GameObject a, GameObject b) {
    return 1 - GetRawSimValue(a, b);
  }

  public static Boolean Selected(GameObject g) {
    return (g == lureBubble || g == castBubble);
  }

  public static string[] GetTropeList() {
    return VisualizationManager.castBubble.GetComponent<BubbleBehavior>().work.GetSimilarTropes(VisualizationManager.lureBubble.GetComponent<BubbleBehavior>().work);
  }
}
