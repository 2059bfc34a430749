using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Example;
using UnityEngine;
using UnityGame.Obrarex;
using Xunit;

// The engine stand-in is one world: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The app started as the program starts it (Host.Start: Init, then Main), with its own save
    /// folder; typed commands in place of taps, and look-ups of what is on screen.
    /// </summary>
    public sealed class App : IDisposable
    {
        public readonly string DataDir = Directory.CreateTempSubdirectory("game-test-").FullName;

        /// <summary>What the app printed while starting (Debug.Log and print).</summary>
        public string StartLog;

        static App()
        {
            // The program runs from the repository, where the engine finds src/ (item data,
            // languages, settings); the test binaries may be built elsewhere (--artifacts-path).
            Directory.SetCurrentDirectory(Path.GetDirectoryName(Path.GetDirectoryName(SourceFile())));
        }

        static string SourceFile([CallerFilePath] string path = null) => path;

        readonly HostOptions _options;

        public App(string scene = "Init", SystemLanguage language = SystemLanguage.English)
        {
            _options = new HostOptions { Scene = scene, Language = language, DataDir = DataDir };
            Start();
        }

        /// <summary>
        /// Starts the app on this save, as after a kill (no OnApplicationQuit first).
        /// </summary>
        public void Start()
        {
            TextWriter console = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try
            {
                Host.Start(_options);
            }
            finally
            {
                Console.SetOut(console);
            }
            StartLog = log.ToString();
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// Runs typed commands, one a line, and returns what they printed. A script error fails the test.
        /// </summary>
        public string Run(params string[] lines)
        {
            var output = new StringWriter();
            foreach (string line in lines)
            {
                Commands.Run(line, output);
            }
            Assert.DoesNotContain("script error", output.ToString());
            return output.ToString();
        }

        /// <summary>The active texts and parts under the object, one "path: text" a line.</summary>
        public string Show(string name) => Run("show " + name);

        /// <summary>Quits and starts again on the same save, as the "restart" command does.</summary>
        public void Restart() => Assert.Contains("started again", Run("restart"));

        /// <summary>Starts a game and plays until it is over (shooting straight up, about 25 s).</summary>
        public void PlayUntilGameOver()
        {
            Assert.Contains("GameContinueUI is active", Run("click ButtonStart", "wait 300 GameContinueUI"));
        }

        /// <summary>Passes the gift screen, when there is one, to reach the results.</summary>
        public void ToResults()
        {
            if (Active("GamePresentUI"))
            {
                Run("click m_ButtonOpenPresent", "wait 0.1", "click m_ButtonNext");
            }
            Assert.True(Active("GameResultUI"));
        }

        public static GameManager Game => GameManager.m_Instance;

        /// <summary>The object named NAME (an active one first), or PARENT/NAME: NAME under PARENT.</summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            GameObject go = Commands.Find(path[0]);
            return path.Skip(1).Aggregate(go, (parent, child) => parent == null ? null : Child(parent, child));
        }

        public static bool Active(string name) => Find(name)?.activeInHierarchy == true;

        /// <summary>The first component of that type on or under the named object.</summary>
        public static T Get<T>(string name) where T : Component => Find(name).GetComponentInChildren<T>(true);

        /// <summary>The object of that name under root, active or not.</summary>
        public static GameObject Child(GameObject root, string name)
        {
            return root.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == name)?.gameObject;
        }

        public static string Text(string name) => Get<UnityEngine.UI.Text>(name).text;

        public static string Sprite(string name) => Get<UnityEngine.UI.Image>(name).sprite?.name;

        /// <summary>The active objects of that name, in scene order.</summary>
        public static GameObject[] All(string name) => Commands.All().Where(go => go.name == name && go.activeInHierarchy).ToArray();

        public void Dispose()
        {
            try
            {
                Directory.Delete(DataDir, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
