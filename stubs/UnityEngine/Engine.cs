// The engine stand-in's own face toward the host and tests (not a Unity type): scenes, frames, input, reset.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        public const float FrameTime = 1f / 60f;

        internal sealed class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double due;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Component> pendingAwake = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        private static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();

        internal static bool building;
        internal static int frame;
        internal static double time;
        internal static int activeScene = -1;
        internal static int pendingScene = -1;

        /// Exceptions thrown by scripts during messages, coroutines and invokes (also printed).
        public static readonly List<Exception> Errors = new List<Exception>();

        #region Host API

        /// A fresh start, as a new process: no objects or scenes, engine settings back to their
        /// defaults, PlayerPrefs reloaded from the file, and the static fields of the given
        /// assemblies and of the other stand-ins reset and their initializers run again.
        public static void Reset(string persistentDataPath, params Assembly[] assemblies)
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            components.Clear();
            pendingAwake.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            scenes.Clear();
            Errors.Clear();
            building = false;
            hold = 0;
            frame = 0;
            time = 0;
            activeScene = -1;
            pendingScene = -1;
            Physics2D.contacts.Clear();
            Input.Reset();
            Screen.width = 1080;
            Screen.height = 1920;
            Application.Reset(persistentDataPath);
            Debug.unityLogger.logEnabled = true;
            Random.rng = new System.Random();
            Resources.index = null;
            PlayerPrefs.Load();
            ResetStatics(assemblies);
        }

        /// Build index is the registration order.
        public static void RegisterScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.Key == name);

        internal static string SceneName(int index) => index >= 0 && index < scenes.Count ? scenes[index].Key : "";

        internal static int SceneCount => scenes.Count;

        public static void LoadScene(string name)
        {
            int index = SceneIndex(name);
            if (index < 0)
            {
                throw new ArgumentException($"Scene '{name}' is not registered.");
            }
            LoadScene(index);
        }

        /// Drops every object not kept by DontDestroyOnLoad (prefabs are assets and stay), runs the
        /// builder, then Awake and OnEnable for what it built, in creation order.
        public static void LoadScene(int index)
        {
            pendingScene = -1;
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parentRaw is null && !go.kept && !go.prefab)
                {
                    DestroyNow(go);
                }
            }
            Compact();
            activeScene = index;
            building = true;
            try
            {
                scenes[index].Value();
            }
            finally
            {
                building = false;
            }
            Component[] built = pendingAwake.ToArray();
            pendingAwake.Clear();
            foreach (Component c in built)
            {
                Sync(c);
            }
            foreach (GameObject root in Roots)
            {
                Refresh(root);
            }
            FlushDestroys();
        }

        /// A root kept out of the scene: no messages, no physics, not found; Instantiate makes live copies.
        public static GameObject NewPrefab(string name)
        {
            return new GameObject(name) { prefab = true };
        }

        /// One frame of 1/60 s.
        public static void Step()
        {
            frame++;
            time = frame * (double)FrameTime;
            Input.BeginFrame();
            Component[] all = components.ToArray();
            foreach (Component c in all)
            {
                if (c is MonoBehaviour && !c.started && c.enabledSent && !c.destroyed)
                {
                    c.started = true;
                    Send(c, "Start");
                }
            }
            foreach (Component c in all)
            {
                if (c is MonoBehaviour && c.started && c.enabledSent && !c.destroyed)
                {
                    Send(c, "Update");
                }
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.Ready && co.owner.gameObject.activeInHierarchy && !co.owner.destroyed)
                {
                    co.Advance();
                }
            }
            foreach (Invocation inv in invokes.ToArray())
            {
                if (inv.due <= time + 1e-9)
                {
                    invokes.Remove(inv);
                    if (!inv.target.destroyed)
                    {
                        Send(inv.target, inv.method);
                    }
                }
            }
            foreach (Component c in components.ToArray())
            {
                if (c is not MonoBehaviour && c.enabledSent && !c.destroyed)
                {
                    c.EngineUpdate();
                }
            }
            Physics2D.Simulate(FrameTime);
            FlushDestroys();
            if (pendingScene >= 0)
            {
                LoadScene(pendingScene);
            }
        }

        /// Input for the next frames, seen from the next Step.
        public static void SetMouse(Vector3 position, bool held)
        {
            Input.mousePositionNext = position;
            Input.heldNext = held;
        }

        /// To every live MonoBehaviour on an active object (OnApplicationPause(bool), OnApplicationQuit).
        public static void SendMessageToAll(string method, object arg = null)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour && c.awoken && !c.destroyed && c.gameObject.activeInHierarchy)
                {
                    Send(c, method, arg, arg != null);
                }
            }
        }

        /// Live root objects (scene and DontDestroyOnLoad), active or not, in creation order.
        public static List<GameObject> Roots => objects.Where(go => !go.destroyed && !go.prefab && go.transform.parentRaw is null).ToList();

        #endregion
    }
}
