// Headless stand-in for UnityEngine.EventSystems.PointerEventData (not Unity).
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Data passed with a pointer event; the game only passes it through, so it carries nothing.
    /// There is no EventSystem here, so it is made with the parameterless constructor.
    /// </summary>
    public class PointerEventData
    {
    }
}
