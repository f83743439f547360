/*
 * Generic inventory cell that stores one data value with its icon, switches between selected and
 * unselected visuals, and shows or hides a passive lock overlay. When selected, it can take over a
 * shared highlight card by moving that card under itself.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InventoryItem<T> : MonoBehaviour {
    [SerializeField] protected Image mainIcon;
    [SerializeField] protected Image cornerIcon;
    [SerializeField] protected Image blackMaskIcon;
    [SerializeField] protected Image clockIcon;
    [SerializeField] protected Image lockLock;
    [SerializeField] protected Image lockPassive;
    [SerializeField] protected TextMeshProUGUI timeCountDown;

    public T Data { get; private set; }

    public void Init(T data, Sprite icon) {
        Data = data;
        mainIcon.sprite = icon;
    }

    /// <summary>
    /// A non-null card is moved under this cell, drawn behind its siblings and stretched to fill
    /// it. The corner icon shows when selected and the black mask when not.
    /// </summary>
    public void OnItemSelected(bool state, RectTransform selectCard = null) {
        if (state && selectCard != null) {
            selectCard.gameObject.SetActive(true);
            selectCard.transform.SetParent(transform);
            selectCard.transform.SetAsFirstSibling();
            selectCard.transform.localPosition = Vector2.zero;
            selectCard.transform.localScale = Vector2.one;
            selectCard.anchorMin = Vector2.zero;
            selectCard.anchorMax = Vector2.one;
            selectCard.offsetMin = Vector2.zero;
            selectCard.offsetMax = Vector2.zero;
        }

        cornerIcon.gameObject.SetActive(state);
        blackMaskIcon.gameObject.SetActive(!state);
    }

    /// <summary>
    /// Guards the lock calls so that repeating one does nothing. It starts false, so UnLockPassive
    /// has no effect until OnLockPassive has run.
    /// </summary>
    bool isLock;

    /// <summary>
    /// call when inventory dont have passive
    /// </summary>
    public void OnLockPassive() {
        if (isLock) return;
        isLock = true;
        lockPassive.gameObject.SetActive(true);
        lockPassive.SetNativeSize();
    }

    public void UnLockPassive() {
        if (!isLock) return;
        isLock = false;
        lockPassive.gameObject.SetActive(false);
    }
}
