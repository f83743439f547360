/*
 * Sets the pivot from Utilities.getPivot for the sprite, sizes natively, then recenters.
 */
using UnityEngine;
using UnityEngine.UI;

public class PivotImage : Image
{
    public void SetPivot()
    {
        this.rectTransform.pivot = Utilities.getPivot(sprite);
        SetNativeSize();
        this.rectTransform.anchoredPosition = Vector3.zero;
    }
}
