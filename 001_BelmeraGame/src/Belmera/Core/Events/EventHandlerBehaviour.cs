/*
 * Base MonoBehaviour whose ClearListeners event fires once on destroy, so subscriptions tied to
 * this object can remove themselves.
 */
using System;
using UnityEngine;

namespace Belmera.Core.Events
{
    /// <summary>
    /// Behaviour that listens for events.
    /// </summary>
    public abstract class EventHandlerBehaviour : MonoBehaviour
    {
	    public event Action ClearListeners = () => { };

        protected virtual void OnDestroy()
        {
            ClearListeners();
            ClearListeners = null;
        }
    }
}
