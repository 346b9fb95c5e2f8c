/*
 * Builds the cookbook's food list from the game's data: every consumable item in ObjectDB with any
 * health, stamina or eitr becomes a Food, typed by its largest stat and tied to the station that
 * makes it. A food made by an enabled recipe takes that recipe's yield and requirements as
 * ingredients. One made at a cooking station takes its raw item as the single ingredient, followed
 * by that raw item's own recipe requirements if it has a recipe. Each ingredient notes where it is
 * made, and UpdateKnown refreshes only the Known flags, so Collect need not run again when the
 * player discovers something.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Cookbook
{
  internal enum FoodType { Health, Stamina, Eitr, Balanced }

  internal sealed class Food
  {
    internal ItemDrop.ItemData Item;
    internal string Name, Station, StationGroup;
    internal Sprite Icon;
    internal float Health, Stamina, Eitr, Duration, Healing;
    internal float Total => Health + Stamina + Eitr;
    internal FoodType Type;
    internal int Yield;
    internal readonly List<Ingredient> Ingredients = new List<Ingredient>();
    internal bool Known;
  }

  internal sealed class Ingredient
  {
    internal string Name, Note;
    internal Sprite Icon;
    internal int Amount;
    // Made into the next ones' product before the food: "dough = flour x10".
    internal bool Before;
  }

  // Every food in the game, where and from what it is made, and whether the player has found it.
  internal static class FoodData
  {
    // The colours of the game's food forks.
    static readonly Color[] Colors = { new Color(0.95f, 0.35f, 0.3f), new Color(1f, 0.85f, 0.3f), new Color(0.45f, 0.55f, 1f), Color.white };

    internal static string TypeName(FoodType type) => type.ToString();
    internal static Color TypeColor(FoodType type) => Colors[(int)type];

    internal static List<Food> Collect(Player player)
    {
      List<CookingStation> stations = ZNetScene.instance.m_prefabs.Select(p => p.GetComponent<CookingStation>()).Where(s => s != null).ToList();
      List<Food> foods = new List<Food>();
      foreach (GameObject prefab in ObjectDB.instance.m_items)
      {
        ItemDrop drop = prefab.GetComponent<ItemDrop>();
        ItemDrop.ItemData.SharedData item = drop?.m_itemData.m_shared;
        if (item == null || item.m_itemType != ItemDrop.ItemData.ItemType.Consumable) continue;
        // A consumable with no health, stamina or eitr is not a food and is skipped.
        if (item.m_food <= 0f && item.m_foodStamina <= 0f && item.m_foodEitr <= 0f) continue;

        Food food = new Food
        {
          Item = drop.m_itemData, Name = Localize(item.m_name), Icon = drop.m_itemData.GetIcon(),
          Health = item.m_food, Stamina = item.m_foodStamina, Eitr = item.m_foodEitr,
          Duration = item.m_foodBurnTime, Healing = item.m_foodRegen, Yield = 1, Known = Knows(player, drop.m_itemData)
        };
        // Eitr wins only when it is above both other stats, and a tie between health and stamina
        // gives Balanced: porridge at 27/13/80 is Eitr, bread at 23/70 is Stamina, and mushroom at
        // 15/15 is Balanced.
        food.Type = food.Eitr > Mathf.Max(food.Health, food.Stamina) ? FoodType.Eitr
          : food.Health > food.Stamina ? FoodType.Health
          : food.Stamina > food.Health ? FoodType.Stamina : FoodType.Balanced;

        food.Station = MadeAt(drop, stations, out Recipe recipe, out ItemDrop raw) ?? "";
        // An empty station means the food is only found, and it is grouped under "Gathered".
        food.StationGroup = food.Station == "" ? "Gathered" : food.Station;
        if (recipe != null)
        {
          food.Yield = recipe.m_amount;
          AddResources(food, recipe, stations);
        }
        else if (raw != null)
        {
          // For bread this adds dough with the note "Made at Cauldron", then flour ×10 from
          // dough's recipe; index 0 is the dough just added, flagged as made before the food.
          Add(food, raw, 1, stations);
          MadeAt(raw, stations, out Recipe before, out _);
          if (before != null)
          {
            food.Ingredients[0].Before = true;
            AddResources(food, before, stations);
          }
        }
        foods.Add(food);
      }
      return foods;
    }

    internal static void UpdateKnown(List<Food> foods, Player player)
    {
      foreach (Food food in foods) food.Known = Knows(player, food.Item);
    }

    static bool Knows(Player player, ItemDrop.ItemData item) =>
      player.IsKnownMaterial(item.m_shared.m_name) || player.IsRecipeKnown(item.m_shared.m_name);

    // Where an item is made: by an enabled recipe, or else at a cooking
    // station from a raw item. Null when it is only found in the world.
    static string MadeAt(ItemDrop item, List<CookingStation> stations, out Recipe recipe, out ItemDrop raw)
    {
      raw = null;
      // The first enabled recipe producing the item wins, and a recipe without a crafting station
      // gives an empty station name.
      recipe = ObjectDB.instance.m_recipes.FirstOrDefault(r => r.m_enabled && r.m_item == item);
      if (recipe != null) return Localize(recipe.m_craftingStation?.m_name ?? "");
      foreach (CookingStation station in stations)
      {
        // The first station with a conversion to this item wins, and its source item is handed
        // back as raw.
        raw = station.m_conversion.FirstOrDefault(c => c.m_to == item)?.m_from;
        if (raw != null) return Localize(station.m_name);
      }
      return null;
    }

    static void AddResources(Food food, Recipe recipe, List<CookingStation> stations)
    {
      foreach (Piece.Requirement resource in recipe.m_resources) Add(food, resource.m_resItem, resource.m_amount, stations);
    }

    static void Add(Food food, ItemDrop item, int amount, List<CookingStation> stations)
    {
      string station = MadeAt(item, stations, out _, out _);
      food.Ingredients.Add(new Ingredient
      {
        Name = Localize(item.m_itemData.m_shared.m_name), Icon = item.m_itemData.GetIcon(), Amount = amount,
        Note = station != null ? "Made at " + station : null
      });
    }

    static string Localize(string text) => Localization.instance.Localize(text);
  }
}
