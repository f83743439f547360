/*
 * Fills fields and properties marked with AutoAssign on a chosen component, using reflection at
 * Awake. The attribute records where to search; Assign reads every member of the component's type,
 * looks up a component of that member's type in the given scope and writes it back. The component
 * must be set before Awake, or Assign must be called again later.
 */
using UnityEngine;
using System;
using System.Reflection;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
public class AutoAssignAttribute : Attribute
{
    /// <summary>
    /// Children searches the object and its descendants, Parent the object and its ancestors,
    /// Global the loaded scene.
    /// </summary>
    public enum Scope
    {
        Children,
        Parent,
        Global
    }

    public Scope scope = Scope.Children;

    public AutoAssignAttribute (Scope scope = Scope.Children)
    {
        this.scope = scope;
    }
}


public class AutoAssignFields : MonoBehaviour
{
    public Component component;

    void Awake()
    {
        Assign();
    }

    public void Assign ()
    {
        if (component == null)
        {
            return;
        }

        // Static and non-public members are included, so private fields can be marked too.
        FieldInfo[] fields = component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);

        for (int i = 0; i < fields.Length; i++)
        {
            object[] attributes = fields[i].GetCustomAttributes(typeof(AutoAssignAttribute), false);

            if (attributes.Length > 0)
            {
                AutoAssignAttribute attribute = attributes[0] as AutoAssignAttribute;

                object value = null;

                switch (attribute.scope)
                {
                    case AutoAssignAttribute.Scope.Children:
                        // The true argument also searches inactive children.
                        value = component.GetComponentInChildren(fields[i].FieldType, true);
                        break;
                    case AutoAssignAttribute.Scope.Parent:
                        value = component.GetComponentInParent(fields[i].FieldType);
                        break;
                    case AutoAssignAttribute.Scope.Global:
                        // FindObjectOfType returns the first active object of that type it finds.
                        value = FindObjectOfType(fields[i].FieldType);
                        break;
                }

                // The value is written even when nothing was found, so a failed search clears
                // whatever the field held.
                fields[i].SetValue(component, value);
            }
        }

        PropertyInfo[] properties = component.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);

        for (int i = 0; i < properties.Length; i++)
        {
            object[] attributes = properties[i].GetCustomAttributes(typeof(AutoAssignAttribute), false);

            if (attributes.Length > 0)
            {
                AutoAssignAttribute attribute = attributes[0] as AutoAssignAttribute;

                object value = null;

                switch (attribute.scope)
                {
                    case AutoAssignAttribute.Scope.Children:
                        value = component.GetComponentInChildren(properties[i].PropertyType, true);
                        break;
                    case AutoAssignAttribute.Scope.Parent:
                        value = component.GetComponentInParent(properties[i].PropertyType);
                        break;
                    case AutoAssignAttribute.Scope.Global:
                        value = FindObjectOfType(properties[i].PropertyType);
                        break;
                }

                // A marked property needs a setter, and the null index argument suits only
                // non-indexed properties.
                properties[i].SetValue(component, value, null);
            }
        }
    }
}
