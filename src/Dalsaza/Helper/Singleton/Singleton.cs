/*
 * Generic base that gives each MonoBehaviour subclass T a single static instance, registered in
 * Awake or found on first access with FindFirstObjectByType. The static Init flag marks that
 * registration or lookup has happened; OnDestroy of the registered instance clears both, so
 * another instance can take over. A later copy removes only its own component, not its GameObject,
 * and logs an error.
 */
using UnityEngine;
namespace Dalsaza.Helper.Singleton
{
    public class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        private static T instance;
        private static bool Init = false;
        public static T Instance
        {
            get
            {
                // A lookup that finds nothing is not retried.
                if (!Init)
                {
                    instance = FindFirstObjectByType<T>();
                    Init = true;
                }
                return instance;
            }
        }

        public static bool IsInitialized
        {
            get { return instance != null; }
        }

        protected virtual void Awake()
        {
            if (Init)
            {
                if (this != Instance)
                {
                    Destroy(this);
                    Debug.LogError("[Singleton] trying to instantiate a second instance of singleton class.");
                }
            }
            else
            {
                instance = (T)this;
                Init = true;
            }
        }

        /// <summary>
        /// Clears the reference and Init, so the next instance to wake, or the next access, takes
        /// its place.
        /// </summary>
        protected void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
                Init = false;
            }
        }
    }
}
