/*
 * Lists the owned, visible characters as EquipCharacterItems and moves one shared border onto the
 * equipped character. Characters that PassiveManager reports as having lost their passive are
 * dimmed and made non-interactable. An equip event moves the border; upgrade and skin events
 * rebuild the list. These listeners are added in Start and removed in OnDestroy.
 */
using Sydelio.Common;
using UnityEngine;

public class EquipCharacterPanel : MonoFrame
{
    [SerializeField]
    private ButtonBase btnQuestion;

    [SerializeField]
    private ButtonBase btnEquip;

    [Header("List Item")]
    [SerializeField]
    private Transform itemContainer;

    [SerializeField]
    private Transform selectedBorder;

    [SerializeField]
    private GameObject itemPrefab;

    private System.Collections.Generic.List<EquipCharacterItem> listChar;

    /// <summary>
    /// Takes an object because it also serves as an event handler. If the argument is not an
    /// EquipCharacterItem, the border keeps its parent but its local position and scale are still
    /// reset.
    /// </summary>
    private void OnCharacterSelectedChange(object characterItem)
    {
        var item = characterItem as EquipCharacterItem;
        if (item != null)
        {
            selectedBorder.SetParent(item.transform);
            selectedBorder.gameObject.SetActive(true);
            selectedBorder.SetAsFirstSibling();
        }
        selectedBorder.localPosition = Vector3.zero;
        selectedBorder.localScale = Vector3.one;
    }

    protected override void Start()
    {
        base.Start();
        RegisterButtonListener();
        EventDispatcher.AddListener(EventKey.OnEquipCharacter, OnCharacterSelectedChange);
        EventDispatcher.AddListener(EventKey.OnUpgradeCharacter, LoadItems);
        EventDispatcher.AddListener(EventKey.OnSelectCharacterSkin, LoadItems);
        LoadItems();
    }

    private void OnEnable()
    {
        showCharCard();
    }

    private void showCharCard()
    {
        // OnEnable can run before Start has filled the list, so the first enable does nothing
        // here.
        if (listChar == null)
        {
            return;
        }
        foreach (var itemChar in listChar)
        {
            var isLostPassiveChar = Singleton<PassiveManager>.Instance.IsCharLostPassive(itemChar.characterInfo.ID);
            itemChar.SetHighlightCharCard(!isLostPassiveChar);
            itemChar.SetInteractable(!isLostPassiveChar);
        }
    }

    private void OnDestroy()
    {
        EventDispatcher.RemoveListener(EventKey.OnEquipCharacter, OnCharacterSelectedChange);
        EventDispatcher.RemoveListener(EventKey.OnUpgradeCharacter, LoadItems);
        EventDispatcher.RemoveListener(EventKey.OnSelectCharacterSkin, LoadItems);
    }

    public void LoadItems()
    {
        // The border is moved out of the container before the items are cleared, so it is not
        // cleared with them.
        selectedBorder.SetParent(itemContainer.transform.parent);
        itemContainer.ClearChilds();
        listChar = new System.Collections.Generic.List<EquipCharacterItem>();
        var listData = DataManager.instance.UserCharData.ListData.Datas;
        var currentCharacterID = PrefData.CurrentCharacter;
        for (int i = 0; i < listData.Count; i++)
        {
            var info = listData[i];
            // Characters that are hidden or not owned get no item.
            if (!info.IsShow || !info.IsOwn)
                continue;
            var item = itemPrefab.Spawn(itemContainer).GetComponent<EquipCharacterItem>();
            item.transform.localScale = Vector3.one;
            item.Init(info);
            if (item.characterInfo.ID == currentCharacterID)
            {
                OnCharacterSelectedChange(item);
            }
            listChar.Add(item);
        }
        // Runs after the rebuild so new items get the lost-passive highlight as well.
        showCharCard();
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
        Hide();
    }
}
