/*
 * Runs the main menu screen as a single HUD. It keeps inspector references to every menu panel and
 * opens each one through the Show override, which clears popups first. When a frame closes, the
 * OnHide override refreshes the home screen's notification buttons and, for every frame except the
 * equipment panel, calls Global.Instance.ShowRate. The file also declares small inventory helpers.
 * CharacterSkinsContent keeps one skin button per skin of the current character, highlights the
 * selected skin, saves it when it is owned or default, and otherwise shows a coin or gem unlock
 * button with the price.
 */
using DG.Tweening;
using Sydelio;
using Sydelio.Common;
using Sydelio.SwordMan;
using Sydelio.SwordMan.UI;
using System.Collections.Generic;
using TMPro;
using UICommon;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Instance is set in OnAwake only while it is null, so a later Menu leaves Instance pointing at
/// the first one and other code that uses Menu.Instance keeps talking to that first menu.
/// </summary>
public class Menu : HUD
{
    [Header("PreBattle")]
    [SerializeField] private EquipmentPanel EquipmentPanel;

    [SerializeField]
    public EventPanel EventPanel;

    [SerializeField]
    private EquipPetPanel EquipPetPanel;

    [SerializeField]
    public EquipWeaponPanel EquipWeaponPanel;

    [SerializeField]
    private EquipCharacterPanel EquipCharacterPanel;

    public MinimodePanel MinimodePanel;

    [Header("Bottom Group")]
    [SerializeField]
    public WeaponBagPanel WeaponBagPanel;
    [SerializeField]
    public MaterialBagPanel MaterialBagPanel;
    [SerializeField]
    private PetBagPanel PetBagPanel;
    [SerializeField]
    private CharacterBagPanel CharacterBagPanel;
    [SerializeField]
    public ShopPanel ShopPanel;

    [Header("TopGroup")]
    [SerializeField]
    private MonsterPediaPanel MonsterPediaPanel;
    [SerializeField]
    public DailyRewardPanel DailyRewardPanel;
    [SerializeField]
    public DailyMissionPanel DailyMissionPanel;
    [SerializeField]
    public AchievementPanel AchievementPanel;
    [SerializeField]
    public MailBoxPanel MailBoxPanel;
    [SerializeField]
    public SettingPanel SettingPanel;

    [SerializeField]
    public Shop47Panel Shop47Panel;

    [Header("Map List")]
    public StoryMapSelection MapSelection;

    PrefabCache prefabCache;
    public static Menu Instance { get; private set; }

    /// <summary>
    /// Awake-time hook, so the global variables are loaded before Start caches the prefab cache and
    /// loads shop data.
    /// </summary>
    protected override void OnAwake()
    {
        // Only single instance of this class allowed.
        if (Instance == null) Instance = this;

        // Load variables
        Global.Instance.LoadVariables();
    }

    /// <summary>
    /// Loads shop data once and spawns the preview skeletons for the character and pet bag panels
    /// when the scene starts, not each time those panels are opened.
    /// </summary>
    private void Start()
    {
        prefabCache = Global.Instance.PrefabCache;

        ShopPanel.LoadData();

        CharacterBagPanel.inforPanel.SpawnSkeletonCharacter();

        PetBagPanel.InventoryLeftPanelInfo.SpawnSkeletonPet();
    }
    protected override void OnUpdate()
    {
        LongClass.CreateInstance();
        // Escape only triggers the app-exit call after the key is released, and only when no frame
        // is open, the game is in the Menu state and Popup.Instance.Updated is false; in every
        // other case the key is ignored here.
        if (Input.GetKeyUp(KeyCode.Escape) && CurrentFrame == null && Global.Instance.GameState==GameState.Menu && !Popup.Instance.Updated)
        {
            LongClass.mInstance.on_app_exit();            
        }
    }
    /// <summary>
    /// Popups are hidden before the base call so none stays over the new frame. The arguments pass
    /// through unchanged, so by default the current frame is dismissed and paused.
    /// </summary>
    public override void Show(MonoFrame frame, object data = null, bool animated = true, bool dismissCurrent = true, bool pauseCurrent = true)
    {
        Popup.Instance.HideAll();
        base.Show(frame, data, animated, dismissCurrent, pauseCurrent);
    }

    /// <summary>
    /// The base hide runs first, then the notification badges are refreshed. Closing the equipment
    /// panel is the only case that skips the rate prompt.
    /// </summary>
    public override void OnHide(MonoFrame frame)
    {
        base.OnHide(frame);
        HomeScene.Instance.UpdateButtonNoti();
        if (frame != EquipmentPanel) Global.Instance.ShowRate();
    }

    #region PreBattle

    /// <summary>
    /// The data object reaches the panel through Show; ShowEquipmentMiniMode passes a MiniModeType
    /// here.
    /// </summary>
    public void ShowEquipmentPanel(object data) { Show(EquipmentPanel, data); }

    public void ShowEquipmentPanel() { Show(EquipmentPanel); }

    /// <summary>
    /// The Equip panels open with dismissCurrent false, so the frame under them stays, while
    /// pauseCurrent keeps its default of true.
    /// </summary>
    public void ShowEquipPetPanel() { Show(EquipPetPanel, dismissCurrent: false); }

    /// <summary>
    /// The slot flag is passed as the frame's data object.
    /// </summary>
    public void ShowEquipWeaponPanel(bool isSlot1) { Show(EquipWeaponPanel,  isSlot1, dismissCurrent: false); }

    public void ShowEquipCharacterPanel() { Show(EquipCharacterPanel, dismissCurrent: false); }

    public void ShowMinimodePanel() { Show(MinimodePanel); }
    #endregion
    /// <summary>
    /// The game mode is switched to MiniMode before the equipment panel opens, and the mini mode
    /// type goes along as the panel data.
    /// </summary>
    public void ShowEquipmentMiniMode(MiniModeType type)
    {
        Global.Instance.SetGameMode(GameMode.MiniMode);
        ShowEquipmentPanel(type);
    }

    #region Bottom Group

    public void ShowSwordBagPanel() { Show(WeaponBagPanel); }

    /// <summary>
    /// If the daily mission panel is in the frame stack it is hidden first. If the material bag is
    /// already present, only popups are cleared and the tab is switched, so Show is not run a
    /// second time. Otherwise the bag opens on top of the current frame with the tab as data.
    /// </summary>
    public void ShowMaterialBagPanel(InventoryPageType tab = InventoryPageType.Sword)
    {
        if (Contains(DailyMissionPanel))
            DailyMissionPanel.Hide();
        if (Contains(MaterialBagPanel))
        {
            Popup.Instance.HideAll();
            MaterialBagPanel.ShowTab(tab);
        }
        else Show(MaterialBagPanel, tab, dismissCurrent: false);
    }

    public void ShowPetBagPanel() { Show(PetBagPanel); }

    public void ShowCharacterBagPanel() { Show(CharacterBagPanel); }

    /// <summary>
    /// Follows the same order as ShowMaterialBagPanel: hide daily missions, then either switch the
    /// tab of an already shown shop or open it without dismissing the current frame. With no
    /// argument it opens the Feature tab.
    /// </summary>
    public void ShowShopPanel(ShopPanel.Tab tab = ShopPanel.Tab.Feature)
    {
        if (Contains(DailyMissionPanel))
            DailyMissionPanel.Hide();
        if (Contains(ShopPanel))
        {
            Popup.Instance.HideAll();
            ShopPanel.ShowTab(tab);
        }
        else
        {
            Show(ShopPanel, tab, dismissCurrent: false);
        }
    }

    #endregion

    #region TopGroup

    public void ShowMonsterPediaPanel() { Show(MonsterPediaPanel); }

    /// <summary>
    /// The mission panel is hidden explicitly first; the reward panel then opens with the default
    /// Show flags, which dismiss the current frame.
    /// </summary>
    public void ShowDailyRewardPanel()
    {
        if (Contains(DailyMissionPanel))
            DailyMissionPanel.Hide();
        Show(DailyRewardPanel);
    }

    /// <summary>
    /// The background is turned off only after Show has run.
    /// </summary>
    public void ShowDailyMissionPanel()
    {
        Show(DailyMissionPanel);
        ShowBackground(false);
    }

    public void ShowAchievementPanel() { Show(AchievementPanel); }

    public void ShowMailBoxPanel() { Show(MailBoxPanel); }

    public void ShowSettingPanel() { Show(SettingPanel); }

    /// <summary>
    /// Calls the Menu's own OnHide hook directly, so the settings panel gets the base hide, a badge
    /// refresh and the rate prompt, because it is not the equipment panel.
    /// </summary>
    public void HideSettingPanel() { OnHide(SettingPanel); }
    #endregion


    public void ShowEventPanel() { Show(EventPanel); }
    public void ShowShop47Panel() { Show(Shop47Panel); }
    #region Methods

    /// <summary>
    /// Uses the same test as the Escape handler: any current frame counts as active.
    /// </summary>
    public bool AnyFrameActive()
    {
        return (CurrentFrame != null);
    }

    #endregion
}

/// <summary>
/// Frame base for bag panels; the inventory page type is a public field set per panel.
/// </summary>
public class BagPanelBase : MonoFrame
{
    public InventoryPageType InventoryPageType;
}

/// <summary>
/// Character inventory extension whose contents array holds the stats, skins and story panels in
/// that order.
/// </summary>
public class CharacterExtendContent : InventoryExtendBase
{
    [Header("List Content")]
    public CharacterStatsContent StatsContent;
    public CharacterSkinsContent SkinsContent;
    public InventoryStoryContent StoryContent;

    public override void AssignEventToButton()
    {
        base.AssignEventToButton();
    }

    public override void AssignVariable()
    {
        base.AssignVariable();
        // The array order fixes the position of each content in contents: 0 stats, 1 skins, 2
        // story.
        contents = new RectTransform[] { StatsContent.GetComponent<RectTransform>(), SkinsContent.GetComponent<RectTransform>(),
        StoryContent.GetComponent<RectTransform>()
        };
    }

    /// <summary>
    /// Selects tab index 0 only after the base Awake has run.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        OnTheBtnTabSelected(0);
    }
}

public class CharacterLeftPanelInfo : InventoryLeftPanelInfo
{

}

/// <summary>
/// Skin list for the character shown in the character bag. Buttons are reused and grown as needed,
/// and the unlock buttons act on currentSkinID.
/// </summary>
public class CharacterSkinsContent : InventorySkinsContent
{
    [SerializeField]
    private CharacterBagPanel characterBagPanel;

    private CharacterInfor charInfor;
    private Color colorNotEnough;

    /// <summary>
    /// -1 means no skin is selected yet. SelectCard sets it, OnDisable resets it, and both unlock
    /// handlers send it.
    /// </summary>
    private int currentSkinID = -1;
    private GListCharacterData GCharacterData { get { return DataManager.instance.UserCharData.ListData; } }

    #region Code lifecycle of unity
    /// <summary>
    /// Registers for the skin-unlocked event so the list is rebuilt from the last stored character.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        colorNotEnough = Utilities.hexToColor("DA4823FF");
        EventDispatcher.AddListener(EventKey.OnNewCharacterSkinUnlocked, ReloadInventoryData);
    }

    /// <summary>
    /// Nothing is reloaded until OnChangeInventoryData has stored a character at least once.
    /// </summary>
    void OnEnable()
    {
        if (charInfor == null) return;
        ReloadInventoryData();
    }

    void OnDisable() { currentSkinID = -1; }
    #endregion

    private void ReloadInventoryData()
    {
        OnChangeInventoryData(charInfor);
    }
    #region Code registers
    /// <summary>
    /// The character is stored even while the panel is inactive, so OnEnable can rebuild later. For
    /// example, 5 skins with 3 buttons gives surplus 2, and two buttons are spawned. 3 skins with 5
    /// buttons gives surplus -2, and buttons 4 and 3 are hidden.
    /// </summary>
    public void OnChangeInventoryData(CharacterInfor infor)
    {
        charInfor = infor;
        if (!gameObject.activeInHierarchy) return;
        if (listBtnSkinItem == null || infor.ListSkin == null) return;

        // Fixing count of btn by data(Event come)
        int surplus = charInfor.ListSkin.Count - listBtnSkinItem.Count;
        if (surplus > 0)
        {
            SpawnBtnSkinItem(surplus);
        }
        else //If btn has new value
        {
            // Walks down from the last button to index Count + surplus, the first button with no
            // skin to show.
            for (int index_i = listBtnSkinItem.Count - 1; index_i >= listBtnSkinItem.Count + surplus; index_i--)
            {
                listBtnSkinItem[index_i].gameObject.SetActive(false);
            }
        }

        //Update UI Button
        for (int i = 0; i < charInfor.ListSkin.Count; i++)
        {
            // The first ListSkin.Count buttons are activated and filled in skin order, each with
            // its owned flag and name.
            listBtnSkinItem[i].gameObject.SetActive(true);
            listBtnSkinItem[i].GetComponent<CharacterSkinsItem>().
                UpdateStateButton(charInfor.ListSkin[i], infor.ListSkin[i].IsOwn,false,charInfor.ListSkin[i].Name);
        }

        //Select current skin Button
        SelectCurrentSkin();
    }

    /// <summary>
    /// A current skin id of 0 is treated as skin 1, and only active buttons can match. If no button
    /// matches, SelectCard gets null, logs it and returns.
    /// </summary>
    void SelectCurrentSkin()
    {
        ButtonBase btSkinCurrent = listBtnSkinItem.Find(x => x.gameObject.activeInHierarchy && x.GetComponent<CharacterSkinsItem>().Data.Id == (charInfor.CurrentSkinId == 0 ? 1 : charInfor.CurrentSkinId));
        SelectCard(btSkinCurrent);
    }
    #endregion

    #region Event handling
    /// <summary>
    /// Event register button handling.
    /// Use this function if you needed.(Not use Item button Unity)
    /// </summary>
    public override void AssignEventToButton()
    {
        base.AssignEventToButton();
        // Both unlock buttons pass the character ID and the skin last chosen in SelectCard,
        // differing only in currency.
        btnUnlockGem.onClick.AddListener(() =>
        {
            DataManager.instance.UnlockCharacterSkin(charInfor.ID, currentSkinID, SMCurreny.Diamond);
        });
        btnUnlockCoin.onClick.AddListener(() =>
        {
            DataManager.instance.UnlockCharacterSkin(charInfor.ID, currentSkinID, SMCurreny.Coin);
        });
    }

    /// <summary>
    /// Select item button(Not use Unity button event).
    /// </summary>
    /// <param name="btnSkin">Skin button clicked</param>
    protected override void SelectCard(ButtonBase btnSkin)
    {
        // Marks the button and records its skin id even when the panel is inactive. Everything
        // after the activity check runs only while the panel is visible: the preview, the other
        // buttons, the highlight and the cost buttons.
        if (btnSkin == null){Debug.Log("CharacterSkinsContent: Null btnSkin"); return; }

        base.SelectCard(btnSkin);


        //Set state button cost
        CharacterSkinsItem skin = btnSkin.GetComponent<CharacterSkinsItem>();
        skin.SelectButton(true);
        currentSkinID = skin.Data.Id;


        // When skin content isn't active, not run logic below
        if (!gameObject.activeInHierarchy) return;

        //ChangeSpine animation
        characterBagPanel.inforPanel.ChangeSkinInventory(skin.Data.Name, skin.Data.ImageName);

        // Clears the selected state of every other skin button so only one shows as selected.
        for (int i = 0; i < listBtnSkinItem.Count; i++)
        {
            if (listBtnSkinItem[i] != btnSkin)
                listBtnSkinItem[i].GetComponent<CharacterSkinsItem>().SelectButton(false);
        }

        // The highlight is reparented onto the chosen button, placed first among its children so
        // it draws behind the button's content, and its scale and position are reset to sit
        // centred on the new parent.
        imgSelectedCard.transform.SetParent(btnSkin.transform);
        imgSelectedCard.gameObject.SetActive(true);
        imgSelectedCard.transform.SetAsFirstSibling();
        imgSelectedCard.transform.localScale = Vector3.one;
        imgSelectedCard.transform.localPosition = Vector3.zero;

        List<CharacterSkin> list = charInfor.ListSkin;
        // Without a skin list there is nothing to price, so both unlock buttons are hidden.
        if (list == null)
        {
            //Hidden button Coin and Gem
            btnUnlockCoin.gameObject.SetActive(false);
            btnUnlockGem.gameObject.SetActive(false);
            return;
        }
        CharacterSkin infor = list.Find(x => x.Id == this.currentSkinID);
        // A default or owned skin is saved as the character's current skin and the selection event
        // is sent. This also happens when SelectCurrentSkin reselects after every reload.
        if (skin.Data.IsDefaultSkin || infor.IsOwn)
        {
            btnUnlockCoin.gameObject.SetActive(false);
            btnUnlockGem.gameObject.SetActive(false);
            //Save Skin
            DataManager.instance.SaveCurrentSkin(charInfor.ID, infor.Id);
            //Send event change character
            EventDispatcher.Dispatch(EventKey.OnSelectCharacterSkin);
        }
        else
        {
            switch (skin.Data.currency)
            {
                case SMCurreny.Coin:
                  
                    // Coin prices are shown in thousands, for example Cost 2500 is shown as "2.5K"
                    // and Cost 500 as "0.5K".
                    float mCost = (float)skin.Data.Cost / 1000;
                    btnUnlockGem.gameObject.SetActive(false);
                    btnUnlockCoin.gameObject.SetActive(true);
                    //Set color if not enough
                    TextMeshProUGUI mTxtCoin = btnUnlockCoin.GetComponentInChildren<TextMeshProUGUI>();
                    mTxtCoin.text = mCost + "K";
                    // The label turns to the not-enough color when the player's coins are below
                    // the cost of the list entry; otherwise it is white.
                    bool elogibleCoin = PrefData.CurrentCoin < infor.Cost;
                    mTxtCoin.color = elogibleCoin ? colorNotEnough : Color.white;
                    break;
                case SMCurreny.Diamond:
                    // Show btn gem
                    float mCostGem = skin.Data.Cost;
                    btnUnlockCoin.gameObject.SetActive(false);
                    btnUnlockGem.gameObject.SetActive(true);
                    //Set color if not enough
                    TextMeshProUGUI mTxtGem = btnUnlockGem.GetComponentInChildren<TextMeshProUGUI>();
                    mTxtGem.text = mCostGem.ToString();
                    bool elogibleGem = PrefData.CurrentGem < infor.Cost;
                    mTxtGem.color = elogibleGem ? colorNotEnough : Color.white;
                    break;
                // Flag-priced skins get neither unlock button.
                case SMCurreny.Flag:

                    btnUnlockGem.gameObject.SetActive(false);
                    btnUnlockCoin.gameObject.SetActive(false);
                    break;
            }
        }
    }
    #endregion

    #region Methods
    #endregion

    #region Properties
    #endregion

    #region Coroutines
    #endregion
    private bool dao(CharacterSkin x) { return x.Id == currentSkinID; }
}
