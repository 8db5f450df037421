// Headless stand-in for UnityEngine.Events.UnityEventBase (not Unity).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// Holds the listeners added at run time, in the order they were added.
    /// </summary>
    public abstract class UnityEventBase
    {
        internal readonly List<UnityAction> Calls = new List<UnityAction>();

        public void RemoveAllListeners()
        {
            Calls.Clear();
        }
    }
}
