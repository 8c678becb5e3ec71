/*
 * Holds the shared-trope filter list and switches the two side panels. SetWindow picks a panel
 * state from the number of selected bubbles, and Process toggles a trope before asking
 * VisualizationManager to re-apply fading.
 */
using UnityEngine;
using System.Collections.Generic;

public class CanvasManager : MonoBehaviour {
  public static List<string> sharedTropes = new List<string>();
  private GraphBehavior graph;
  private TropeScreenBehavior tropeScreen;

  void Start () {
    this.graph = FindObjectOfType<GraphBehavior>();
    this.tropeScreen = FindObjectOfType<TropeScreenBehavior>();
  }

  /// <summary>
  /// State 0 hides both panels and state 1 shows only the graph; both clear the trope filter. State
  /// 2 shows both panels and keeps the filter.
  /// </summary>
  public void SetWindow(int state) {
    if(state == 0) {
      graph.SetGraph(false);
      tropeScreen.SetGraph(false);
      Clear();
    } else if (state == 1) {
      graph.SetGraph(true);
      tropeScreen.SetGraph(false);
      Clear();
    } else if (state == 2) {
      graph.SetGraph(true);
      tropeScreen.SetGraph(true);
    }
  }

  /// <summary>
  /// Adds the trope if absent and removes it if present. Recast(null, true) then redoes fading
  /// without changing the selection.
  /// </summary>
  public static void Process(string trope) {
    if(!sharedTropes.Contains(trope)) {
      sharedTropes.Add(trope);
    } else {
      sharedTropes.Remove(trope);
    }
    FindObjectOfType<VisualizationManager>().Recast(null, true);
  }

  /// <summary>
  /// Callers get a copy, so the array does not follow later toggles.
  /// </summary>
  public static string[] tropeList() {
    return sharedTropes.ToArray();
  }

  public static void Clear() {
    sharedTropes = new List<string>();
  }
}
