/*
 * Lists the player's opened weapons for one equip slot and marks the weapon that slot holds. Show
 * takes the slot as a boxed bool and refreshes the selection, and the first refresh builds the
 * rows through LoadItems. LoadItems also reruns after weapon upgrades, crafts or skin unlocks.
 * Equip broadcasts move selectedBorder onto the clicked row, and on enable, once rows exist,
 * weapons flagged by the passive check are dimmed.
 */
using DG.Tweening;
using Sydelio.Common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EquipWeaponPanel : MonoFrame
{
    [SerializeField] private ButtonBase btnQuestion; 
    [SerializeField] private ButtonBase btnEquip;

    [Header("Image Slot")]
    [SerializeField] private Image imgSlotNumber;
    [SerializeField] private Sprite slot1Sprite;
    [SerializeField] private Sprite slot2Sprite;

    [Header("Other")]
    [SerializeField] private Transform itemContainer;
    [SerializeField] private Transform selectedBorder;
    [SerializeField] private GameObject itemPrefab;
    private List<EquipWeaponItem> weaponItems;
    private bool isSlot1;

    public ButtonBase btnTrinity;
    /// <summary>
    /// SetParent keeps world position, so local position and scale are reset after reparenting. As
    /// first sibling, the border draws behind the row's content.
    /// </summary>
    private void OnWeaponSelected(object weaponItem)
    {
        EquipWeaponItem item = weaponItem as EquipWeaponItem;
        if (item != null)
        {
            selectedBorder.SetParent(item.transform);
            selectedBorder.gameObject.SetActive(true);
            selectedBorder.SetAsFirstSibling();
        }
        selectedBorder.localPosition = Vector3.zero;
        selectedBorder.localScale = Vector3.one;
    }

    private void RegisterButtonListener()
    {
        btnEquip.onClick.AddListener(OnClickEquipButton); 
        btnQuestion.onClick.AddListener(OnClickQuestionButton);
    }

    private void OnClickQuestionButton()
    {
    }

    private void OnClickEquipButton()
    {
        Hide(true);
    }

    protected override void Start()
    {
        base.Start();
        RegisterButtonListener(); 
        // These listeners are added in Start and removed in OnDestroy, so they stay active while
        // the panel is hidden.
        EventDispatcher.AddListener(EventKey.OnEquipWeapon, OnWeaponSelected);
        EventDispatcher.AddListener(EventKey.OnNewWeaponSkinUnlocked, LoadItems);
        EventDispatcher.AddListener(EventKey.OnUpgradeWeapon, LoadItems);
        EventDispatcher.AddListener(EventKey.OnCraftedWeapon, LoadItems);
    }
    private void OnEnable()
    {
        showCharCard();
    }

    private void showCharCard()
    {
        if (weaponItems == null) return;
        foreach (var item in weaponItems)
        {
            // A flagged weapon is greyed and made unclickable and the others are restored, so
            // rerunning this reflects the current passive state.
            bool state = Singleton<PassiveManager>.Instance.IsWeaLostPassive(item.swordInfo.n_Id);
            item.SetHighlightCharCard(!state);
            item.SetInteractable(!state);
        }
        
    }

    private void OnDestroy()
    {
        EventDispatcher.RemoveListener(EventKey.OnEquipWeapon, OnWeaponSelected);
        EventDispatcher.RemoveListener(EventKey.OnNewWeaponSkinUnlocked, LoadItems);
        EventDispatcher.RemoveListener(EventKey.OnUpgradeWeapon, LoadItems);
       
        EventDispatcher.RemoveListener(EventKey.OnCraftedWeapon, LoadItems);
    }
    public void LoadItems()
    {
        // The border may sit under an item row, so it is moved out of the container before the
        // container's children are cleared.
        selectedBorder.SetParent(itemContainer.transform.parent);
        itemContainer.ClearChilds();
        if (weaponItems == null)
        {
            weaponItems = new List<EquipWeaponItem>();
        }
        weaponItems.Clear();
        List<WeaponInfor> swords = DataManager.instance.UserWeaponData.Datas;
        for (int i = 0; i < swords.Count; i++)
        {
            WeaponInfor item = swords[i];
            if (!item.Opened || item.currentLevel < 0)
            {
                continue;
            }

            EquipWeaponItem itemObject = itemPrefab.Spawn(itemContainer).GetComponent<EquipWeaponItem>();
            itemObject.transform.localScale = Vector3.one;
            itemObject.Init(item);
            weaponItems.Add(itemObject);
        }
        // weaponItems is already set here, so UpdateData does not call LoadItems again. Dimming is
        // applied to the new rows afterwards.
        UpdateData(isSlot1);
        showCharCard();
        if (PrefData.PlayedTutorial == false)
        {
            // During the tutorial, the row for weapon id 2 is exposed through btnTrinity. If no
            // such row exists, the field keeps its previous value.
            var item = weaponItems.Find(x => x.swordInfo.n_Id == 2);
            if (item)
            {
                btnTrinity = item.GetComponent<ButtonBase>();
            }
        }
    }

    public override void Show(object arrayData, bool animate)
    {
        // The animate flag is ignored. arrayData must be a boxed bool, true for slot 1, and
        // anything else makes the cast throw.
        base.Show(null, false);
        isSlot1 = (bool)arrayData;
        UpdateData((bool)arrayData);
    }

    public void UpdateData(bool isSlot1)
    {
        if (weaponItems == null)
        {
            LoadItems();
        }
        imgSlotNumber.sprite = isSlot1 == false ? slot2Sprite : slot1Sprite;
        imgSlotNumber.SetNativeSize();
        UpdateItemSelectedState(isSlot1);
    }

    public void UpdateItemSelectedState(bool isSlot1)
    {
        // Each row is re-rotated and recoloured for this slot, and the border goes to the row
        // matching the equipped id. With no match, the border stays where it was.
        WeaponInfor selectedWeapon = isSlot1 ? DataManager.instance.CurrentSword1 : DataManager.instance.CurrentSword2;

        for (int i = 0; i < weaponItems.Count; i++)
        {
            EquipWeaponItem item = weaponItems[i];
            item.ShowSwordImage(isSlot1);
            item.UpdateSelectedState(selectedWeapon);
            if (selectedWeapon.n_Id == item.swordInfo.n_Id)
            {
                OnWeaponSelected(item);
            }
        }
    }
}
