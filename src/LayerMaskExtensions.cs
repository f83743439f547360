/*
 * True when OR-ing in the layer's bit leaves the mask unchanged.
 */
using UnityEngine;
public static class LayerMaskExtensions
{
    public static bool Contains(this LayerMask mask, int layer)
    {
        return mask == (mask | (1 << layer));
    }
}
