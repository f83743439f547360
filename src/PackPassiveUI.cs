/*
 * The in-game row of one sword's passive icons; each child holds a CoolDownPassive as its first
 * child. Hide shrinks the row to zero scale instead of deactivating it, so the icons keep counting
 * down while the other sword is in use.
 */
using UnityEngine;

public class PackPassiveUI : MonoBehaviour
{
    public void Show()
    {
        transform.localScale = Vector3.one;
    }

    public void Hide()
    {
        transform.localScale = Vector3.zero;
    }
}
