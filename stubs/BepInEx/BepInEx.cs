// Stand-in for the BepInEx plug-in loader: the plug-in attribute, the plug-in base class with its
// logger and config file, and the loading of plug-ins onto one kept GameObject.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public string GUID { get; }
        public string Name { get; }
        public Version Version { get; }
        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID; this.Name = Name; this.Version = new Version(Version);
        }
    }

    public static class Paths
    {
        public static string GameRootPath { get { return StandIn.GameFolder; } }
        public static string ConfigPath { get { return Path.Combine(GameRootPath, "BepInEx", "config"); } }
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        public BepInPlugin Info { get; }
        protected ManualLogSource Logger { get; }
        public ConfigFile Config { get; }

        protected BaseUnityPlugin()
        {
            Info = GetType().GetCustomAttribute<BepInPlugin>();
            Logger = new ManualLogSource(Info.Name);
            Config = new ConfigFile(Path.Combine(Paths.ConfigPath, Info.GUID + ".cfg"));
        }
    }

    namespace Bootstrap
    {
        public static class Chainloader
        {
            public static GameObject ManagerObject { get; private set; }

            /// <summary>Adds every [BepInPlugin] BaseUnityPlugin class of the assembly to one kept GameObject.</summary>
            public static void LoadPlugins(Assembly assembly)
            {
                if (ManagerObject == null)
                {
                    ManagerObject = new GameObject("BepInEx_Manager");
                    UnityEngine.Object.DontDestroyOnLoad(ManagerObject);
                }
                foreach (Type t in assembly.GetTypes().Where(t => typeof(BaseUnityPlugin).IsAssignableFrom(t)
                    && !t.IsAbstract && t.GetCustomAttribute<BepInPlugin>() != null))
                    ManagerObject.AddComponent(t);
            }
        }
    }
}

namespace BepInEx.Logging
{
    /// <summary>
    /// This stub has three levels. BepInEx's LogLevel is a flags enum that also has None, Fatal,
    /// Message, Debug and All, with different numeric values.
    /// </summary>
    public enum LogLevel { Error, Warning, Info }

    public class ManualLogSource
    {
        public string SourceName { get; }
        public ManualLogSource(string sourceName) { SourceName = sourceName; }

        public void Log(LogLevel level, object data)
        {
            // Writes straight to the console. In BepInEx a log source raises its log event, and
            // the registered listeners, such as the console and the log file, write it out.
            Console.WriteLine("[" + level.ToString().PadRight(7) + ":" + SourceName + "] " + data);
        }
        public void LogInfo(object data) { Log(LogLevel.Info, data); }
        public void LogWarning(object data) { Log(LogLevel.Warning, data); }
        public void LogError(object data) { Log(LogLevel.Error, data); }
    }
}

namespace BepInEx.Configuration
{
    // A plain "key = value" file under [Section] headers, each key with its description above it.
    public class ConfigFile
    {
        public string ConfigFilePath { get; }
        private readonly List<ConfigEntryBase> entries = new List<ConfigEntryBase>();
        private readonly Dictionary<(string, string), string> saved = new Dictionary<(string, string), string>();

        public ConfigFile(string path)
        {
            ConfigFilePath = path;
            if (!File.Exists(path)) return;
            string section = "";
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line.StartsWith("[") && line.EndsWith("]")) { section = line.Substring(1, line.Length - 2).Trim(); continue; }
                int i = line.IndexOf('=');
                if (i > 0) saved[(section, line.Substring(0, i).Trim())] = line.Substring(i + 1).Trim();
            }
        }

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            var e = (ConfigEntry<T>)entries.FirstOrDefault(x => x.Section == section && x.Key == key);
            if (e != null) return e;
            e = new ConfigEntry<T>(this, section, key, defaultValue, description);
            if (saved.TryGetValue((section, key), out string text))
            {
                try { e.SetSilently((T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(text)); }
                catch (Exception) { }
            }
            entries.Add(e);
            Save();
            return e;
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ConfigFilePath));
            using (var w = new StreamWriter(ConfigFilePath))
            {
                foreach (var group in entries.GroupBy(e => e.Section))
                {
                    w.WriteLine("[" + group.Key + "]");
                    foreach (ConfigEntryBase e in group)
                    {
                        w.WriteLine();
                        w.WriteLine("## " + e.Description);
                        w.WriteLine("# Default value: " + e.DefaultText);
                        w.WriteLine(e.Key + " = " + e.ValueText);
                    }
                    w.WriteLine();
                }
            }
        }
    }

    public abstract class ConfigEntryBase
    {
        public string Section { get; protected set; }
        public string Key { get; protected set; }
        public string Description { get; protected set; }
        internal abstract string ValueText { get; }
        internal abstract string DefaultText { get; }
    }

    public class ConfigEntry<T> : ConfigEntryBase
    {
        private readonly ConfigFile file;
        private T value;
        public T DefaultValue { get; }

        internal ConfigEntry(ConfigFile file, string section, string key, T defaultValue, string description)
        {
            this.file = file; Section = section; Key = key; Description = description;
            DefaultValue = defaultValue; value = defaultValue;
        }

        internal void SetSilently(T v) { value = v; }

        // A changed value is saved to the file at once.
        public T Value
        {
            get { return value; }
            // Here a change only saves the file. BepInEx's ConfigEntry also raises a
            // SettingChanged event and saves only when the file's SaveOnConfigSet is on.
            set
            {
                if (Equals(this.value, value)) return;
                this.value = value;
                file.Save();
            }
        }

        internal override string ValueText { get { return Convert.ToString(value, CultureInfo.InvariantCulture); } }
        internal override string DefaultText { get { return Convert.ToString(DefaultValue, CultureInfo.InvariantCulture); } }
    }
}
