// Headless stand-in for UnityEngine.Transform and RectTransform (not Unity): a plain hierarchy with
// positions that add up along the parents (rotation and scale do not move children).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Position, rotation, scale and the parent/child hierarchy of a GameObject.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> Children = new List<Transform>();
        private Transform _parent;

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Transform parent => _parent;

        public Transform root => _parent == null ? this : _parent.root;

        public int childCount => Children.Count;

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            var worldPosition = position;
            _parent?.Children.Remove(this);
            _parent = parent;
            _parent?.Children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
            }

            if (gameObject != null && _parent != null)
            {
                gameObject.SceneName = _parent.root.gameObject.SceneName;
            }

            if (gameObject != null)
            {
                EngineLoop.RefreshActivation(gameObject);
            }
        }

        internal void SetParentSilently(Transform parent)
        {
            _parent = parent;
            parent.Children.Add(this);
        }

        public void SetAsFirstSibling()
        {
            // A root object keeps its place in this stub; Unity also reorders scene roots.
            if (_parent != null)
            {
                _parent.Children.Remove(this);
                _parent.Children.Insert(0, this);
            }
        }

    }

    /// <summary>
    /// A transform with a rectangle, as UI elements have.
    /// </summary>
    public class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal,
            Vertical
        }

        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        /// <summary>
        /// The rectangle is always centred, as for a pivot of (0.5, 0.5); for example, sizeDelta
        /// (200, 100) gives x -100 and y -50.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
        }
    }
}
