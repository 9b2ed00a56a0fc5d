// Stands in for Unity's input, time, saved settings, log and inspector attributes (UnityEngine).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        LeftArrow,
        RightArrow
    }

    // The host sets the press and the key of a frame; they clear at its end.
    public static class Input
    {
        public static bool mouseButton, mouseButtonDown;
        public static KeyCode keyDown;

        /// <summary>
        /// The button number is ignored: every button reads the same press, unlike in Unity.
        /// </summary>
        public static bool GetMouseButton(int button) => mouseButton;

        public static bool GetMouseButtonDown(int button) => mouseButtonDown;

        /// <summary>
        /// Only one key can be down in a frame; Unity reports several at once.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && key == keyDown;
    }

    public static class Time
    {
        public static float time;
        /// <summary>
        /// Fixed at 1/60 s; Unity's changes with each frame's real length.
        /// </summary>
        public static readonly float deltaTime = 1f / 60;
    }

    // Kept in PlayerPrefs.txt beside the running program: read at first use, written by Save and
    // when the program quits.
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, object> prefs;

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null)
                    return prefs;
                prefs = new Dictionary<string, object>();
                if (File.Exists(file))
                {
                    foreach (string[] p in File.ReadAllLines(file).Select(l => l.Split('\t')))
                        prefs[p[1]] = p[0] == "i" ? int.Parse(p[2]) : p[2];
                }
                AppDomain.CurrentDomain.ProcessExit += (s, e) => Save();
                return prefs;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static void SetInt(string key, int value) => Prefs[key] = value;

        public static void SetString(string key, string value) => Prefs[key] = value;

        public static void DeleteAll() => Prefs.Clear();

        public static void Save() => File.WriteAllLines(file, Prefs.Select(p => (p.Value is int ? "i\t" : "s\t") + p.Key + "\t" + p.Value));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class Space : Attribute
    {
    }

    public class Header : Attribute
    {
        public Header(string header)
        {
        }
    }
}
