// Stand-in for Unity's UnityEngine.GameObject (engine stand-in; Unity is not rebuilt here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        /// Components in order; the first is always the Transform.
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        /// Set on a prefab root made by Engine.NewPrefab.
        internal bool prefab;
        /// Set on a root kept by DontDestroyOnLoad.
        internal bool kept;
        /// Destroy was called without delay.
        internal bool dying;

        /// <summary>
        /// This stub accepts any string as a tag, while Unity throws for a tag that is not defined
        /// in the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, typeof(Transform)) { }

        internal GameObject(string name, Type transformType)
        {
            this.name = name;
            Engine.objects.Add(this);
            AddRaw(transformType);
        }

        public Transform transform => (Transform)components[0];

        public bool activeSelf => active;

        /// False for prefabs, which are kept out of the scene.
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !active)
                {
                    return false;
                }
                Transform p = transform.parentRaw;
                return p is null ? !prefab : p.gameObject.activeInHierarchy;
            }
        }

        internal bool isPrefab => transform.root.gameObject.prefab;

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                Engine.Refresh(this);
            }
        }

        #region Components

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default;
        }

        /// This object's and its descendants' components of type T, depth first.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            Collect(this, includeInactive, result);
            return result.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy && !go.isPrefab)
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (!c.destroyed && c is T t)
                {
                    result.Add(t);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, includeInactive, result);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// Adds the [RequireComponent] types first; Awake and OnEnable follow at once outside a scene build.
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (!type.IsInstanceOfType(transform))
                {
                    ReplaceTransform(type);
                }
                return transform;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new[] { req.m_Type0, req.m_Type1 })
                {
                    if (t != null && !t.IsAbstract && GetComponent(t) == null)
                    {
                        AddComponent(t);
                    }
                }
            }
            if (type.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(type) != null)
            {
                Debug.LogError($"Can't add component '{type.Name}' to {name} because it already has one.");
                return null;
            }
            Component c = AddRaw(type);
            Engine.Sync(c);
            return c;
        }

        internal Component AddRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is not Transform)
            {
                Engine.components.Add(c);
                if (Engine.building)
                {
                    Engine.pendingAwake.Add(c);
                }
            }
            return c;
        }

        /// Swaps the Transform for a subclass (RectTransform), keeping parent, children and values.
        private void ReplaceTransform(Type type)
        {
            Transform old = transform;
            var t = (Transform)Activator.CreateInstance(type, true);
            t.gameObject = this;
            t.CopyLocal(old);
            t.parentRaw = old.parentRaw;
            t.children.AddRange(old.children);
            foreach (Transform child in t.children)
            {
                child.parentRaw = t;
            }
            if (t.parentRaw is not null)
            {
                List<Transform> siblings = t.parentRaw.children;
                siblings[siblings.IndexOf(old)] = t;
            }
            components[0] = t;
            old.destroyed = true;
        }

        #endregion

        /// <summary>
        /// When no component has the method, `Send` returns quietly in this stub; Unity's default
        /// SendMessage option logs an error saying there is no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed)
                {
                    Engine.Send(c, methodName, value, value != null);
                }
            }
        }
    }
}
