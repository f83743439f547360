/*
 * Resizes an Image to fit inside its parent RectTransform while keeping the sprite's aspect ratio.
 * Both fitting methods first reset the image to its native sprite size and take the parent's
 * sizeDelta, or its rect size when sizeDelta is not positive, as with stretched anchors. They then
 * scale the child from that starting size. OnEnable runs the width-then-height fit each time the
 * object is enabled. A final step either multiplies the result by ratioScale or, when ratioScale
 * is exactly zero, subtracts the padding values.
 */
using UnityEngine;
using UnityEngine.UI;

public class FitSizeTool : MonoBehaviour {
    public int paddingHor;
    public int paddingVer;
    public bool isReverse;
    /// <summary>
    /// Final multiplier on the fitted size; paddingHor and paddingVer are applied only when this is
    /// zero.
    /// </summary>
    [Range(0f, 1f)]
    public float ratioScale = 1;

    public FitSizeTool() {

    }

    void OnEnable() {
        OnFitSize();
    }

    public void OnFitSize() {
        var child = GetComponent<RectTransform>();
        if (child) {
            var parent = child.parent.GetComponent<RectTransform>();
            if (parent) {
                var ratioChild = child.anchorMin;
                var ratioParent = child.anchorMax;
                var image = GetComponent<Image>();
                if (image == null) {
                    return;
                }
                // SetNativeSize sets sizeDelta to the sprite's pixel size, so every fit starts
                // from the sprite's own proportions rather than from an earlier fit.
                image.SetNativeSize();

                var sizeParent = parent.sizeDelta;
                if (sizeParent.x <= 0 || sizeParent.y <= 0) {
                    sizeParent = parent.rect.size;
                }
                var sizeChild = child.sizeDelta;

                // Scales to the parent's width first: a 200x100 image in a 400x300 parent gives
                // ratio 0.5 and becomes 400x200.
                var ratio = sizeChild.x / sizeParent.x;
                child.sizeDelta = new Vector2(sizeParent.x, sizeChild.y / ratio);

                sizeChild = child.sizeDelta;
                var ratio2 = sizeChild.y / sizeParent.y;

                // Shrinks only when the width fit is taller than the parent: in a 400x100 parent
                // the 400x200 result gives ratio2 2 and becomes 200x100.
                if (ratio2 > 1f) {
                    child.sizeDelta = new Vector2(sizeChild.x / ratio2, sizeParent.y);
                }

                if (ratioScale != 0) {
                    child.sizeDelta *= ratioScale;
                } else {
                    child.sizeDelta += new Vector2(-this.paddingHor, -this.paddingVer);
                }
            }
        }
    }

    public void OnFitSizeDiagonal() {
        var child = GetComponent<RectTransform>();
        if (child) {
            var parent = child.parent.GetComponent<RectTransform>();
            if (parent) {
                var image = GetComponent<Image>();
                if (image == null) {
                    return;
                }
                image.SetNativeSize();

                var sizeParent = parent.sizeDelta;
                if (sizeParent.x <= 0 || sizeParent.y <= 0) {
                    sizeParent = parent.rect.size;
                }
                var sizeChild = child.sizeDelta;

                // Scales so the diagonal matches the parent's width: a 300x400 image has diagonal
                // 500, so a 250-wide parent gives ratio 0.5 and a size of 150x200.
                var length = Mathf.Sqrt(sizeChild.x * sizeChild.x + sizeChild.y * sizeChild.y);
                var ratio = sizeParent.x / length;

                child.sizeDelta = new Vector2(ratio * sizeChild.x, ratio * sizeChild.y);

                // sizeChild now holds the width-fitted size, so ratio2 compares the parent's
                // height with the fitted diagonal and, when below one, shrinks the width-based
                // size.
                sizeChild = child.sizeDelta;
                length = Mathf.Sqrt(sizeChild.x * sizeChild.x + sizeChild.y * sizeChild.y);
                var ratio2 = sizeParent.y / length;

                if (ratio2 < 1f) {
                    child.sizeDelta = new Vector2(ratio2 * sizeChild.x, ratio2 * sizeChild.y);
                }

                if (ratioScale != 0) {
                    child.sizeDelta *= ratioScale;
                } else {
                    child.sizeDelta += new Vector2(-this.paddingHor, -this.paddingVer);
                }
                // Centres the image on its anchors after resizing.
                child.anchoredPosition = Vector2.zero;
            }
        }
    }
}
