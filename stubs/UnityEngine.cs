// Stand-in for Unity's engine (UnityEngine): the objects, components and values the mod and the example use. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
  public class Object { public virtual string name { get; set; }
    /// <summary>
    /// Only GameObjects can be copied here; Unity also accepts a component, clones its whole
    /// GameObject and returns the copy's component.
    /// </summary>
    public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
    {
      GameObject copy = ((GameObject)(Object)original).Copy();
      copy.transform.SetParent(parent, worldPositionStays);
      return (T)(Object)copy;
    }
    /// <summary>
    /// Only detaches the object from its parent, so it stays alive wherever it is referenced; Unity
    /// destroys it after the frame.
    /// </summary>
    public static void Destroy(Object obj) => ((obj as Component)?.gameObject ?? obj as GameObject)?.transform.SetParent(null, false);
  }

  public sealed class GameObject : Object
  {
    readonly List<Component> _components = new List<Component>();
    /// <summary>
    /// Of the listed types only RectTransform is honoured, as the transform; Unity adds every
    /// listed component.
    /// </summary>
    public GameObject(string name, params Type[] components) { this.name = name; Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform()); }
    public Transform transform => (Transform)_components[0];
    Component Attach(Component c) { c.gameObject = this; _components.Add(c); return c; }
    public T AddComponent<T>() where T : Component, new() { T c = (T)Attach(new T()); c.Call("Awake"); return c; }
    public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
    public T[] GetComponents<T>() => _components.OfType<T>().ToArray();
    public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponents<T>().Concat(transform.Children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(true))).ToArray();
    public void SendMessage(string method) { foreach (Component c in _components.ToArray()) c.Call(method); }
    internal GameObject Copy()
    {
      GameObject copy = new GameObject(name);
      copy._components.Clear();
      foreach (Component c in _components) copy.Attach(c.Clone());
      foreach (Transform child in transform.Children) child.gameObject.Copy().transform.SetParent(copy.transform, false);
      return copy;
    }
  }

  public class Component : Object
  {
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInParent<T>() { T c = GetComponent<T>(); return c != null || transform.parent == null ? c : transform.parent.GetComponentInParent<T>(); }
    public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
    internal virtual Component Clone() => (Component)MemberwiseClone();
    internal void Call(string method)
    {
      for (Type t = GetType(); t != null; t = t.BaseType)
      {
        MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
        if (m != null) { m.Invoke(this, null); return; }
      }
    }
  }

  public class Behaviour : Component { public bool enabled = true; }
  public class MonoBehaviour : Behaviour { }

  public class Transform : Component
  {
    internal List<Transform> Children = new List<Transform>();
    public Transform parent { get; private set; }
    public int childCount => Children.Count;
    public Transform GetChild(int index) => Children[index];
    /// <summary>
    /// Matches a direct child's name only; Unity's Find also follows paths such as "List/Content".
    /// </summary>
    public Transform Find(string name) => Children.FirstOrDefault(c => c.name == name);
    public void SetParent(Transform parent, bool worldPositionStays) { this.parent?.Children.Remove(this); this.parent = parent; parent?.Children.Add(this); }
    internal override Component Clone() { Transform t = (Transform)base.Clone(); t.Children = new List<Transform>(); t.parent = null; return t; }
  }

  public class RectTransform : Transform
  {
    /// <summary>
    /// Plain fields here: setting offsetMin or offsetMax changes neither sizeDelta nor
    /// anchoredPosition, and rect ignores them, whereas in Unity they are linked.
    /// </summary>
    public Vector2 anchorMin, anchorMax, pivot, sizeDelta, anchoredPosition, offsetMin, offsetMax;
    public Rect rect
    {
      get
      {
        Rect p = parent is RectTransform r ? r.rect : default;
        return new Rect(0f, 0f, (anchorMax.x - anchorMin.x) * p.width + sizeDelta.x, (anchorMax.y - anchorMin.y) * p.height + sizeDelta.y);
      }
    }
  }

  public struct Rect { public float x, y, width, height; public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; } }

  public struct Vector2
  {
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 zero => new Vector2(0f, 0f);
    public static Vector2 one => new Vector2(1f, 1f);
    public float sqrMagnitude => x * x + y * y;
    public static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
    public static float Distance(Vector2 a, Vector2 b) => Mathf.Sqrt((a - b).sqrMagnitude);
    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
  }

  public struct Color
  {
    public float r, g, b, a;
    public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static Color white => new Color(1f, 1f, 1f);
    public static Color black => new Color(0f, 0f, 0f);
  }

  public struct Color32 { public byte r, g, b, a; public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; } }

  public static class Mathf
  {
    public static float Sqrt(float f) => (float)Math.Sqrt(f);
    public static float Abs(float f) => Math.Abs(f);
    public static float Sign(float f) => f >= 0f ? 1f : -1f;
    public static float Exp(float f) => (float)Math.Exp(f);
    public static float Round(float f) => (float)Math.Round(f);
    public static int RoundToInt(float f) => (int)Math.Round(f);
    public static float Min(float a, float b) => Math.Min(a, b);
    public static float Max(float a, float b) => Math.Max(a, b);
    public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
    public static float Clamp01(float value) => Clamp(value, 0f, 1f);
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
  }

  /// <summary>
  /// Writable fields set by the host; in Unity these are read-only properties that the engine
  /// advances.
  /// </summary>
  public static class Time { public static float time, unscaledDeltaTime; }

  public enum KeyCode { None, K }

  // What the host presses for the next frame; it clears them after.
  public static class Input
  {
    public static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();
    public static float Wheel;
    public static bool GetKeyDown(KeyCode key) => Down.Contains(key);
    public static float GetAxis(string axis) => axis == "Mouse ScrollWheel" ? Wheel : 0f;
  }

  public enum TextureFormat { RGBA32 }
  public enum FilterMode { Point, Bilinear }

  public class Texture2D : Object
  {
    public FilterMode filterMode;
    public Color32[] Pixels;
    public Texture2D(int width, int height, TextureFormat format, bool mipChain) { }
    public void SetPixels32(Color32[] colors) => Pixels = colors;
    public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
  }

  public class Sprite : Object
  {
    public Texture2D texture;
    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture };
  }

  public enum RenderMode { ScreenSpaceOverlay }

  public class Canvas : Behaviour
  {
    public RenderMode renderMode;
    public int sortingOrder;
    public Canvas rootCanvas => transform.parent?.GetComponentInParent<Canvas>()?.rootCanvas ?? this;
  }

  public class CanvasGroup : Component { public float alpha = 1f; }
  public class Material : Object { }
}
