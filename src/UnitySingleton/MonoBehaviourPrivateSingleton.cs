/*
 * Singleton base whose instance sits in a private static field, one per T, that subclasses cannot
 * read.
 */
using UnityEngine;

namespace UnitySingleton
{
    public class MonoBehaviourPrivateSingleton<T> : Common.SingletonCommon where T : class
    {
        private static T _Instance;

        protected virtual void Awake()
        {
            _Instance = InitSingleton(_Instance);
        }
    }
}
