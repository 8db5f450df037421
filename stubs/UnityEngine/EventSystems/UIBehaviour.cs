// Headless stand-in for UnityEngine.EventSystems.UIBehaviour (not Unity).
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Base of the UI components; its messages are virtual so the UI classes can extend them.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        /// <summary>
        /// True while the component is enabled on an active object.
        /// </summary>
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }
}
