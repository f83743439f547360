/*
 * Sets the sorting layer of active SpriteRenderers on this object and its children to "Rock" from
 * an inspector menu command.
 */
using UnityEngine;

public class ChangeSpriteRenderMask : MonoBehaviour
{
    [ContextMenu("Change")]
    public void MaskChange()
    {
        SpriteRenderer[] spriteRenderer = this.GetComponentsInChildren<SpriteRenderer>();

        foreach (SpriteRenderer renderer in spriteRenderer)
        {
            renderer.sortingLayerName = "Rock";
        }
    }
}
