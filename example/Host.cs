using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// How the app is started: the first scene, the device language and where PlayerPrefs are kept.
    /// </summary>
    public class HostOptions
    {
        public string Scene = "Init";
        public SystemLanguage Language = SystemLanguage.English;

        /// <summary>
        /// Application.persistentDataPath, where PlayerPrefs are kept between runs. Default: the
        /// folder BlockBreaker under the user's local application data (~/.local/share on Linux).
        /// </summary>
        public string DataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
            Environment.SpecialFolderOption.DoNotVerify), "BlockBreaker");

        /// <summary>
        /// --scene NAME, --language NAME, --data DIR; anything else throws ArgumentException.
        /// </summary>
        public static HostOptions Parse(string[] args)
        {
            var options = new HostOptions();
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : throw new ArgumentException("missing value after " + args[i]);
                switch (args[i++])
                {
                    case "--scene":
                        options.Scene = Scenes.Names.Contains(value) ? value
                            : throw new ArgumentException($"no scene {value}; one of {string.Join(", ", Scenes.Names)}");
                        break;
                    case "--language":
                        options.Language = Enum.TryParse(value, true, out SystemLanguage language) ? language
                            : throw new ArgumentException($"no language {value}; a UnityEngine.SystemLanguage name, e.g. English, Chinese, Japanese");
                        break;
                    case "--data":
                        options.DataDir = Path.GetFullPath(value);
                        break;
                    default:
                        throw new ArgumentException($"unknown option {args[i - 1]}; use --scene NAME, --language NAME, --data DIR");
                }
            }
            return options;
        }
    }

    /// <summary>
    /// Does Unity's part at start: a fresh engine, the scenes registered, the first scene loaded and
    /// its first frames run. Calling it again is a new start of the app (the save file stays).
    /// </summary>
    public static class Host
    {
        public static HostOptions Options { get; private set; }

        public static void Start(HostOptions options)
        {
            // Numbers are read and shown the same way whatever the machine's culture.
            CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            Engine.Reset(options.DataDir, typeof(GameMediator).Assembly, typeof(Host).Assembly);
            Options = options;
            Application.systemLanguage = options.Language;
            Scenes.RegisterAll();
            // Main needs what Init starts (save, store, ads, language), so it is reached through Init.
            Engine.LoadScene(options.Scene == "Main" ? "Init" : options.Scene);
            // First frame: Start (Init loads Main at its end); second: Main's Start.
            Engine.Step();
            Engine.Step();
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            HostOptions options;
            try
            {
                options = HostOptions.Parse(args);
            }
            catch (ArgumentException e)
            {
                Console.Error.WriteLine(e.Message);
                return 2;
            }
            Console.WriteLine($"start: scene {options.Scene}, language {options.Language}, data {options.DataDir} (type help for the commands)");
            Host.Start(options);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (Console.IsInputRedirected && line.Trim().Length > 0)
                {
                    Console.WriteLine("> " + line.Trim());
                }
                if (!Commands.Run(line, Console.Out))
                {
                    break;
                }
            }
            return 0;
        }
    }
}
