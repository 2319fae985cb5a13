/*
 * Boots the world once and checks that the plugin started, that its config names each vanilla
 * tower's first skin under [Skins], and that Harmony holds its patches on the four game methods.
 */
using System.Linq;
using HarmonyLib;
using Xunit;

namespace RogueTowerOP.Tests
{
    public class PluginTests
    {
        [Fact]
        public void LoaderStartsThePluginWithItsConfigAndPatches()
        {
            World.Boot();
            Assert.NotNull(Plugin.Instance);
            string cfg = World.ConfigText();
            Assert.Contains("[Skins]", cfg);
            foreach (string type in new[] { "FlameThrower", "PoisonSprayer", "CrossbowTower", "FrostTower", "Morter", "Cannon",
                "VampireLair", "HauntedHouse", "Mine", "University", "Encampment" })
                Assert.Contains(type + " = " + Skins.For(type)[0].Id, cfg);
            // GetPatchInfo lists in Owners the Harmony ids that patched a method; it returns null
            // for an unpatched method, so the test then fails with an exception.
            foreach (var m in new[] { AccessTools.Method(typeof(Tower), "Start"), AccessTools.Method(typeof(Tower), "Fire"),
                AccessTools.Method(typeof(PlayMenu), "Start"), AccessTools.Method(typeof(TowerUI), "SetStats") })
                Assert.Contains(Plugin.GUID, Harmony.GetPatchInfo(m).Owners);
        }
    }
}
