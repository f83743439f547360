/*
 * RectTransform helpers that scale uniformly by a percentage of the current height, reset
 * rotation, and set full-stretch anchors or offsets with a centred pivot.
 */
using UnityEngine;
using UnityEngine.UI;

public static class RectTransformExtensions
{
    public static void SetSizeByPercent(this RectTransform rectTransform, float percent)
    {
        float width = rectTransform.sizeDelta.x;
        float height = rectTransform.sizeDelta.y;
        {
            // Height scales by percent and width by the same ratio, which keeps the aspect:
            // 200x100 at 50 becomes 100x50, and a zero height gives a NaN width.
            float deltaHeight = height * percent / 100;
            {
                float deltaWidth = width * deltaHeight / height;
                {
                    rectTransform.sizeDelta = new Vector2(deltaWidth, deltaHeight);
                }
            }
        }
    }

    public static void ResetRotation(this RectTransform rectTransform)
    {
        rectTransform.rotation = Quaternion.Euler(Vector3.zero);
    }
    
    public static void SetFullStretchAnchorPreset(this RectTransform rectTransform)
    {
        // Anchors from 0 to 1 make the rect follow its parent's size, while the offsets stay
        // unchanged.
        rectTransform.anchorMin = new Vector2(0, 0);
        rectTransform.anchorMax = new Vector2(1, 1);
        rectTransform.pivot = new Vector2(0.5f, 0.5f);
    }
    
    public static void SetFullStretchOffset(this RectTransform rectTransform)
    {
        rectTransform.offsetMin = new Vector2(0, 0);
        rectTransform.offsetMax = new Vector2(0, 0);
        rectTransform.pivot = new Vector2(0.5f, 0.5f);
    }
}
