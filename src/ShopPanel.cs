/*
 * Runs the shop screen: a row of tab buttons, each showing one content group and moving a shared
 * selection mask under itself. LoadData must run before the tabs are used; it spawns the chest,
 * gem/coin, character and feature items, and the chest and gem/coin arrays are cached for later
 * refreshes. showTabNotify tracks tabs with pending notifications, and the home scene's shop badge
 * is cleared once that list empties. UpdateIAPSale is the follow-up after server settings arrive,
 * and it enables the limited-pack and sale notifications.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening;

public class ShopPanel : MonoFrame
{
    public enum Tab
    {
        Chest = 0,
        Gem,
        Coin,
        Character,
        Gifcode,
        LimitedPack,
        Feature
    }

    [SerializeField]
    private RectTransform selectedMask;

    [Header("===== Chest =====")]
    [SerializeField]
    private ButtonBase btnChestTab;
    [SerializeField]
    private GameObject chestGroup;
    [SerializeField]
    private Transform chestContainer;
    [SerializeField]
    private GameObject chestItemPrefab;

    [Header("===== Gem Coin =====")]
    [SerializeField]
    private ButtonBase btnGemCoinTab;
    [SerializeField]
    private GameObject gemCoinGroup;
    [SerializeField]
    private Transform gemCoinContainer;
    [SerializeField]
    private GameObject gemCoinItemPrefab;
    [SerializeField]
    private GameObject noAdsItemPrefab;

    [Header("===== Character =====")]
    [SerializeField]
    private ButtonBase btnCharacterTab;
    [SerializeField]
    private GameObject characterGroup;
    [SerializeField]
    private Transform characterContainer;
    [SerializeField]
    private GameObject characterItemPrefab;

    [Header("===== GiftCode =====")]
    [SerializeField]
    private ButtonBase btnGiftcodeTab;
    [SerializeField]
    private GameObject giftCodeGroup;

    [Header("===== Feature =====")]
    [SerializeField]
    private ButtonBase btnFeatureTab;
    [SerializeField]
    private GameObject featureGroup;
    [SerializeField]
    private GameObject newbieItemPrefab;
    [SerializeField]
    private Transform featureContainer;
    public ButtonBase btnBuyNewBie;

    [Header("===== Limited Pack =====")]
    [SerializeField]
    private LimitedPackTab limitedPackTab;

    /// <summary>
    /// Tabs with pending notifications, without duplicates; created on the first add.
    /// </summary>
    private List<Tab> showTabNotify;

    private ChestItem[] chestItems;
    private GemCoinItem[] gemCoinItems;
    private CharacterItem[] characterItems;

    /// <summary>
    /// Set only by ShowTab. Clicking a tab button calls its Show method directly and leaves this
    /// value unchanged.
    /// </summary>
    private Tab currentTab;

    #region IMonoBehavior
    void Awake()
    {
        // The limited-pack tab starts disabled and flagged for notification. UpdateIAPSale enables
        // it once the config allows.
        limitedPackTab.SetEnable(false);
        UpdateNotify(Tab.LimitedPack, true);
    }

    protected override void Start()
    {
        base.Start();
        // Tab listeners are added, not replaced, so this must run once. The limited-pack tab
        // replaces its own listeners.
        RegisterButtonListener();
    }
    #endregion
    
    private void RegisterButtonListener()
    {
        btnChestTab.onClick.AddListener(ShowChestTab);
        btnGemCoinTab.onClick.AddListener(ShowGemTab);
        btnCharacterTab.onClick.AddListener(ShowCharacterTab);
        btnGiftcodeTab.onClick.AddListener(ShowGiftCodeTab);
        limitedPackTab.RegisterButtonListener(ShowLimitedPackTab);
        btnFeatureTab.onClick.AddListener(ShowFeatureTab);
    }

    public void LoadData()
    {
        LoadChestItems();
        LoadGemCoinItems();
        LoadCharacterItems();
        LoadFeatureItems();
    }

    private void SpawnChestItem(SMChest item, Transform parent)
    {
        GameObject itemObj = chestItemPrefab.Spawn(parent, Vector3.zero, Quaternion.identity);
        itemObj.transform.localScale = Vector3.one;
        itemObj.gameObject.GetComponent<ChestItem>().Init(item);
    }

    private void LoadChestItems()
    {
        chestContainer.ClearChilds();
        List<SMChest> listChest = DataManager.instance.ChestBaseData.ListChest;
        for (int i = 0; i < listChest.Count; i++)
        {
            SMChest chest = listChest[i];
            // Mini-mode reward chests are never listed in the shop.
            if (chest.Type == SMChestType.MiniModeReward)
            {
                continue;
            }
            SpawnChestItem(chest, chestContainer);
        }
        // Cached for RandomShakeChest and UpdateFreeChest.
        chestItems = chestContainer.GetComponentsInChildren<ChestItem>();
        //Hide scrollbar if chest container smaller than screen's width
        if ((chestContainer as RectTransform).sizeDelta.x < Screen.width)
        {
            // When the content is narrower than the screen, scrolling is turned off and the
            // container is stretched to fill its parent.
            var scrollRect = chestGroup.GetComponent<ScrollRect>();
            if (scrollRect)
            {
                scrollRect.enabled = false;
            }
            (chestContainer as RectTransform).SetFullStretchAnchorPreset();
        }
    }

    private void SpawnGemCoinItem(SMShopCoinGem item, Transform parent, bool bestValue = false, bool bestSeller = false)
    {
        GameObject itemObj = gemCoinItemPrefab.Spawn(parent, Vector3.zero, Quaternion.identity);
        itemObj.transform.localScale = Vector3.one;
        itemObj.gameObject.GetComponent<GemCoinItem>().Init(item, bestValue, bestSeller);
    }

    private void LoadGemCoinItems()
    {
        gemCoinContainer.ClearChilds();
        var gemCoin = DataManager.instance.ShopBaseData.ListGemCoin;
        var count = gemCoin.Count;

        // Fixed ids looked up in ListGemCoin, in display order. Only daily packs that are switched
        // on are spawned.
        var groupOrder = new int[] { 1, 3, 8, 9, 10, 11 };

        foreach (var id in groupOrder)
        {
            var item = gemCoin[id];

            if (item.EventType != SMCoinGemPackEventType.DAILY)
            {
                continue;
            }
            if (!item.isOn)
            {
                continue;
            }

            // The two highest ids are flagged: with a count of 12, id 11 is marked best value and
            // id 10 best seller.
            SpawnGemCoinItem(item, gemCoinContainer, id == count - 1, id == count - 2);
        }
        gemCoinItems = gemCoinContainer.GetComponentsInChildren<GemCoinItem>();
    }

    private void LoadCharacterItems()
    {
        characterContainer.ClearChilds();
        List<CharacterInfor> listData = DataManager.instance.UserCharData.ListData.Datas;
        for (int i = 0; i < listData.Count; i++)
        {
            var charInfo = listData[i];
            // Only characters flagged IsShow get a shop item.
            if (charInfo.IsShow)
            {
                GameObject itemObj = characterItemPrefab.Spawn(characterContainer, Vector3.zero, Quaternion.identity);
                itemObj.transform.localScale = Vector3.one;
                itemObj.gameObject.GetComponent<CharacterItem>().Init(charInfo);
            }
        }
        characterItems = characterContainer.GetComponentsInChildren<CharacterItem>();
    }

    private void LoadFeatureItems()
    {
        featureContainer.ClearChilds();

        // The newbie offer exists only in normal game mode. In that case btnBuyNewBie is pointed
        // at its buy button; otherwise the field keeps its previous value.
        if (Global.Instance.GameMode == GameMode.Normal)
        {
            GameObject newbieItemObj = newbieItemPrefab.Spawn(featureContainer);
            btnBuyNewBie = newbieItemObj.GetComponent<NewbieCell>()._btnBuy;
            newbieItemObj.transform.localScale = Vector3.one;
        }

        // The chests with Id 1 and Id 4 are also listed in the feature tab, when present and not
        // mini-mode rewards.
        var chestList = DataManager.instance.ChestBaseData.ListChest;
        var vipChest = chestList.Find(x => x.Id == 1);
        var normalChest = chestList.Find(x => x.Id == 4);

        if (vipChest != null && vipChest.Type != SMChestType.MiniModeReward)
            SpawnChestItem(vipChest, featureContainer);
        if (normalChest != null && normalChest.Type != SMChestType.MiniModeReward)
            SpawnChestItem(normalChest, featureContainer);

    }

    /// <summary>
    /// Every 2 seconds, shakes a random chest while the recorded tab is Chest. Each cycle nests a
    /// new coroutine. chestItems must already be loaded by LoadData.
    /// </summary>
    IEnumerator RandomShakeChest()
    {
        if (chestItems.Length > 0 && currentTab == Tab.Chest)
        {
            chestItems[UnityEngine.Random.Range(0, chestItems.Length)].Shake();
        }
        yield return new WaitForSeconds(2);
        yield return StartCoroutine(RandomShakeChest());
    }

    public void UpdateNotify(Tab tab, bool add)
    {
        // Adding never turns the home shop badge on; removing turns it off only when the list
        // becomes empty. For example, with {LimitedPack, Gem}, removing Gem keeps the badge and
        // removing LimitedPack then clears it.
        if (add)
        {
            if (showTabNotify == null)
            {
                showTabNotify = new List<Tab>();
            }
            if (!showTabNotify.Contains(tab))
            {
                showTabNotify.Add(tab);
            }
        }
        else
        {
            if (showTabNotify == null)
            {
                return;
            }
            if (showTabNotify.Contains(tab))
            {
                showTabNotify.Remove(tab);
                if (showTabNotify.Count == 0)
                {
                    HomeScene.Instance.UpdateShopNoti(false);
                }
            }
        }
    }

    public override void Show(object data = null, bool animated = false)
    {
        base.Show(data, animated);
        // With no requested tab, the limited-pack tab is preferred once the tutorial is done and
        // the tab is enabled. Otherwise data must be a Tab, and the default is Feature.
        if (limitedPackTab.IsEnable && PrefData.PlayedTutorial && data == null)
        {
            ShowTab(Tab.LimitedPack);
            return;
        }

        ShowTab(data != null ? (Tab)data : Tab.Feature);
    }

    public void ShowTab(Tab data)
    {
        this.currentTab = data;
        switch (currentTab)
        {
            case Tab.Chest:
                ShowChestTab();
                break;
            case Tab.Gem:
                ShowGemTab();
                break;
            case Tab.Coin:
                ShowCoinTab();
                break;
            case Tab.Character:
                ShowCharacterTab();
                break;
            case Tab.Gifcode:
                ShowGiftCodeTab();
                break;
            case Tab.LimitedPack:
                ShowLimitedPackTab();
                break;
            case Tab.Feature:
                ShowFeatureTab();
                break;
            default:
                this.ShowChestTab();
                break;
        }
    }

    public void HideAllTab()
    {
        // Every Show method calls this first, so exactly one group and button end up focused.
        btnChestTab.SetFocus(false, false, false);
        btnGemCoinTab.SetFocus(false, false, false);
        btnCharacterTab.SetFocus(false, false, false);
        btnGiftcodeTab.SetFocus(false, false, false);
        btnFeatureTab.SetFocus(false, false, false);

        chestGroup.SetActive(false);
        gemCoinGroup.SetActive(false);
        characterGroup.SetActive(false);
        giftCodeGroup.SetActive(false);
        featureGroup.SetActive(false);
        limitedPackTab.Hide();
    }

    private void UpdateMaskPosition(float posX)
    {
        Vector3 position = selectedMask.position;
        position.x = posX;
        selectedMask.position = position;
        // The mask width always comes from the chest tab button, whichever tab is selected.
        selectedMask.sizeDelta = new Vector2(btnChestTab.rectTransform().sizeDelta.x, selectedMask.sizeDelta.y);
    }

    private void ShowChestTab()
    {
        this.HideAllTab();
        btnChestTab.SetFocus(true, false, false);
        chestGroup.SetActive(true);
        // While the limited-pack tab is enabled, the mask goes to the limited-pack button's
        // position instead.
        UpdateMaskPosition(limitedPackTab.IsEnable ? limitedPackTab.ButtonPosX : btnChestTab.transform.position.x);
    }

    private void ShowGemTab()
    {
        this.HideAllTab();
        btnGemCoinTab.SetFocus(true, false, false);
        gemCoinGroup.gameObject.SetActive(true);
        // Opening the Gem tab clears its notification; the Coin tab below does not.
        UpdateNotify(Tab.Gem, false);
        btnGemCoinTab.SetNotification(false, string.Empty);
        UpdateMaskPosition(btnGemCoinTab.transform.position.x);

        var scrollRect = gemCoinGroup.GetComponent<ScrollRect>();
        scrollRect.horizontalNormalizedPosition = 0f;

        // If server settings are missing, they are requested, and UpdateIAPSale runs when they
        // arrive.
        if (DataManager.instance.ServerSetting == null)
        {
            DataManager.instance.UpdateServerSetting(new Action[] { delegate { this.UpdateIAPSale(); } });
        }
    }

    private void ShowCoinTab()
    {
        this.HideAllTab();
        btnGemCoinTab.SetFocus(true, false, false);
        gemCoinGroup.gameObject.SetActive(true);
        UpdateMaskPosition(btnGemCoinTab.transform.position.x);

        var scrollRect = gemCoinGroup.GetComponent<ScrollRect>();
        // The Coin tab reuses the gem/coin group, scrolled 79% to the right instead of to the
        // start.
        scrollRect.horizontalNormalizedPosition = 0.79f;

        if (DataManager.instance.ServerSetting == null)
        {
            DataManager.instance.UpdateServerSetting(new Action[] { delegate { this.UpdateIAPSale(); } });
        }
    }

    private void ShowCharacterTab()
    {
        this.HideAllTab();
        UpdateMaskPosition(btnCharacterTab.transform.position.x);
        btnCharacterTab.SetFocus(true, false, false);

        characterGroup.SetActive(true);

        // Button states are refreshed every time the tab opens, since ownership or currency may
        // have changed.
        var items = characterContainer.GetComponentsInChildren<CharacterItem>();
        foreach (var i in items)
        {
            i.UpdateButton();
        }
    }

    private void ShowGiftCodeTab()
    {
        this.HideAllTab();
        UpdateMaskPosition(btnGiftcodeTab.transform.position.x);
        btnGiftcodeTab.SetFocus(true, false, false);

        giftCodeGroup.SetActive(true);
    }

    private void ShowFeatureTab()
    {
        this.HideAllTab();
        UpdateMaskPosition(btnFeatureTab.transform.position.x);
        btnFeatureTab.SetFocus(true, false, false);

        featureGroup.SetActive(true);

        // After the tutorial, the feature container is stretched to fill its parent and centered.
        if (PrefData.PlayedTutorial)
        {
            var featureRect = featureContainer.rectTransform();
            featureRect.anchorMin = Vector2.zero;
            featureRect.anchorMax = Vector2.one;
            featureRect.pivot = Vector2.one * 0.5f;
            featureRect.anchoredPosition = Vector2.zero;
        }
    }

    private void ShowLimitedPackTab()
    {
        this.HideAllTab();
        UpdateMaskPosition(limitedPackTab.ButtonPosX);
        limitedPackTab.Show();
        limitedPackTab.SetButtonNotify(false);
        // Viewing the limited-pack tab clears both its button badge and its entry in
        // showTabNotify.
        UpdateNotify(Tab.LimitedPack, false);
    }

    public void UpdateIAPSale()
    {
        RefreshGemCoinList();

        // Update Limited pack
        if (Global.Instance.GameConfig.LimitedPackEnable)
        {
            // Enabling also loads the packs if the tab's container is still empty.
            limitedPackTab.SetEnable(true);
            UpdateNotify(Tab.LimitedPack, true);
        }
        if (Global.Instance.GameConfig.SalePackEnable)
        {
            btnGemCoinTab.SetNotification(true, string.Empty);
            UpdateNotify(Tab.Gem, true);
        }
    }

    private void RefreshGemCoinList()
    {
        for (int i = 0; i < gemCoinItems.Length; i++)
        {
            gemCoinItems[i].SetUpWithGem();
        }
    }

    public void UpdateFreeChest()
    {
        for (int i = 0; i < chestItems.Length; i++)
        {
            // Only chests with a cost of zero or less refresh their button status.
            if (chestItems[i].chestInfo.Cost <= 0)
                chestItems[i].UpdateButtonStatus();
        }
    }

    void Update()
    {
        // Runs every frame and deactivates the limited-pack tab object and the gift-code tab
        // button whenever they are assigned, so activation elsewhere lasts at most until the next
        // frame.
        if (limitedPackTab != null)
        {
            limitedPackTab.gameObject.SetActive(false);
        }

        if (btnGiftcodeTab != null)
        {
            btnGiftcodeTab.gameObject.SetActive(false);
        }

    }
}
