using UnityEngine;

namespace Belmera.Utils.Singleton
{
    /// <summary>
    /// One instance of T per scene: the instance registers itself in Awake and runs Init once.
    /// </summary>
    /// <typeparam name="T">Self-type.</typeparam>
    public abstract class SceneSingleton<T> : MonoBehaviour where T : SceneSingleton<T>
    {
        private static T _instance;

        /// <summary>
        /// The live instance, found in the scene when none has registered yet; null when there is
        /// none. An application singleton that does not exist yet is created on first access.
        /// </summary>
        public static T Instance
        {
            get
            {
                // Unity's null check also catches an instance destroyed without clearing itself.
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                }

                if (_instance == null && typeof(ApplicationSingleton<T>).IsAssignableFrom(typeof(T)))
                {
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }

                return _instance;
            }
        }

        /// <summary>
        /// The registered instance, without the lookup that Instance does.
        /// </summary>
        protected static T RegisteredInstance => _instance;

        protected virtual void Awake()
        {
            _instance = (T) this;
            Init();
        }

        /// <summary>
        /// Called once from Awake, after Instance is set.
        /// </summary>
        protected virtual void Init()
        {
        }

        protected virtual void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }
    }
}
