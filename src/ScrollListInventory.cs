/*
 * A horizontal list of inventory cards (swords or heroes), one per data entry; the subclass hands the
 * selected data on to the bag panel.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public abstract class ScrollListInventory<T> : MonoBehaviour
{
    [SerializeField] protected RectTransform container;
    [SerializeField] protected GameObject itemPrefab;
    [SerializeField] protected RectTransform selectCard;

    protected List<InventoryItem<T>> items = new List<InventoryItem<T>>();
    protected int currentIndex;

    protected abstract List<T> GetDatas();

    protected abstract Sprite GetIcon(T data);

    protected abstract void OnSelected(T data);

    private void Start()
    {
        SpawnItems();
        Select(currentIndex, 0f);
    }

    private void OnEnable()
    {
        if (items.Count > 0)
        {
            Select(currentIndex, 0f);
        }
    }

    private void SpawnItems()
    {
        var datas = GetDatas();
        for (var i = 0; i < datas.Count; i++)
        {
            var index = i;
            var item = itemPrefab.Spawn(container).GetComponent<InventoryItem<T>>();
            item.transform.localScale = Vector3.one;
            item.Init(datas[i], GetIcon(datas[i]));
            item.GetComponent<ButtonBase>().onClick.AddListener(() => Select(index, 0.19f));
            items.Add(item);
        }
    }

    /// <summary>
    /// The info panel's next arrow passes -1 and its previous arrow 1; the selection stops at either end.
    /// </summary>
    public void OnChangeInventoryClicked(int dir, float duration)
    {
        Select(Mathf.Clamp(currentIndex - dir, 0, items.Count - 1), duration);
    }

    protected void Select(int index, float duration)
    {
        if (items.Count == 0)
        {
            return;
        }

        currentIndex = index;
        for (var i = 0; i < items.Count; i++)
        {
            items[i].OnItemSelected(i == index, selectCard);
        }

        var target = -items[index].rectTransform().anchoredPosition.x;
        container.DOKill();
        container.DOAnchorPosX(target, duration);

        OnSelected(items[index].Data);
    }
}
