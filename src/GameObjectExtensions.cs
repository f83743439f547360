/*
 * GameObject and Component helpers: detecting destroyed objects, copying a component's members by
 * reflection, adding a component pre-filled from another, comparing layers by name and cutting
 * names at the first space.
 */
using System;
using UnityEngine;
using System.Reflection;

public static class GameObjectExtensions
{
    public static bool isDestroyed(this GameObject gameObject)
    {
        // Unity's == reports a destroyed object as null while the C# reference is still set; a
        // true null reference returns false.
        return gameObject == null && !ReferenceEquals(gameObject, null);
    }

    public static T GetCopyOf<T>(this Component comp, T other) where T : Component
    {
        Type type = comp.GetType();
        // Exact runtime types must match, so a subclass of the other's type gets null.
        if (type != other.GetType()) return null; // type mis-match

        // DeclaredOnly limits the copy to members declared on that exact type, so inherited
        // members are left as they were.
        BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic |
                             BindingFlags.Instance | BindingFlags.Default |
                             BindingFlags.DeclaredOnly;

        PropertyInfo[] pinfos = type.GetProperties(flags);
        foreach (var pinfo in pinfos)
        {
            if (pinfo.CanWrite)
            {
                // A property setter that throws is skipped so the rest of the copy still runs.
                try
                {
                    pinfo.SetValue(comp, pinfo.GetValue(other, null), null);
                }
                catch
                {
                } // In case of NotImplementedException being thrown. For some reason specifying that exception didn't seem to catch it, so I didn't catch anything specific.
            }
        }

        FieldInfo[] finfos = type.GetFields(flags);
        foreach (var finfo in finfos)
        {
            finfo.SetValue(comp, finfo.GetValue(other));
        }

        return comp as T;
    }

    public static T AddComponent<T>(this GameObject go, T toAdd) where T : Component
    {
        // Adds a new T, then overwrites its members with those of toAdd.
        return go.AddComponent<T>().GetCopyOf(toAdd);
    }

    public static bool CompareLayer(this GameObject gameObject, string layerName)
    {
        return gameObject.layer == LayerMask.NameToLayer(layerName);
    }  

    public static void TrimName(this GameObject gameObject)
    {
        var names = gameObject.name.Split(' ');
        // "Enemy (Clone)" becomes "Enemy".
        gameObject.name = names[0];
    }
}
