// Headless stand-in for UnityEngine.Events.UnityEvent (not Unity).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// An event without arguments, such as a button's click; it holds the listeners added at run
    /// time, in the order they were added.
    /// </summary>
    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> _calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            _calls.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            _calls.RemoveAll(listener => listener == call);
        }

        public void RemoveAllListeners()
        {
            _calls.Clear();
        }

        /// <summary>
        /// Calls the listeners in order; listeners added or removed meanwhile change the next Invoke only.
        /// </summary>
        public void Invoke()
        {
            foreach (var call in _calls.ToArray())
            {
                call();
            }
        }
    }
}
