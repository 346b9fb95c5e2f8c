// Stand-in for Valheim, the game: the classes of its own that the mod reads and the host sets up. Not the game's code.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InventoryGui : MonoBehaviour
{
  public static InventoryGui instance;
  public TMP_Text m_recipeName;
  public InventoryGrid m_playerGrid;
  public RectTransform m_crafting;
  public Button m_tabCraft;
  public Scrollbar m_recipeListScroll;
  bool m_shown;
  void Awake() => instance = this;
  public static bool IsVisible() => instance != null && instance.m_shown;
  public void Show() => m_shown = true;
  public void Hide() => m_shown = false;
}

public class InventoryGrid : MonoBehaviour { public GameObject m_elementPrefab; }

public class UITooltip : MonoBehaviour, IPointerEnterHandler
{
  public static string Current; // the tooltip on screen: its topic and text, or null
  public GameObject m_tooltipPrefab;
  public string m_topic = "", m_text = "";
  /// <summary>
  /// This stub only stores the topic and text; the anchor and offset are ignored, whereas the game
  /// uses them to position the tooltip.
  /// </summary>
  public void Set(string topic, string text, RectTransform anchor = null, Vector2 anchorOffset = default) { m_topic = topic; m_text = text; }
  public void OnPointerEnter(PointerEventData eventData) => Current = Localization.instance.Localize(m_topic + "\n" + m_text);
  public static void HideTooltip() => Current = null;
}

public class Skills { public enum SkillType { None, Cooking = 105 } }

public class Player : MonoBehaviour
{
  public static Player m_localPlayer;
  public HashSet<string> m_knownMaterial = new HashSet<string>(), m_knownRecipes = new HashSet<string>();
  public Dictionary<Skills.SkillType, float> m_skills = new Dictionary<Skills.SkillType, float>();
  public bool IsKnownMaterial(string name) => m_knownMaterial.Contains(name);
  public bool IsRecipeKnown(string name) => m_knownRecipes.Contains(name);
  public float GetSkillLevel(Skills.SkillType skill) => m_skills.TryGetValue(skill, out float level) ? level : 0f;
}

public class ObjectDB : MonoBehaviour
{
  public static ObjectDB instance;
  public List<GameObject> m_items = new List<GameObject>();
  public List<Recipe> m_recipes = new List<Recipe>();
  void Awake() => instance = this;
}

public class ZNetScene : MonoBehaviour
{
  public static ZNetScene instance;
  public List<GameObject> m_prefabs = new List<GameObject>();
  void Awake() => instance = this;
}

public class ItemDrop : MonoBehaviour
{
  public ItemData m_itemData = new ItemData();

  public class ItemData
  {
    public enum ItemType { None, Material, Consumable }
    public class SharedData
    {
      public string m_name = "", m_description = "";
      public ItemType m_itemType;
      public Sprite[] m_icons;
      public float m_food, m_foodStamina, m_foodEitr, m_foodBurnTime, m_foodRegen;
    }
    public SharedData m_shared = new SharedData();
    public Sprite GetIcon() => m_shared.m_icons[0];
    public string GetTooltip() => Localization.instance.Localize(m_shared.m_description) + "\nHealth: " + m_shared.m_food + "\nStamina: " + m_shared.m_foodStamina
      + "\nEitr: " + m_shared.m_foodEitr + "\nDuration: " + m_shared.m_foodBurnTime + "s\nHealing: " + m_shared.m_foodRegen + " hp/tick";
  }
}

public class Piece : MonoBehaviour { public class Requirement { public ItemDrop m_resItem; public int m_amount = 1; } }

public class Recipe : Object
{
  public ItemDrop m_item;
  public int m_amount = 1;
  public bool m_enabled = true;
  public CraftingStation m_craftingStation;
  public Piece.Requirement[] m_resources;
}

public class CraftingStation : MonoBehaviour { public string m_name = ""; }

public class CookingStation : MonoBehaviour
{
  public class ItemConversion { public ItemDrop m_from, m_to; }
  public string m_name = "";
  public List<ItemConversion> m_conversion = new List<ItemConversion>();
}

public class Localization
{
  public static readonly Localization instance = new Localization();
  readonly Dictionary<string, string> m_words = new Dictionary<string, string>();
  public void AddWord(string key, string value) => m_words[key] = value;
  /// <summary>
  /// An unknown $token is left as written here; the game instead shows the key in square brackets.
  /// </summary>
  public string Localize(string text) => Regex.Replace(text, @"\$(\w+)", m => m_words.TryGetValue(m.Groups[1].Value, out string word) ? word : m.Value);
}
