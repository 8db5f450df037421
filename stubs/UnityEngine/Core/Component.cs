// Headless stand-in for UnityEngine.Component and Behaviour (not Unity).
using System;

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

        public bool CompareTag(string tag) => _gameObject.CompareTag(tag);

        public T GetComponent<T>() => _gameObject.GetComponent<T>();

        public Component GetComponent(Type type) => _gameObject.GetComponent(type);

        public T[] GetComponents<T>() => _gameObject.GetComponents<T>();

        public T GetComponentInChildren<T>() => _gameObject.GetComponentInChildren<T>();

        public T GetComponentInChildren<T>(bool includeInactive) => _gameObject.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>() => _gameObject.GetComponentsInChildren<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive) => _gameObject.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => _gameObject.GetComponentInParent<T>();

        public void SendMessage(string methodName) => _gameObject.SendMessage(methodName);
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
