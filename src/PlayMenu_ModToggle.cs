/*
 * Adds a "One Piece Mod" toggle to the play menu after PlayMenu.Start by cloning the monster-mode
 * toggle. The value is stored in PlayerPrefs under Plugin.PrefKey and defaults to on. The clone
 * sits one row below the last existing toggle, using the gap between the split and monster toggles
 * as the row step. The panel and back button are then moved by that step. Any failure is logged
 * rather than thrown into the menu.
 */
using System;
using BepInEx.Logging;
using HarmonyLib;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RogueTowerOP
{
    /// Interruptor "One Piece Mod" en el PLAY (como el resto de casillas del menú).
    [HarmonyPatch(typeof(PlayMenu), "Start")]
    static class PlayMenu_ModToggle
    {
        static void Postfix(PlayMenu __instance)
        {
            try
            {
                Traverse t = Traverse.Create(__instance);
                Toggle monster = t.Field("monsterModeToggle").GetValue<Toggle>();
                Toggle split = t.Field("splitModeToggle").GetValue<Toggle>();
                Toggle firstP = t.Field("firstPersonModeToggle").GetValue<Toggle>();
                // The name check stops a second toggle being added if Start runs again on the same
                // panel.
                if (monster == null || monster.transform.parent.Find("OP_ModToggle") != null) return;
                // Lowest existing toggle: first-person, else split, else monster.
                Toggle anchor = firstP ?? split ?? monster;

                GameObject go = UnityEngine.Object.Instantiate(monster.gameObject, monster.transform.parent);
                go.name = "OP_ModToggle";
                Toggle m = go.GetComponent<Toggle>();
                // A fresh event drops the listeners cloned from the monster toggle, so clicking
                // this one won't change monster mode.
                m.onValueChanged = new Toggle.ToggleEvent();
                // Set while the new event has no listeners, so loading the value neither saves nor
                // plays a click.
                m.isOn = PlayerPrefs.GetInt(Plugin.PrefKey, 1) == 1;
                m.onValueChanged.AddListener(on =>
                {
                    PlayerPrefs.SetInt(Plugin.PrefKey, on ? 1 : 0); PlayerPrefs.Save();
                    if (SFXManager.instance != null) SFXManager.instance.ButtonClick();
                });
                foreach (Text tx in go.GetComponentsInChildren<Text>(true)) tx.text = "One Piece Mod";

                RectTransform anchorRt = anchor.transform as RectTransform;
                RectTransform modeRt = go.transform as RectTransform;
                // E.g. monster at y=0 and split at y=-45 give a step of (0, -45).
                Vector2 step = split != null
                    ? (split.transform as RectTransform).anchoredPosition - (monster.transform as RectTransform).anchoredPosition
                    : new Vector2(0, -40f);
                modeRt.anchoredPosition = anchorRt.anchoredPosition + step;

                // el panel se alarga y el botón de volver baja, como con las otras casillas
                RectTransform panel = monster.transform.parent as RectTransform;
                float d = Mathf.Abs(step.y);
                // With a centred pivot, growing by d and moving down by d/2 keeps the top edge
                // fixed; d=45 adds 45 and shifts 22.5.
                panel.sizeDelta += new Vector2(0, d);
                panel.anchoredPosition -= new Vector2(0, d / 2f);
                RectTransform backBtn = panel.parent != null ? panel.parent.Find("BackButton") as RectTransform : null;
                if (backBtn != null) backBtn.anchoredPosition -= new Vector2(0, d);
            }
            catch (Exception e) { Plugin.Log.LogError("Casilla del mod: " + e); }
        }
    }

}
