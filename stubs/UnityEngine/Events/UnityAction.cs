// Headless stand-in for UnityEngine.Events.UnityAction (not Unity).
namespace UnityEngine.Events
{
    /// <summary>
    /// A listener of a UnityEvent.
    /// </summary>
    public delegate void UnityAction();
}
