/*
 * Sets the Image's alpha hit-test threshold in Start, so clicks on pixels less opaque than
 * AlphaThreshold are ignored.
 */
using UnityEngine;

public class AlphaButton : MonoBehaviour
{
    public float AlphaThreshold = 0.1f;
    private void Start()
    {
        GetComponent<UnityEngine.UI.Image>().alphaHitTestMinimumThreshold = AlphaThreshold;
    }

}
