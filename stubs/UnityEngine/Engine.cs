// Stand-in for Unity's engine (Unity is not rebuilt here): objects, components and the frame loop,
// only as far as src/Assets uses them, plus Player, which plays the host's part for the example.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine {
  /// <summary>
  /// Imitates the Unity objects, components and frame loop the game uses. Player.Frame stands in
  /// for the engine: it calls Start, then the mouse messages, UI clicks and Update, and then
  /// removes destroyed objects from the one static list, which holds templates too.
  /// </summary>
  public class Object {
    public string name;

    // Copies a template's whole hierarchy into the scene.
    public static GameObject Instantiate(GameObject original) {
      // Unity deep-copies serialized fields and calls Awake on the copy. Here components are
      // copied memberwise, so arrays and other reference fields stay shared with the template, and
      // no Awake is called.
      return original.Copy(null);
    }

    // As Unity, the object goes at the end of the frame.
    public static void Destroy(GameObject g) {
      // Unity also calls OnDestroy on the object's scripts; this stub calls none.
      Player.destroyed.Add(g);
    }

    public static T FindObjectOfType<T>() where T : Component {
      for (int i = 0; i < GameObject.all.Count; i++) {
        if (GameObject.all[i].activeInHierarchy && GameObject.all[i].GetComponent<T>() != null) {
          return GameObject.all[i].GetComponent<T>();
        }
      }
      return null;
    }
  }

  public class GameObject : Object {
    // Every object of the scene and of the templates, in the order they were made.
    public static List<GameObject> all = new List<GameObject>();
    public List<Component> components = new List<Component>();
    public Transform transform;
    public string tag = "Untagged";
    public bool activeSelf = true;
    // A template (prefab) stays out of the scene: it and its children are never active.
    public bool isTemplate = false;

    public GameObject(string name) {
      this.name = name;
      this.AddComponent<Transform>();
      all.Add(this);
    }

    public bool activeInHierarchy {
      get {
        Transform p = this.transform.parent;
        return this.activeSelf && (p == null ? !this.isTemplate : p.gameObject.activeInHierarchy);
      }
    }

    public void SetActive(bool value) {
      // Unity calls OnEnable or OnDisable here; this stub only sets the flag.
      this.activeSelf = value;
    }

    // A Transform, such as a RectTransform, takes the place of the one the object has.
    public T AddComponent<T>() where T : Component, new() {
      T c = new T();
      c.gameObject = this;
      if (c is Transform) {
        this.components.Remove(this.transform);
        this.transform = c as Transform;
      }
      this.components.Add(c);
      return c;
    }

    public T GetComponent<T>() where T : Component {
      for (int i = 0; i < this.components.Count; i++) {
        if (this.components[i] is T) {
          return this.components[i] as T;
        }
      }
      return null;
    }

    public T GetComponentInChildren<T>() where T : Component {
      T[] found = this.GetComponentsInChildren<T>();
      return found.Length > 0 ? found[0] : null;
    }

    // Depth first, active objects only.
    public T[] GetComponentsInChildren<T>() where T : Component {
      List<T> found = new List<T>();
      this.Collect(found);
      return found.ToArray();
    }

    void Collect<T>(List<T> found) where T : Component {
      if (!this.activeInHierarchy) {
        return;
      }
      for (int i = 0; i < this.components.Count; i++) {
        if (this.components[i] is T) {
          found.Add(this.components[i] as T);
        }
      }
      for (int i = 0; i < this.transform.childCount; i++) {
        this.transform.GetChild(i).gameObject.Collect(found);
      }
    }

    /// <summary>
    /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) {
      for (int i = 0; i < all.Count; i++) {
        if (all[i].activeInHierarchy && all[i].tag == tag) {
          return all[i];
        }
      }
      return null;
    }

    internal GameObject Copy(Transform parent) {
      GameObject c = new GameObject(this.name);
      c.tag = this.tag;
      c.activeSelf = this.activeSelf;
      c.components.Clear();
      for (int i = 0; i < this.components.Count; i++) {
        Component k = this.components[i].Clone();
        k.gameObject = c;
        c.components.Add(k);
      }
      c.transform = c.GetComponent<Transform>();
      c.transform.SetParent(parent);
      for (int i = 0; i < this.transform.childCount; i++) {
        this.transform.GetChild(i).gameObject.Copy(c.transform);
      }
      return c;
    }

    // Calls the named message, such as Start or OnMouseDown, on each script of the object.
    internal void Send(string message) {
      for (int i = 0; i < this.components.Count; i++) {
        if (this.components[i] is MonoBehaviour) {
          (this.components[i] as MonoBehaviour).Send(message);
        }
      }
    }
  }

  public class Component : Object {
    public GameObject gameObject;

    public Transform transform { get { return this.gameObject.transform; } }

    public T GetComponent<T>() where T : Component {
      return this.gameObject.GetComponent<T>();
    }

    public T GetComponentInChildren<T>() where T : Component {
      return this.gameObject.GetComponentInChildren<T>();
    }

    public T[] GetComponentsInChildren<T>() where T : Component {
      return this.gameObject.GetComponentsInChildren<T>();
    }

    internal virtual Component Clone() {
      return (Component)this.MemberwiseClone();
    }
  }

  public class Behaviour : Component {
    public bool enabled = true;
  }

  public class MonoBehaviour : Behaviour {
    internal bool started = false;

    internal void Send(string message) {
      MethodInfo m = this.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
      if (m != null) {
        m.Invoke(this, null);
      }
    }
  }

  public class Transform : Component {
    public Vector3 localPosition;
    public Vector3 localScale = new Vector3(1, 1, 1);
    public Quaternion rotation = Quaternion.identity;
    public Transform parent;
    List<Transform> children = new List<Transform>();

    public Vector3 position {
      // Unlike Unity, the parents' rotation and scale are ignored, so the world position is the
      // sum of the local positions up the chain.
      get { return this.parent == null ? this.localPosition : this.parent.position + this.localPosition; }
      set { this.localPosition = this.parent == null ? value : value - this.parent.position; }
    }

    public int childCount { get { return this.children.Count; } }

    public Transform GetChild(int index) {
      return this.children[index];
    }

    public void SetParent(Transform p) {
      if (this.parent != null) {
        this.parent.children.Remove(this);
      }
      this.parent = p;
      if (p != null) {
        p.children.Add(this);
      }
    }

    public void SetAsFirstSibling() {
      this.parent.children.Remove(this);
      this.parent.children.Insert(0, this);
    }

    public void Translate(Vector3 v) {
      this.position = this.position + v;
    }

    internal override Component Clone() {
      Transform t = (Transform)base.Clone();
      t.parent = null;
      t.children = new List<Transform>();
      return t;
    }
  }

  public class RectTransform : Transform {
    public Vector2 anchorMin;
    public Vector2 anchorMax;
    public Vector2 anchoredPosition;
    public Vector2 offsetMax;
  }

  public class Camera : Behaviour {
    public float orthographicSize = 5;

    // The first active camera tagged MainCamera.
    public static Camera main {
      get {
        GameObject g = GameObject.FindGameObjectWithTag("MainCamera");
        return g == null ? null : g.GetComponent<Camera>();
      }
    }

    // An orthographic camera on a square screen: (0,0) bottom left, (1,1) top right.
    public Vector3 WorldToViewportPoint(Vector3 p) {
      Vector3 c = this.transform.position;
      float view = 2 * this.orthographicSize;
      return new Vector3((p.x - c.x) / view + 0.5f, (p.y - c.y) / view + 0.5f, p.z - c.z);
    }
  }

  public class Canvas : Behaviour {
  }

  public class SpriteRenderer : Behaviour {
    public Color color = new Color(1, 1, 1, 1);
  }

  public class CircleCollider2D : Behaviour {
  }

  public class LineRenderer : Behaviour {
    public Vector3[] positions;
    public float startWidth = 1;
    public float endWidth = 1;

    public void SetPositions(Vector3[] p) {
      this.positions = p;
    }

    public void SetWidth(float start, float end) {
      this.startWidth = start;
      this.endWidth = end;
    }
  }

  public class TextAsset : Object {
    public string text;

    public TextAsset(string text) {
      this.text = text;
    }
  }

  public enum KeyCode { A, D, S, W }

  // Held keys, the buttons pressed this frame (0 left, 1 right) and the scroll of this frame.
  public static class Input {
    public static List<KeyCode> held = new List<KeyCode>();
    public static bool[] pressed = new bool[2];
    public static Vector2 mouseScrollDelta;

    public static bool GetKey(KeyCode key) {
      return held.Contains(key);
    }

    public static bool GetMouseButtonDown(int button) {
      return pressed[button];
    }
  }

  public static class Time {
    /// <summary>
    /// A fixed step, unlike Unity, where it is the measured time of the last frame.
    /// </summary>
    public static float deltaTime = 0.02f;
  }

  public static class Debug {
    public static void Log(object message) {
      Console.WriteLine(message);
    }
  }

  public static class Application {
    public static void OpenURL(string url) {
      // Prints the address instead of opening it as Unity does.
      Console.WriteLine("open " + url);
    }
  }

  // The host's part: runs frames and hands on what a player points at, clicks, holds and scrolls.
  public static class Player {
    // The object under the pointer; a UI element clicked this frame, and with which button.
    public static GameObject pointed;
    public static GameObject uiTarget;
    public static PointerEventData.InputButton uiButton;
    internal static List<GameObject> destroyed = new List<GameObject>();
    static GameObject entered;

    // A new, empty scene.
    public static void Clear() {
      GameObject.all.Clear();
      destroyed.Clear();
      Input.held.Clear();
      pointed = null;
      entered = null;
    }

    public static void Frame() {
      List<GameObject> all = GameObject.all;
      // Start once, before the first Update, in the order objects were made; all.Count grows
      // with what a Start makes, so that gets its Start in this frame too.
      for (int i = 0; i < all.Count; i++) {
        Run(all[i], false);
      }

      GameObject hit = null;
      if (pointed != null && pointed.activeInHierarchy && pointed.GetComponent<CircleCollider2D>().enabled) {
        hit = pointed;
      }
      if (hit != entered) {
        if (entered != null) {
          entered.Send("OnMouseExit");
        }
        if (hit != null) {
          hit.Send("OnMouseEnter");
        }
        entered = hit;
      }
      if (hit != null) {
        hit.Send("OnMouseOver");
        if (Input.pressed[0]) {
          hit.Send("OnMouseDown");
        }
      }

      if (uiTarget != null && uiTarget.activeInHierarchy) {
        PointerEventData e = new PointerEventData();
        e.button = uiButton;
        for (int i = 0; i < uiTarget.components.Count; i++) {
          if (uiTarget.components[i] is IPointerClickHandler) {
            (uiTarget.components[i] as IPointerClickHandler).OnPointerClick(e);
          }
        }
      }

      int count = all.Count;
      for (int i = 0; i < count; i++) {
        Run(all[i], true);
      }

      for (int i = 0; i < destroyed.Count; i++) {
        destroyed[i].transform.SetParent(null);
        Forget(destroyed[i]);
      }
      destroyed.Clear();
      uiTarget = null;
      Input.pressed = new bool[2];
      Input.mouseScrollDelta = Vector2.zero;
    }

    static void Run(GameObject g, bool update) {
      if (!g.activeInHierarchy) {
        return;
      }
      for (int i = 0; i < g.components.Count; i++) {
        MonoBehaviour m = g.components[i] as MonoBehaviour;
        // Unlike Unity, enabled is not checked, so a disabled script still gets Start and Update.
        if (m != null && update && m.started) {
          m.Send("Update");
        } else if (m != null && !update && !m.started) {
          m.started = true;
          m.Send("Start");
        }
      }
    }

    static void Forget(GameObject g) {
      GameObject.all.Remove(g);
      for (int i = 0; i < g.transform.childCount; i++) {
        Forget(g.transform.GetChild(i).gameObject);
      }
    }
  }
}
