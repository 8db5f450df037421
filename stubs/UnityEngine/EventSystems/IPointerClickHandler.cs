// Headless stand-in for UnityEngine.EventSystems.IPointerClickHandler (not Unity).
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Receives OnPointerClick from whoever plays the input (a test or the start).
    /// </summary>
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
