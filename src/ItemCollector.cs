/*
 * Routes dropped-item popups into a fixed list of ItemSlot entries. AddDropItem reuses a slot
 * whose isShowing flag is set and whose matIdShowing equals the item id, or else takes the first
 * slot with the flag clear. checkStatus deactivates the collector once no slot has the flag set.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemCollector : MonoBehaviour
{
    /// <summary>
    /// Awake overwrites this every time, so the last collector to wake is the one kept.
    /// </summary>
    public static ItemCollector instance { get; set; }

    public List<ItemSlot> listSlot;
    void Awake()
    {
        instance = this;
    }
    void Start()
    {

    }
    void Update()
    {

    }
    public void OnShow()
    {
        this.gameObject.SetActive(true);

    }
    public void checkStatus()
    {
        foreach (ItemSlot slot in listSlot)
        {
            if (slot.isShowing)
                return;
        }
        this.gameObject.SetActive(false);
    }
    public void AddDropItem(MaterialInfor item)
    {
        var itemExist = listSlot.Find(s => s.isShowing && s.matIdShowing == item.Id);
        if (itemExist != null)
        {
            itemExist.OnShow(item, 1);
        }
        else
        {
            var slotItem = listSlot.Find(s => !s.isShowing);
            slotItem.OnShow(item, 1);
        }

        OnShow();
    }
}
