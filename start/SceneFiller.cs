// The host's part of a scene load: what Unity does when it deserializes a scene. Each serialized
// reference that the scene would have filled gets a blank object of the field's type (a child
// object with that component, a blank GameObject, or the data asset from src/Resources).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class SceneFiller
{
    private const int MaxDepth = 3;

    /// <summary>Creates an inactive root object holding T, fills it, and returns T. Activate() wakes the roots.</summary>
    public static T Root<T>(string name, string tag = null) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        if (tag != null)
        {
            go.tag = tag;
        }

        var component = go.GetComponent<T>() ?? go.AddComponent<T>();
        Roots.Add(go);
        return component;
    }

    public static readonly List<GameObject> Roots = new List<GameObject>();

    /// <summary>Fills every root's components, then activates them as a loaded scene does.</summary>
    public static void Activate()
    {
        foreach (var root in Roots)
        {
            foreach (var component in root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                Fill(component, 0);
            }
        }

        foreach (var root in Roots)
        {
            root.SetActive(true);
        }

        Roots.Clear();
    }

    public static void Fill(Component component, int depth)
    {
        for (var type = component.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
        {
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null || field.IsNotSerialized || field.IsInitOnly)
                {
                    continue;
                }

                var current = field.GetValue(component);
                if (current is UnityEngine.Object existing && existing != null)
                {
                    continue;
                }

                var value = Blank(field.FieldType, field.Name, component.transform, depth);
                if (value != null)
                {
                    field.SetValue(component, value);
                }
            }
        }
    }

    private static object Blank(Type type, string name, Transform parent, int depth)
    {
        if (type == typeof(GameObject))
        {
            return Child(name, parent).gameObject;
        }

        if (type == typeof(Transform) || type == typeof(RectTransform))
        {
            return Child(name, parent);
        }

        if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters)
        {
            var found = UnityEngine.Object.FindObjectOfType(type);
            if (found != null && IsSingleton(type))
            {
                return found;
            }

            if (depth >= MaxDepth)
            {
                return null;
            }

            var child = Child(name, parent);
            var added = child.gameObject.AddComponent(type);
            Fill(added, depth + 1);
            return added;
        }

        if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
        {
            return Resources.Load("Data/" + type.Name, type) ?? ScriptableObject.CreateInstance(type);
        }

        if (typeof(UnityEngine.Object).IsAssignableFrom(type))
        {
            return Resources.Load(name, type);
        }

        return null;
    }

    private static bool IsSingleton(Type type)
    {
        const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
        return type.GetProperty("Instance", flags) != null || type.GetField("Instance", flags) != null || type.GetField("instance", flags) != null;
    }

    private static Transform Child(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.transform;
    }
}
