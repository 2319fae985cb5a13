using System;
using System.IO;
using System.Linq;
using BepInEx.Bootstrap;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RogueTowerOP.Tests
{
    // The game with the plug-in loaded once, as the host loads it, in a fresh game folder.
    internal static class World
    {
        private static bool booted;

        public static void Boot()
        {
            if (booted) return;
            booted = true;
            Environment.SetEnvironmentVariable("OPT_SHOT", null);
            Environment.SetEnvironmentVariable("OPT_DUMP", null);
            StandIn.GameFolder = Path.Combine(Path.GetTempPath(), "optests-" + Guid.NewGuid().ToString("N"));
            GameScenes.Register();
            Chainloader.LoadPlugins(typeof(Plugin).Assembly);
            Load("MainMenu");
        }

        public static void Load(string scene)
        {
            SceneManager.LoadScene(scene);
            StandIn.Step();
            StandIn.Step();
        }

        public static void Match()
        {
            Boot();
            PlayerPrefs.SetInt(Plugin.PrefKey, 1);
            Load("GameScene");
        }

        public static GameObject Prefab(string name)
        {
            // the game's prefab assets, or the mod's prefabs kept out of play in the scene
            return Resources.FindObjectsOfTypeAll<GameObject>().First(g => g.name == name
                && (!g.scene.IsValid() || g.GetComponent<Tower>() != null && !g.activeInHierarchy));
        }

        // Built as the game builds: a copy of the prefab on a grass cell, started on the next frame.
        public static GameObject Build(string prefab, float x = 1f)
        {
            GameObject g = UnityEngine.Object.Instantiate(Prefab(prefab), new Vector3(x, 0f, 0f), Quaternion.identity);
            StandIn.Step();
            return g;
        }

        public static Enemy Enemy(float x, float z, string prefab = "Enemy")
        {
            return UnityEngine.Object.Instantiate(Prefab(prefab), new Vector3(x, 0f, z), Quaternion.identity).GetComponent<Enemy>();
        }

        public static string ConfigText()
        {
            return File.ReadAllText(Path.Combine(StandIn.GameFolder, "BepInEx", "config", Plugin.GUID + ".cfg"));
        }
    }
}
