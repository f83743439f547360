// The host's part of a scene load: what Unity does when it deserializes a scene. Each serialized
// reference that the scene would have filled gets a blank object of the field's type (a child
// object with that component, a blank GameObject, or the data asset from src/Resources).
using System;
using System.Collections.Generic;
using System.Reflection;
using Sydelio.Common;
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

        if (typeof(HUD).IsAssignableFrom(typeof(T)) || tag == "UI")
        {
            go.AddComponent<Canvas>();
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

    /// <summary>A prefab (an object outside the scene) holding a filled T, for Spawn and Instantiate to copy.</summary>
    public static GameObject Prefab<T>(string name) where T : Component
    {
        var prefab = EngineHost.CreatePrefab(name);
        Fill(prefab.AddComponent<T>(), 1, true);
        return prefab;
    }

    public static void Fill(Component component, int depth, bool asset = false)
    {
        Fill(component, component.transform, depth, asset);
    }

    /// <summary>As Unity deserializes: strings are empty, arrays and lists empty, serializable classes made, references blank objects.</summary>
    private static void Fill(object owner, Transform transform, int depth, bool asset)
    {
        for (var type = owner.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
        {
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null || field.IsNotSerialized || field.IsInitOnly)
                {
                    continue;
                }

                var current = field.GetValue(owner);
                if (current is UnityEngine.Object existing ? existing != null : current != null)
                {
                    continue;
                }

                var value = Blank(field.FieldType, field.Name, transform, depth, asset);
                if (value != null)
                {
                    field.SetValue(owner, value);
                }
            }
        }
    }

    private static object Blank(Type type, string name, Transform parent, int depth, bool asset)
    {
        if (type == typeof(string))
        {
            return string.Empty;
        }

        if (type.IsArray)
        {
            return Array.CreateInstance(type.GetElementType(), 0);
        }

        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            return Activator.CreateInstance(type);
        }

        if (type.IsClass && type.IsSerializable && !typeof(UnityEngine.Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type)
            && type.GetConstructor(Type.EmptyTypes) != null && depth < MaxDepth)
        {
            var plain = Activator.CreateInstance(type);
            Fill(plain, parent, depth + 1, asset);
            return plain;
        }

        if (type == typeof(GameObject))
        {
            var go = Child(name, parent, asset).gameObject;
            var main = asset ? typeof(Global).Assembly.GetType(name) : null;
            if (main != null && typeof(Component).IsAssignableFrom(main) && !main.IsAbstract && depth < MaxDepth)
            {
                Fill(go.AddComponent(main), depth + 1, true);
            }

            return go;
        }

        if (type == typeof(Transform))
        {
            return Child(name, parent, asset);
        }

        if (type == typeof(RectTransform))
        {
            var child = Child(name, parent, asset);
            child.gameObject.AddComponent<RectTransform>();
            return child.gameObject.GetComponent<RectTransform>();
        }

        if (type.IsAbstract && typeof(Component).IsAssignableFrom(type))
        {
            type = Concrete(type);
        }

        if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters)
        {
            var found = IsSingleton(type) ? Existing(type) : null;
            if (found != null)
            {
                return found;
            }

            if (depth >= MaxDepth)
            {
                return null;
            }

            var child = Child(name, parent, asset);
            var added = child.gameObject.AddComponent(type);
            Fill(added, depth + 1, asset);
            return added;
        }

        if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
        {
            var data = Resources.Load("Data/" + type.Name, type) ?? ScriptableObject.CreateInstance(type);
            Fill(data, null, depth + 1, true);
            return data;
        }

        if (typeof(UnityEngine.Object).IsAssignableFrom(type))
        {
            return Resources.Load(name, type);
        }

        return null;
    }

    /// <summary>The first concrete kind of an abstract component type, as a scene holds one (TMP_Text: a TextMeshProUGUI).</summary>
    private static Type Concrete(Type type)
    {
        Type found = null;
        foreach (var candidate in type.Assembly.GetTypes())
        {
            if (!candidate.IsAbstract && !candidate.ContainsGenericParameters && type.IsAssignableFrom(candidate)
                && (found == null || string.CompareOrdinal(candidate.Name, found.Name) > 0))
            {
                found = candidate;
            }
        }

        return found ?? type;
    }

    private static UnityEngine.Object Existing(Type type)
    {
        foreach (var root in Roots)
        {
            var component = root.GetComponentInChildren(type, true);
            if (component != null)
            {
                return component;
            }
        }

        return UnityEngine.Object.FindObjectOfType(type);
    }

    private static bool IsSingleton(Type type)
    {
        const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
        return type.GetProperty("Instance", flags) != null || type.GetField("Instance", flags) != null || type.GetField("instance", flags) != null;
    }

    private static Transform Child(string name, Transform parent, bool asset)
    {
        var go = asset ? EngineHost.CreatePrefab(name) : new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
            if (parent is RectTransform)
            {
                go.AddComponent<RectTransform>();
            }
        }

        return go.transform;
    }
}
