/*
 * Singleton base storing its instance in a protected static field, one per T, that only subclasses
 * can read.
 */
using UnityEngine;

namespace UnitySingleton
{
    public class MonoBehaviourProtectedSingleton<T> : Common.SingletonCommon where T : class
    {
        protected static T _Instance;

        protected virtual void Awake()
        {
            _Instance = InitSingleton(_Instance);
        }
    }
}
