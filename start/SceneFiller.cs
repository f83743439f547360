// The host's part of a scene load: what Unity does when it deserializes a scene. Each serialized
// reference that the scene would have filled gets a blank object of the field's type (a child
// object with that component, a blank GameObject, a prefab, or the data asset from src/Resources).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public static class SceneFiller
{
    private const int MaxDepth = 12;

    public static readonly List<GameObject> Roots = new List<GameObject>();

    // What an object of the scene or of a prefab holds beside the component that a field names: the
    // components that the code gets from that same object, keyed by the component's type name or by
    // "OwnerType.field" for the object that a field references (a prefab field: its main component first).
    public static readonly Dictionary<string, Type[]> Holds = new Dictionary<string, Type[]>();

    // The fields ("OwnerType.field") that the scene or prefab leaves empty (null, or a list without entries), for the code to set.
    public static readonly HashSet<string> Empty = new HashSet<string>();

    // The objects ("OwnerType.field", or a component's type name) that the scene saves inactive, for the code to show.
    public static readonly HashSet<string> Inactive = new HashSet<string>();

    // The children (in order, each with its components) of the objects that the code reads by GetChild(i).
    public static readonly Dictionary<string, Type[][]> Children = new Dictionary<string, Type[][]>();

    // The fields ("OwnerType.field") that reference a prefab though their name does not say so.
    public static readonly HashSet<string> Assets = new HashSet<string>();

    // How many entries a list field ("OwnerType.field") holds where the code reads more than the blank one (or, for values, any).
    public static readonly Dictionary<string, int> Counts = new Dictionary<string, int>();

    // The kinds that fields reference as prefabs (copied by Spawn), never as live scene objects.
    private static readonly Type[] PrefabKinds = { typeof(Enemy), typeof(Boss), typeof(PetBase) };

    private static readonly List<Type> Filling = new List<Type>();
    private static Dictionary<string, Type> components;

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

    /// <summary>Fills every root's components, lets the builder arrange what the scene holds beyond blanks, then activates them as a loaded scene does.</summary>
    public static void Activate(Action arrange = null)
    {
        foreach (var root in Roots)
        {
            foreach (var component in root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                Fill(component, 0);
            }
        }

        arrange?.Invoke();
        foreach (var root in Roots)
        {
            root.SetActive(true);
        }

        Roots.Clear();
    }

    /// <summary>A prefab (an object outside the scene) holding a filled T, for Spawn and Instantiate to copy.</summary>
    public static GameObject Prefab<T>(string name) where T : Component
    {
        return Prefab(name, typeof(T), 0);
    }

    /// <summary>Prefabs named one each, holding filled components and named empty children.</summary>
    public static GameObject[] Prefabs(IEnumerable<string> names, Type[] holds, params string[] children)
    {
        var prefabs = new List<GameObject>();
        foreach (var name in names)
        {
            var prefab = NewPrefab(name, holds[0]);
            foreach (var type in holds)
            {
                Add(prefab, type, 1, true);
            }

            foreach (var child in children)
            {
                Child(child, prefab.transform, true);
            }

            prefabs.Add(prefab);
        }

        return prefabs.ToArray();
    }

    /// <summary>A child object (of a prefab: asset) holding a filled T and what the code gets beside it.</summary>
    public static T Child<T>(string name, Transform parent, bool asset = false) where T : Component
    {
        return (T)Add(Child(name, parent, asset).gameObject, typeof(T), 1, asset);
    }

    /// <summary>The component of type T under the roots being built (inactive too).</summary>
    public static T Find<T>() where T : Component
    {
        return (T)Existing(typeof(T));
    }

    public static void Fill(Component component, int depth, bool asset = false)
    {
        Filling.Add(component.GetType());
        Fill(component, component.transform, depth, asset);
        Filling.RemoveAt(Filling.Count - 1);
    }

    /// <summary>As Unity deserializes: strings are empty, serializable classes made, references blank objects.</summary>
    private static void Fill(object owner, Transform transform, int depth, bool asset)
    {
        var library = owner is Component && owner.GetType().Assembly != typeof(Global).Assembly;
        for (var type = owner.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
        {
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // The field's key on the owner's own type, then on the type that declares it.
                var key = owner.GetType().Name + "." + field.Name + "|" + Plain(type) + "." + field.Name;
                if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null || field.IsNotSerialized || field.IsInitOnly)
                {
                    continue;
                }

                if (Listed(Empty, key))
                {
                    // Unity leaves a reference null and a list empty (never null).
                    if (field.GetValue(owner) == null && (field.FieldType.IsArray || typeof(IList).IsAssignableFrom(field.FieldType)))
                    {
                        field.SetValue(owner, field.FieldType.IsArray ? Array.CreateInstance(field.FieldType.GetElementType(), 0) : Activator.CreateInstance(field.FieldType));
                    }

                    continue;
                }

                var current = field.GetValue(owner);
                if (current is UnityEngine.Object existing ? existing != null : current is ICollection list ? list.Count > 0 : current != null)
                {
                    continue;
                }

                object value;
                if (owner is Selectable selectable && field.FieldType == typeof(Graphic))
                {
                    // A button's target graphic is the image on its own object.
                    value = selectable.GetComponent<Image>() ?? selectable.gameObject.AddComponent<Image>();
                }
                else if (library && field.FieldType != typeof(RectTransform) && !typeof(ScriptableObject).IsAssignableFrom(field.FieldType))
                {
                    continue;
                }
                else
                {
                    // A tab's card container sits inside the tab's group of the same name (the shop's chestContainer in chestGroup).
                    var group = field.Name.EndsWith("Container") ? type.GetField(field.Name.Replace("Container", "Group"), BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(owner) as GameObject : null;
                    value = Blank(field.FieldType, field.Name, key, group != null ? group.transform : transform, depth, asset);
                }

                if (value != null)
                {
                    field.SetValue(owner, value);
                }
            }
        }
    }

    private static object Blank(Type type, string name, string key, Transform parent, int depth, bool asset)
    {
        if (type == typeof(string))
        {
            return string.Empty;
        }

        var element = type.IsArray ? type.GetElementType()
            : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
        if (element != null)
        {
            // A list of objects holds one entry, other lists none, unless the code reads more; the scene or prefab has at least that many.
            var count = Lookup(Counts, key, out var listed) ? listed
                : typeof(UnityEngine.Object).IsAssignableFrom(element) && !typeof(ScriptableObject).IsAssignableFrom(element) ? 1 : 0;
            var list = type.IsArray ? Array.CreateInstance(element, count) : (IList)Activator.CreateInstance(type);
            for (var i = 0; i < count; i++)
            {
                var entry = element.IsValueType ? Activator.CreateInstance(element)
                    : Blank(element, Singular(name) + (i > 0 ? i.ToString() : string.Empty), key, parent, depth, asset);
                if (type.IsArray)
                {
                    list[i] = entry;
                }
                else
                {
                    list.Add(entry);
                }
            }

            return list;
        }

        if (type.IsClass && type.IsSerializable && !typeof(UnityEngine.Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type)
            && type.GetConstructor(Type.EmptyTypes) != null && depth < MaxDepth)
        {
            var plain = Activator.CreateInstance(type);
            Fill(plain, parent, depth + 1, asset);
            return plain;
        }

        var prefab = parent == null || name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0 || Array.Exists(PrefabKinds, k => k.IsAssignableFrom(type))
            || Listed(Assets, key);
        if (type == typeof(GameObject) || type == typeof(Transform) || type == typeof(RectTransform))
        {
            if (depth >= MaxDepth)
            {
                return null;
            }

            Type main = null;
            if (prefab && type == typeof(GameObject))
            {
                main = Lookup(Holds, key, out var held) ? held[0] : MainComponent(name);
            }

            var go = prefab ? NewPrefab(name, main) : Child(name, parent, asset).gameObject;
            if (type == typeof(RectTransform))
            {
                go.AddComponent<RectTransform>();
            }

            if (main != null)
            {
                Add(go, main, depth + 1, true);
            }

            Extras(go, key, depth + 1, asset || prefab);
            if (Hidden(null, key))
            {
                go.SetActive(false);
            }

            return type == typeof(GameObject) ? go : (object)go.transform;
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

            var beside = parent != null && !typeof(Graphic).IsAssignableFrom(type) && !typeof(Selectable).IsAssignableFrom(type) ? parent.GetComponent(type) : null;
            if (beside != null)
            {
                // A component of that kind on the owner's own object (a prefab's skeleton, its body).
                return beside;
            }

            if (Filling.Exists(t => type.IsAssignableFrom(t)))
            {
                // A reference back up the hierarchy: the owner that holds this object.
                return Ancestor(type, parent);
            }

            if (depth >= MaxDepth)
            {
                return null;
            }

            var holder = prefab ? NewPrefab(name, type) : Child(name, parent, asset).gameObject;
            Extras(holder, key, depth + 1, asset || prefab);
            var added = Add(holder, type, depth + 1, asset || prefab);
            if (!prefab && Hidden(type, key))
            {
                holder.SetActive(false);
            }

            return added;
        }

        if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
        {
            var data = Resources.Load("Data/" + type.Name, type) ?? Resources.Load("Data/" + DataFile(type.Name), type) ?? ScriptableObject.CreateInstance(type);
            Fill(data, null, depth + 1, true);
            return data;
        }

        if (typeof(UnityEngine.Object).IsAssignableFrom(type))
        {
            return Resources.Load(name, type);
        }

        return null;
    }

    /// <summary>The components that the code gets beside the one a field names, and the children it reads by index.</summary>
    private static void Extras(GameObject holder, string key, int depth, bool asset)
    {
        if (Lookup(Holds, key, out var extras))
        {
            foreach (var extra in extras)
            {
                Add(holder, extra, depth, asset);
            }
        }

        if (Lookup(Children, key, out var children))
        {
            for (var i = 0; i < children.Length; i++)
            {
                var child = Child(holder.name + i, holder.transform, asset).gameObject;
                child.transform.SetSiblingIndex(i);
                foreach (var extra in children[i])
                {
                    Add(child, extra, depth, asset);
                }
            }
        }
    }

    /// <summary>Finds an entry by the field's key on the owner's own type, else on the type that declares the field.</summary>
    private static bool Lookup<T>(Dictionary<string, T> table, string key, out T value)
    {
        value = default;
        foreach (var part in key.Split('|'))
        {
            if (table.TryGetValue(part, out value))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>Whether the scene saves the object inactive: by the field's key or by the kind of component it holds.</summary>
    private static bool Hidden(Type type, string key)
    {
        for (var kind = type; kind != null; kind = kind.BaseType)
        {
            if (Inactive.Contains(kind.Name))
            {
                return true;
            }
        }

        return Listed(Inactive, key);
    }

    private static bool Listed(HashSet<string> set, string key)
    {
        return Array.Exists(key.Split('|'), set.Contains);
    }

    private static string Plain(Type type)
    {
        var tick = type.Name.IndexOf('`');
        return tick < 0 ? type.Name : type.Name.Substring(0, tick);
    }

    /// <summary>The data file of a data asset type that the game loads under a shorter name (GPetData: PetData, SMMapMissionData: MissionData).</summary>
    private static string DataFile(string type)
    {
        return type.StartsWith("SMMap") ? type.Substring(5) : type.StartsWith("G") ? type.Substring(1) : type;
    }

    /// <summary>A prefab root; one whose main component is UI (a MonoFrame, a graphic, a button) is a RectTransform, and so are its children.</summary>
    private static GameObject NewPrefab(string name, Type main)
    {
        var prefab = EngineHost.CreatePrefab(name);
        if (main != null && (typeof(MonoFrame).IsAssignableFrom(main) || typeof(UnityEngine.EventSystems.UIBehaviour).IsAssignableFrom(main)))
        {
            prefab.AddComponent<RectTransform>();
        }

        return prefab;
    }

    private static GameObject Prefab(string name, Type main, int depth)
    {
        var prefab = NewPrefab(name, main);
        if (main != null)
        {
            Add(prefab, main, depth, true);
        }

        return prefab;
    }

    /// <summary>Adds a component, the components that the code gets beside it, and fills them.</summary>
    private static Component Add(GameObject holder, Type type, int depth, bool asset)
    {
        var existing = holder.GetComponent(type);
        if (existing != null)
        {
            return existing;
        }

        var added = holder.AddComponent(type);
        for (var kind = type; kind != null && kind != typeof(MonoBehaviour); kind = kind.BaseType)
        {
            Extras(holder, kind.Name, depth, asset);
        }

        Fill(added, depth, asset);
        return added;
    }

    /// <summary>The component a prefab field is named after: chestItemPrefab holds a ChestItem, Enemies an Enemy.</summary>
    private static Type MainComponent(string name)
    {
        if (components == null)
        {
            components = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
            foreach (var type in typeof(Global).Assembly.GetTypes())
            {
                if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters)
                {
                    components[type.Name] = type;
                }
            }
        }

        var key = name.Replace("Prefab", string.Empty).Replace("prefab", string.Empty).Trim('_');
        return components.TryGetValue(key, out var found) || components.TryGetValue(Singular(key), out found) ? found : null;
    }

    private static string Singular(string name)
    {
        return name.EndsWith("ies") ? name.Substring(0, name.Length - 3) + "y"
            : name.EndsWith("ses") ? name.Substring(0, name.Length - 2)
            : name.EndsWith("s") ? name.Substring(0, name.Length - 1) : name;
    }

    private static Component Ancestor(Type type, Transform from)
    {
        for (var t = from; t != null; t = t.parent)
        {
            var found = t.GetComponent(type);
            if (found != null)
            {
                return found;
            }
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
