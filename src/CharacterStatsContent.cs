/*
 * The hero bag's stats tab: the hero's numbers at its level, its own passive, the two extra passives of
 * its pack, and the unlock/upgrade button priced by the next level.
 */
using Sydelio.Common;
using TMPro;
using UnityEngine;

public class CharacterStatsContent : InventoryStatsContent<CharacterInfor>
{
    [Header("Extend Panel")]
    [SerializeField] private CharacterBagPanel characterBagPanel;
    [SerializeField] private CharacterExtendPassive extendPassive;

    [Header("Stats")]
    [SerializeField] private TextMeshProUGUI txtHP;
    [SerializeField] private TextMeshProUGUI txtDmg;
    [SerializeField] private TextMeshProUGUI txtDmgCrit;
    [SerializeField] private TextMeshProUGUI txtCritPercent;

    private CharacterInfor charInfor;
    private CharacterPassiveItem[] passiveItems;

    private GCharacterData charData
    {
        get { return DataManager.instance.UserCharData; }
    }

    public override void Awake()
    {
        // Added before base.Awake and removed in OnDestroy, so each upgrade redraws the tab while
        // it exists.
        EventDispatcher.AddListener(EventKey.OnUpgradeCharacter, OnCharacterDataChanged);
        extendPassiveGameObject = extendPassive.gameObject;
        base.Awake();
        // The extend panel's cards are cloned from the same prefab as the slot buttons, and
        // picking one calls OnTakePassive.
        extendPassive.SpawnBtnExtendPassive(btnSupportPassive.GetComponent<CharacterPassiveItem>());
        extendPassive.OnExchangeCard = OnTakePassive;
    }

    private void OnDestroy()
    {
        EventDispatcher.RemoveListener(EventKey.OnUpgradeCharacter, OnCharacterDataChanged);
    }

    private void OnEnable()
    {
        // Redraws on re-enable, since OnChangeInventoryData only stores the hero and returns early
        // while the tab is hidden.
        if (charInfor != null)
        {
            OnChangeInventoryData(charInfor);
        }
    }

    private void OnCharacterDataChanged()
    {
        if (charInfor == null) return;
        OnChangeInventoryData(charInfor);
    }

    public void OnChangeInventoryData(CharacterInfor infor)
    {
        extendPassive.Hide();
        resetStatsPanel.gameObject.SetActive(false);
        charInfor = infor;
        if (gameObject.activeInHierarchy == false)
        {
            return;
        }

        // An unowned hero has no current level and shows the first level's stats.
        var levelInfor = infor.CurrentLevelInfor ?? infor.LevelInfors[0];
        txtHP.text = levelInfor.HP.ToString();
        txtDmg.text = levelInfor.Dmg.ToString();
        txtDmgCrit.text = levelInfor.DmgCrit + "%";
        txtCritPercent.text = levelInfor.CritPercent + "%";

        var passive = charData.GetPassiveCharacter(infor.ID);
        if (passive != null)
        {
            SetImgPassiveInfor(true, passive.ImgName, infor.currentLevel);
            // Below level 1 the passive name is followed by blank lines and desLowerLvl2.
            OnShowExtendBuildInPassive(true, infor.currentLevel < 1 ? passive.Name + "\n\n\n" + desLowerLvl2 : passive.Name, string.Empty);
        }

        UpdateUpgradeButton();
        ShowPackPassive();
        ShowPassiveSlot(infor.currentLevel);
        UpdateCostResetPassive();
        // Buttons are ignored for an unowned hero or for one whose passive is lost.
        IgnoreAllButton(!infor.IsOwn || PassiveManager.Instance.IsCharLostPassive(infor.ID));
    }

    protected override void AssignVariable()
    {
        base.AssignVariable();
        btnUpgrade.onClick.AddListener(OnUpgrade);
    }

    protected override void SpawnBtnSupportPassive(int count)
    {
        base.SpawnBtnSupportPassive(count);
        // ShowPackPassive uses the first two items, passiveItems[0] for ID2 and passiveItems[1]
        // for ID3.
        passiveItems = new CharacterPassiveItem[count];
        for (var i = 0; i < count; i++)
        {
            var buttonBase = Instantiate(btnSupportPassive, btnPassiveContainer);
            var pItem = buttonBase.GetComponent<CharacterPassiveItem>();
            pItem.AssignEventChainButton(() =>
            {
                OnClicked(buttonBase, string.Empty, true);
                extendPassive.Show(charInfor.ID);
            }, true);
            passiveItems[i] = pItem;
            listBtnPassive.Add(buttonBase);
        }
    }

    private void UpdateUpgradeButton()
    {
        var next = charInfor.NextLevelInfor;
        // At the top level there is no next level, so the button is hidden.
        btnUpgrade.gameObject.SetActive(next != null);
        if (next == null) return;

        // Only the first price of the next level is shown, and OnUpgrade charges in that same
        // currency.
        var price = next.Price[0];
        btnUpgrade.SetTitle(GetCurrencyIcon(price.Currency) + " " + price.Cost);
    }

    private string GetCurrencyIcon(SMCurreny currency)
    {
        switch (currency)
        {
            case SMCurreny.Diamond:
                // TextMeshPro sprite tags naming an asset and a sprite; any currency not listed
                // shows the coin.
                return "<sprite=\"text_icon\" name=\"gem\"/>";
            case SMCurreny.CSpells:
                return "<sprite=\"text_spells\" name=\"hero\"/>";
            case SMCurreny.Flag:
                return "<sprite=\"text_icon\" name=\"flag\"/>";
            default:
                return "<sprite=\"text_icon\" name=\"coin\"/>";
        }
    }

    private void OnUpgrade()
    {
        var currency = charInfor.NextLevelInfor.Price[0].Currency;
        // Owned heroes are upgraded and others unlocked, both paid in the next level's first
        // currency.
        var result = charInfor.IsOwn
            ? DataManager.instance.UpgradeCharacter(charInfor, currency)
            : DataManager.instance.UnLockCharacter(charInfor, currency);
        if (!result)
            return;
        // Stars are currentLevel + 1, e.g. level 2 shows 3 stars.
        characterBagPanel.inforPanel.UpdateStars(charInfor.currentLevel + 1);
        characterBagPanel.inforPanel.PlayUpgradeEffect();
        NotificationText.Instance.Show("升级成功", NotificationText.NoticeType.Info);
    }

    private void OnTakePassive(PassiveCharacterDataBase passive)
    {
        // Pack slots count from 1 with ID1 the hero's own, so the selected button's index plus 2
        // gives slot 2 for index 0 and slot 3 for index 1.
        PassiveManager.Instance.UpdatePackPassiveChar(charInfor, passive.InitialID, listBtnPassive.IndexOf(btnPassiveSelecting) + 2);
        OnChangeInventoryData(charInfor);
    }

    private void UpdateCostResetPassive()
    {
        // The reset costs fillSlot / 2 of CostReset2Slot, truncated, e.g. fillSlot 1 with
        // CostReset2Slot 100 gives 50; below level 1 fillSlot is 0 and the button is hidden.
        var fillSlot = charInfor.currentLevel < 1 ? 0 : PassiveManager.Instance.PackPassiveChars.GetSlotFill(charInfor.ID);
        btnReset.gameObject.SetActive(fillSlot != 0);
        costResetPassive = (int)(fillSlot / 2f * charData.CostReset2Slot);
    }

    protected override void OnYesResetClicked()
    {
        base.OnYesResetClicked();
        // The cost is worked out again from the current pack, not taken from costResetPassive.
        var cost = (int)(PassiveManager.Instance.PackPassiveChars.GetSlotFill(charInfor.ID) / 2f * charData.CostReset2Slot);
        if (PrefData.CurrentCoin < cost)
        {
            NotificationText.Instance.Show("金币不足!", NotificationText.NoticeType.Error);
            return;
        }

        // Coins are taken first, then both extra slots are cleared and saved.
        PrefData.UpdateCoin(-cost, SMScene.None);
        var pack = PassiveManager.Instance.GetPackPassiveChar(charInfor.ID);
        pack.ID2 = pack.ID3 = 0;
        PassiveManager.Instance.SavePassiveChar();
        OnChangeInventoryData(charInfor);
    }

    private void ShowPackPassive()
    {
        var pack = PassiveManager.Instance.GetPackPassiveChar(charInfor.ID);
        // A hero with no pack shows both extra slots empty.
        UpdatePassiveItem(passiveItems[0], pack == null ? 0 : pack.ID2);
        UpdatePassiveItem(passiveItems[1], pack == null ? 0 : pack.ID3);
    }

    private void UpdatePassiveItem(CharacterPassiveItem item, int idPassive)
    {
        // Id 0 marks an empty slot; an empty slot or an unknown id clears the item's data.
        var passive = idPassive == 0 ? null : charData.GetPassiveCharacter(idPassive);
        if (passive == null)
        {
            item.PassiveData = null;
            return;
        }

        // A filled slot hides its chain button before showing the passive.
        item.btnChain.gameObject.SetActive(false);
        item.UpdateContent(passive);
    }
}
