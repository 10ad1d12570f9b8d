// Stand-in for the Unity engine's devices and settings: input, screen, preferences, log, sound, URLs and scene loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        LeftShift,
        LeftControl,
        LeftAlt
    }

    public struct Touch
    {
        public Vector2 deltaPosition;
    }

    // Set by the host before a frame; keys, buttons and axes last that one frame.
    public static class Input
    {
        public static readonly List<KeyCode> KeysDown = new List<KeyCode>();
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static bool MouseDown, MouseUp;
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];

        public static int touchCount => touches.Length;
        public static bool GetKeyDown(KeyCode Key) => KeysDown.Contains(Key);
        /// <summary>
        /// Only the left button (0) is simulated, so other buttons always read false here.
        /// </summary>
        public static bool GetMouseButtonDown(int Button) => Button == 0 && MouseDown;
        public static bool GetMouseButtonUp(int Button) => Button == 0 && MouseUp;
        /// <summary>
        /// An axis with no value set gives 0 here, whereas Unity throws for an axis name not set up
        /// in the Input Manager.
        /// </summary>
        public static float GetAxis(string Name) => Axes.TryGetValue(Name, out float Value) ? Value : 0;
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
    }

    public static class SystemInfo
    {
        public static string operatingSystem = "Android OS API-27";
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor;
    }

    public static class Application
    {
        static string DataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "game");

        public static int targetFrameRate;
        public static string identifier = "com.example.footballhop";

        public static string persistentDataPath
        {
            get => DataPath;
            // Unity's persistentDataPath is read-only, while setting it here also drops the cached
            // preferences so they reload from the new folder.
            set
            {
                DataPath = value;
                PlayerPrefs.Values = null;
            }
        }

        public static void OpenURL(string Url) => Console.WriteLine("open url: " + Url);
    }

    // Integers kept in one file under persistentDataPath, written on every change.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> Values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, int> Load()
        {
            if (Values == null)
            {
                Values = new Dictionary<string, int>();
                if (File.Exists(FilePath))
                {
                    foreach (string[] Pair in File.ReadAllLines(FilePath).Select(Line => Line.Split('=')))
                        Values[Pair[0]] = int.Parse(Pair[1]);
                }
            }
            return Values;
        }

        static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(Pair => Pair.Key + "=" + Pair.Value));
        }

        public static int GetInt(string Key, int Default = 0) => Load().TryGetValue(Key, out int Value) ? Value : Default;
        public static bool HasKey(string Key) => Load().ContainsKey(Key);

        public static void SetInt(string Key, int Value)
        {
            Load()[Key] = Value;
            Save();
        }
    }

    public static class Debug
    {
        public static void Log(object Message) => Console.WriteLine(Message);
        public static void LogFormat(string Format, params object[] Args) => Console.WriteLine(Format, Args);
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip Clip, float Volume = 1) => Console.WriteLine($"sound: {Clip?.name} {Volume}");

        public void Stop()
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Only printed here, so no scene is loaded or unloaded, unlike Unity.
        /// </summary>
        public static void LoadScene(string Name) => Console.WriteLine("load scene: " + Name);
    }
}
