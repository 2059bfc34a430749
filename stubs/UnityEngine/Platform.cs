// Stand-in for Unity's UnityEngine.Time, Input, Screen, Camera, Application, SystemLanguage and Debug (engine stand-in; Unity is not rebuilt here).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => Engine.FrameTime;
        /// <summary>
        /// Time.fixedDeltaTime in this stub always returns 0.02 and has no setter, unlike Unity,
        /// where it can be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
    }

    /// Mouse button 0 and the pointer, fed by the host through Engine.SetMouse.
    public static class Input
    {
        internal static Vector3 mousePositionNext;
        internal static bool heldNext;
        private static Vector3 position;
        private static bool held;

        internal static void Reset()
        {
            mousePositionNext = position = Vector3.zero;
            heldNext = held = false;
        }

        internal static void BeginFrame()
        {
            held = heldNext;
            position = mousePositionNext;
        }

        public static Vector3 mousePosition => position;
        /// <summary>
        /// Only button 0 is ever reported held, unlike Unity, which also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
    }

    public static class Screen
    {
        /// <summary>
        /// Screen.width and Screen.height can be set in this stub, unlike Unity, where they are
        /// read-only and follow the real display.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// The first live, enabled camera tagged MainCamera (or named so).
        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.components)
                {
                    // Camera.main in this stub also accepts a camera named MainCamera or Main
                    // Camera even when it is untagged, unlike Unity, which matches only the
                    // MainCamera tag.
                    if (c is Camera cam && cam.isActiveAndEnabled && !cam.destroyed
                        && (cam.tag == "MainCamera" || cam.name == "MainCamera" || cam.name == "Main Camera"))
                    {
                        return cam;
                    }
                }
                return null;
            }
        }
    }

    public static class Application
    {
        private static string _dataPath;

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static string productName { get; set; } = "Block Breaker";
        public static string persistentDataPath { get; private set; } = Path.Combine(Path.GetTempPath(), "unity-persistent");

        /// Every address given to OpenURL, in order.
        public static readonly List<string> OpenedURLs = new List<string>();

        public static string LastOpenedURL => OpenedURLs.Count > 0 ? OpenedURLs[OpenedURLs.Count - 1] : null;

        /// The src folder: the one holding Game.csproj, found above the program or the current directory.
        public static string dataPath => _dataPath ??= FindSrc(AppContext.BaseDirectory) ?? FindSrc(Directory.GetCurrentDirectory()) ?? Directory.GetCurrentDirectory();

        private static string FindSrc(string dir)
        {
            for (; dir != null; dir = Path.GetDirectoryName(dir))
            {
                if (File.Exists(Path.Combine(dir, "src", "Game.csproj")))
                {
                    return Path.Combine(dir, "src");
                }
            }
            return null;
        }

        public static void OpenURL(string url)
        {
            // OpenURL in this stub only prints and records the address, unlike Unity, which opens
            // it.
            Console.WriteLine("OpenURL: " + url);
            OpenedURLs.Add(url);
        }

        internal static void Reset(string dataDir)
        {
            persistentDataPath = dataDir;
            Directory.CreateDirectory(dataDir);
            systemLanguage = SystemLanguage.English;
            targetFrameRate = -1;
            productName = "Block Breaker";
            OpenedURLs.Clear();
        }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
    }

    /// What Debug.unityLogger gives: the switch for all log output.
    public sealed class Logger
    {
        public bool logEnabled = true;
    }

    public static class Debug
    {
        public static Logger unityLogger { get; } = new Logger();

        public static void Log(object message)
        {
            if (unityLogger.logEnabled)
            {
                Console.WriteLine(message);
            }
        }

        public static void LogWarning(object message)
        {
            if (unityLogger.logEnabled)
            {
                Console.WriteLine("Warning: " + message);
            }
        }

        public static void LogError(object message)
        {
            if (unityLogger.logEnabled)
            {
                Console.Error.WriteLine("Error: " + message);
            }
        }

        /// <summary>
        /// DrawRay has an empty body here, unlike Unity, which draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
