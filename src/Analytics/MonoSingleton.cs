/*
 * A lazily created MonoBehaviour singleton: Instance finds an existing T or makes a GameObject
 * named after T that survives scene loads. Statics are per closed type, so each T has its own
 * instance and flag.
 */
using UnityEngine;

namespace Analytics
{
    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {

        public MonoSingleton() { }

        public static T Instance
        {
            get
            {
                // Once any T is destroyed, this flag stays true and Instance returns null, so it
                // is never recreated.
                if (s_IsDestroyed)
                {
                    return null;
                }

                if (s_Instance == null) //lazy instantiation
                {
                    s_Instance = FindObjectOfType(typeof(T)) as T;
                    if (s_Instance == null) 
                    {
                        GameObject gameObject = new GameObject(typeof(T).Name);
                        DontDestroyOnLoad(gameObject);
                        s_Instance = gameObject.AddComponent(typeof(T)) as T;
                    }
                }

                return s_Instance;
            }
        }

        protected virtual void OnDestroy()
        {
            if (s_Instance)
            {
                Destroy(s_Instance);
            }
            s_Instance = null;
            s_IsDestroyed = true;
        }

        private static T s_Instance = null;
        private static bool s_IsDestroyed = false;

    }
}
