/*
 * BepInEx entry point: on load it binds the skin config, applies every Harmony patch in the
 * assembly, hooks scene loads, and adds Dump or Shot only when its Dir is set. Each time
 * "GameScene" loads, it rereads the on/off flag from PlayerPrefs and, only when on, runs
 * NewTowers.Setup, logging any exception instead of letting it escape.
 */
using System;
using BepInEx;
using HarmonyLib;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace RogueTowerOP
{
    /// <summary>
    /// "One Piece" para Rogue Tower.
    /// </summary>
    [BepInPlugin(GUID, "Rogue Tower One Piece", Version)]
    public class Plugin : BaseUnityPlugin
    {
        public const string GUID = "prirabex.roguetower.onepiece";
        public const string Version = "1.0.0";
        public static BepInEx.Logging.ManualLogSource Log;
        public static Plugin Instance;
        /// <summary>
        /// A missing key reads as 1, so the mod starts enabled.
        /// </summary>
        public const string PrefKey = "OPModEnabled";
        public static bool Enabled = true;

        void Awake()
        {
            Instance = this;
            Log = Logger;
            Skins.BindConfig(Config);
            new Harmony(GUID).PatchAll(typeof(Plugin).Assembly);
            SceneManager.sceneLoaded += OnSceneLoaded;
            if (!string.IsNullOrEmpty(Dump.Dir)) gameObject.AddComponent<Dump>();
            if (!string.IsNullOrEmpty(Shot.Dir)) gameObject.AddComponent<Shot>();
            Log.LogInfo("Rogue Tower One Piece " + Version + " listo");
        }

        void OnSceneLoaded(Scene s, LoadSceneMode m)
        {
            if (s.name != "GameScene") return;
            // Read again on every GameScene load, so a changed pref applies from the next game
            // onward.
            Enabled = PlayerPrefs.GetInt(PrefKey, 1) == 1;
            Log.LogInfo("Mod One Piece " + (Enabled ? "activado" : "desactivado") +
                        " en esta partida");
            if (!Enabled) return;   // tabla de torres del juego de serie
            try { NewTowers.Setup(); }
            catch (Exception e) { Log.LogError("Setup: " + e); }
        }
    }
}
