// Stand-in for Unity's UI and event system (Unity is not rebuilt here): only what src/Assets uses.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events {
  public class UnityEvent {
    Action calls;

    public void AddListener(Action call) {
      this.calls += call;
    }

    public void Invoke() {
      if (this.calls != null) {
        this.calls();
      }
    }
  }
}

namespace UnityEngine.EventSystems {
  public interface IPointerClickHandler {
    void OnPointerClick(PointerEventData eventData);
  }

  public class PointerEventData {
    public enum InputButton { Left, Right }

    public InputButton button;
  }
}

namespace UnityEngine.UI {
  public class Graphic : Behaviour {
    public Color color = new Color(1, 1, 1, 1);
  }

  public class Text : Graphic {
    public string text = "";
  }

  public class Image : Graphic {
  }

  // A click on the element: onClick fires on a left click.
  public class Button : Behaviour, IPointerClickHandler {
    public UnityEvent onClick = new UnityEvent();

    public void OnPointerClick(PointerEventData eventData) {
      if (eventData.button == PointerEventData.InputButton.Left) {
        this.onClick.Invoke();
      }
    }

    // Each copy has its own listeners.
    internal override Component Clone() {
      Button b = (Button)base.Clone();
      b.onClick = new UnityEvent();
      return b;
    }
  }
}
