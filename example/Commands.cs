/*
 * Interprets one-line text commands that drive a running scene the way a player would. Run splits
 * the line, routes Console output into the given writer and dispatches on the lower-cased first
 * word. It also reports both thrown exceptions and the script errors the engine logged while the
 * command ran. Object lookups go through All, a snapshot of every object under Engine.Roots, with
 * Find and FindComponent preferring active matches. Tap, Click and Drag act and then advance the
 * engine with Engine.Step so their effects show up, and Wait steps repeatedly; Show and Status
 * only read state and print it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityGame.Obrarex;

namespace Example
{
    /// <summary>
    /// Typed commands in place of a player's taps, one a line. Each prints what it did, and a wrong
    /// command says why.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// Printed verbatim by help. The argument counts actually accepted are decided by the when
        /// guards in the command switch, not by this text.
        /// </summary>
        public const string Help =
            "tap Type.Method [args]  call a public method on the scene's component of that type (or a plain game class's static one), run a frame\n" +
            "click NAME [N]          press the Button on the (N-th) active object named NAME, run a frame\n" +
            "input NAME VALUE        type into the InputField, or set the Slider or Dropdown, named NAME\n" +
            "drag PIXELS             hold mouse button 0 and move it PIXELS along x, then let go\n" +
            "wait SECONDS [NAME,..]  run frames of 1/60 s (with NAMEs: until one of those objects is active)\n" +
            "show [NAME]             the active texts under NAME (alone: the whole scene)\n" +
            "status                  the save, the game and what the SDK stand-ins recorded\n" +
            "pause | resume          OnApplicationPause(true / false)\n" +
            "restart [SECONDS]       quit, stay away SECONDS (real time), start again with the same options\n" +
            "quit                    OnApplicationQuit, then exit";

        /// <summary>
        /// Runs one command; false once the app has quit. What the scripts print (Debug.Log, opened
        /// addresses) during the command goes to the same output.
        /// </summary>
        public static bool Run(string line, TextWriter output)
        {
            // Spaces and tabs both separate words, and runs of them collapse, so "click  Play 2"
            // gives click, Play and 2. A word cannot hold a space unless its command rejoins the
            // rest, as input does.
            string[] args = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines whose first word starts with # are skipped without touching
            // the engine, and the session goes on.
            if (args.Length == 0 || args[0].StartsWith("#"))
            {
                return true;
            }
            // Console output written by scripts goes into the same writer for the length of the
            // command. The previous writer is put back in finally, even when the command throws.
            TextWriter console = Console.Out;
            Console.SetOut(output);
            // The number of engine-logged errors before the command, so that the finally block
            // reports only those added while it ran.
            int errors = Engine.Errors.Count;
            try
            {
                return Run(args[0].ToLowerInvariant(), args.Skip(1).ToArray(), output);
            }
            catch (Exception e)
            {
                // Methods called through reflection (tap) surface their exceptions wrapped in
                // TargetInvocationException, so the inner one is printed. Parse failures, such as
                // a non-numeric click count, arrive here unwrapped.
                e = e is TargetInvocationException ? e.InnerException : e;
                output.WriteLine($"error: {e.GetType().Name}: {e.Message}");
                // An error ends only this command, not the session.
                return true;
            }
            finally
            {
                // Script exceptions are caught and logged by the engine, as Unity does; say so here.
                foreach (Exception e in Engine.Errors.Skip(errors).Select(x => x.GetBaseException()))
                {
                    // GetBaseException digs through any wrapping to the innermost exception, so
                    // the line names the script's own failure.
                    output.WriteLine($"script error: {e.GetType().Name}: {e.Message}");
                }
                Console.SetOut(console);
            }
        }

        /// <summary>
        /// The when guard on each case fixes the argument count, so a known command with the wrong
        /// count falls through to default instead of throwing. Returns false only for quit.
        /// </summary>
        static bool Run(string command, string[] args, TextWriter o)
        {
            switch (command)
            {
                case "tap" when args.Length >= 1:
                    Tap(args[0], args.Skip(1).ToArray(), o);
                    break;
                case "click" when args.Length == 1 || args.Length == 2:
                    // N defaults to 1. It counts only active objects with that name, in All order.
                    Click(args[0], args.Length == 2 ? int.Parse(args[1]) : 1, o);
                    break;
                case "input" when args.Length >= 2:
                    // Everything after NAME is rejoined with single spaces, so "input Name John
                    // Smith" types "John Smith".
                    TypeIn(args[0], string.Join(" ", args.Skip(1)), o);
                    break;
                case "drag" when args.Length == 1:
                    Drag(float.Parse(args[0]), o);
                    break;
                case "wait" when args.Length == 1 || args.Length == 2:
                    Wait(float.Parse(args[0]), args.Length == 2 ? args[1] : null, o);
                    break;
                case "show" when args.Length <= 1:
                    Show(args.Length == 1 ? args[0] : null, o);
                    break;
                case "status" when args.Length == 0:
                    Status(o);
                    break;
                case "pause" when args.Length == 0:
                // pause and resume share one body; the flag sent is true only for pause.
                case "resume" when args.Length == 0:
                    Engine.SendMessageToAll("OnApplicationPause", command == "pause");
                    o.WriteLine($"OnApplicationPause({command == "pause"}) sent");
                    break;
                case "restart" when args.Length <= 1:
                    // Quit is announced to the scripts first. The thread then sleeps in real time,
                    // so the engine runs no frames while away, and Host.Start gets the stored
                    // Host.Options back.
                    Engine.SendMessageToAll("OnApplicationQuit");
                    float away = args.Length == 1 ? float.Parse(args[0]) : 0f;
                    Thread.Sleep(TimeSpan.FromSeconds(away));
                    Host.Start(Host.Options);
                    o.WriteLine($"quit, away {away} s, started again: scene {SceneManager.GetActiveScene().name}");
                    break;
                case "quit" when args.Length == 0:
                    Engine.SendMessageToAll("OnApplicationQuit");
                    o.WriteLine("OnApplicationQuit sent; bye");
                    // The only path that returns false, which tells the caller to stop reading
                    // commands.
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

        #region Objects

        /// <summary>
        /// Every live scene object, active or not, roots first then depth first.
        /// </summary>
        public static IEnumerable<GameObject> All()
        {
            // ToList takes a snapshot, so callers may activate, reparent or destroy objects while
            // looping over the result. Each root is followed by its whole subtree before the next
            // root starts.
            return Engine.Roots.SelectMany(Tree).ToList();
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            // Pre-order: the object itself, then each child's subtree in transform order.
            return new[] { go }.Concat(go.transform.Cast<Transform>().SelectMany(child => Tree(child.gameObject)));
        }

        /// <summary>
        /// The object named NAME: an active one if there is one.
        /// </summary>
        public static GameObject Find(string name)
        {
            // When several objects share the name, the first active one in All order wins. Failing
            // that, the first inactive one is returned, and null when no object has the name.
            GameObject[] found = All().Where(go => go.name == name).ToArray();
            return found.FirstOrDefault(go => go.activeInHierarchy) ?? found.FirstOrDefault();
        }

        /// <summary>
        /// The scene's component of that type: an active one if there is one.
        /// </summary>
        public static Component FindComponent(Type type)
        {
            // GetComponent returns only the first matching component on each object, and
            // components of derived types match as well.
            Component[] found = All().Select(go => go.GetComponent(type)).Where(c => c != null).ToArray();
            return found.FirstOrDefault(c => c.gameObject.activeInHierarchy) ?? found.FirstOrDefault();
        }

        static GameObject FindActive(string name, TextWriter o)
        {
            GameObject go = Find(name);
            // Prints the reason when there is nothing to act on, and nothing when the object is
            // active, so callers can return quietly on null.
            o.Write(go == null ? $"no object named {name}\n" : go.activeInHierarchy ? "" : $"{name} is inactive: nothing happens\n");
            return go != null && go.activeInHierarchy ? go : null;
        }

        #endregion

        #region Taps and input

        static void Tap(string target, string[] args, TextWriter o)
        {
            // The split is at the last dot, so a namespace-qualified name works: "A.B.Game.Run"
            // gives type "A.B.Game" and method "Run". Without a dot, dot is -1 and both parts are
            // the whole text; the first branch below then asks for Type.Method.
            int dot = target.LastIndexOf('.');
            string typeName = dot > 0 ? target.Substring(0, dot) : target, name = target.Substring(dot + 1);
            // The game's own types only: a scene component's instance methods, or a plain class's
            // static ones (MLManager); neither the stand-ins nor a component's statics (no grants).
            Type type = typeof(GameMediator).Assembly.GetTypes()
                .FirstOrDefault(t => t.IsPublic && (t.Name == typeName || t.FullName == typeName));
            // Components are searched for instance methods and every other type for static ones. A
            // null type also lands on Static and is caught by the first branch below.
            BindingFlags kind = typeof(Component).IsAssignableFrom(type) ? BindingFlags.Instance : BindingFlags.Static;
            // A candidate must take at least as many parameters as there are arguments, and need
            // no more than that. With one argument, M(int) and M(int, bool = false) both fit, and
            // OrderBy picks M(int) because it has fewer parameters.
            MethodInfo method = type?.GetMethods(BindingFlags.Public | kind)
                .Where(m => m.Name == name && m.GetParameters().Length >= args.Length && m.GetParameters().Count(p => !p.IsOptional) <= args.Length)
                .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            // Only instance methods need a target, found the way FindComponent does: an active
            // component if there is one.
            object instance = method == null || method.IsStatic ? null : FindComponent(type);
            if (type == null || dot <= 0)
            {
                o.WriteLine($"no type {typeName} (write Type.Method)");
            }
            else if (method == null)
            {
                o.WriteLine($"{type.Name} has no public method {name} taking {args.Length} argument(s)");
            }
            else if (!method.IsStatic && instance == null)
            {
                o.WriteLine($"no {type.Name} in the scene");
            }
            else
            {
                // Each given argument is converted to its parameter's type, and any remaining
                // optional parameters receive their declared defaults.
                object[] values = method.GetParameters().Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
                object result = method.Invoke(instance, values);
                // One frame after the call lets effects driven by Update appear before the report.
                Engine.Step();
                string shown = $"{type.Name}.{name}({string.Join(", ", args)})";
                // A collection other than a string is shown comma-joined, so a returned list of 3
                // and 5 prints as "-> 3, 5".
                o.WriteLine(method.ReturnType == typeof(void) ? shown + " done"
                    : shown + " -> " + (result is IEnumerable list && !(result is string) ? string.Join(", ", list.Cast<object>()) : result ?? "null"));
            }
        }

        /// <summary>
        /// Enum names match case-insensitively. A bool also accepts an integer (0 is false,
        /// anything else true). Every other type goes through Convert.ChangeType, whose exceptions
        /// reach Run's catch.
        /// </summary>
        static object Convert(string text, Type type)
        {
            if (type.IsEnum)
            {
                return Enum.Parse(type, text, true);
            }
            if (type == typeof(bool) && int.TryParse(text, out int flag))
            {
                return flag != 0;
            }
            return System.Convert.ChangeType(text, type);
        }

        static void Click(string name, int nth, TextWriter o)
        {
            // N = 1 goes through FindActive, which has already printed why nothing was found. Any
            // other N counts only active objects with that name, so "click Item 3" is the third
            // active Item, and 0 or a number too large gives null.
            GameObject go = nth == 1 ? FindActive(name, o) : All().Where(g => g.name == name && g.activeInHierarchy).ElementAtOrDefault(nth - 1);
            Button button = go?.GetComponent<Button>();
            // The checks run in order: the object exists, it has a Button, the Button is active
            // and interactable, and no ancestor panel is hidden by its animator. The first check
            // that fails decides the message.
            if (go == null)
            {
                // Empty for N = 1, because FindActive has already reported.
                o.Write(nth == 1 ? "" : $"no active object {name} number {nth}\n");
            }
            else if (button == null)
            {
                o.WriteLine($"{name} has no Button");
            }
            else if (!button.IsActive() || !button.IsInteractable())
            {
                o.WriteLine($"{name} is not interactable: nothing happens");
            }
            else if (HiddenByAnimator(go.transform))
            {
                o.WriteLine($"{name} is on a hidden panel: nothing happens");
            }
            else
            {
                // Only the onClick listeners run, since no pointer events are simulated, and then
                // one frame is stepped.
                button.onClick.Invoke();
                Engine.Step();
                o.WriteLine($"clicked {name}");
            }
        }

        /// <summary>
        /// Under a panel that its animator has moved out ("Active" -1, as the settings panel).
        /// </summary>
        static bool HiddenByAnimator(Transform t)
        {
            // Starts at the object itself and climbs to the root, so a hidden ancestor at any
            // depth counts.
            for (; t != null; t = t.parent)
            {
                Animator animator = t.GetComponent<Animator>();
                if (animator != null && animator.GetInteger("Active") == -1)
                {
                    return true;
                }
            }
            return false;
        }

        static void TypeIn(string name, string value, TextWriter o)
        {
            GameObject go = FindActive(name, o);
            if (go == null)
            {
                return;
            }
            // The pattern test rejects only a real null; the added != null uses UnityEngine.Object
            // equality, which also treats a destroyed component as null. Only the first of
            // InputField, Slider and Dropdown found is set, in that order.
            if (go.GetComponent<InputField>() is InputField field && field != null)
            {
                field.text = value;
            }
            else if (go.GetComponent<Slider>() is Slider slider && slider != null)
            {
                // float.Parse and int.Parse throw on text that is not a number, and Run reports
                // that as an error. Unlike tap and click, no frame is stepped after the value is
                // set.
                slider.value = float.Parse(value);
            }
            else if (go.GetComponent<Dropdown>() is Dropdown dropdown && dropdown != null)
            {
                dropdown.value = int.Parse(value);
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
            // The press starts at the screen's horizontal centre, one third of the height up from
            // the bottom.
            var start = new Vector3(Screen.width / 2f, Screen.height / 3f, 0f);
            // i runs from 0 to 10 inclusive: eleven held frames at offsets 0, p/10 and so on up to
            // p, so a drag of 200 moves 20 px a frame. The release takes one more frame at the end
            // point.
            for (int i = 0; i <= frames; i++)
            {
                Engine.SetMouse(start + new Vector3(pixels * i / frames, 0f, 0f), true);
                Engine.Step();
            }
            Engine.SetMouse(start + new Vector3(pixels, 0f, 0f), false);
            Engine.Step();
            o.WriteLine($"dragged {pixels} px over {frames} frames");
            // The cannon and its guide line are read back after the drag. This part is skipped
            // when there is no object named Cannon or no WorldLine.
            var line = (geniikw.DataRenderer2D.WorldLine)FindComponent(typeof(geniikw.DataRenderer2D.WorldLine));
            if (Find("Cannon") is GameObject cannon && line != null)
            {
                // eulerAngles.z lies in [0, 360), and values over 180 are shown as negative, so
                // 350 prints as -10.
                float z = cannon.transform.eulerAngles.z;
                o.WriteLine($"cannon: angle {(z > 180f ? z - 360f : z):0.#}, guide line {line.line.points.Count} points "
                    + string.Join(" ", line.line.points.Select(p => P(p.position))));
            }
        }

        /// <summary>
        /// Frames of 1/60 s; with NAME (or NAME,NAME...) they stop once one of those objects is active.
        /// </summary>
        static void Wait(float seconds, string names, TextWriter o)
        {
            // Without names there are no targets, so reached() always gives null and the full time
            // is waited.
            string[] targets = names?.Split(',') ?? new string[0];
            // The first listed name whose object Find returns active; the order of the list
            // decides which name is reported.
            Func<GameObject> reached = () => targets.Select(Find).FirstOrDefault(go => go != null && go.activeInHierarchy);
            int frames = 0;
            // The targets are checked before each frame, so one that is already active costs zero
            // frames. The frame limit is seconds / Engine.FrameTime, rounded; at 1/60 s, "wait
            // 0.5" is 30 frames.
            for (; frames < Math.Round(seconds / Engine.FrameTime) && reached() == null; frames++)
            {
                Engine.Step();
            }
            // reached() is asked again here, so the name printed is whichever listed object is
            // active after the last frame.
            o.WriteLine($"waited {frames * Engine.FrameTime:0.##} s" + (names == null ? "" : $"; {reached()?.name ?? "none of " + names} is active"));
        }

        static string P(Vector3 v)
        {
            // At most two decimals, with z dropped: (1.234, 2, 3) prints as (1.23, 2).
            return $"({v.x:0.##}, {v.y:0.##})";
        }

        #endregion

        #region Show and status

        /// <summary>
        /// One line per active text under the object (Text, TMP_Text, InputField), and what a player
        /// would see besides: buttons and whether they can be pressed, sprites, fill amounts, slider and
        /// dropdown values, animator-driven parts shown or hidden, the camera.
        /// </summary>
        static void Show(string name, TextWriter o)
        {
            // Find prefers an active match, so [inactive] appears only when every object with that
            // name is inactive in the hierarchy.
            GameObject go = name == null ? null : Find(name);
            if (name == null)
            {
                o.WriteLine("scene " + SceneManager.GetActiveScene().name);
                // Lists objects switched off themselves at depth 0 to 2 (a root, its child or its
                // grandchild), the only depths where parent.parent.parent is null.
                o.WriteLine("hidden: " + string.Join(", ", All().Where(g => !g.activeSelf && g.transform.parent?.parent?.parent == null).Select(g => g.name)));
                // Each root is walked with its own name as the start of the path.
                Engine.Roots.ForEach(root => Walk(root, root.name, o));
            }
            else if (go == null || !go.activeInHierarchy)
            {
                o.WriteLine(go == null ? $"no object named {name}" : $"{name}: [inactive]");
            }
            else
            {
                o.WriteLine($"{name}: at {P(go.transform.position)}");
                Walk(go, name, o);
            }
        }

        static void Walk(GameObject go, string path, TextWriter o)
        {
            // activeSelf is enough here because Walk only recurses from active objects. An object
            // switched off itself therefore hides its whole subtree.
            if (!go.activeSelf)
            {
                return;
            }
            Animator animator = go.GetComponent<Animator>();
            // An animator integer Active of -1 marks a moved-out panel, as in HiddenByAnimator.
            // Its own notes are still printed, with [hidden], but its children are not walked.
            bool hidden = animator != null && animator.GetInteger("Active") == -1;
            string[] notes =
            {
                Note<Text>(go, t => t.text + (t.font != null ? $" [font {t.font.name}, size {t.fontSize}]" : "")),
                Note<TMP_Text>(go, t => t.text),
                Note<InputField>(go, f => f.text),
                Note<Button>(go, b => b.IsInteractable() ? "[button]" : "[button, disabled]"),
                Note<Image>(go, i => (i.sprite != null ? $"[sprite {i.sprite.name}]" : "") + (i.fillAmount < 1f ? $"[fill {i.fillAmount:0.##}]" : "")),
                Note<Slider>(go, s => $"[value {s.value}]"),
                Note<Dropdown>(go, d => $"[value {d.value}]"),
                Note<Camera>(go, c => $"[camera size {c.orthographicSize} at {P(c.transform.position)}]"),
                Note<Animator>(go, a => (a.GetBool("IsShow") ? "[shown]" : "") + (hidden ? "[hidden]" : "")),
            };
            // Null and empty notes drop out, such as an Image with no sprite and a full fill.
            foreach (string note in notes.Where(n => !string.IsNullOrEmpty(n)))
            {
                // Line breaks inside texts are written as \n, so each note stays on one output
                // line.
                o.WriteLine($"{path}: {note.Replace("\n", "\\n")}");
            }
            foreach (Transform child in hidden ? Enumerable.Empty<Transform>() : go.transform.Cast<Transform>())
            {
                Walk(child.gameObject, path + "/" + child.name, o);
            }
        }

        /// <summary>
        /// Looks only at the first component of type T and returns null when the object has none;
        /// Walk then filters that null out.
        /// </summary>
        static string Note<T>(GameObject go, Func<T, string> note) where T : Component
        {
            T c = go.GetComponent<T>();
            return c != null ? note(c) : null;
        }

        /// <summary>
        /// The save, the game, the sound settings and what the SDK stand-ins recorded (last entries).
        /// </summary>
        static void Status(TextWriter o)
        {
            o.WriteLine($"scene {SceneManager.GetActiveScene().name}, language {Application.systemLanguage}, frame rate {Application.targetFrameRate}");
            // The save and game blocks are each left out when their source is missing, so status
            // works in any scene.
            if (!SaveManager.IsNull())
            {
                o.WriteLine($"save: points {SaveManager.GetPlayerPoint()}, gems {SaveManager.GetPlayerDiamond()}, cannon {SaveManager.CurrentPlayerCannon}, "
                    + $"ball {SaveManager.CurrentPlayerBall}, games {SaveManager.GetPlayerGamingTimes()}, present level {SaveManager.GetPlayerGamingPresentLevel()} "
                    + $"exp {SaveManager.GetPlayerGamingPresentLevelExp()}, no ads {SaveManager.IsPurchasedNoAds()}, review shown {SaveManager.IsPlayerIsReviewShowed()}");
                o.WriteLine("owned: " + string.Join(", ", SaveManager.GetPlayerTotalItemId()));
            }
            GameManager game = GameManager.m_Instance;
            if (game != null)
            {
                // m_GameState is read through Build.Get by its field name, not through a member
                // access.
                o.WriteLine($"game: {Build.Get<GameManager.GameState>(game, "m_GameState")}, score {game.GetGameScore()}, gems {game.GetGameDiamondCount()}, "
                    + $"block level {game.m_BlockManager.GetBlockLevel()}, width level {game.m_WidthLevelManager.GetLevel()}, blocks {game.m_BlockManager.GetBlocks().Count}, "
                    + $"balls {game.m_ShootController.m_BallCountMax}, power-up {game.GetIsPowerUp()}, present {game.GetPresentExpRate():0.##}, continue {game.GetCountDownValue()}");
            }
            o.WriteLine($"sound: SE mute {EnvironmentManager.IsAudioMute(EnvironmentManager.AudioType.SE)}, BGM mute {EnvironmentManager.IsAudioMute(EnvironmentManager.AudioType.BGM)}, "
                + $"haptics {EnvironmentManager.IsTapticEnable}, last impact {TapticPlugin.TapticManager.LastImpact?.ToString() ?? "none"}");
            // Only audio sources that have played something are listed.
            foreach (AudioSource s in All().Select(go => go.GetComponent<AudioSource>()).Where(s => s != null && s.LastPlayed != null))
            {
                o.WriteLine($"audio {s.name}: played {s.Played.Count}, last {s.LastPlayed.name}, volume {s.volume}, mute {s.mute}");
            }
            // Each record goes through Last, which keeps every line down to six entries.
            o.WriteLine("ads: " + Last(IronSource.Shown) + (IronSource.IsBannerShown ? " (banner up)" : ""));
            o.WriteLine("store: " + Last(UnityEngine.Purchasing.Store.History));
            o.WriteLine("tenjin: " + Last(Tenjin.Calls));
            o.WriteLine("igaworks: " + (IgaworksInitManager.IsStarted ? "started" : "not started"));
            o.WriteLine("notifications: " + Last(Assets.SimpleAndroidNotifications.NotificationManager.Pending.Select(n => $"in {n.Delay.TotalHours} h \"{n.Title}\": {n.Message}")));
            o.WriteLine("opened: " + Last(Application.OpenedURLs));
        }

        static string Last(IEnumerable<string> record)
        {
            List<string> list = record.ToList();
            // With 8 entries the line is "... " followed by entries 3 to 8. With 6 or fewer, all
            // are shown without the prefix, and an empty record gives an empty string.
            return (list.Count > 6 ? "... " : "") + string.Join("; ", list.Skip(Math.Max(0, list.Count - 6)));
        }

        #endregion
    }
}
