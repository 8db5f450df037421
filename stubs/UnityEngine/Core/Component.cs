// Headless stand-in for UnityEngine.Component and Behaviour (not Unity).
namespace UnityEngine
{
    /// <summary>
    /// Part of a GameObject.
    /// </summary>
    public class Component : Object
    {
        private GameObject _gameObject;

        internal void Attach(GameObject owner) => _gameObject = owner;

        public GameObject gameObject => _gameObject;

        public Transform transform => _gameObject.transform;

        public override string name
        {
            get => _gameObject != null ? _gameObject.name : base.name;
            set
            {
                if (_gameObject != null)
                {
                    _gameObject.name = value;
                }
            }
        }

        public string tag
        {
            get => _gameObject.tag;
            set => _gameObject.tag = value;
        }

        public T GetComponent<T>() => _gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => _gameObject.GetComponents<T>();

        public T GetComponentInChildren<T>() => _gameObject.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>() => _gameObject.GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive) => _gameObject.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>()
        {
            // Every ancestor is searched here, active or not, unlike Unity, where this overload
            // skips components on inactive GameObjects.
            for (var node = transform; node != null; node = node.parent)
            {
                var found = node.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }

            return default;
        }
    }

    /// <summary>
    /// A component that can be enabled and disabled.
    /// </summary>
    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                {
                    return;
                }

                _enabled = value;
                if (gameObject != null)
                {
                    EngineLoop.RefreshActivation(gameObject, this);
                }
            }
        }

        internal void SetEnabledSilently(bool value) => _enabled = value;

        public bool isActiveAndEnabled => _enabled && gameObject != null && gameObject.activeInHierarchy;
    }
}
