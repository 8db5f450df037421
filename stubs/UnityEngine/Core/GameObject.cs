// Headless stand-in for UnityEngine.GameObject (not Unity): components, activity, tags, lookups.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// An object in a scene: a transform (always a RectTransform here) and its components.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        private bool _activeSelf = true;

        internal bool IsPrefab { get; set; }
        internal string SceneName { get; set; }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            // Every object gets a RectTransform here, which is also what the transform property
            // returns; in Unity an object that is not a UI element has a plain Transform.
            AttachComponent(new RectTransform());
            SceneName = SceneManager.GetActiveScene().name;
            if (register)
            {
                EngineLoop.Register(this);
            }
        }

        public Transform transform => (Transform)Components[0];

        public GameObject gameObject => this;

        /// <summary>
        /// Any string is accepted here; Unity throws when the tag is not defined in the project's
        /// tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy => _activeSelf && !Destroyed && !IsPrefabObject && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal bool IsPrefabObject => transform.root.gameObject.IsPrefab;

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }

            _activeSelf = value;
            EngineLoop.RefreshActivation(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType, true);
            AttachComponent(component);
            EngineLoop.RefreshActivation(this, component);
            return component;
        }

        internal void AttachComponent(Component component)
        {
            component.Attach(this);
            Components.Add(component);
        }

        internal void RemoveComponent(Component component) => Components.Remove(component);

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();

        public T[] GetComponents<T>() => Components.Where(component => !component.Destroyed && component is T).Cast<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var result = new List<T>();
            Collect(transform, includeInactive, result);
            return result.ToArray();
        }

        private static void Collect<T>(Transform node, bool includeInactive, List<T> result)
        {
            // The active objects of a prefab asset are searched too, as in Unity.
            if (!includeInactive && !node.gameObject.activeInHierarchy && !(node.gameObject.IsPrefabObject && node.gameObject.activeSelf))
            {
                return;
            }

            result.AddRange(node.gameObject.GetComponents<T>());
            foreach (var child in node.Children.ToList())
            {
                Collect(child, includeInactive, result);
            }
        }

        /// <summary>
        /// The name is compared whole, so a name with slashes is never read as a hierarchy path, as
        /// Unity reads it.
        /// </summary>
        public static GameObject Find(string name) => EngineLoop.SceneObjects().FirstOrDefault(gameObject => gameObject.activeInHierarchy && gameObject.name == name);

        /// <summary>
        /// A tag that no object has gives an empty array in this stub; Unity throws when the tag is
        /// not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => EngineLoop.SceneObjects().Where(gameObject => gameObject.activeInHierarchy && gameObject.tag == tag).ToArray();

        internal void SetActiveSilently(bool value) => _activeSelf = value;

        internal void MoveToPersistentScene()
        {
            SceneName = EngineLoop.PersistentSceneName;
        }
    }
}
