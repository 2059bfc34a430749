// Stand-in for Unity's UnityEngine.Object (engine stand-in; Unity is not rebuilt here).
using System.Collections.Generic;

namespace UnityEngine
{
    /// Base of everything the engine owns; a destroyed object compares equal to null.
    public class Object
    {
        internal static int nextId;

        private string _name = "";
        private int _id = ++nextId;
        internal bool destroyed;

        public string name
        {
            get => this is Component c && c.gameObject is not null ? c.gameObject.name : _name;
            set
            {
                if (this is Component c && c.gameObject is not null)
                {
                    c.gameObject.name = value;
                }
                else
                {
                    _name = value;
                }
            }
        }

        public int GetInstanceID() => _id;

        /// A field-by-field copy with its own id (Instantiate of an asset).
        internal Object CopyAsset(string newName)
        {
            // MemberwiseClone leaves the copy sharing every reference field, such as lists and
            // arrays, with the original; Unity's Instantiate of an asset gives the copy its own
            // serialized data.
            var copy = (Object)MemberwiseClone();
            copy._id = ++nextId;
            copy._name = newName;
            return copy;
        }

        #region Equality

        private static bool IsNull(Object o) => o is null || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a);
            bool bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;

        public override int GetHashCode() => _id;

        public override string ToString() => $"{name} ({GetType().FullName})";

        #endregion

        #region Instantiate / Destroy

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Engine.Clone(original, parent, worldPositionStays, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Engine.Clone(original, null, false, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Engine.Clone(original, parent, false, position, rotation);
        }

        /// Destroyed at the end of the frame, or once delay seconds have passed.
        public static void Destroy(Object obj, float delay = 0f)
        {
            if (IsNull(obj))
            {
                return;
            }
            if (delay <= 0f && obj is GameObject go)
            {
                go.dying = true;
            }
            Engine.destroyQueue.Add(new KeyValuePair<Object, double>(obj, Engine.time + delay));
        }

        /// Keeps the object's root across scene loads.
        public static void DontDestroyOnLoad(Object target)
        {
            // This stub keeps the root of any object without a message, while Unity logs a warning
            // when the target is not a root object.
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go)
            {
                go.transform.root.gameObject.kept = true;
            }
        }

        #endregion
    }
}
