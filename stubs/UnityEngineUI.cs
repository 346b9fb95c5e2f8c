// Stand-in for Unity's UI (UnityEngine.UI), its events and its pointer events: the parts the mod and the example use. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine.Events
{
  public delegate void UnityAction();
  public delegate void UnityAction<T>(T value);

  public class UnityEvent
  {
    readonly List<UnityAction> _listeners = new List<UnityAction>();
    public void AddListener(UnityAction call) => _listeners.Add(call);
    public void Invoke() { foreach (UnityAction call in _listeners.ToArray()) call(); }
  }

  public class UnityEvent<T>
  {
    readonly List<UnityAction<T>> _listeners = new List<UnityAction<T>>();
    public void AddListener(UnityAction<T> call) => _listeners.Add(call);
    public void Invoke(T value) { foreach (UnityAction<T> call in _listeners.ToArray()) call(value); }
  }
}

namespace UnityEngine.EventSystems
{
  public class PointerEventData { }
  public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
  using UnityEngine.Events;

  public class Graphic : MonoBehaviour
  {
    public Color color = Color.white;
    public bool raycastTarget = true;
    public Material material;
    public RectTransform rectTransform => (RectTransform)transform;
  }

  public class Image : Graphic
  {
    public enum Type { Simple, Sliced }
    public Sprite sprite;
    public Type type;
    public bool preserveAspect;
    public float pixelsPerUnitMultiplier = 1f;
  }

  public class Selectable : MonoBehaviour { public bool interactable = true; public Graphic targetGraphic; }

  public class Button : Selectable
  {
    public class ButtonClickedEvent : UnityEvent { }
    public ButtonClickedEvent onClick = new ButtonClickedEvent();
  }

  public class Toggle : Selectable
  {
    bool _on;
    public Graphic graphic;
    public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
    public bool isOn { get => _on; set { if (_on == value) return; _on = value; onValueChanged.Invoke(value); } }
    public void SetIsOnWithoutNotify(bool value) => _on = value;
  }

  /// <summary>
  /// Holds no value or size, so moving the content does not move the bar here as it does in Unity.
  /// </summary>
  public class Scrollbar : Selectable
  {
    public enum Direction { LeftToRight, BottomToTop }
    public class ScrollEvent : UnityEvent<float> { }
    public ScrollEvent onValueChanged = new ScrollEvent();
    public Direction direction;
  }

  public class ScrollRect : MonoBehaviour
  {
    public enum MovementType { Unrestricted, Elastic, Clamped }
    public enum ScrollbarVisibility { Permanent, AutoHide }
    public RectTransform content, viewport;
    public bool horizontal = true, vertical = true, inertia = true;
    public MovementType movementType = MovementType.Elastic;
    public float scrollSensitivity = 1f;
    public Scrollbar verticalScrollbar;
    public ScrollbarVisibility verticalScrollbarVisibility;
    float Range => Mathf.Max(0f, content.rect.height - viewport.rect.height);
    public float verticalNormalizedPosition { set => content.anchoredPosition = new Vector2(content.anchoredPosition.x, (1f - value) * Range); }
    // The game's UI runs this each frame: Clamped movement keeps the content within the view.
    public void LateUpdate()
    {
      // Only Clamped movement is applied; Unity's ScrollRect also pulls Elastic content back,
      // keeps moving under inertia and takes wheel input itself.
      if (movementType == MovementType.Clamped) content.anchoredPosition = new Vector2(content.anchoredPosition.x, Mathf.Clamp(content.anchoredPosition.y, 0f, Range));
    }
  }

  public class RectMask2D : MonoBehaviour { }
  public class GraphicRaycaster : Behaviour { }

  public class CanvasScaler : MonoBehaviour
  {
    public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize }
    public enum ScreenMatchMode { MatchWidthOrHeight, Expand }
    public ScaleMode uiScaleMode;
    public ScreenMatchMode screenMatchMode;
    public float scaleFactor = 1f, matchWidthOrHeight, referencePixelsPerUnit = 100f;
    public Vector2 referenceResolution;
  }
}
