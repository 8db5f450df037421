// Headless stand-in for UnityEngine.EventSystems.IPointerEnterHandler (not Unity).
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Receives OnPointerEnter from whoever plays the input (a test or the start).
    /// </summary>
    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }
}
