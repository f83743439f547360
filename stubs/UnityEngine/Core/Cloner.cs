// Stand-in for Unity's Object.Instantiate copy (Unity engine, no API of its own): copies a tree's objects and serialized fields, re-pointing inner references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const int MaxDepth = 10;

        public static T Instantiate<T>(T original, Transform parent, Vector3? position, Quaternion rotation) where T : Object
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }

            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = (T)New(original.GetType());
                CopyFields(original, copy, null, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            EngineHost.BeginDefer();
            try
            {
                GameObject root = CopyTree(source, map);
                root.name = source.name + "(Clone)";
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                {
                    if (pair.Key is Component && !(pair.Key is Transform))
                    {
                        CopyFields(pair.Key, pair.Value, map, 0);
                    }
                }

                // With a parent, position and rotation are ignored and the copy keeps the source's
                // local placement; Unity's overload that takes a position, rotation and parent
                // puts the copy at that world position and rotation.
                if (parent != null)
                {
                    root.transform.SetParent(parent, false);
                }
                else
                {
                    root.transform.position = position ?? source.transform.position;
                    root.transform.rotation = position.HasValue ? rotation : source.transform.rotation;
                }
            }
            finally
            {
                EngineHost.EndDefer();
            }

            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
            if (source.transform is RectTransform)
            {
                copy.AddComponent(typeof(RectTransform));
            }

            copy.transform.CopyFrom(source.transform);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform) && !c.destroyed)
                {
                    var component = (Component)New(c.GetType());
                    if (c is Behaviour behaviour)
                    {
                        ((Behaviour)component).enabled = behaviour.enabled;
                    }

                    map[c] = component;
                    copy.Attach(component);
                }
            }

            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }

            return copy;
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo field in SerializedFields.Of(from.GetType()))
            {
                field.SetValue(to, CopyValue(field.GetValue(from), map, depth));
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            // A null class-typed field stays null in the copy; Unity's serializer does not keep
            // null for a plain serializable class and gives the copy a new default instance.
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }

            if (value is Object obj)
            {
                return map != null && map.TryGetValue(obj, out object inCopy) ? inCopy : obj;
            }

            if (value is Array array)
            {
                Array result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    result.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                }

                return result;
            }

            if (value is IList list)
            {
                var result = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    result.Add(CopyValue(item, map, depth));
                }

                return result;
            }

            if (depth >= MaxDepth)
            {
                return null;
            }

            // The copy keeps the value's runtime type; Unity's serializer rebuilds it as the
            // field's declared type, so a subclass is lost.
            object copy = New(value.GetType());
            CopyFields(value, copy, map, depth + 1);
            return copy;
        }

        // As Unity: the default constructor runs (so unserialized fields get their initial values) where there is one.
        internal static object New(Type type)
        {
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }
    }
}
