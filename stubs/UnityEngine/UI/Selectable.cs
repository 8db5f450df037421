// Headless stand-in for UnityEngine.UI.Selectable (not Unity): it keeps its values and draws nothing.
namespace UnityEngine.UI
{
    /// <summary>
    /// Base of the UI controls: an interactable flag, the graphic it colours and its sprite states.
    /// </summary>
    public class Selectable : MonoBehaviour
    {
        [SerializeField]
        private bool _interactable = true;
        [SerializeField]
        private Graphic _targetGraphic;
        [SerializeField]
        private SpriteState _spriteState;

        public bool interactable
        {
            get => _interactable;
            set => _interactable = value;
        }

        /// <summary>
        /// The target graphic when it is an Image.
        /// </summary>
        public Image image => _targetGraphic as Image;

        public SpriteState spriteState
        {
            get => _spriteState;
            set => _spriteState = value;
        }

        /// <summary>
        /// Takes the object's own graphic as the target when none was set, as Unity does.
        /// </summary>
        private void Awake()
        {
            if (_targetGraphic == null)
            {
                _targetGraphic = GetComponent<Graphic>();
            }
        }
    }
}
