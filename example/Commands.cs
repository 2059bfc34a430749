using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityGame.Obrarex;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// Typed commands in place of a player's taps, one a line. Each prints what it did, and a wrong
    /// command says why.
    /// </summary>
    public static class Commands
    {
        public const string Help =
            "tap Type.Method [args]  call a public method on the scene's component of that type (or a static one)\n" +
            "click NAME              press the Button on the active object named NAME\n" +
            "input NAME VALUE        type into the InputField, or set the Slider or Dropdown, named NAME\n" +
            "drag PIXELS             hold mouse button 0 and move it PIXELS along x, then let go\n" +
            "wait SECONDS            run frames of 1/60 s\n" +
            "show [NAME]             the active texts under NAME (alone: the whole scene)\n" +
            "status                  the game and what the SDK stand-ins recorded\n" +
            "pause | resume          OnApplicationPause(true / false)\n" +
            "restart [SECONDS]       quit, stay away SECONDS (real time), start again with the same options\n" +
            "quit                    OnApplicationQuit, then exit";

        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>
        /// Runs one command; false once the app has quit. What the scripts print (Debug.Log, opened
        /// addresses) during the command goes to the same output.
        /// </summary>
        public static bool Run(string line, TextWriter output)
        {
            string[] args = (line ?? "").Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (args.Length == 0 || args[0].StartsWith("#"))
            {
                return true;
            }

            TextWriter console = Console.Out;
            if (output != console)
            {
                Console.SetOut(output);
            }
            int errors = Engine.Errors.Count;
            try
            {
                return Run(args[0].ToLowerInvariant(), args.Skip(1).ToArray(), output);
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                output.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
                return true;
            }
            finally
            {
                // Script exceptions are caught by the engine (as Unity logs them); say so here too.
                foreach (Exception e in Engine.Errors.Skip(errors))
                {
                    Exception inner = e.GetBaseException();
                    output.WriteLine("script error: " + inner.GetType().Name + ": " + inner.Message);
                }
                Console.SetOut(console);
            }
        }

        static bool Run(string command, string[] args, TextWriter o)
        {
            switch (command)
            {
                case "tap" when args.Length >= 1:
                    Tap(args[0], args.Skip(1).ToArray(), o);
                    break;
                case "click" when args.Length == 1:
                    Click(args[0], o);
                    break;
                case "input" when args.Length >= 2:
                    TypeIn(args[0], string.Join(" ", args.Skip(1)), o);
                    break;
                case "drag" when args.Length == 1:
                    Drag(Number(args[0]), o);
                    break;
                case "wait" when args.Length == 1:
                    float seconds = Number(args[0]);
                    Engine.RunSeconds(seconds);
                    o.WriteLine($"waited {seconds.ToString(Inv)} s");
                    break;
                case "show" when args.Length <= 1:
                    Show(args.Length == 1 ? args[0] : null, o);
                    break;
                case "status" when args.Length == 0:
                    Status(o);
                    break;
                case "pause" when args.Length == 0:
                case "resume" when args.Length == 0:
                    Engine.SendMessageToAll("OnApplicationPause", command == "pause");
                    o.WriteLine("OnApplicationPause(" + (command == "pause" ? "true" : "false") + ") sent");
                    break;
                case "restart" when args.Length <= 1:
                    Engine.SendMessageToAll("OnApplicationQuit");
                    float away = args.Length == 1 ? Number(args[0]) : 0f;
                    Thread.Sleep(TimeSpan.FromSeconds(away));
                    Host.Start(Host.Options);
                    o.WriteLine($"quit, away {away.ToString(Inv)} s, started again: scene {SceneManager.GetActiveScene().name}");
                    break;
                case "quit" when args.Length == 0:
                    Engine.SendMessageToAll("OnApplicationQuit");
                    o.WriteLine("OnApplicationQuit sent; bye");
                    return false;
                case "help":
                    o.WriteLine(Help);
                    break;
                default:
                    o.WriteLine($"unknown command or wrong arguments: {command} {string.Join(" ", args)} (try help)");
                    break;
            }
            return true;
        }

        static float Number(string text)
        {
            return float.Parse(text, NumberStyles.Float, Inv);
        }

        #region Objects

        /// <summary>
        /// Every live object, active or not, roots first then depth first.
        /// </summary>
        public static IEnumerable<GameObject> All()
        {
            foreach (GameObject root in Engine.Roots.ToList())
            {
                foreach (GameObject go in Tree(root))
                {
                    yield return go;
                }
            }
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform)
            {
                foreach (GameObject c in Tree(child.gameObject))
                {
                    yield return c;
                }
            }
        }

        /// <summary>
        /// The object named NAME: an active one if there is one.
        /// </summary>
        public static GameObject Find(string name)
        {
            GameObject[] found = All().Where(go => go.name == name).ToArray();
            return found.FirstOrDefault(go => go.activeInHierarchy) ?? found.FirstOrDefault();
        }

        public static Component FindComponent(Type type)
        {
            Component[] found = All().Select(go => go.GetComponent(type)).Where(c => c != null).ToArray();
            return found.FirstOrDefault(c => c.gameObject.activeInHierarchy) ?? found.FirstOrDefault();
        }

        static GameObject FindActive(string name, TextWriter o)
        {
            GameObject go = Find(name);
            if (go == null)
            {
                o.WriteLine($"no object named {name}");
            }
            else if (!go.activeInHierarchy)
            {
                o.WriteLine($"{name} is inactive: nothing happens");
                return null;
            }
            return go;
        }

        #endregion

        #region Taps and input

        static void Tap(string target, string[] args, TextWriter o)
        {
            int dot = target.LastIndexOf('.');
            Type type = dot > 0 ? FindType(target.Substring(0, dot)) : null;
            if (type == null)
            {
                o.WriteLine($"no type {(dot > 0 ? target.Substring(0, dot) : target)} (write Type.Method)");
                return;
            }
            string name = target.Substring(dot + 1);
            MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .Where(m => m.Name == name && m.GetParameters().Length >= args.Length
                    && m.GetParameters().Count(p => !p.IsOptional) <= args.Length)
                .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            if (method == null)
            {
                o.WriteLine($"{type.Name} has no public method {name} taking {args.Length} argument(s)");
                return;
            }
            object instance = null;
            if (!method.IsStatic)
            {
                instance = FindComponent(type);
                if (instance == null)
                {
                    o.WriteLine($"no {type.Name} in the scene");
                    return;
                }
            }
            ParameterInfo[] ps = method.GetParameters();
            object[] values = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
            object result = method.Invoke(instance, values);
            string shown = $"{type.Name}.{name}({string.Join(", ", args)})";
            o.WriteLine(method.ReturnType == typeof(void) ? shown + " done" : shown + " -> " + Format(result));
        }

        static Type FindType(string name)
        {
            Assembly[] assemblies = { typeof(GameMediator).Assembly, typeof(GameObject).Assembly, typeof(Commands).Assembly };
            return assemblies.SelectMany(a => a.GetTypes())
                .Where(t => t.IsPublic && (t.Name == name || t.FullName == name))
                .FirstOrDefault();
        }

        static object Convert(string text, Type type)
        {
            if (type == typeof(string))
            {
                return text;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text, true);
            }
            if (type == typeof(bool) && int.TryParse(text, out int flag))
            {
                return flag != 0;
            }
            return System.Convert.ChangeType(text, type, Inv);
        }

        static string Format(object value)
        {
            if (value is IEnumerable list && !(value is string))
            {
                return string.Join(", ", list.Cast<object>());
            }
            return value == null ? "null" : System.Convert.ToString(value, Inv);
        }

        static void Click(string name, TextWriter o)
        {
            GameObject go = FindActive(name, o);
            if (go == null)
            {
                return;
            }
            Button button = go.GetComponent<Button>();
            if (button == null)
            {
                o.WriteLine($"{name} has no Button");
            }
            else if (!button.IsActive() || !button.IsInteractable())
            {
                o.WriteLine($"{name} is not interactable: nothing happens");
            }
            else
            {
                button.onClick.Invoke();
                o.WriteLine($"clicked {name}");
            }
        }

        static void TypeIn(string name, string value, TextWriter o)
        {
            GameObject go = FindActive(name, o);
            if (go == null)
            {
                return;
            }
            if (go.GetComponent<InputField>() is InputField field && field != null)
            {
                field.text = value;
            }
            else if (go.GetComponent<Slider>() is Slider slider && slider != null)
            {
                slider.value = Number(value);
            }
            else if (go.GetComponent<Dropdown>() is Dropdown dropdown && dropdown != null)
            {
                dropdown.value = int.Parse(value, Inv);
            }
            else
            {
                o.WriteLine($"{name} has no InputField, Slider or Dropdown");
                return;
            }
            o.WriteLine($"{name} = {value}");
        }

        /// <summary>
        /// Presses at the middle of the screen, moves PIXELS along x over 10 frames, lets go.
        /// </summary>
        static void Drag(float pixels, TextWriter o)
        {
            const int frames = 10;
            var start = new Vector3(Screen.width / 2f, Screen.height / 3f, 0f);
            for (int i = 0; i <= frames; i++)
            {
                Engine.SetMouse(start + new Vector3(pixels * i / frames, 0f, 0f), true);
                Engine.Step();
            }
            Engine.SetMouse(start + new Vector3(pixels, 0f, 0f), false);
            Engine.Step();
            o.WriteLine($"dragged {pixels.ToString(Inv)} px over {frames} frames");
            GameObject cannon = Find("Cannon");
            if (cannon != null)
            {
                o.WriteLine("cannon: angle " + Angle(cannon.transform) + ", guide line " + GuideLine());
            }
        }

        static string Angle(Transform t)
        {
            float z = t.eulerAngles.z;
            return (z > 180f ? z - 360f : z).ToString("0.#", Inv);
        }

        static string GuideLine()
        {
            var line = (geniikw.DataRenderer2D.WorldLine)FindComponent(typeof(geniikw.DataRenderer2D.WorldLine));
            if (line == null)
            {
                return "none";
            }
            var points = line.line.points.Select(p => P(p.position)).ToArray();
            return points.Length + " points " + string.Join(" ", points);
        }

        static string P(Vector3 v)
        {
            return "(" + v.x.ToString("0.##", Inv) + ", " + v.y.ToString("0.##", Inv) + ")";
        }

        #endregion

        #region Show and status

        /// <summary>
        /// One line per active text under the object (Text, TMP_Text, InputField), and the state a
        /// player would see: disabled buttons, sprites, fill amounts, slider and dropdown values,
        /// animator-driven panels shown or hidden, the camera.
        /// </summary>
        static void Show(string name, TextWriter o)
        {
            if (name == null)
            {
                o.WriteLine("scene " + SceneManager.GetActiveScene().name);
                string[] hidden = All().Where(go => !go.activeSelf && Depth(go) <= 2).Select(go => go.name).ToArray();
                if (hidden.Length > 0)
                {
                    o.WriteLine("hidden: " + string.Join(", ", hidden));
                }
                foreach (GameObject root in Engine.Roots.ToList())
                {
                    Walk(root, root.name, o);
                }
                return;
            }
            GameObject go = Find(name);
            if (go == null)
            {
                o.WriteLine($"no object named {name}");
            }
            else if (!go.activeInHierarchy)
            {
                o.WriteLine($"{name}: [inactive]");
            }
            else
            {
                o.WriteLine($"{name}: at {P(go.transform.position)}");
                Walk(go, name, o);
            }
        }

        static int Depth(GameObject go)
        {
            int depth = 0;
            for (Transform t = go.transform.parent; t != null; t = t.parent)
            {
                depth++;
            }
            return depth;
        }

        static void Walk(GameObject go, string path, TextWriter o)
        {
            if (!go.activeSelf)
            {
                return;
            }
            var notes = new List<string>();
            if (go.GetComponent<Text>() is Text text && text != null)
            {
                notes.Add(text.text + (text.font != null ? $" [font {text.font.name}, size {text.fontSize}]" : ""));
            }
            if (go.GetComponent<TMP_Text>() is TMP_Text tmp && tmp != null)
            {
                notes.Add(tmp.text);
            }
            if (go.GetComponent<InputField>() is InputField field && field != null)
            {
                notes.Add(field.text);
            }
            if (go.GetComponent<Button>() is Button button && button != null && !button.IsInteractable())
            {
                notes.Add("[disabled]");
            }
            if (go.GetComponent<Image>() is Image image && image != null)
            {
                if (image.sprite != null)
                {
                    notes.Add($"[sprite {image.sprite.name}]");
                }
                if (image.fillAmount < 1f)
                {
                    notes.Add($"[fill {image.fillAmount.ToString("0.##", Inv)}]");
                }
            }
            if (go.GetComponent<Slider>() is Slider slider && slider != null)
            {
                notes.Add($"[value {slider.value.ToString(Inv)}]");
            }
            if (go.GetComponent<Dropdown>() is Dropdown dropdown && dropdown != null)
            {
                notes.Add($"[value {dropdown.value}]");
            }
            if (go.GetComponent<Camera>() is Camera camera && camera != null)
            {
                notes.Add($"[camera size {camera.orthographicSize.ToString(Inv)} at {P(camera.transform.position)}]");
            }
            Animator animator = go.GetComponent<Animator>();
            bool hiddenByAnimator = animator != null && animator.GetInteger("Active") == -1;
            if (animator != null && animator.GetBool("IsShow"))
            {
                notes.Add("[shown]");
            }
            if (hiddenByAnimator)
            {
                notes.Add("[hidden]");
            }
            foreach (string note in notes)
            {
                o.WriteLine($"{path}: {note}");
            }
            if (hiddenByAnimator)
            {
                return;
            }
            foreach (Transform child in go.transform)
            {
                Walk(child.gameObject, path + "/" + child.name, o);
            }
        }

        /// <summary>
        /// The game's state and what the SDK stand-ins recorded.
        /// </summary>
        static void Status(TextWriter o)
        {
            o.WriteLine("scene " + SceneManager.GetActiveScene().name + ", language " + Application.systemLanguage
                + ", frame rate " + Application.targetFrameRate);
            if (!SaveManager.IsNull())
            {
                o.WriteLine($"save: points {SaveManager.GetPlayerPoint()}, gems {SaveManager.GetPlayerDiamond()}, cannon {SaveManager.CurrentPlayerCannon}, ball {SaveManager.CurrentPlayerBall}, games {SaveManager.GetPlayerGamingTimes()}, present level {SaveManager.GetPlayerGamingPresentLevel()} exp {SaveManager.GetPlayerGamingPresentLevelExp()}, no ads {SaveManager.IsPurchasedNoAds()}, review shown {SaveManager.IsPlayerIsReviewShowed()}");
                o.WriteLine("owned: " + string.Join(", ", SaveManager.GetPlayerTotalItemId()));
            }
            GameManager game = GameManager.m_Instance;
            if (game != null)
            {
                o.WriteLine($"game: {Build.Get<GameManager.GameState>(game, "m_GameState")}, score {game.GetGameScore()}, gems {game.GetGameDiamondCount()}, "
                    + $"width level {game.m_WidthLevelManager.GetLevel()}, blocks {game.m_BlockManager.GetBlocks().Count}, "
                    + $"balls {game.m_ShootController.m_BallCountMax}, power-up {game.GetIsPowerUp()}, present {game.GetPresentExpRate().ToString("0.##", Inv)}, "
                    + $"continue {game.GetCountDownValue()}");
            }
            o.WriteLine($"sound: SE mute {EnvironmentManager.IsAudioMute(EnvironmentManager.AudioType.SE)}, BGM mute {EnvironmentManager.IsAudioMute(EnvironmentManager.AudioType.BGM)}, "
                + $"haptics {EnvironmentManager.IsTapticEnable}, last impact {TapticPlugin.TapticManager.LastImpact?.ToString() ?? "none"}");
            foreach (AudioSource source in All().Select(go => go.GetComponent<AudioSource>()).Where(s => s != null && s.LastPlayed != null))
            {
                o.WriteLine($"audio {source.name}: played {source.Played.Count}, last {source.LastPlayed.name}, volume {source.volume.ToString(Inv)}, mute {source.mute}");
            }
            o.WriteLine("ads: " + Last(IronSource.Shown) + (IronSource.IsBannerShown ? "; banner shown" : ""));
            o.WriteLine("store: " + Last(UnityEngine.Purchasing.Store.History));
            o.WriteLine("tenjin: " + Last(Tenjin.Calls));
            o.WriteLine("igaworks: " + (IgaworksInitManager.IsStarted ? "started" : "not started"));
            o.WriteLine("notifications: " + string.Join("; ", Assets.SimpleAndroidNotifications.NotificationManager.Pending
                .Select(n => $"in {n.Delay.TotalHours} h \"{n.Title}\": {n.Message}")));
            o.WriteLine("opened: " + Last(Application.OpenedURLs));
        }

        /// <summary>
        /// The last few entries of a record.
        /// </summary>
        static string Last(IEnumerable<string> record)
        {
            List<string> list = record.ToList();
            return (list.Count > 6 ? "... " : "") + string.Join("; ", list.Skip(Math.Max(0, list.Count - 6)));
        }

        #endregion
    }
}
