// The start: does the host's part (the game with the BepInEx loader) and no more. The game folder
// is this program's output folder; the plug-in is loaded as the loader loads it, the game's
// MainMenu is opened, and frames run until Application.Quit() or the given seconds of game time.
using System;
using System.Globalization;
using System.Reflection;
using BepInEx.Bootstrap;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 300f;
        StandIn.GameFolder = AppContext.BaseDirectory;
        GameScenes.Register();
        Chainloader.LoadPlugins(Assembly.Load("RogueTowerOP"));
        SceneManager.LoadScene("MainMenu");
        StandIn.Run(seconds);
        PlayerPrefs.Save();
    }
}
