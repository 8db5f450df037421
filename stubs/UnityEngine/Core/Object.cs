// Headless stand-in for UnityEngine.Object (not Unity): names, Unity's null for destroyed objects,
// Instantiate, Destroy and the scene-wide lookups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null, as in Unity.
    /// </summary>
    public class Object
    {
        private static int _nextInstanceId = 1;
        private readonly int _instanceId = _nextInstanceId++;
        private string _name = "";

        internal bool Destroyed { get; set; }

        public virtual string name
        {
            get => _name;
            set => _name = value ?? "";
        }

        public override bool Equals(object other) => other is Object otherObject ? this == otherObject : other == null && Destroyed;

        public override int GetHashCode() => _instanceId;

        private static bool IsNull(Object value) => ReferenceEquals(value, null) || value.Destroyed;

        public static bool operator ==(Object x, Object y)
        {
            var xNull = IsNull(x);
            var yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }

            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => !IsNull(exists);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }

            // Only GameObjects and components can be cloned here: any other Object fails the cast
            // to Component with an InvalidCastException. Unity also instantiates other objects,
            // such as ScriptableObjects.
            if (original is GameObject gameObject)
            {
                return (T)(Object)Cloner.CloneGameObject(gameObject, parent, worldPositionStays, out _);
            }

            // The game instantiates GameObjects and components only.
            var component = (Component)(Object)original;
            Cloner.CloneGameObject(component.gameObject, parent, worldPositionStays, out var map);
            return (T)map[component];
        }

        public static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }

            EngineLoop.ScheduleDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var gameObject = target as GameObject ?? (target as Component)?.gameObject;
            if (gameObject != null)
            {
                gameObject.transform.root.gameObject.MoveToPersistentScene();
            }
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var result = new List<T>();
            foreach (var gameObject in EngineLoop.SceneObjects())
            {
                if (!gameObject.activeInHierarchy)
                {
                    continue;
                }

                // Only components are gathered, so FindObjectsOfType<GameObject>() gives an empty
                // array here, while Unity returns the active GameObjects.
                result.AddRange(gameObject.Components.OfType<T>().Where(component => !component.Destroyed));
            }

            return result.ToArray();
        }
    }
}
