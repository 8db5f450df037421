// Headless stand-in only (not Unity): the deep copy behind Object.Instantiate. It copies what Unity
// serializes (public and [SerializeField] fields of serializable types), gives [Serializable] values
// and lists their own copies, and points references inside the copied hierarchy at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static GameObject CloneGameObject(GameObject original, Transform parent, bool worldPositionStays, out Dictionary<Object, Object> map)
        {
            map = new Dictionary<Object, Object>();
            var clone = CloneNode(original, map);
            clone.name = original.name + "(Clone)";
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component source && !(source is Transform))
                {
                    CopyFields(source, pair.Value, source.GetType(), map);
                }
            }

            var localPosition = original.transform.localPosition;
            var worldPosition = original.transform.position;
            foreach (var node in map.Values.OfType<GameObject>())
            {
                EngineLoop.Register(node);
            }

            if (parent != null)
            {
                clone.transform.SetParent(parent, false);
                // Only the position is adjusted, as an offset from the parent's position that
                // ignores the parent's rotation and scale; Unity keeps the whole world pose when
                // worldPositionStays is true.
                clone.transform.localPosition = worldPositionStays ? worldPosition - parent.position : localPosition;
            }

            EngineLoop.RefreshActivation(clone);
            return clone;
        }

        private static GameObject CloneNode(GameObject original, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(original.name, false)
            {
                tag = original.tag
            };
            if (!original.activeSelf)
            {
                clone.SetActiveSilently(false);
            }

            map[original] = clone;
            map[original.transform] = clone.transform;
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localScale = original.transform.localScale;
            clone.transform.localRotation = original.transform.localRotation;
            ((RectTransform)clone.transform).sizeDelta = ((RectTransform)original.transform).sizeDelta;
            foreach (var component in original.Components.Skip(1).Where(source => !source.Destroyed))
            {
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.AttachComponent(copy);
                if (component is Behaviour behaviour)
                {
                    ((Behaviour)copy).SetEnabledSilently(behaviour.enabled);
                }

                map[component] = copy;
            }

            foreach (var child in original.transform.Children)
            {
                var childClone = CloneNode(child.gameObject, map);
                childClone.transform.SetParentSilently(clone.transform);
            }

            return clone;
        }

        private static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map)
        {
            for (var current = type; current != null && current != typeof(MonoBehaviour) && current != typeof(Behaviour) && current != typeof(Component) && current != typeof(Object) && current != typeof(object); current = current.BaseType)
            {
                foreach (var field in current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(field))
                    {
                        continue;
                    }

                    field.SetValue(target, CopyValue(field.GetValue(source), map));
                }
            }
        }

        private static bool IsSerialized(FieldInfo field)
        {
            if (field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute)))
            {
                return false;
            }

            if (!field.IsPublic && !field.IsDefined(typeof(SerializeField)))
            {
                return false;
            }

            return IsSerializableType(field.FieldType);
        }

        private static bool IsSerializableType(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }

            if (type.IsArray)
            {
                // Arrays and lists of arrays or lists pass as well, which Unity's serializer skips
                // as nested containers.
                return IsSerializableType(type.GetElementType());
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(type.GetGenericArguments()[0]);
            }

            if (typeof(Delegate).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
            {
                return false;
            }

            // Any struct passes; Unity serializes a custom struct only when it carries
            // [Serializable].
            return type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false);
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object engineObject:
                    return map.TryGetValue(engineObject, out var mapped) ? mapped : engineObject;
                case string _:
                    return value;
                case Array array:
                    var arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (var i = 0; i < array.Length; i++)
                    {
                        arrayCopy.SetValue(CopyValue(array.GetValue(i), map), i);
                    }

                    return arrayCopy;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                    {
                        listCopy.Add(CopyValue(item, map));
                    }

                    return listCopy;
            }

            var type = value.GetType();
            if (type.IsValueType)
            {
                // A struct is returned as it is, so engine references inside it still point into
                // the original hierarchy, where Unity's Instantiate remaps them.
                return value;
            }

            var copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, copy, type, map);
            return copy;
        }
    }
}
