/*
 * Lists every owned pet as an EquipPetItem and moves a shared selectedBorder onto whichever item
 * is current. The list is rebuilt on Start, on every Show and whenever OnUpgradePet fires. During
 * a rebuild the item matching PrefData.CurrentPetID is marked directly, and later clicks arrive
 * through OnEquipPet.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Sydelio.Common;

public class EquipPetPanel : MonoFrame
{
    [SerializeField] private ButtonBase btnQuestion;
    [SerializeField] private ButtonBase btnEquip;

    [Header("List Item")]
    [SerializeField] private Transform itemContainer;
    [SerializeField] private Transform selectedBorder;
    [SerializeField] private GameObject itemPrefab;
    private List<EquipPetItem> listChar;

    private void OnPetSelectedChange(object petItem)
    {
        EquipPetItem item = petItem as EquipPetItem;
        if (item != null)
        {
            // Parenting the border to the item makes it follow that item. Sibling index 0 draws it
            // before the item's other children, so it sits under them.
            selectedBorder.SetParent(item.transform);
            selectedBorder.gameObject.SetActive(true);
            selectedBorder.SetSiblingIndex(0);
        }
        // Reset after reparenting, so the border sits centered at unit scale on its new parent
        // whatever offset it had before.
        selectedBorder.localPosition = Vector3.zero;
        selectedBorder.localScale = Vector3.one;
    }

    protected override void Start()
    {
        base.Start();
        RegisterButtonListener();
        EventDispatcher.AddListener(EventKey.OnEquipPet, OnPetSelectedChange);
        EventDispatcher.AddListener(EventKey.OnUpgradePet, LoadItems);
        LoadItems();
    }

    public override void Show(object arrayData = null, bool animated = false)
    {
        base.Show(arrayData, animated);
        LoadItems();
    }

    private void OnDestroy()
    {
        EventDispatcher.RemoveListener(EventKey.OnEquipPet, OnPetSelectedChange);
        EventDispatcher.RemoveListener(EventKey.OnUpgradePet, LoadItems);
    }

    public void LoadItems()
    {
        // The border is lifted out of the container first, because it may be a child of an old
        // item and would go with it when the children are cleared.
        selectedBorder.SetParent(itemContainer.transform.parent);
        itemContainer.ClearChilds();
        listChar = new List<EquipPetItem>();
        List<OwnedPetInfor> ownedWeapon = DataManager.instance.OwnedPet.SimpleData;
        var id = PrefData.CurrentPetID;
        for (int i = 0; i < ownedWeapon.Count; i++)
        {
            OwnedPetInfor infor = ownedWeapon[i];
            EquipPetItem weaponItem = itemPrefab.Spawn(itemContainer).GetComponent<EquipPetItem>();
            weaponItem.transform.localScale = Vector3.one;
            weaponItem.Init(DataManager.instance.GetPetInfor(infor.ID));
            // Marks the current pet while building, since no OnEquipPet event fires during a
            // reload.
            if (weaponItem.petInfo.ID == id)
            {
                OnPetSelectedChange(weaponItem);
            }
            listChar.Add(weaponItem);
        }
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
}
