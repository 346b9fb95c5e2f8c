/*
 * Registers the Cookbook plugin: Awake binds its window, list and key settings and creates the
 * single CookbookWindow, which the static fields and CloseWindow share. Each Update closes the
 * window if the inventory screen is hidden, or toggles it with the open key while the screen
 * shows. It then passes the wheel and the unscaled frame time to Scroll and calls Prewarm, whether
 * the window is open or not.
 */
using BepInEx;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;

namespace Cookbook
{
  // In the order of the window's columns and of its group buttons.
  public enum Column { Food, Health, Stamina, Eitr, Total, Duration, Healing, Station }
  public enum GroupBy { Type, Station, None }

  [BepInPlugin("fentetor.cookbook", "Cookbook", "1.0.0")]
  public class Plugin : BaseUnityPlugin
  {
    internal static ManualLogSource Log;
    internal static ConfigEntry<float> WindowWidth, WindowHeight;
    internal static ConfigEntry<int> ScrollRows;
    internal static ConfigEntry<bool> ShowUndiscovered, SortDescending;
    internal static ConfigEntry<GroupBy> Grouping;
    internal static ConfigEntry<Column> SortColumn;
    internal static ConfigEntry<KeyCode> OpenKey;

    static CookbookWindow _window;

    void Awake()
    {
      Log = Logger;
      WindowWidth = Config.Bind("Window", "WindowWidth", 1400f);
      WindowHeight = Config.Bind("Window", "WindowHeight", 800f);
      ScrollRows = Config.Bind("Window", "ScrollRows", 3);
      ShowUndiscovered = Config.Bind("List", "ShowUndiscovered", false);
      Grouping = Config.Bind("List", "Grouping", GroupBy.Type);
      SortColumn = Config.Bind("List", "SortColumn", Column.Food);
      SortDescending = Config.Bind("List", "SortDescending", false);
      OpenKey = Config.Bind("Keys", "OpenCookbook", KeyCode.K);
      // _window is static and set only here, so Update, OnDestroy and CloseWindow all depend on
      // Awake having run first.
      _window = new CookbookWindow();
    }

    // The cookbook belongs to the inventory screen: it opens only there and closes with it.
    void Update()
    {
      if (!InventoryGui.IsVisible())
      {
        if (_window.IsOpen) _window.Close();
      }
      else if (Input.GetKeyDown(OpenKey.Value))
      {
        if (_window.IsOpen) _window.Close();
        else _window.Open();
      }
      _window.Scroll(Input.GetAxis("Mouse ScrollWheel"), Time.unscaledDeltaTime);
      _window.Prewarm();
    }

    void OnDestroy() => _window.Destroy();

    internal static void CloseWindow() => _window.Close();
  }
}
