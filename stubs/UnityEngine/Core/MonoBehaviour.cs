// Headless stand-in for UnityEngine.MonoBehaviour (not Unity): messages are found by name and
// called by EngineLoop; coroutines belong to the behaviour that started them.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Base of every script on a GameObject.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool Awoken { get; set; }
        internal bool Started { get; set; }
        internal bool EnabledCalled { get; set; }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }

            return EngineLoop.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                EngineLoop.Finish(routine);
            }
        }

        public void StopAllCoroutines() => EngineLoop.StopCoroutines(this);
    }

    /// <summary>
    /// A data asset, made with CreateInstance.
    /// </summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)System.Activator.CreateInstance(typeof(T), true);
    }
}
