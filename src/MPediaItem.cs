/*
 * One monster button of the monster pedia: its icon (the first child, which the pedia fills) keeps
 * the sprite's native size.
 */
using UnityEngine;
using UnityEngine.UI;

public class MPediaItem : MonoBehaviour
{
    public void OnNativesizeIcon()
    {
        transform.GetChild(0).GetComponent<Image>().SetNativeSize();
    }
}
