// One test for each thing the map does, driven through the example's scene, frames and input.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Tests run one at a time, because the scene and the picked bubbles live in static state that each
/// test rebuilds.
/// </summary>
public class MapTests {
  /// <summary>
  /// Console output goes here only after Build, so the exact-output tests see just what their own
  /// commands print.
  /// </summary>
  StringWriter output = new StringWriter();
  VisualizationManager manager;

  /// <summary>
  /// xUnit makes a new instance for each test, so this constructor resets the static picks and the
  /// trope filter, then builds a fresh scene for every test.
  /// </summary>
  public MapTests() {
    VisualizationManager.lureBubble = null;
    VisualizationManager.castBubble = null;
    CanvasManager.Clear();
    Host.Build(AppContext.BaseDirectory + "../../../../src/Assets/tropes.csv");
    Console.SetOut(this.output);
    this.manager = UnityEngine.Object.FindObjectOfType<VisualizationManager>();
    // Every test starts from the state left after one frame.
    Host.Command("frames 1");
  }

  static GameObject Named(string name) {
    // Templates share names with their copies, so they are skipped.
    return GameObject.all.First(g => g.name == name && !g.isTemplate);
  }

  static GameObject Work(string name) {
    return VisualizationManager.bubbles.First(b => b.GetComponent<BubbleBehavior>().work.GetName() == name);
  }

  static bool Visible(string name) {
    return Work(name).GetComponent<BubbleBehavior>().isVisible;
  }

  static bool Glows(string name) {
    return Work(name).transform.GetChild(0).GetComponent<SpriteRenderer>().color.a > 0;
  }

  static float Alpha(string name) {
    return Work(name).GetComponent<SpriteRenderer>().color.a;
  }

  // The shown texts under an object, depth first.
  static string[] Texts(string under) {
    return Named(under).GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
  }

  static LineRenderer Line(string a, string b) {
    Vector3 p = Work(a).transform.position;
    Vector3 q = Work(b).transform.position;
    // Matches a line by the x coordinates of its ends in either order, which assumes no two of the
    // works share an x.
    return GameObject.all.Select(g => g.GetComponent<LineRenderer>()).First(r => r != null && r.positions != null
      && ((r.positions[0].x == p.x && r.positions[1].x == q.x) || (r.positions[0].x == q.x && r.positions[1].x == p.x)));
  }

  [Fact]
  public void LoadsABubblePerLineSizedAndColouredWithAFollowingLabel() {
    // One bubble for each data line, ten in all.
    Assert.Equal(10, VisualizationManager.bubbles.Length);
    GameObject firefly = Work("Firefly");
    Assert.Equal(Mathf.Sqrt(5), firefly.transform.localScale.x);
    Assert.Equal(this.manager.colors[1], firefly.GetComponent<SpriteRenderer>().color);
    firefly.transform.position = new Vector3(30, 0, 0);
    Host.Command("frames 1");
    RectTransform label = GameObject.all.First(g => g.name == "Label" && g.GetComponent<Text>().text == "Firefly").GetComponent<RectTransform>();
    Assert.Equal(((Vector2)Camera.main.WorldToViewportPoint(firefly.transform.position)).x, label.anchorMin.x);
  }

  [Fact]
  public void LinesJoinEveryPairZeroWideWithoutSharedTropesAndCollapseOnAHiddenEnd() {
    // 45 = 10 · 9 / 2, one line for each pair of works.
    Assert.Equal(45, GameObject.all.Count(g => g.GetComponent<LineRenderer>() != null && g.activeInHierarchy));
    Assert.Equal(0, Line("Firefly", "The Matrix").startWidth);
    Assert.Equal(0.2f, Line("Firefly", "Cowboy Bebop").startWidth);
    LineRenderer hidden = Line("Firefly", "Cowboy Bebop");
    // Picking The Matrix hides Cowboy Bebop, so the line loses a visible end and both of its ends
    // drop to zero.
    Host.Command("click The Matrix");
    Assert.Equal(Vector3.zero, hidden.positions[0]);
    Assert.Equal(Vector3.zero, hidden.positions[1]);
  }

  [Fact]
  public void LayoutBringsWorksSharingTropesCloserThanOthers() {
    Host.Command("frames 100");
    float similar = Vector2.Distance(Work("Firefly").transform.position, Work("Cowboy Bebop").transform.position);
    float other = Vector2.Distance(Work("Firefly").transform.position, Work("The Matrix").transform.position);
    // Works that share tropes settle closer together (20 to 60 apart) than unrelated works (80 to
    // 120 apart).
    Assert.InRange(similar, 20, 60);
    Assert.InRange(other, 80, 120);
  }

  [Fact]
  public void LayoutStopsAtFrameMax() {
    this.manager.frameMax = 5;
    // With the constructor's frame, this reaches the limit of five, so ten more frames move
    // nothing.
    Host.Command("frames 4");
    Vector3 before = Work("Firefly").transform.position;
    Host.Command("frames 10");
    Assert.Equal(before, Work("Firefly").transform.position);
  }

  [Fact]
  public void FirstPickGlowsHidesUnrelatedAndOpensTheGraph() {
    Host.Command("click Firefly");
    Assert.True(Glows("Firefly"));
    Assert.False(Visible("The Matrix"));
    Assert.True(Visible("Portal"));
    // Read depth first: the three bar labels, then the title and the Max and Mid labels ("4" and
    // "2").
    Assert.Equal(new[] { "Cowboy Bebop", "Rick and Morty", "Portal", "Similar to Firefly", "4", "2" }, Texts("Graph"));
    // Bar heights against a top of 100 fall to 75, 50 and 25 for the three similar works.
    Assert.Equal(new[] { 75f, 50f, 25f }, new[] { "Bar 0", "Bar 1", "Bar 2" }.Select(b => Named(b).GetComponent<RectTransform>().offsetMax.y));
    Assert.False(Named("Tropes").activeSelf);
  }

  [Fact]
  public void SecondPickFromTheGraphFadesUnrelatedAndListsSharedTropes() {
    Host.Command("click Firefly");
    Host.Command("press Cowboy Bebop");
    Assert.True(Glows("Cowboy Bebop"));
    // A work unrelated to both picks fades to alpha 0.2 instead of hiding, while Rick and Morty
    // stays fully opaque.
    Assert.Equal(0.2f, Alpha("Portal"));
    Assert.Equal(1f, Alpha("Rick and Morty"));
    Assert.Equal(new[] { "Tropes shared between \"Firefly\" and \"Cowboy Bebop\"", "Space Western", "Ragtag Bunch of Misfits", "Anti-Hero" }, Texts("Tropes"));
    // Clicking the second pick again drops it and closes the trope list.
    Host.Command("click Cowboy Bebop");
    Assert.Null(VisualizationManager.castBubble);
    Assert.False(Named("Tropes").activeSelf);
  }

  [Fact]
  public void TropeBoxSelectsAndUnselectsTheFilter() {
    Host.Command("click Firefly");
    Host.Command("press Cowboy Bebop");
    Host.Command("press Space Western");
    Host.Command("frames 1");
    Assert.Equal(0.2f, Alpha("Rick and Morty"));
    Assert.Equal(1f, Alpha("Firefly"));
    Image[] boxes = Named("Tropes").GetComponentsInChildren<Image>();
    // The selected trope box becomes opaque and the other two are dimmed to 0.4.
    Assert.Equal(new[] { 1f, 0.4f, 0.4f }, boxes.Select(i => i.color.a));
    Host.Command("press Space Western");
    Assert.Equal(1f, Alpha("Rick and Morty"));
    Assert.Empty(CanvasManager.tropeList());
  }

  [Fact]
  public void RightClickOpensTheTvTropesPage() {
    Host.Command("right Rick and Morty");
    Host.Command("click Firefly");
    Host.Command("press Cowboy Bebop");
    Host.Command("rpress Anti-Hero");
    // One "open" line for each right-click, first on a work, then on a trope box; neither adds a
    // trope to the filter.
    Assert.Equal("open http://tvtropes.org/pmwiki/pmwiki.php/WesternAnimation/RickandMorty\nopen http://tvtropes.org/pmwiki/pmwiki.php/Main/AntiHero\n", this.output.ToString());
    Assert.Empty(CanvasManager.tropeList());
  }

  [Fact]
  public void ResetClearsPicksFilterAndPanels() {
    Host.Command("click Firefly");
    Host.Command("press Cowboy Bebop");
    Host.Command("press Anti-Hero");
    Host.Command("press Reset");
    Assert.Null(VisualizationManager.lureBubble);
    Assert.Null(VisualizationManager.castBubble);
    Assert.Empty(CanvasManager.tropeList());
    Assert.False(Named("Graph").activeSelf);
    Assert.False(Named("Tropes").activeSelf);
    Assert.True(Visible("The Matrix"));
  }

  [Fact]
  public void HoverGlowsAndAPickKeepsGlowing() {
    Host.Command("point The Matrix");
    Assert.True(Glows("The Matrix"));
    Host.Command("point");
    Assert.False(Glows("The Matrix"));
    Host.Command("click The Matrix");
    Host.Command("point");
    Assert.True(Glows("The Matrix"));
  }

  [Fact]
  public void CameraPansAndZoomsWithinBounds() {
    Transform camera = Camera.main.transform;
    Host.Command("hold D 3");
    Host.Command("hold W 2");
    Assert.Equal(new Vector3(15, 10, -10), camera.position);
    Host.Command("hold A 100");
    Host.Command("hold S 100");
    Assert.Equal(new Vector3(-60, -60, -10), camera.position);
    Host.Command("scroll -100");
    Assert.Equal(100, Camera.main.orthographicSize);
    Host.Command("scroll 100");
    Assert.Equal(20, Camera.main.orthographicSize);
  }

  [Fact]
  public void KeyListsEveryMediaTypeWithItsColour() {
    Assert.Equal(this.manager.mediaTypes, Texts("Key"));
    Assert.Equal(this.manager.colors, Named("Key").GetComponentsInChildren<Image>().Select(i => i.color));
  }

  [Fact]
  public void InfoIconTogglesItsPanelAndTurns() {
    Host.Command("press ?");
    Assert.False(Named("Help").activeSelf);
    Quaternion turned = Named("Info").transform.rotation;
    Assert.True(turned != Quaternion.identity);
    // A turned rotation must still have unit length, to three decimals.
    Assert.Equal(1, turned.x * turned.x + turned.y * turned.y + turned.z * turned.z + turned.w * turned.w, 3);
    Host.Command("press ?");
    Assert.True(Named("Help").activeSelf);
    Assert.True(Named("Info").transform.rotation == Quaternion.identity);
  }

  [Fact]
  public void TestObjectLogsItsLine() {
    Host.Command("click Test");
    // The Test object logs its name, its type, then each trope on its own line.
    Assert.Equal("Name: Serenity\nType: Film\nSpace Western\nBig Damn Heroes\n", this.output.ToString());
  }

  [Fact]
  public void FilterHidesAWorkLackingATropeAndShowsItOtherwise() {
    BubbleBehavior firefly = Work("Firefly").GetComponent<BubbleBehavior>();
    // A work stays visible only if it has every trope in the filter, so the missing Cyberpunk
    // hides Firefly.
    firefly.Filter(new[] { "Anti-Hero", "Cyberpunk" });
    Assert.False(firefly.isVisible);
    firefly.Filter(new[] { "Anti-Hero" });
    Assert.True(firefly.isVisible);
  }

  [Fact]
  public void PickingTheFirstAgainPromotesTheSecond() {
    Host.Command("click Firefly");
    Host.Command("click Cowboy Bebop");
    // Picking the first work again makes the second one the first pick and leaves no second pick.
    Host.Command("click Firefly");
    Assert.Equal(Work("Cowboy Bebop"), VisualizationManager.lureBubble);
    Assert.Null(VisualizationManager.castBubble);
    Assert.Equal("Similar to Cowboy Bebop", Texts("Graph")[3]);
  }

  [Fact]
  public void GraphPutsTheLaterOfEqualWorksFirstAndRoundsMaxUpToEven() {
    Host.Command("click The Matrix");
    // Of two works that score the same, the one listed later in the data comes first, and a
    // highest score of 1 labels the axis 2 and 1.
    Assert.Equal(new[] { "Neon Genesis Evangelion", "Ghost in the Shell", "Portal", "Similar to The Matrix", "2", "1" }, Texts("Graph"));
  }
}
