/*
 * Reaches the RectTransform of a UI component or transform.
 */
using UnityEngine;

public static class ComponentExtensions
{
    public static RectTransform rectTransform(this Component component)
    {
        return component.transform as RectTransform;
    }
}
