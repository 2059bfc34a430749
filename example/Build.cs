using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// What the editor does for a scene file: objects, components, field values, assets. Used by the
    /// scene builders only.
    /// </summary>
    public static class Build
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        #region Objects

        public static GameObject Obj(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            go.SetActive(active);
            return go;
        }

        public static GameObject Obj(string name, Transform parent, Vector3 localPosition)
        {
            var go = Obj(name, parent);
            go.transform.localPosition = localPosition;
            return go;
        }

        public static T Add<T>(string name, Transform parent = null) where T : Component
        {
            return Obj(name, parent).AddComponent<T>();
        }

        /// <summary>
        /// A UI object: a RectTransform under the parent.
        /// </summary>
        public static GameObject UI(string name, Transform parent, bool active = true)
        {
            var go = Obj(name, parent, active);
            go.AddComponent<RectTransform>();
            return go;
        }

        public static Text Text(string name, Transform parent, string text = "")
        {
            var t = Add<Text>(name, parent);
            t.text = text;
            return t;
        }

        /// <summary>
        /// A button with its image and click sound, and the call its onClick has in the scene file.
        /// </summary>
        public static Button Button(string name, Transform parent, UnityAction onClick = null)
        {
            var b = Add<Button>(name, parent);
            Sound(b, onClick);
            return b;
        }

        /// <summary>
        /// Gives a button created elsewhere (e.g. by the filler) its image, click sound and call.
        /// </summary>
        public static Button Sound(Button b, UnityAction onClick = null)
        {
            if (b.GetComponent<Image>() == null)
            {
                b.gameObject.AddComponent<Image>();
            }
            b.gameObject.AddComponent<PlayButtonClickSound>();
            if (onClick != null)
            {
                b.onClick.AddListener(onClick);
            }
            return b;
        }

        public static Sprite Sprite(string name)
        {
            return new Sprite { name = name };
        }

        public static Animator Animator(GameObject go, RuntimeAnimatorController controller = null)
        {
            var a = go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
            if (controller != null)
            {
                a.runtimeAnimatorController = controller;
            }
            return a;
        }

        /// <summary>
        /// An animator controller from "Trigger>State" transitions and "State!Method" events.
        /// </summary>
        public static RuntimeAnimatorController Controller(params string[] entries)
        {
            var c = new RuntimeAnimatorController();
            foreach (string e in entries)
            {
                string[] t = e.Split('>');
                string[] ev = e.Split('!');
                if (t.Length == 2)
                {
                    c.AddTransition(t[0], t[1]);
                }
                else
                {
                    c.AddEvent(ev[0], ev[1]);
                }
            }
            return c;
        }

        public static BoxCollider2D Box(GameObject go, Vector2 size, bool trigger = false, string tag = null)
        {
            var box = go.AddComponent<BoxCollider2D>();
            box.size = size;
            box.isTrigger = trigger;
            if (tag != null)
            {
                go.tag = tag;
            }
            return box;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Sets a field by name, private and inherited ones included.
        /// </summary>
        public static void Set(object target, string field, object value)
        {
            FindField(target.GetType(), field).SetValue(target, value);
        }

        public static T Get<T>(object target, string field)
        {
            return (T)FindField(target.GetType(), field).GetValue(target);
        }

        static FieldInfo FindField(Type type, string field)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, Fields);
                if (f != null)
                {
                    return f;
                }
            }
            throw new ArgumentException(type.Name + " has no field " + field);
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                    {
                        yield return f;
                    }
                }
            }
        }

        /// <summary>
        /// The editor's part for what is left: each null serialized field of a script (public or
        /// [SerializeField]) of a component type, or an array of them, gets a plain child named after
        /// the field with that component (one element for arrays); a null Sprite gets a blank sprite of
        /// the field's name. New children are filled too.
        /// </summary>
        public static void Fill(GameObject root)
        {
            Assembly scripts = typeof(GameMediator).Assembly;
            var queue = new Queue<Component>(root.GetComponentsInChildren<Component>(true));
            while (queue.Count > 0)
            {
                Component c = queue.Dequeue();
                if (c.GetType().Assembly != scripts)
                {
                    continue;
                }
                foreach (FieldInfo f in SerializedFields(c.GetType()))
                {
                    object value = f.GetValue(c);
                    Type ft = f.FieldType;
                    if (ft.IsArray && Makeable(ft.GetElementType()) && (value == null || ((Array)value).Length == 0))
                    {
                        Array array = Array.CreateInstance(ft.GetElementType(), 1);
                        array.SetValue(Make(ft.GetElementType(), f.Name, c, queue), 0);
                        f.SetValue(c, array);
                    }
                    else if (Makeable(ft) && !(value is Object o && o != null))
                    {
                        f.SetValue(c, Make(ft, f.Name, c, queue));
                    }
                    else if (ft == typeof(Sprite) && !(value is Object s && s != null))
                    {
                        f.SetValue(c, Sprite(f.Name));
                    }
                }
            }
        }

        static bool Makeable(Type t)
        {
            return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract;
        }

        static object Make(Type t, string name, Component owner, Queue<Component> queue)
        {
            GameObject go = Obj(name, owner.transform);
            if (owner.transform is RectTransform)
            {
                go.AddComponent<RectTransform>();
            }
            if (t == typeof(Transform) || t == typeof(RectTransform))
            {
                return go.GetComponent(t) ?? go.AddComponent<RectTransform>();
            }
            Component c = go.AddComponent(t);
            queue.Enqueue(c);
            return c;
        }

        #endregion

        #region Assets

        /// <summary>
        /// A settings asset: its ScriptableObject filled from src/UnityGame/Obrarex/Settings/TYPE.json.
        /// </summary>
        public static T Settings<T>() where T : ScriptableObject
        {
            var asset = ScriptableObject.CreateInstance<T>();
            asset.name = typeof(T).Name;
            string path = Path.Combine(Application.dataPath, "UnityGame", "Obrarex", "Settings", asset.name + ".json");
            JsonUtility.FromJsonOverwrite(File.ReadAllText(path), asset);
            return asset;
        }

        /// <summary>
        /// A blank sprite per item id of the item data, in a map as the inspector holds it.
        /// </summary>
        public static DictionaryItemSprites ItemSprites(List<ItemBase> items)
        {
            var map = new DictionaryItemSprites();
            foreach (ItemBase item in items)
            {
                map[item._ID] = Sprite(item._ID);
            }
            return map;
        }

        #endregion
    }
}
