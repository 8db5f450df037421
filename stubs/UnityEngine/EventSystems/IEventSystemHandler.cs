// Headless stand-in for UnityEngine.EventSystems.IEventSystemHandler (not Unity).
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Marks an interface whose methods receive UI events.
    /// </summary>
    public interface IEventSystemHandler
    {
    }
}
