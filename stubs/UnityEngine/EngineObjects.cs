// The engine stand-in's bookkeeping (not a Unity type): messages, activation, destruction, cloning, static reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static partial class Engine
    {
        #region Messages

        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

        /// The most derived methods of that name, private and inherited ones included.
        private static MethodInfo[] Methods(Type type, string name)
        {
            if (!methodCache.TryGetValue((type, name), out MethodInfo[] found))
            {
                found = Array.Empty<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethods(Declared).Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
                    if (found.Length > 0)
                    {
                        break;
                    }
                }
                methodCache[(type, name)] = found;
            }
            return found;
        }

        /// Calls a message on a component as Unity does; a thrown exception is reported, not passed on.
        internal static void Send(Component c, string method, object arg = null, bool hasArg = false)
        {
            MethodInfo call = null;
            foreach (MethodInfo m in Methods(c.GetType(), method))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && hasArg && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
                {
                    call = m;
                    break;
                }
                if (ps.Length == 0)
                {
                    call = m;
                }
            }
            if (call == null)
            {
                return;
            }
            try
            {
                call.Invoke(c, call.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine(e);
        }

        #endregion

        #region Activation

        /// Above zero while a clone is put together: no messages yet.
        private static int hold;

        /// Brings one component's messages in line with its object's state: Awake once the object
        /// is active, then OnEnable / OnDisable as it turns on and off. Held back during a scene build.
        internal static void Sync(Component c)
        {
            if (building || hold > 0 || c.destroyed)
            {
                return;
            }
            bool active = c.gameObject.activeInHierarchy;
            if (active && !c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour)
                {
                    Send(c, "Awake");
                }
                if (c.destroyed)
                {
                    return;
                }
                active = c.gameObject.activeInHierarchy;
            }
            bool on = active && (c is not Behaviour b || b._enabled);
            if (on && !c.enabledSent)
            {
                c.enabledSent = true;
                if (c is MonoBehaviour)
                {
                    Send(c, "OnEnable");
                }
            }
            else if (!on && c.enabledSent)
            {
                c.enabledSent = false;
                if (c is MonoBehaviour mb)
                {
                    Send(c, "OnDisable");
                    if (!active)
                    {
                        mb.StopAllCoroutines();
                    }
                }
                if (!active)
                {
                    c.EngineDeactivated();
                }
            }
        }

        /// Sync for an object and its descendants, parents first.
        internal static void Refresh(GameObject go)
        {
            if (building || hold > 0)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is not Transform)
                {
                    Sync(c);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        #endregion

        #region Destruction

        /// Destroys what is due: queued this frame, or whose delay has passed.
        internal static void FlushDestroys()
        {
            foreach (KeyValuePair<Object, double> item in destroyQueue.ToArray())
            {
                if (item.Value <= time + 1e-9)
                {
                    destroyQueue.Remove(item);
                    DestroyNow(item.Key);
                }
            }
            Compact();
        }

        /// OnDisable then OnDestroy for the whole object, then it is gone (compares equal to null).
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            // A Transform passed on its own matches none of the cases above, so `gone` stays empty
            // and nothing is destroyed in this stub; Unity refuses to destroy a Transform and logs
            // an error saying to destroy the GameObject instead.
            var gone = new List<Component>();
            if (obj is GameObject go)
            {
                Collect(go, gone);
            }
            else if (obj is Component comp && comp is not Transform)
            {
                gone.Add(comp);
            }
            else if (obj is not Component)
            {
                obj.destroyed = true;
                return;
            }
            foreach (Component c in gone)
            {
                if (c.enabledSent && !c.destroyed)
                {
                    c.enabledSent = false;
                    if (c is MonoBehaviour)
                    {
                        Send(c, "OnDisable");
                    }
                }
            }
            foreach (Component c in gone)
            {
                if (c.awoken && !c.destroyed && c is MonoBehaviour)
                {
                    Send(c, "OnDestroy");
                }
            }
            foreach (Component c in gone)
            {
                c.destroyed = true;
                (c as MonoBehaviour)?.StopAllCoroutines();
                if (obj is GameObject)
                {
                    c.gameObject.destroyed = true;
                }
                else
                {
                    c.gameObject.components.Remove(c);
                }
            }
            if (obj is GameObject root)
            {
                root.transform.parentRaw?.children.Remove(root.transform);
            }
        }

        private static void Collect(GameObject go, List<Component> into)
        {
            into.AddRange(go.components);
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, into);
            }
        }

        /// Drops destroyed entries from the engine's lists.
        private static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
            coroutines.RemoveAll(c => c.done);
        }

        #endregion

        #region Instantiate

        /// Clones an object; for a GameObject or component, the whole hierarchy with field values,
        /// references inside it re-pointed at the copies. Awake/OnEnable follow at once outside a build.
        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null)
            {
                return original.CopyAsset(original.name + "(Clone)");
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            hold++;
            GameObject clone;
            try
            {
                clone = CloneTree(source, null, map);
                clone.name = source.name + "(Clone)";
                foreach (KeyValuePair<object, object> pair in map.ToArray())
                {
                    if (pair.Key is Component src && src is not Transform)
                    {
                        CopyFields(src, pair.Value, src.GetType(), map);
                        if (src is Behaviour b)
                        {
                            ((Behaviour)pair.Value)._enabled = b._enabled;
                        }
                    }
                }
                Transform t = clone.transform;
                if (parent)
                {
                    t.SetParent(parent, worldStays);
                }
                if (position.HasValue)
                {
                    t.position = position.Value;
                    t.rotation = rotation.Value;
                }
            }
            finally
            {
                hold--;
            }
            Refresh(clone);
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, source.transform.GetType())
            {
                active = source.active,
                tag = source.tag,
                layer = source.layer,
            };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.CopyLocal(source.transform);
            go.transform.parentRaw = parent;
            parent?.children.Add(go.transform);
            foreach (Component c in source.components)
            {
                if (c is not Transform && !c.destroyed)
                {
                    map[c] = go.AddRaw(c.GetType());
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, go.transform, map);
            }
            return go;
        }

        /// Copies the fields declared below the engine's base classes ([NonSerialized] and delegates
        /// left as constructed; UnityEvents start empty).
        private static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
        {
            // Every declared field is copied here, private ones included, and persistent
            // UnityEvent listeners are dropped. Unity's Instantiate copies only serialized fields
            // (public or [SerializeField]) and keeps persistent listeners.
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    if (IsUnityEvent(f.FieldType))
                    {
                        object ev = f.GetValue(src);
                        if (ev != null && f.GetValue(dst) == null)
                        {
                            f.SetValue(dst, Activator.CreateInstance(ev.GetType()));
                        }
                        continue;
                    }
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
        }

        private static bool IsUnityEvent(Type t)
        {
            for (; t != null; t = t.BaseType)
            {
                if (t.Namespace == "UnityEngine.Events")
                {
                    return true;
                }
            }
            return false;
        }

        /// Deep for arrays, lists, dictionaries and [Serializable] classes; engine objects re-pointed
        /// inside the clone; anything else shared.
        private static object CopyValue(object v, Dictionary<object, object> map)
        {
            // Dictionaries and non-[Serializable] reference values are carried over here,
            // deep-copied or shared, and a shared [Serializable] instance stays shared through the
            // map. Unity's serializer leaves unserialized fields as the new component's
            // constructor sets them, and gives each field its own copy.
            if (v == null || v is string || v.GetType().IsValueType)
            {
                return v;
            }
            if (map.TryGetValue(v, out object mapped))
            {
                return mapped;
            }
            Type type = v.GetType();
            if (v is Object)
            {
                return v;
            }
            if (v is Array arr && arr.Rank == 1)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), arr.Length);
                map[v] = copy;
                for (int i = 0; i < arr.Length; i++)
                {
                    copy.SetValue(CopyValue(arr.GetValue(i), map), i);
                }
                return copy;
            }
            bool collection = v is IList || v is IDictionary;
            if (collection && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object copy = Activator.CreateInstance(type);
                map[v] = copy;
                if (v is IDictionary dict)
                {
                    foreach (DictionaryEntry e in dict)
                    {
                        ((IDictionary)copy)[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
                    }
                }
                else
                {
                    foreach (object e in (IList)v)
                    {
                        ((IList)copy).Add(CopyValue(e, map));
                    }
                }
                return copy;
            }
            if (!collection && type.IsDefined(typeof(SerializableAttribute), false) && type.Namespace?.StartsWith("System") != true)
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                map[v] = copy;
                CopyFields(v, copy, type, map);
                return copy;
            }
            return v;
        }

        #endregion

        #region Static reset

        /// Engine types whose statics Reset sets itself.
        private static readonly HashSet<Type> engineState = new HashSet<Type>
        {
            typeof(Engine), typeof(Object), typeof(Random), typeof(Input), typeof(Screen), typeof(Application),
            typeof(Debug), typeof(PlayerPrefs), typeof(Resources), typeof(Physics2D), typeof(Time),
        };

        private static void ResetStatics(Assembly[] assemblies)
        {
            var types = new List<Type>();
            foreach (Assembly a in assemblies.Append(typeof(Engine).Assembly).Distinct())
            {
                foreach (Type t in a.GetTypes())
                {
                    types.Add(t);
                    for (Type b = t.BaseType; b != null; b = b.BaseType)
                    {
                        if (b.IsGenericType && !b.ContainsGenericParameters)
                        {
                            types.Add(b);
                        }
                    }
                }
            }
            foreach (Type t in types.Distinct())
            {
                if (t.ContainsGenericParameters || t.IsEnum || t.IsInterface || engineState.Contains(t) || t.IsDefined(typeof(CompilerGeneratedAttribute), false))
                {
                    continue;
                }
                try
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsLiteral && !f.IsInitOnly)
                        {
                            f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                        }
                    }
                    if (t.TypeInitializer != null)
                    {
                        // A plain TypeInitializer.Invoke does nothing once the type is initialised.
                        var rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, t.Module, true);
                        ILGenerator il = rerun.GetILGenerator();
                        il.Emit(OpCodes.Call, t.TypeInitializer);
                        il.Emit(OpCodes.Ret);
                        rerun.Invoke(null, null);
                    }
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine($"Engine.Reset: statics of {t.FullName}: {e.GetBaseException().Message}");
                }
            }
        }

        #endregion
    }
}
