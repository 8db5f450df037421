// Headless stand-in for UnityEngine.UI.Graphic (not Unity): it keeps its values and draws nothing.
namespace UnityEngine.UI
{
    /// <summary>
    /// Base of the visible UI elements.
    /// </summary>
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField]
        private Color _color = Color.white;
        [SerializeField]
        private bool _raycastTarget = true;

        public virtual Color color
        {
            get => _color;
            set => _color = value;
        }

        public virtual bool raycastTarget
        {
            get => _raycastTarget;
            set => _raycastTarget = value;
        }

        public RectTransform rectTransform => transform as RectTransform;
    }
}
