/*
 * Drives the cookbook mod through its in-game window and also calls its data classes directly.
 * Every test starts from a fresh world made by Game.Build, then advances frames (optionally with a
 * key press or a wheel delta), clicks controls by name and reads the rendered lines. A line
 * containing " | " is a food row whose first cell is the name; other lines are group headers, and
 * the last line is the footer summary. FoodData.Collect and CookingBonus.Current are checked
 * against the same built player without opening the window.
 */
using System.Collections.Generic;
using System.Linq;
using Cookbook;
using UnityEngine;
using Xunit;

// The stand-ins hold the game's instances and the loaded plugins: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CookbookTests
{
  // The example's world, the inventory shown and the cookbook opened with its key.
  static Player Open(bool cookingMod = true)
  {
    // The key only opens the cookbook while the inventory is visible, so the inventory is shown
    // before the K frame.
    Player player = Game.Build(cookingMod);
    Game.Gui.Show();
    Game.Frame(1, KeyCode.K);
    return player;
  }

  /// <summary>
  /// Inactive children are included, so the toggle is found even when it is hidden; the first
  /// Toggle is taken to be the show-undiscovered switch.
  /// </summary>
  static void ShowUndiscovered() => Game.Window.GetComponentsInChildren<UnityEngine.UI.Toggle>(true)[0].isOn = true;

  /// <summary>
  /// The name is the first " | " cell; headers and the footer have no separator, so they drop out.
  /// </summary>
  static List<string> Names() => Game.Screen().Where(l => l.Contains(" | ")).Select(l => l.Split(" | ")[0]).ToList();

  [Fact]
  public void KeyOpensOnlyWithTheInventoryAndTheInventoryOrXCloses()
  {
    Game.Build();
    // With the inventory still hidden, K is ignored.
    Game.Frame(1, KeyCode.K);
    Assert.False(Game.IsOpen);
    Game.Gui.Show();
    Game.Frame(1, KeyCode.K);
    Assert.True(Game.IsOpen);
    // A second K closes the window, so the key toggles it.
    Game.Frame(1, KeyCode.K);
    Assert.False(Game.IsOpen);
    Game.Frame(1, KeyCode.K);
    Game.Click("X");
    Assert.False(Game.IsOpen);
    Game.Frame(1, KeyCode.K);
    Game.Gui.Hide();
    // Hiding the inventory closes the cookbook on the next frame without any key.
    Game.Frame();
    Assert.False(Game.IsOpen);
  }

  [Fact]
  public void ListShowsTheDiscoveredFoodsWithTheirStatsStationAndIngredients()
  {
    Open();
    List<string> screen = Game.Screen();
    Assert.Contains("Queens jam | 14 +2 | 44 +7 | - | 58 +9 | 20m | 2 +0.3 | Cauldron x4 | [8x Raspberries] | 8 | [6x Blueberries] | 6", screen);
    Assert.Contains("Cooked meat | 30 +5 | 10 +2 | - | 40 +6 | 20m | 2 +0.3 | Cooking station | [1x Raw meat]", screen);
    Assert.Contains("Raspberries | 7 +1 | 20 +3 | - | 27 +4 | 10m | 1 +0.2 | found in the world", screen);
    Assert.Contains("Bread | 23 +3 | 70 +11 | - | 93 +14 | 25m | 2 +0.3 | Stone oven | [1x Bread dough, Made at Cauldron] | = | [10x Barley flour] | 10", screen);
    // Rows follow the default grouping by type: Health (Cooked meat, Minced meat sauce), then
    // Stamina (Bread, Queens jam, Raspberries), then Balanced (Mushroom).
    Assert.Equal(new[] { "Cooked meat", "Minced meat sauce", "Bread", "Queens jam", "Raspberries", "Mushroom" }, Names());
    // Blueberries and Yggdrasil porridge are the two foods not yet discovered, so the count is 6
    // of 8.
    Assert.StartsWith("Discovered 6 of 8 foods.", screen.Last());
  }

  [Fact]
  public void HeaderClickSortsNumbersHighFirstWordsAToZAndAgainReverses()
  {
    Open();
    // Grouping is turned off so that the sort applies across the whole list rather than within
    // each group.
    Game.Click("GroupNone");
    Game.Click("ColHealth");
    Assert.Equal(new[] { "Minced meat sauce", "Cooked meat", "Bread", "Mushroom", "Queens jam", "Raspberries" }, Names());
    Game.Click("ColHealth");
    Assert.Equal(new[] { "Raspberries", "Queens jam", "Mushroom", "Bread", "Cooked meat", "Minced meat sauce" }, Names());
    // Gathered foods have an empty station and sort first, ahead of Cauldron, Cooking station and
    // Stone oven.
    Game.Click("ColMade at");
    Assert.Equal(new[] { "Mushroom", "Raspberries", "Minced meat sauce", "Queens jam", "Cooked meat", "Bread" }, Names());
  }

  [Fact]
  public void GroupsByTypeStationWithGatheredLastAndNone()
  {
    Open();
    string Headers() => string.Join(", ", Game.Screen().SkipLast(1).Where(l => !l.Contains(" | ")));
    Assert.Equal("Health  (2), Stamina  (3), Balanced  (1)", Headers());
    Game.Click("GroupStation");
    // Gathered is placed last even though it would sort before Stone oven alphabetically.
    Assert.Equal("Cauldron  (2), Cooking station  (1), Stone oven  (1), Gathered  (2)", Headers());
    Game.Click("GroupNone");
    Assert.Equal("", Headers());
  }

  [Fact]
  public void ShowUndiscoveredAddsThemMarkedAndKeepsTheChoice()
  {
    Open();
    ShowUndiscovered();
    Assert.Equal(new[] { "Blueberries (not found yet)", "Yggdrasil porridge (not found yet)" },
      Names().Where(n => n.Contains("not found")));
    // The toggle's state is written to the plugin setting, so the choice outlasts the window.
    Assert.True(Plugin.ShowUndiscovered.Value);
  }

  [Fact]
  public void CookingModBonusIsShownInGreenOnlyWhenLoaded()
  {
    Open();
    Assert.Contains("Cooked meat | 30 +5 | 10 +2 | - | 40 +6 | 20m | 2 +0.3 | Cooking station | [1x Raw meat]", Game.Screen());
    // The green figures fit a 15% bonus at Cooking 50; for example, 44 stamina × 0.15 = 6.6 is
    // shown as +7, and the durations stay unchanged.
    Assert.EndsWith("Green: your Cooking skill bonus (Cooking 50).", Game.Screen().Last());
    Open(false);
    Assert.Contains("Cooked meat | 30 | 10 | - | 40 | 20m | 2 | Cooking station | [1x Raw meat]", Game.Screen());
    Assert.DoesNotContain("Green", Game.Screen().Last());
  }

  [Fact]
  public void TooltipsAreBuiltOnFirstHoverAndAgainAfterReset()
  {
    Player player = Open();
    ShowUndiscovered();
    Assert.StartsWith("Yggdrasil porridge\n<color=#9a948a>Not found yet.</color>\nFound or made in Valheim.\nHealth: 27", Game.Hover("Yggdrasil porridge", 0));
    // Hovering the second target in the Bread row gives the tooltip for its pre-cooked ingredient
    // rather than for the food.
    Assert.Equal("Bread dough\n1x Bread dough\nMade at Cauldron", Game.Hover("Bread", 1));
    player.m_knownMaterial.Add("$item_porridge");
    // Closing and reopening makes the tooltips be built again, so the porridge, now known, loses
    // its grey not-found line.
    Game.Click("X");
    Game.Frame(1, KeyCode.K);
    Assert.StartsWith("Yggdrasil porridge\nFound or made in Valheim.", Game.Hover("Yggdrasil porridge", 0));
  }

  [Fact]
  public void WheelMovesByScrollRowsGlidesAndStopsAtTheEnds()
  {
    Open();
    ShowUndiscovered();
    // A downward notch glides, so after one frame the offset lies partway toward 132.
    Game.Frame(1, KeyCode.None, -0.1f);
    Assert.InRange(Game.Offset, 1f, 131f);
    Game.Frame(30);
    // Each notch moves three rows of 44.
    Assert.Equal(3 * 44f, Game.Offset);
    Game.Frame(1, KeyCode.None, -0.1f);
    Game.Frame(30);
    // The second notch would reach 264, but it is clamped at the content height minus the
    // 306-pixel view: 352 + 160 + 6 − 306 = 212.
    Assert.Equal(8 * 44f + 4 * 40f + 6f - 306f, Game.Offset); // the end
    Game.Frame(1, KeyCode.None, 0.1f);
    Game.Frame(1, KeyCode.None, 0.1f);
    // Two upward notches would move 264 from 212, and the offset is clamped at 0.
    Game.Frame(30);
    Assert.Equal(0f, Game.Offset);
  }

  [Fact]
  public void FoodDiscoveredAfterTheListWasMadeShowsOnReopening()
  {
    Player player = Open();
    Game.Frame(1, KeyCode.K);
    // The porridge is discovered while the window is closed; reopening must rebuild the list,
    // which makes the count 7 of 8.
    player.m_knownMaterial.Add("$item_porridge");
    Game.Frame(1, KeyCode.K);
    Assert.Contains("Yggdrasil porridge", Names());
    Assert.StartsWith("Discovered 7 of 8 foods.", Game.Screen().Last());
  }

  [Fact]
  public void PrewarmBuildsTheRowsInTheBackgroundBeforeTheFirstOpening()
  {
    Game.Build();
    // No window exists yet after 240 frames; it appears within the next 60 frames, built but not
    // shown, with a row for each of the 8 foods, including the undiscovered ones.
    Game.Frame(240);
    Assert.Null(Game.Window);
    Game.Frame(60);
    Assert.False(Game.IsOpen);
    Assert.Equal(8, Game.Window.Find("List").Find("Content").childCount);
  }

  [Fact]
  public void FoodsAreTypedAndTracedToWhereAndFromWhatTheyAreMade()
  {
    Player player = Game.Build();
    Dictionary<string, Food> foods = FoodData.Collect(player).ToDictionary(f => f.Name);
    // Ingredients made before the main step carry " =", and any note follows in parentheses.
    string Made(Food f) => f.Station + " x" + f.Yield + ": " + string.Join(", ", f.Ingredients.Select(i => i.Amount + " " + i.Name + (i.Before ? " =" : "") + (i.Note != null ? " (" + i.Note + ")" : "")));
    Assert.Equal(new[] { FoodType.Health, FoodType.Stamina, FoodType.Eitr, FoodType.Balanced },
      new[] { "Cooked meat", "Queens jam", "Yggdrasil porridge", "Mushroom" }.Select(n => foods[n].Type));
    Assert.Equal("Cauldron x4: 8 Raspberries, 6 Blueberries", Made(foods["Queens jam"]));
    Assert.Equal("Cooking station x1: 1 Raw meat", Made(foods["Cooked meat"]));
    Assert.Equal("Stone oven x1: 1 Bread dough = (Made at Cauldron), 10 Barley flour", Made(foods["Bread"]));
    Assert.Equal("Cauldron x1: 1 Cooked meat (Made at Cooking station), 2 Mushroom", Made(foods["Minced meat sauce"]));
    // Foods with no enabled recipe or conversion have an empty station, the Gathered group and no
    // ingredients.
    Assert.Equal(("", "Gathered", 0, true), (foods["Raspberries"].Station, foods["Raspberries"].StationGroup, foods["Raspberries"].Ingredients.Count, foods["Raspberries"].Known));
    // Disabling the jam's recipe turns it into a gathered food.
    ObjectDB.instance.m_recipes[0].m_enabled = false;
    Assert.Equal("Gathered", FoodData.Collect(player).Single(f => f.Name == "Queens jam").StationGroup);
  }

  [Fact]
  public void CookingBonusGrowsWithTheSkillUpToTheModsFactors()
  {
    Player player = Game.Build();
    player.m_skills[Skills.SkillType.Cooking] = 100f;
    CookingBonus full = CookingBonus.Current(player);
    // At Cooking 100 every stat reaches the factor 1.3 except duration, which stays at 1.
    Assert.Equal((1.3f, 1.3f, 1.3f, 1.3f, 1f, true), (full.Health, full.Stamina, full.Eitr, full.Healing, full.Duration, full.Active));
    player.m_skills[Skills.SkillType.Cooking] = 0f;
    // At skill 0 the bonus is inactive and the multipliers fall back to 1.
    Assert.Equal((1f, false), (CookingBonus.Current(player).Health, CookingBonus.Current(player).Active));
  }
}
