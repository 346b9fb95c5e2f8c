// Stand-in for TextMeshPro (TMPro): the text component and the options the mod sets. Not TextMeshPro's code.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
  public enum TextAlignmentOptions { Left, Center, Right, BottomRight }
  public enum TextWrappingModes { NoWrap, Normal }
  public enum TextOverflowModes { Overflow, Ellipsis }

  public class TMP_FontAsset : Object { }

  public class TMP_Text : Graphic
  {
    /// <summary>
    /// A plain field here, so setting it rebuilds nothing, unlike in TextMeshPro.
    /// </summary>
    public string text;
    public TMP_FontAsset font;
    public Material fontSharedMaterial;
    public float fontSize, outlineWidth;
    public TextAlignmentOptions alignment;
    public TextWrappingModes textWrappingMode;
    public TextOverflowModes overflowMode;
    public bool richText;
    public Color outlineColor;
  }

  public class TextMeshProUGUI : TMP_Text { }
}
