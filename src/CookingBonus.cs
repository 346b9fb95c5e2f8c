using BepInEx;
using BepInEx.Bootstrap;
using BepInEx.Configuration;

namespace Cookbook
{
  // The game gives no food bonus for Cooking; the Cooking mod does, by factors
  // in its config that apply in full at skill 100.
  internal sealed class CookingBonus
  {
    /// <summary>
    /// Shared instance: all factors are 1 and Skill is 0, so Active is false.
    /// </summary>
    internal static readonly CookingBonus None = new CookingBonus();

    internal float Health = 1f, Stamina = 1f, Eitr = 1f, Healing = 1f, Duration = 1f, Skill;
    internal bool Active => Skill > 0f && (Health > 1f || Stamina > 1f || Eitr > 1f || Healing > 1f);

    internal static CookingBonus Current(Player player)
    {
      if (!Chainloader.PluginInfos.TryGetValue("org.bepinex.plugins.cooking", out PluginInfo cooking)) return None;
      float skill = player.GetSkillLevel(Skills.SkillType.Cooking);
      // Scaled by skill: a factor of 1.3 at Cooking 50 gives 1 + 0.3 × 50 / 100 = 1.15. A missing
      // entry gives 1.
      float Factor(string stat) => cooking.Instance.Config.TryGetEntry("2 - Cooking", stat + " Increase Factor", out ConfigEntry<float> entry)
        ? 1f + (entry.Value - 1f) * skill / 100f : 1f;
      return new CookingBonus { Skill = skill, Health = Factor("Health"), Stamina = Factor("Stamina"), Eitr = Factor("Eitr"), Healing = Factor("Regen") };
    }
  }
}
