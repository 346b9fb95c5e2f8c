// Stand-in for the BepInEx mod loader: plugin attribute, base class, config and log, and the loaded plugins. Not BepInEx's code.
using System;
using System.Collections.Generic;
using System.Reflection;
using BepInEx.Bootstrap;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
  [AttributeUsage(AttributeTargets.Class)]
  public class BepInPlugin : Attribute
  {
    public string GUID, Name, Version;
    public BepInPlugin(string guid, string name, string version) { GUID = guid; Name = name; Version = version; }
  }

  public class PluginInfo { public BaseUnityPlugin Instance; }

  // Loaded as the chainloader loads a plugin: it is recorded under its GUID.
  public abstract class BaseUnityPlugin : MonoBehaviour
  {
    public ManualLogSource Logger { get; }
    public ConfigFile Config { get; } = new ConfigFile();
    protected BaseUnityPlugin()
    {
      BepInPlugin info = GetType().GetCustomAttribute<BepInPlugin>();
      Logger = new ManualLogSource(info.Name);
      // A plugin whose GUID is already loaded replaces the earlier one here, whereas BepInEx's
      // chainloader skips such a duplicate.
      Chainloader.PluginInfos[info.GUID] = new PluginInfo { Instance = this };
    }
  }
}

namespace BepInEx.Bootstrap
{
  public static class Chainloader { public static Dictionary<string, PluginInfo> PluginInfos = new Dictionary<string, PluginInfo>(); }
}

namespace BepInEx.Configuration
{
  public class ConfigEntry<T> { public T Value { get; set; } }

  // Kept in memory: the game's build writes it to BepInEx/config.
  public class ConfigFile
  {
    readonly Dictionary<string, object> _entries = new Dictionary<string, object>();
    public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue)
    {
      if (!TryGetEntry(section, key, out ConfigEntry<T> entry)) _entries[section + "." + key] = entry = new ConfigEntry<T> { Value = defaultValue };
      return entry;
    }
    public bool TryGetEntry<T>(string section, string key, out ConfigEntry<T> entry)
    {
      entry = _entries.TryGetValue(section + "." + key, out object found) ? found as ConfigEntry<T> : null;
      return entry != null;
    }
  }
}

namespace BepInEx.Logging
{
  public class ManualLogSource
  {
    readonly string _source;
    public ManualLogSource(string source) => _source = source;
    public void LogInfo(object data) => Console.WriteLine("[Info   :" + _source + "] " + data);
  }
}
