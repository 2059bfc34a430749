/*
 * Singleton base exposing one instance per T through a public static property. Overrides of Awake
 * must call base.Awake for it to be set.
 */
using UnityEngine;

namespace UnitySingleton
{
    public class MonoBehaviourSingleton<T> : Common.SingletonCommon where T : class
    {
        public static T _Instance
        {
            get;
            private set;
        }

        protected virtual void Awake()
        {
            _Instance = InitSingleton(_Instance);
        }
    }
}
