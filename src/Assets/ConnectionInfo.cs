/*
 * Draws one line between two bubbles and redraws it every frame so it follows them as they move.
 */
using UnityEngine;

public class ConnectionInfo : MonoBehaviour {
  private LineRenderer r;
  private GameObject[] endpoints;
  private float similarityValue;

  void Update() {
    Redraw();
  }

  public void Redraw() {
    if(this.r == null) {
      this.r = GetComponent<LineRenderer>();
    }

    // If either endpoint is hidden, the line collapses to zero length at the origin instead of
    // being disabled.
    if(!endpoints[0].GetComponent<BubbleBehavior>().isVisible || !endpoints[1].GetComponent<BubbleBehavior>().isVisible) {
      this.r.SetPositions(new [] { Vector3.zero, Vector3.zero });
      return;
    }

    this.r.SetPositions(new [] { endpoints[0].transform.position, endpoints[1].transform.position });
  }

  public void SetPoints(GameObject a, GameObject b, float thickness) {
    this.endpoints = new GameObject[] { a, b};
    // The renderer is fetched here too because SetPoints runs right after Instantiate.
    if(this.r == null) {
      this.r = GetComponent<LineRenderer>();
    }
    // A pair with zero similarity gets zero width, so it draws nothing.
    if(thickness == 0) {
      r.SetWidth(0f, 0f);
    }
    Redraw();
    return;
  }
}
