/*
 * Shows the stats of the selected weapon: its built-in passive, two extra passive slots and the
 * upgrade and reset buttons. OnChangeInventoryData is the central refresh. Upgrades, slot
 * exchanges, resets, dispatcher events and OnEnable all route back to it. Extra passives are
 * stored per weapon in PassiveManager packs as ID2 and ID3. listWeaLostPassive is rebuilt from
 * every pack, and any weapon whose id appears there has its buttons blocked. Filling a slot goes
 * through a confirm popup that charges coins or gems. Clearing the slots charges coins in
 * proportion to how many are filled.
 */
using System;
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class WeaponStatsContent : InventoryStatsContent<WeaponInfor>
{
    [Header("Extend Panel")]
    [SerializeField] private WeaponBagPanel weaponBagPanel;
    [SerializeField] private WeaponExtendPassive extendPassive;
    [SerializeField] private DetailWeaponPanel detailWeaponPanel;
    [SerializeField] private List<int> listWeaLostPassive; // 2,3 passive's ids present by weapon if happended, the 1st is bulitin
    /// <summary>
    /// Selected weapon. Null until the first OnChangeInventoryData call, and every reload path
    /// checks it first.
    /// </summary>
    private WeaponInfor weaponInfor;

    private WeaponPassiveItem[] passiveItems;
    /// <summary>
    /// Action for the slot whose chain button was clicked last. The extend panel's OnExchangeCard
    /// forwards to it, so an exchange always applies to that slot.
    /// </summary>
    private Action<PassiveWeaponDataBase> pendingExchangeCard;

	private GWeaponData weaponData{
		get { return DataManager.instance.UserWeaponData; }
	}

    /// <summary>
    /// The weapon is stored before the active check, so a call made while the panel is hidden is
    /// replayed by OnEnable.
    /// </summary>
    public void OnChangeInventoryData(WeaponInfor weaponInfor, bool isUpgrade = false)
    {
        extendPassive.gameObject.SetActive(false);
        resetStatsPanel.gameObject.SetActive(false);
        this.weaponInfor = weaponInfor;
        if (gameObject.activeInHierarchy == false)
        {
            return;
        }

        detailWeaponPanel.UpdateContent(weaponInfor, isUpgrade);
        var passive = weaponData.GetPassiveWeapon(weaponInfor.n_Id);
        // Below level 1 the built-in passive shows its level-0 value with the unlock note. From
        // level 1 on it shows the value for the weapon's current level.
        SetImgPassiveInfor(false, (passive.ImgName), weaponInfor.currentLevel);
        // update extend passive
        if (weaponInfor.currentLevel < 1)
        {
            OnShowExtendBuildInPassive(true, passive.Name + "\n\n\n被动技能在2级时解锁",
                convertedDescription(passive.Description, passive.GetPassiveValue(0)));
        }
        else
        {
            OnShowExtendBuildInPassive(true, passive.Name,
                convertedDescription(passive.Description, passive.GetPassiveViaLevel().Value));
        }

        // Handle get 2,3 Passive
        ReloadWhenChangePassive();
        // Upgrade stays visible while currentLevel < LevelInfors.Count − 1. Example: 5 level
        // entries show it at levels 0–3.
        btnUpgrade.gameObject.SetActive(weaponInfor.currentLevel < weaponInfor.LevelInfors.Count - 1);
        if (listWeaLostPassive == null) return;
        weaponBagPanel.scroll.ReloadWhenPassiveChange(listWeaLostPassive);
        ShowPackPassive(weaponInfor.n_Id);
        ShowPassiveSlot(weaponInfor.currentLevel);
        // reset
        UpdateCostResetPassive();
        // Buttons are blocked when the weapon is not owned, or when its n_Id is listed as an ID2
        // or ID3 passive in any pack.
        IgnoreAllButton(!weaponInfor.IsOwn || listWeaLostPassive.Contains(weaponInfor.n_Id));

    }

    /// <summary>
    /// Convert value  {0:n0} -> value
    /// </summary>
    protected override void SetValuesFix()
    {
        // Each passive that is present has its Description filled with its own numbers, in the
        // order its placeholders expect. Entries given new float[1] pass a single 0.
        var data = weaponData.BasicOneData;
        if (data != null)
        {
            SetValueFixToDes(ref data.Description, 
                new float[] { data.TimeCoolDown, data.Duration});
        }
        var data1 = weaponData.TrinityPowerData;
        if (data1 != null)
        {
            SetValueFixToDes(ref data1.Description, new float[] { data1.BonusDmgPercent });
        }
        var data2 = weaponData.SharpBladeData;
        if (data2 != null)
        {
            SetValueFixToDes(ref data2.Description, new float[] { data2.DivisorHP });
        }
        var data3 = weaponData.AttackingData;
        if (data3 != null)
        {
            SetValueFixToDes(ref data3.Description, new float[1]);
        }
        var data4 = weaponData.BiggerOneData;
        if (data4 != null)
        {
            SetValueFixToDes(ref data4.Description, new float[] { data4.Rate });
        }
        var data5 = weaponData.GoldenBoomerangData;
        if (data5 != null)
        {
            SetValueFixToDes(ref data5.Description, new float[1]);
        }
        var data6 = weaponData.BurnItAllData;
        if (data6 != null)
        {
            SetValueFixToDes(ref data6.Description, new float[] {data6.BurnChance, data6.Duration});
        }
        var data7 = weaponData.FreezeData;
        if (data7 != null)
        {
            SetValueFixToDes(ref data7.Description, new float[] {data7.Duration});
        }
        var data8 = weaponData.CritBoyData;
        if (data8 != null)
        {
            SetValueFixToDes(ref data8.Description, new float[] {data8.EnemyCount});
        }
        var data9 = weaponData.GreedSwordData;
        if (data9 != null)
        {
            SetValueFixToDes(ref data9.Description, new float[1]);
        }
        var data10 = weaponData.WarmogData;
        if (data10 != null)
        {
            SetValueFixToDes(ref data10.Description, new float[] { data10.HpRemain, data10.ImmortalTimes });
        }
        var data11 = weaponData.DeathScytheData;
        if (data11 != null)
        {
            SetValueFixToDes(ref data11.Description, new float[1]);
        }
        var data12 = weaponData.ChristmasGiftData;
        if (data12 != null)
        {
            SetValueFixToDes(ref data12.Description, new float[] { data12.Rate });
        }
        var data13 = weaponData.BigHammerData;
        if (data13 != null)
        {
            SetValueFixToDes(ref data13.Description, new float[1]);
        }
        var data14 = weaponData.AmazingBoardData;
        if (data14 != null)
        {
            SetValueFixToDes(ref data14.Description, new float[] { data14.Chance});
        }
    }
	void OnDestroy()
	{
		EventDispatcher.RemoveListener(EventKey.OnCraftedWeapon, OnWeaponDataChanged);
		EventDispatcher.RemoveListener(EventKey.OnUpgradeWeapon, OnWeaponDataChanged);
	}

    /// <summary>
    /// Craft and upgrade events rebuild the view for the current weapon, if one is selected.
    /// </summary>
    private void OnWeaponDataChanged()
    {
        if (weaponInfor == null) return;
        ReloadInventoryData(weaponInfor);
    }

    public override void Awake()
    {
        // pasM must be set before UpdatePackPassiveEquiped, which reads its packs.
        // extendPassiveGameObject is set before base.Awake runs.
        pasM = PassiveManager.Instance;
        EventDispatcher.AddListener(EventKey.OnCraftedWeapon, OnWeaponDataChanged);
        EventDispatcher.AddListener(EventKey.OnUpgradeWeapon, OnWeaponDataChanged);
        
        extendPassiveGameObject = extendPassive.gameObject;
        UpdatePackPassiveEquiped();
        base.Awake();
        extendPassive.SpawnBtnExtendPassive(btnSupportPassive.GetComponent<WeaponPassiveItem>());
        extendPassive.OnExchangeCard += (PassiveWeaponDataBase passiveInfo) => pendingExchangeCard?.Invoke(passiveInfo);
    }

    /// <summary>
    /// Replays the refresh that OnChangeInventoryData skipped while the object was inactive.
    /// </summary>
    void OnEnable()
	{
		if (weaponInfor != null) 
		{
			ReloadInventoryData (weaponInfor);
		}
	}

    protected override void AssignVariable()
    {
        base.AssignVariable();
        btnUpgrade.onClick.AddListener(OnUpgrade);
    }

    /// <summary>
    /// Creates count slot buttons and records each one's WeaponPassiveItem for ComputeCostAttach. A
    /// chain click selects the slot, opens the extend panel filtered by the built-in passive's
    /// InitialID and sets pendingExchangeCard.
    /// </summary>
    protected override void SpawnBtnSupportPassive(int count)
    {
        base.SpawnBtnSupportPassive(count);
        passiveItems = new WeaponPassiveItem[count];
        for (var i = 0; i < count; i++)
        {
            var buttonBase = Instantiate(btnSupportPassive, btnPassiveContainer);
            var pItem = buttonBase.GetComponent<WeaponPassiveItem>();
            passiveItems[i] = pItem;
            pItem.AssignEventChainButton(() =>
            {
                OnClicked(buttonBase, string.Empty, true);
                extendPassive.Show(
                    weaponData.GetPassiveWeapon(weaponInfor.n_Id).InitialID
                );
                pendingExchangeCard = (PassiveWeaponDataBase passiveInfo) =>
                {
                    // The price is read when the card is chosen, before confirmation, so it
                    // reflects which slots were filled at that moment.
                    var costAttach = ComputeCostAttach();
                    Action doneAction = (() =>
                    {
                        // If the balance is too low, the user is offered the gem shop and nothing
                        // is charged or saved.
                        if (costAttach.Item1 == SMCurreny.Coin && PrefData.CurrentCoin < costAttach.Item2
                            || (costAttach.Item1 == SMCurreny.Diamond && PrefData.CurrentGem < costAttach.Item2))
                        {
                            Action goShop = () =>
                            {
                                Menu.Instance.ShowShopPanel(ShopPanel.Tab.Gem);
                            };
                            Action cancelShop = () =>
                            {
                                Popup.Instance.HideAll();
                            };
                            Popup.Instance.ShowConfirmPopup(goShop, cancelShop, "代币不足\n获取一些?", string.Empty, true, "是的", "取消");
                            return;
                        }
                        else
                        {
                            if (costAttach.Item1 == SMCurreny.Coin)
                                PrefData.UpdateCoin(-costAttach.Item2, SMScene.None);
                            else
                                if (costAttach.Item1 == SMCurreny.Diamond)
                                PrefData.UpdateGem(-costAttach.Item2, SMScene.None , true);
                        }
                        OnUpdatePassiveSelectingView(passiveInfo);
                        // The button's position maps to a pack slot through index + 2: the first
                        // button to slot 2 (ID2) and the second to slot 3 (ID3).
                        var index = listBtnPassive.IndexOf(btnPassiveSelecting);
                        // save to data & packpassive anh reload too !
                        pasM.UpdatePackPassiveWea(weaponInfor, passiveInfo.InitialID, index + 2);
                        ReloadWhenChangePassive();
                        ReloadInventoryData(weaponInfor);
                        pItem.PassiveData = passiveInfo;
                    });
                    Action cancelAction = (() =>
                    {
                        Popup.Instance.HideAll();
                    });
                    // ReSharper disable once PossibleNullReferenceException
                    var message =
                        $"Are you sure about using <color=#F2BF10FF>{costAttach.Item2}</color> {(costAttach.Item1 != SMCurreny.Coin ? $"<sprite=\"text_icon\" name=\"gem\"/>" : "<sprite=\"text_icon\" name=\"coin\"/>")} cost for equipping?";
                    Popup.Instance.ShowConfirmPopup(doneAction, cancelAction, message,
                        string.Empty, true, "是的", "取消");

                };
            }, true);
            
            listBtnPassive.Add(buttonBase);
        }
        if (weaponInfor != null)
        {
            ShowPackPassive(weaponInfor.n_Id);
        }
    }

    /// <summary>
    /// /Item1 0 is coin, 1 is gem/ 
    /// </summary>
    protected override Tuple<SMCurreny, int> ComputeCostAttach()
    {
        if (!passiveItems[0].hasPassive && !passiveItems[1].hasPassive)
        {
            return new Tuple<SMCurreny, int>(weaponData.CurrencySlot1, weaponData.CostEquipSlot1);
        }
        if (passiveItems[0].hasPassive || passiveItems[1].hasPassive)
        {
            return new Tuple<SMCurreny, int>(weaponData.CurrencySlot2, weaponData.CostEquipSlot2);
        }
        return new Tuple<SMCurreny, int>(SMCurreny.Coin, 0);
    }
    /// <summary>
    /// Stops at once if DataManager refuses the upgrade. Otherwise it refreshes the info panel,
    /// passing currentLevel + 1 as the level, then reloads with isUpgrade true and hides Upgrade at
    /// the top level.
    /// </summary>
    private void OnUpgrade()
    {
        var result = DataManager.instance.UpgradeWeapon(weaponInfor);
        if (!result)
            return;
        weaponBagPanel.infoPanel.UpdateWeaponInfo(weaponInfor.currentLevel + 1, weaponInfor.Name, Global.Instance.SpriteCache.GetSwordSprite(weaponInfor.Id));
        ReloadInventoryData(weaponInfor, true);
        if (weaponInfor.currentLevel >= weaponInfor.LevelInfors.Count - 1)
        {
            btnUpgrade.gameObject.SetActive(false);
        }
        weaponBagPanel.infoPanel.PlayUpgradeEffect();
        NotificationText.Instance.Show("升级成功", NotificationText.NoticeType.Info);
    }

    private void ReloadInventoryData(WeaponInfor weaponInfor, bool isUpgrade = false)
    {
        OnChangeInventoryData(weaponInfor, isUpgrade);
    }

    /// <summary>
    /// Hidden below level 1. Otherwise cost = filled slots / 2 × CostReset2Slot, truncated.
    /// Example: 1 filled slot with CostReset2Slot 150 gives 75, and 2 give 150. No filled slot
    /// hides Reset.
    /// </summary>
    private void UpdateCostResetPassive()
    {
        if (weaponInfor.currentLevel < 1)
        {
            btnReset.gameObject.SetActive(false);
            return;
        }
        // update slover
        var fillSlot = pasM.PackPassiveWeas.GetSlotFill(weaponInfor.n_Id);
        var costCalculate = (int) ((fillSlot / 2f) *
                                   DataManager.instance.UserWeaponData.CostReset2Slot);
        btnReset.gameObject.SetActive(fillSlot != 0);
        costResetPassive = costCalculate;
    }

    protected override void IgnoreAllButton(bool state)
    {
        base.IgnoreAllButton(state);
        weaponBagPanel.extendContent.IgnoreAllButton(state);
    }

    #region Passive'd Handler
    private void ReloadWhenChangePassive()
    {
        UpdatePackPassiveEquiped();
    }


    /// <summary>
    /// Needs at least two slot buttons. A weapon with no pack shows both slots empty. Otherwise ID2
    /// fills button 0 and ID3 fills button 1.
    /// </summary>
    private void ShowPackPassive(int IDWeapon)
    {
        UpdatePackPassiveEquiped();
        // get prefs pack passive
        var packpassive = pasM.PackPassiveWeas.GetPackPassive(IDWeapon);
        if (listBtnPassive == null || listBtnPassive.Count < 2)
        {
            return;
        }

        if (packpassive == null)
        {
            passiveItems[0].PassiveData = null;
            passiveItems[1].PassiveData = null;
            return;
        }
        Update2ItemPassiveInView(packpassive.ID2, 0);
        Update2ItemPassiveInView(packpassive.ID3, 1);
    }

    /// <summary>
    /// Sets btnPassiveSelecting first, because OnUpdatePassiveSelectingView acts on that button. An
    /// id of 0 means the slot is empty.
    /// </summary>
    private void Update2ItemPassiveInView(int iDPassive, int indexInView)
    {
        btnPassiveSelecting = listBtnPassive[indexInView];
        var pWeaponV2 = btnPassiveSelecting.GetComponent<WeaponPassiveItem>();
        if (iDPassive != 0)
        {
            var passive = weaponData.GetPassiveWeapon(iDPassive);
            if (passive != null)
            {
                OnUpdatePassiveSelectingView(passive);
                pWeaponV2.SetDescription(convertedDescription(passive.Description, passive.GetPassiveViaLevel().Value));
            }
        }
        else
        {
            pWeaponV2.PassiveData = null;
            ShowPassiveSlot(weaponInfor.currentLevel);
        }
    }

    /// <summary>
    /// Hides the chain button of the selected slot and shows the given passive in it.
    /// </summary>
    private void OnUpdatePassiveSelectingView(PassiveWeaponDataBase passiveWeaponDataBase)
    {
        var pWea = btnPassiveSelecting.GetComponent<WeaponPassiveItem>();
        pWea.btnChain.gameObject.SetActive(false);
        pWea.UpdateContent(passiveWeaponDataBase);
    }

    protected override void OnYesResetClicked()
    {
        base.OnYesResetClicked();
        // Cost calculator
        var fillSlot = pasM.PackPassiveWeas.GetSlotFill(weaponInfor.n_Id);
        // The cost is recomputed here rather than taken from the stored value, so it matches the
        // slots filled at the moment of the click.
        var costResetPassive = (int)((fillSlot / 2f) *
                                   DataManager.instance.UserWeaponData.CostReset2Slot);
        if (PrefData.CurrentCoin < costResetPassive)
        {
            NotificationText.Instance.Show("金币不足!", NotificationText.NoticeType.Error);
            return;
        }
        // if has 
        PrefData.UpdateCoin(-costResetPassive, SMScene.None);
        // reset passive in view
        for (var i = 0; i < listBtnPassive.Count; i++)
        {
            var btn = listBtnPassive[i];
            var weaponPassive = btn.GetComponent<WeaponPassiveItem>();
            weaponPassive.ClearData();
            weaponPassive.btnChain.gameObject.SetActive(true);
        }

        // Update pack passive this weapon
        var packpassive = pasM.PackPassiveWeas.GetPackPassive(weaponInfor.n_Id);
        if (packpassive == null) return;
        // The pack is reset and saved before the list and cost are refreshed, so both read the
        // cleared slots.
        packpassive.Reset();
        // Save pack passive and update scroll list
        pasM.SavePassiveWea();

        UpdatePackPassiveEquiped();
        UpdateCostResetPassive();
        ReloadInventoryData(weaponInfor);
    }

    /// <summary>
    /// Get pack passive in pack for scroll weapon and update view
    /// </summary>
    private void UpdatePackPassiveEquiped()
    {
        // Rebuilt from scratch on every call: ID2 and ID3 of every pack, with 0 skipped and
        // duplicates kept.
        if (listWeaLostPassive == null)
        {
            listWeaLostPassive = new List<int>();
        }
        else
        {
            listWeaLostPassive.Clear();
        }
        for (var i = 0; i < pasM.PackPassiveWeas.Datas.Count; i++)
        {
            var pack = pasM.PackPassiveWeas.Datas[i];
            if (pack.ID2 != 0)
                listWeaLostPassive.Add(pack.ID2);
            if (pack.ID3 != 0)
                listWeaLostPassive.Add(pack.ID3);
        }
    }
    #endregion

}
