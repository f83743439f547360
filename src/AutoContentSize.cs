/*
 * Sets this RectTransform's height to the sum of its children's heights while keeping its width,
 * so children of 40 and 60 give 100. It runs on every enable and whenever called.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoContentSize : MonoBehaviour
{
    private RectTransform myRect;

    void OnEnable()
    {
        myRect = GetComponent<RectTransform>();
        AutoWidespreadSize();
    }

    public void AutoWidespreadSize()
    {
        if (myRect == null)
            myRect = GetComponent<RectTransform>();

        float newSize = 0;
        for (int i = 0; i < myRect.childCount; i++)
        {
            newSize += myRect.GetChild(i).GetComponent<RectTransform>().sizeDelta.y;
        }

        myRect.sizeDelta = new Vector2(myRect.sizeDelta.x, newSize);
    }
}
