// Headless stand-in for UnityEngine.EventSystems.BaseEventData (not Unity).
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Data passed with a UI event.
    /// </summary>
    public class BaseEventData
    {
    }
}
