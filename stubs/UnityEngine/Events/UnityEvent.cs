// Headless stand-in for UnityEngine.Events.UnityEvent (not Unity).
using System;

namespace UnityEngine.Events
{
    /// <summary>
    /// An event without arguments, such as a button's click.
    /// </summary>
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            Calls.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            Calls.RemoveAll(listener => listener == call);
        }

        /// <summary>
        /// Calls the listeners in order; listeners added or removed meanwhile change the next Invoke only.
        /// </summary>
        public void Invoke()
        {
            foreach (var call in Calls.ToArray())
            {
                call();
            }
        }
    }
}
