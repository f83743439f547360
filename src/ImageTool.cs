/*
 * Gives a sprite's pivot as a fraction of its rect, so pivot 32,16 in 64x64 gives 0.5,0.25.
 */
using UnityEngine;

public static class ImageTool
{
    public static Vector2 GetPivot(this Sprite sprite)
    {
        Vector2 pivot = sprite.pivot;
        return new Vector2(pivot.x / sprite.rect.width, sprite.pivot.y / sprite.rect.height);
    }
}
