// The host's part that Unity plays: builds in code what the scene would hold, then reads commands,
// one a line, runs frames and prints what the screen would show.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Holds no state of its own: Build puts every object into the scene and the scripts' fields, so
/// Build must run before Command or Show, which look those objects up again by component, name or
/// tag.
/// </summary>
public static class Host {
  /// <summary>
  /// Printed for an empty or unknown command and shown as the Help panel's label, so it should list
  /// exactly the branches that Command handles.
  /// </summary>
  const string Commands = "commands: frames N | show | point WORK | click WORK | right WORK | press LABEL | rpress LABEL | hold W|A|S|D N | scroll D";

  public static void Main(string[] args) {
    // The default path is relative to the working directory, and the first argument replaces it.
    Build(args.Length > 0 ? args[0] : "src/Assets/tropes.csv");
    // The loop ends when ReadLine gives null at the end of input, for example when a piped file of
    // commands runs out.
    string line = Console.ReadLine();
    while (line != null) {
      Command(line);
      line = Console.ReadLine();
    }
  }

  // The scene: what the scripts expect of it, made in the order that their Starts need.
  public static void Build(string dataPath) {
    Player.Clear();
    GameObject camera = new GameObject("Main Camera");
    // Tagged so that Camera.main, which Show and the tests read, finds this camera.
    camera.tag = "MainCamera";
    camera.AddComponent<Camera>();
    CameraControl control = camera.AddComponent<CameraControl>();
    control.speed = 250;
    // The tests expect panning to stop at plus or minus scanX and scanY (60) and scrolling to keep
    // orthographicSize between zoomMin and zoomMax (20 to 100).
    control.zoomMin = 20;
    control.zoomMax = 100;
    control.scanX = 60;
    control.scanY = 60;

    GameObject canvas = Ui("Canvas", null);
    canvas.AddComponent<Canvas>();
    canvas.AddComponent<CanvasManager>();

    GameObject graph = Ui("Graph", canvas.transform);
    GraphBehavior graphBehavior = graph.AddComponent<GraphBehavior>();
    graphBehavior.top = 100;
    // Three bars, each a button, which the tests read back as Bar 0 to Bar 2 and Show prints with
    // their heights.
    graphBehavior.bars = new GameObject[3];
    for (int i = 0; i < 3; i++) {
      graphBehavior.bars[i] = Box("Bar " + i, graph.transform);
      graphBehavior.bars[i].AddComponent<Button>();
    }
    // Every label made by Label is named Text, so only these tags tell the three graph labels
    // apart.
    Label(graph.transform, "", "GraphTitle");
    Label(graph.transform, "", "Max");
    Label(graph.transform, "", "Mid");

    GameObject tropes = Ui("Tropes", canvas.transform);
    Label(tropes.transform, "", "TropeTitle");
    Ui("Scroll bar", tropes.transform);
    TropeScreenBehavior tropeScreen = tropes.AddComponent<TropeScreenBehavior>();
    // Made with no parent and marked as a template, so it sits outside the canvas that ShowUi
    // walks and the tests' Named lookup skips it.
    tropeScreen.tropeBox = Template(Box("Trope box", null));
    tropeScreen.tropeBox.AddComponent<Button>();
    tropeScreen.tropeBox.AddComponent<TropeBehavior>();

    GameObject key = Ui("Key", canvas.transform);
    KeyConstructor keyConstructor = key.AddComponent<KeyConstructor>();
    keyConstructor.entry = Template(Box("Key entry", null));
    keyConstructor.properPlacement = new Vector2(20, -20);

    GameObject reset = Ui("Reset", canvas.transform);
    reset.AddComponent<Button>();
    reset.AddComponent<ResetButton>();
    // Untagged is Unity's default tag, so these labels carry no special tag.
    Label(reset.transform, "Reset", "Untagged");
    GameObject help = Ui("Help", canvas.transform);
    Label(help.transform, Commands, "Untagged");
    GameObject info = Ui("Info", canvas.transform);
    info.AddComponent<Button>();
    // Help is the panel that holds the command list, and pressing the "?" label hides or shows it
    // again, as the Info test checks.
    info.AddComponent<InfoIcon>().hiders = new GameObject[] { help };
    Label(info.transform, "?", "Untagged");

    GameObject test = new GameObject("Test");
    // The collider lets point and click find this object by its own name, as in "click Test".
    test.AddComponent<CircleCollider2D>();
    test.AddComponent<Test>().testString = "Serenity,Film,Space Western,Big Damn Heroes";

    GameObject bubble = Template(new GameObject("Bubble"));
    bubble.AddComponent<SpriteRenderer>();
    bubble.AddComponent<CircleCollider2D>();
    BubbleBehavior bubbleBehavior = bubble.AddComponent<BubbleBehavior>();
    // The glow colour shows only while the Glow child has nonzero alpha; Glow starts fully
    // transparent, so a bubble starts unlit.
    bubbleBehavior.glowColor = new Color(1, 1, 0.6f, 0.5f);
    // Named Label, which ShowUi skips, because bubble labels are printed together with their
    // bubbles.
    bubbleBehavior.textOverlay = Template(Ui("Label", null));
    bubbleBehavior.textOverlay.AddComponent<Text>();
    // Glow must stay child 0 of the bubble, because Show and the tests read glowing from
    // GetChild(0).
    GameObject glow = new GameObject("Glow");
    glow.transform.SetParent(bubble.transform);
    glow.AddComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
    GameObject connection = Template(new GameObject("Line"));
    // 0.2 is the width the tests expect for a line between works sharing tropes; lines between
    // works with none are zero wide.
    connection.AddComponent<LineRenderer>().SetWidth(0.2f, 0.2f);
    connection.AddComponent<ConnectionInfo>();

    VisualizationManager manager = new GameObject("Visualization").AddComponent<VisualizationManager>();
    manager.t = new TextAsset(File.ReadAllText(dataPath));
    manager.mediaBubbleTemplate = bubble;
    manager.connection = connection;
    // mediaTypes and colors pair by index, so a Series such as Firefly is drawn in colors[1], and
    // the key lists the entries in this order.
    manager.mediaTypes = new string[] { "Film", "Series", "Anime", "Video Game", "Western Animation" };
    manager.colors = new Color[] { new Color(0.9f, 0.3f, 0.3f, 1), new Color(0.3f, 0.5f, 0.9f, 1), new Color(0.9f, 0.6f, 0.9f, 1), new Color(0.3f, 0.8f, 0.4f, 1), new Color(1, 0.8f, 0.2f, 1) };
    manager.force = 1;
    manager.buffer = 2;
    // The tests lower this to 5 to check that the layout stops moving once the frame count is
    // reached.
    manager.frameMax = 400;
  }

  /// <summary>
  /// A null parent leaves the object at the root of the scene.
  /// </summary>
  static GameObject Ui(string name, Transform parent) {
    GameObject g = new GameObject(name);
    g.AddComponent<RectTransform>();
    g.transform.SetParent(parent);
    return g;
  }

  // An Image with a Text child, as a bar, a trope box or a key entry.
  static GameObject Box(string name, Transform parent) {
    GameObject g = Ui(name, parent);
    g.AddComponent<Image>();
    Label(g.transform, "", "Untagged");
    return g;
  }

  static void Label(Transform parent, string text, string tag) {
    GameObject g = Ui("Text", parent);
    g.tag = tag;
    g.AddComponent<Text>().text = text;
  }

  /// <summary>
  /// Only sets the flag and returns the same object, so it can wrap a constructor call inline.
  /// </summary>
  static GameObject Template(GameObject g) {
    g.isTemplate = true;
    return g;
  }

  // Runs one command; each input runs one frame.
  public static void Command(string line) {
    // Splitting into at most two parts keeps spaces in the argument, so "click Cowboy Bebop" gives
    // the argument "Cowboy Bebop"; an empty line gives the command "" and falls through to the
    // help text.
    string[] words = line.Trim().Split(' ', 2);
    string arg = words.Length > 1 ? words[1] : "";
    if (words[0] == "frames") {
      // int.Parse throws on a missing or non-numeric count, and Main does not catch it.
      for (int i = int.Parse(arg); i > 0; i--) {
        Player.Frame();
      }
    } else if (words[0] == "show") {
      Show();
    } else if (words[0] == "point" || words[0] == "click" || words[0] == "right") {
      // Both flags are set on every point, click or right command, so a bare point clears any
      // earlier click; an empty name gives null, which points at nothing.
      Player.pointed = Find(arg, false);
      Input.pressed[0] = words[0] == "click";
      Input.pressed[1] = words[0] == "right";
      Player.Frame();
    } else if (words[0] == "press" || words[0] == "rpress") {
      Player.uiTarget = Find(arg, true);
      Player.uiButton = words[0] == "press" ? PointerEventData.InputButton.Left : PointerEventData.InputButton.Right;
      Player.Frame();
    } else if (words[0] == "hold" && words.Length > 1) {
      string[] hold = arg.Split(' ');
      KeyCode keyCode = Enum.Parse<KeyCode>(hold[0]);
      Input.held.Add(keyCode);
      Command("frames " + hold[1]);
      Input.held.Remove(keyCode);
    } else if (words[0] == "scroll") {
      // Sets the scroll delta for the one frame that follows, for example "scroll -100" gives (0,
      // -100).
      Input.mouseScrollDelta = new Vector2(0, int.Parse(arg));
      Player.Frame();
    } else {
      Console.WriteLine(Commands);
    }
  }

  // A work by its name, the Test object by its own, or a UI button by its name or label.
  static GameObject Find(string name, bool ui) {
    // Objects are searched in creation order and the first match wins; inactive objects, and
    // objects without a Button (UI) or a CircleCollider2D (world), are skipped.
    for (int i = 0; i < GameObject.all.Count; i++) {
      GameObject g = GameObject.all[i];
      BubbleBehavior b = g.GetComponent<BubbleBehavior>();
      Text t = g.GetComponentInChildren<Text>();
      bool clickable = ui ? g.GetComponent<Button>() != null : g.GetComponent<CircleCollider2D>() != null;
      if (!g.activeInHierarchy || !clickable) {
        continue;
      }
      // A UI target can also match by the text of its first child Text, so "press ?" finds Info
      // and "press Cowboy Bebop" finds the graph bar that carries that label.
      if (g.name == name || (b != null && b.work.GetName() == name) || (ui && t != null && t.text == name)) {
        return g;
      }
    }
    // An empty name stays quiet, because a bare point is used on purpose to point at nothing.
    if (name != "") {
      Console.WriteLine("nothing named " + name);
    }
    return null;
  }

  static void Show() {
    Camera camera = Camera.main;
    Console.WriteLine("camera at " + Point(camera.transform.position) + " zoom " + camera.orthographicSize);
    for (int i = 0; i < VisualizationManager.bubbles.Length; i++) {
      GameObject g = VisualizationManager.bubbles[i];
      if (g.GetComponent<BubbleBehavior>().isVisible) {
        // A bubble glows when its Glow child has any alpha above zero.
        bool glows = g.transform.GetChild(0).GetComponent<SpriteRenderer>().color.a > 0;
        Console.WriteLine("bubble \"" + g.GetComponent<BubbleBehavior>().work.GetName() + "\" at " + Point(g.transform.position)
          + " size " + g.transform.localScale.x.ToString("0.##") + " alpha " + g.GetComponent<SpriteRenderer>().color.a + (glows ? " glowing" : ""));
      }
    }
    for (int i = 0; i < GameObject.all.Count; i++) {
      LineRenderer r = GameObject.all[i].GetComponent<LineRenderer>();
      // Skips inactive and zero-wide lines, and lines whose two ends round to the same point, so a
      // line collapsed onto one spot is not printed.
      if (GameObject.all[i].activeInHierarchy && r != null && r.startWidth > 0 && Point(r.positions[0]) != Point(r.positions[1])) {
        Console.WriteLine("line " + Point(r.positions[0]) + " - " + Point(r.positions[1]) + " width " + r.startWidth);
      }
    }
    // The walk starts at the canvas, so templates made without a parent are never printed.
    ShowUi(UnityEngine.Object.FindObjectOfType<Canvas>().transform);
  }

  // Shown texts (with the rotation of a turned icon), and boxes with their label, colour and height;
  // bubble labels are shown with their bubbles.
  static void ShowUi(Transform t) {
    // An Image is printed with its first Text and its top offset as height and is not descended
    // into; a bare Text is printed on its own; any other object is walked recursively.
    for (int i = 0; i < t.childCount; i++) {
      GameObject g = t.GetChild(i).gameObject;
      if (!g.activeInHierarchy || g.name == "Label") {
        continue;
      }
      Image image = g.GetComponent<Image>();
      if (image != null) {
        Color c = image.color;
        Console.WriteLine(g.name + " \"" + g.GetComponentInChildren<Text>().text + "\" colour (" + c.r + ", " + c.g + ", " + c.b + ", " + c.a
          + ") height " + g.GetComponent<RectTransform>().offsetMax.y.ToString("0.##"));
      } else if (g.GetComponent<Text>() != null) {
        // The parent's rotation is used, so a turned Info icon shows up on its "?" label.
        Quaternion r = g.transform.parent.rotation;
        Console.WriteLine(g.GetComponent<Text>().text + (r != Quaternion.identity ? " turned (" + r.x + ", " + r.y + ", " + r.z + ", " + r.w + ")" : ""));
      } else {
        ShowUi(g.transform);
      }
    }
  }

  /// <summary>
  /// Drops z and formats each coordinate with at most two decimals, so sqrt(5) prints as 2.24.
  /// </summary>
  static string Point(Vector3 p) {
    return "(" + p.x.ToString("0.##") + ", " + p.y.ToString("0.##") + ")";
  }
}
