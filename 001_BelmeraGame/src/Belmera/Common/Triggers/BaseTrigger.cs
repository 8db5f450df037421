using UnityEngine;

namespace Belmera.Common.Triggers
{
    /// <summary>
    /// Trigger asset; each GetHandler call makes a new handler that counts on its own.
    /// </summary>
    public abstract class BaseTrigger : ScriptableObject
    {
        public abstract ITriggerHandler GetHandler();
    }
}
