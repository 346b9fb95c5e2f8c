using UnityEngine;
using UnityEngine.EventSystems;

namespace Cookbook
{
  // Builds a food's tooltip on the first hover rather than for every row up
  // front. Added before the icon's UITooltip, so it runs first.
  internal sealed class LazyTooltip : MonoBehaviour, IPointerEnterHandler
  {
    internal Food Food;
    internal UITooltip Tooltip;
    bool _set;

    public void OnPointerEnter(PointerEventData eventData)
    {
      // The text is built only once. Reset makes the next hover build it again, for example after
      // Known changes.
      if (_set) return;
      _set = true;
      string text = Food.Item.GetTooltip();
      if (!Food.Known) text = "<color=#9a948a>Not found yet.</color>\n" + text;
      Tooltip.Set(Food.Name, text, null, default(Vector2));
    }

    internal void Reset() => _set = false;
  }
}
