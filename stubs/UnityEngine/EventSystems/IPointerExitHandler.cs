// Headless stand-in for UnityEngine.EventSystems.IPointerExitHandler (not Unity).
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Receives OnPointerExit from whoever plays the input (a test or the start).
    /// </summary>
    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
