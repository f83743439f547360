/*
 * Marks an object for parallax movement and lets callers save its world position and restore it
 * later. The saved value is serialized but hidden in the Inspector, and it defaults to the zero
 * vector.
 */
using UnityEngine;

public class ParallaxOption : MonoBehaviour
{
    public bool moveParallax;

    #region RESTORE_POSITION

    /// <summary>
    /// Stored position.
    /// </summary>
    [SerializeField, HideInInspector]
    Vector3 storedPosition;

    /// <summary>
    /// Save current position.
    /// </summary>
    public void SavePosition()
    {
        storedPosition = transform.position;
    }

    /// <summary>
    /// Restores current position.
    /// </summary>
    public void RestorePosition()
    {
            transform.position = storedPosition;
    }

    #endregion
}
