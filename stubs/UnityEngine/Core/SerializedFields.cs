// Stand-in for Unity's serializer rules (Unity engine, no API of its own): which fields Instantiate and JsonUtility copy.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Caches, per type, the serializable instance fields of that type and its base classes, with
    /// base class fields first.
    /// </summary>
    internal static class SerializedFields
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        // Public or [SerializeField] instance fields of a serializable type, base class first; no properties.
        public static FieldInfo[] Of(Type type)
        {
            if (!cache.TryGetValue(type, out FieldInfo[] fields))
            {
                var found = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    var own = new List<FieldInfo>();
                    foreach (FieldInfo f in t.GetFields(Declared))
                    {
                        if (!f.IsInitOnly && !f.IsNotSerialized
                            && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                            && IsSerializable(f.FieldType))
                        {
                            own.Add(f);
                        }
                    }

                    found.InsertRange(0, own);
                }

                fields = found.ToArray();
                cache[type] = fields;
            }

            return fields;
        }

        public static bool IsSerializable(Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            }

            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsElement(t.GetGenericArguments()[0]);
            }

            return IsElement(t);
        }

        private static bool IsElement(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }

            if (t.IsArray || t.IsGenericTypeDefinition || t.IsInterface || (t.Namespace ?? string.Empty).StartsWith("System")
                || typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }

            // Any struct outside the System namespaces passes here even without [Serializable],
            // unlike Unity, which needs the attribute on custom structs.
            return t.IsValueType || (!t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false));
        }
    }
}
