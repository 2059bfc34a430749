/*
 * Base for MonoBehaviour singletons. InitSingleton takes the caller's current static instance and
 * returns what the subclass should store. It keeps the first component, persists it across scene
 * loads and destroys later duplicates.
 */
using UnityEngine;

namespace UnitySingleton.Common
{
    public class SingletonCommon : MonoBehaviour
    {
        protected SingletonCommon() { }

        protected T InitSingleton<T>(T instance) where T : class
        {
            if (instance == null)
            {
                instance = GetComponent<T>();
                DontDestroyOnLoad(gameObject);
            }
            else if (instance != GetComponent<T>())
            {
                // Destroys the whole GameObject, not just the component.
                Destroy(gameObject);
            }
            return instance;
        }
    }
}
