/*
 * Holds a serialized padding value that Awake leaves unused.
 */
using UnityEngine;

public class AutoSizeDelta : MonoBehaviour
{
    [SerializeField] private Vector2 padding;

    void Awake()
    {
    }
}
