/*
 * The star images' own material copies on an equip card (hero, sword, pet): a new copy frees the one
 * it replaces, and Release frees the last ones when the card is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarMaterials
{
    private Material[] materials;

    // Puts a star's own material copy on it and frees the copy it replaces.
    public void Keep(Image[] stars, int i, Material material)
    {
        if (materials == null) materials = new Material[stars.Length];
        if (materials[i] != null) Object.Destroy(materials[i]);
        materials[i] = material;
        stars[i].material = material;
    }

    public void Release()
    {
        if (materials == null) return;
        for (int i = 0; i < materials.Length; i++)
        {
            if (materials[i] != null) Object.Destroy(materials[i]);
        }
    }
}
