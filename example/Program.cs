// The host's part, which Valheim and BepInEx play in the game: a small world built with the stand-ins of
// stubs/, the plugins loaded as the mod loader does, frames played, and what the cookbook shows printed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BepInEx;
using BepInEx.Bootstrap;
using Cookbook;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Build registers the plugins as it adds them, since the stub's AddComponent runs Awake at once,
// so the cookbook's config entries and window exist before the first frame.
Player player = Game.Build();
Show("1. Five seconds with the inventory closed");
Game.Frame(300);
// The inventory is still hidden, so Plugin.Update takes its first branch and ignores the key.
Game.Frame(1, KeyCode.K);
Show("2. The open key with the inventory closed: nothing opens");
// Makes InventoryGui visible, so the K pressed in the next frame reaches the open branch of
// Plugin.Update.
Game.Gui.Show();
Game.Frame(1, KeyCode.K);
Show("   The inventory opens, then the key: grouped by type, sorted by name");
// Click matches a button by its object name or by its own TMP text, and the first match in child
// order is used.
Game.Click("ColHealth");
Show("3. Health clicked: high to low");
Game.Click("ColHealth");
Show("   Health clicked again: low to high");
// Each group button is clicked in turn and the list is printed after each click, ending back at
// grouping by type.
foreach (string group in new[] { "GroupStation", "GroupNone", "GroupType" })
{
  Game.Click(group);
  Show("4. " + group);
}
// Takes the first Toggle found depth-first under the window; the stub's isOn setter notifies its
// listeners only when the value changes, so this fires once.
Game.Window.GetComponentsInChildren<Toggle>(true)[0].isOn = true;
Show("5. Show undiscovered");
// Icon 0 is the food's own icon in its row and icon 1 is the first ingredient's; each tooltip line
// is indented by two spaces to sit under its heading.
Console.WriteLine("\n== 6. Hovering the icon of Yggdrasil porridge, then of the first ingredient of Bread\n  " + Game.Hover("Yggdrasil porridge", 0).Replace("\n", "\n  ")
  + "\n  --\n  " + Game.Hover("Bread", 1).Replace("\n", "\n  "));
Console.WriteLine("\n== 7. Two wheel notches down, one up: the list's offset each frame");
// A negative wheel value is a notch down; each value is fed for one frame only, followed by 19
// frames without input, so any movement spread over frames shows in the offsets.
foreach (float wheel in new[] { -0.1f, -0.1f, 0.1f })
{
  List<string> offsets = new List<string>();
  // The offset is Content's anchoredPosition.y, rounded to whole units for printing.
  for (int i = 0; i < 20; i++) { Game.Frame(1, KeyCode.None, i == 0 ? wheel : 0f); offsets.Add(Game.Offset.ToString("0")); }
  Console.WriteLine("  notch " + wheel + ": " + string.Join(" ", offsets));
}
// "$item_porridge" is the name key that Word gave porridge in Build, and FoodData.Knows checks
// m_name against the known materials, so the food now counts as found.
player.m_knownMaterial.Add("$item_porridge");
// The inventory stays visible after X closes the window, so the K in the next frame opens it
// again.
Game.Click("X");
Game.Frame(1, KeyCode.K);
Show("8. Yggdrasil porridge discovered; closed with X and opened again");
Game.Gui.Hide();
// One frame is enough: Plugin.Update sees the inventory hidden and closes the window.
Game.Frame();
Show("9. The inventory closes");

// Prints the heading and then every line of Screen, indented, or a note when the cookbook is
// closed.
static void Show(string heading)
{
  Console.WriteLine("\n== " + heading);
  Console.WriteLine(Game.IsOpen ? "  " + string.Join("\n  ", Game.Screen()) : "  (the cookbook is not open)");
}

// The Cooking mod, which gives the food bonus that the cookbook shows.
[BepInPlugin("org.bepinex.plugins.cooking", "Cooking", "1.0.0")]
public class CookingMod : BaseUnityPlugin
{
  /// <summary>
  /// Binds the four keys that CookingBonus.Current reads, all at 1.3; at the player's skill of 50
  /// each factor becomes 1 + 0.3 × 50 / 100 = 1.15, and "Regen" becomes the healing factor.
  /// </summary>
  void Awake() { foreach (string stat in new[] { "Health", "Stamina", "Eitr", "Regen" }) Config.Bind("2 - Cooking", stat + " Increase Factor", 1.3f); }
}

/// <summary>
/// Host-side helpers that build the world, drive frames and read the cookbook's UI back as text.
/// </summary>
public static class Game
{
  // id|name|health|stamina|eitr|seconds|healing; materials have no stats.
  static readonly string[] Items = {
    "raspberry|Raspberries|7|20|0|600|1", "blueberries|Blueberries|8|25|0|600|1", "mushroom|Mushroom|15|15|0|900|1",
    "rawmeat|Raw meat", "cookedmeat|Cooked meat|30|10|0|1200|2", "queensjam|Queens jam|14|44|0|1200|2",
    "sauce|Minced meat sauce|40|13|0|1500|3", "flour|Barley flour", "dough|Bread dough", "bread|Bread|23|70|0|1500|2",
    "sap|Sap", "porridge|Yggdrasil porridge|27|13|80|1800|3" };
  // result|yield|ingredient amount|...; all at the cauldron.
  static readonly string[] Recipes = { "queensjam|4|raspberry 8|blueberries 6", "sauce|1|cookedmeat 1|mushroom 2", "dough|1|flour 10", "porridge|1|sap 4|mushroom 1" };
  // station|name|from|to
  static readonly string[] Cooking = { "cookingstation|Cooking station|rawmeat|cookedmeat", "oven|Stone oven|dough|bread" };
  /// <summary>
  /// Seconds per simulated frame: Frame adds it to Time.time and sets it as unscaledDeltaTime,
  /// which Plugin.Update passes to Scroll.
  /// </summary>
  const float Step = 0.02f;

  public static GameObject Plugins;
  public static InventoryGui Gui;
  /// <summary>
  /// The cookbook lives beside InventoryGui under the GUI canvas; the null-conditional gives null
  /// until an object named FentetorCookbook exists.
  /// </summary>
  public static Transform Window => Gui.transform.parent.Find("FentetorCookbook")?.Find("Window");
  /// <summary>
  /// Comparing with true turns a null, when the cookbook has not been built yet, into false.
  /// </summary>
  public static bool IsOpen => Gui.transform.parent.Find("FentetorCookbook")?.GetComponent<Canvas>().enabled == true;
  public static float Offset => Window.Find("List").Find("Content").GetComponent<RectTransform>().anchoredPosition.y;

  // The world the game has when the player is in it: its items, recipes and stations, the
  // player, the inventory screen, and the plugins loaded.
  public static Player Build(bool cookingMod = true)
  {
    // Clears the registry so that a second Build does not keep the plugins of an earlier world;
    // each plugin's constructor adds itself again.
    Chainloader.PluginInfos.Clear();
    Time.time = 0f;
    ObjectDB db = new GameObject("ObjectDB").AddComponent<ObjectDB>();
    ZNetScene scene = new GameObject("ZNetScene").AddComponent<ZNetScene>();
    Dictionary<string, ItemDrop> items = new Dictionary<string, ItemDrop>();
    foreach (string[] f in Items.Select(line => line.Split('|')))
    {
      // Creates the item's ItemDrop, stores it under its id for recipes and stations to refer to,
      // and takes its shared data for the lines below.
      ItemDrop.ItemData.SharedData item = (items[f[0]] = new GameObject(f[0]).AddComponent<ItemDrop>()).m_itemData.m_shared;
      // Word registers the display name and returns the "$item_..." key, so names go through
      // Localization as the game's do.
      item.m_name = Word("item_" + f[0], f[1]);
      item.m_description = "Found or made in Valheim.";
      item.m_icons = new[] { new Sprite { name = f[0] } };
      // Lines with only an id and a name are materials; longer lines are consumables whose fields
      // 2 to 6 are health, stamina, eitr, seconds and healing.
      item.m_itemType = f.Length > 2 ? ItemDrop.ItemData.ItemType.Consumable : ItemDrop.ItemData.ItemType.Material;
      if (f.Length > 2) (item.m_food, item.m_foodStamina, item.m_foodEitr, item.m_foodBurnTime, item.m_foodRegen) = (float.Parse(f[2]), float.Parse(f[3]), float.Parse(f[4]), float.Parse(f[5]), float.Parse(f[6]));
      db.m_items.Add(items[f[0]].gameObject);
    }
    CraftingStation cauldron = new GameObject("piece_cauldron").AddComponent<CraftingStation>();
    cauldron.m_name = Word("piece_cauldron", "Cauldron");
    // f[0] is the result, f[1] the yield and every later field is "id amount"; for example
    // "queensjam|4|raspberry 8|blueberries 6" gives a recipe yielding 4 from 8 raspberries and 6
    // blueberries.
    foreach (string[] f in Recipes.Select(line => line.Split('|')))
      db.m_recipes.Add(new Recipe { m_item = items[f[0]], m_amount = int.Parse(f[1]), m_craftingStation = cauldron, m_resources = f.Skip(2).Select(r => r.Split(' '))
        .Select(r => new Piece.Requirement { m_resItem = items[r[0]], m_amount = int.Parse(r[1]) }).ToArray() });
    // Cooking stations go into ZNetScene's prefabs, not ObjectDB, because that is where FoodData
    // looks for CookingStation components.
    foreach (string[] f in Cooking.Select(line => line.Split('|')))
    {
      CookingStation station = new GameObject(f[0]).AddComponent<CookingStation>();
      station.m_name = Word("piece_" + f[0], f[1]);
      station.m_conversion.Add(new CookingStation.ItemConversion { m_from = items[f[2]], m_to = items[f[3]] });
      scene.m_prefabs.Add(station.gameObject);
    }

    // Known materials and recipes hold name keys: raspberries are known as a material, queens jam
    // through its recipe, and blueberries not at all.
    Player player = Player.m_localPlayer = new GameObject("Player").AddComponent<Player>();
    player.m_knownMaterial.UnionWith(new[] { "$item_raspberry", "$item_mushroom", "$item_cookedmeat", "$item_bread" });
    player.m_knownRecipes.UnionWith(new[] { "$item_queensjam", "$item_sauce" });
    // Cooking at 50 puts the Cooking mod's factors halfway between 1 and their configured value.
    player.m_skills[Skills.SkillType.Cooking] = 50f;

    // A canvas holding InventoryGui with the children it is given below: recipe name, crafting
    // panel, craft tab, recipe scrollbar and player grid, each with the sprite, font or text set
    // here.
    GameObject hud = new GameObject("GUI", typeof(RectTransform));
    hud.AddComponent<Canvas>();
    hud.AddComponent<CanvasScaler>().uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
    Gui = Child<InventoryGui>(hud.transform, "InventoryGui");
    Gui.m_recipeName = Child<TextMeshProUGUI>(Gui.transform, "RecipeName");
    Gui.m_recipeName.font = new TMP_FontAsset { name = "Norse" };
    Gui.m_crafting = Child<RectTransform>(Gui.transform, "Crafting");
    Child<Image>(Gui.m_crafting, "Bkg").sprite = new Sprite { name = "woodpanel" };
    Gui.m_tabCraft = Child<Button>(Gui.transform, "TabCraft");
    Child<TextMeshProUGUI>(Gui.m_tabCraft.transform, "Text").text = "Craft";
    Gui.m_recipeListScroll = Child<Scrollbar>(Gui.transform, "RecipeScroll");
    Gui.m_playerGrid = Child<InventoryGrid>(Gui.transform, "PlayerGrid");
    GameObject element = Gui.m_playerGrid.m_elementPrefab = new GameObject("InventoryElement", typeof(RectTransform));
    element.AddComponent<UITooltip>().m_tooltipPrefab = new GameObject("InventoryTooltip");
    Child<Image>(element.transform, "Bkg").sprite = new Sprite { name = "item_background" };

    Plugins = new GameObject("BepInEx_Manager");
    if (cookingMod) Plugins.AddComponent<CookingMod>();
    // Plugin.Awake has already bound WindowHeight with 800, so Bind returns that entry and ignores
    // the 0 default; setting Value to 500 stands in for the player's edited config.
    Plugins.AddComponent<Plugin>().Config.Bind("Window", "WindowHeight", 0f).Value = 500f; // the player's setting: a short window
    return player;
  }

  static string Word(string key, string word)
  {
    Localization.instance.AddWord(key, word);
    return "$" + key;
  }

  /// <summary>
  /// Creates a named child with a RectTransform under parent without world positioning.
  /// </summary>
  static T Child<T>(Transform parent, string name) where T : Component, new()
  {
    GameObject child = new GameObject(name, typeof(RectTransform));
    child.transform.SetParent(parent, false);
    // The constructor already attached a RectTransform, so Child<RectTransform> returns that one
    // rather than adding a second.
    return child.GetComponent<T>() ?? child.AddComponent<T>();
  }

  // Frames as the game plays them: time moves on, the plugins update, then the UI does its part.
  public static void Frame(int count = 1, KeyCode key = KeyCode.None, float wheel = 0f)
  {
    for (int i = 0; i < count; i++)
    {
      // Key and wheel are cleared at the end of the first pass, so they apply only to the first of
      // count frames.
      Input.Down.Add(key);
      Input.Wheel = wheel;
      Time.time += Step;
      Time.unscaledDeltaTime = Step;
      // The plugins update first, then every ScrollRect under the GUI root runs LateUpdate, so
      // clamping sees the scroll the cookbook has just applied.
      Plugins.SendMessage("Update");
      foreach (ScrollRect scroll in Gui.transform.parent.GetComponentsInChildren<ScrollRect>(true)) scroll.LateUpdate();
      Input.Down.Clear();
      key = KeyCode.None;
      wheel = 0f;
    }
  }

  /// <summary>
  /// First throws when no button matches, so a renamed button stops the example there.
  /// </summary>
  public static void Click(string name) =>
    Window.GetComponentsInChildren<Button>(true).First(b => b.name == name || b.GetComponent<TMP_Text>()?.text == name).onClick.Invoke();

  // Points at the icon of a food's row (0) or of an ingredient (1 on), and gives the tooltip shown.
  public static string Hover(string food, int icon)
  {
    // Picks the row whose first text, with tags stripped, starts with the food's name, which skips
    // group headers.
    Transform row = Rows().First(r => Plain(r.GetComponentsInChildren<TMP_Text>(true)[0].text).StartsWith(food));
    // Calls every pointer-enter handler on that icon in component order, so a LazyTooltip added
    // before the UITooltip fills in the text before it is shown.
    foreach (IPointerEnterHandler handler in row.GetComponentsInChildren<UITooltip>(true)[icon].gameObject.GetComponents<IPointerEnterHandler>())
      handler.OnPointerEnter(new PointerEventData());
    return UITooltip.Current;
  }

  // The rows and group headers in the list, top to bottom, each as its texts and its ingredients' tooltips; then the footer.
  public static List<string> Screen() =>
    Rows().Select(r => string.Join(" | ", Enumerable.Range(0, r.childCount).Select(i => Shown(r.GetChild(i), i > 0)).Where(s => s != "")))
      .Append(Plain(Window.GetChild(Window.childCount - 1).GetComponent<TMP_Text>().text)).ToList();

  /// <summary>
  /// Leaves out children placed at y of -90000 or lower and orders the rest by descending y, which
  /// is top to bottom on screen.
  /// </summary>
  static IEnumerable<Transform> Rows()
  {
    Transform content = Window.Find("List").Find("Content");
    return Enumerable.Range(0, content.childCount).Select(content.GetChild)
      .Where(r => ((RectTransform)r).anchoredPosition.y > -90000f).OrderByDescending(r => ((RectTransform)r).anchoredPosition.y);
  }

  static string Shown(Transform part, bool tooltip)
  {
    UITooltip tip = part.GetComponent<UITooltip>();
    TMP_Text text = part.GetComponent<TMP_Text>();
    return tip != null && tooltip ? "[" + tip.m_text.Replace("\n", ", ") + "]" : text != null ? Plain(text.text) : "";
  }

  /// <summary>
  /// Removes rich-text tags such as colour tags so that only the visible words are printed.
  /// </summary>
  static string Plain(string text) => Regex.Replace(text, "<[^>]+>", "");
}
