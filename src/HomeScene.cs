/*
 * Drives the home screen's buttons. Start wires each button to open its Menu panel and log a
 * tracking event. It also subscribes badge refreshers to EventDispatcher events, which OnDestroy
 * removes, and sets the first badge states from DataManager, PrefData and GameConfig. The daily
 * reward check and the event button both need DataManager.ServerSetting; while it is null, they
 * ask DataManager to update it and pass themselves as the callbacks. GameConfig flags decide
 * whether the event button is grayed out and whether the 47 shop button is hidden.
 */
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class HomeScene : MonoBehaviour
{
    /// <summary>
    /// Set by the first HomeScene to wake; a later instance does not replace it.
    /// </summary>
    public static HomeScene Instance { get; private set; }

    [Header("===== Top Group =====")]
    [SerializeField] private ButtonBase btnSetting = null;
    [SerializeField] private ButtonBase btnMailBox = null;
    [SerializeField] private ButtonBase btnDailyReward = null;
    [SerializeField] public ButtonBase btnDailyMission = null;

    [Header("===== Bottom Group =====")]
    [SerializeField] private ButtonBase btnMonsterPedia = null;
    [SerializeField] private ButtonBase btnEvent = null;
    [SerializeField] private ButtonBase btnAchievement = null;
    [SerializeField] private ButtonBase btnMaterialBag = null;
    [SerializeField] private ButtonBase btnPetBag = null;
    [SerializeField] private ButtonBase btnSwordBag = null;
    [SerializeField] private ButtonBase btnCharacterBag = null;
    [SerializeField] private ButtonBase btnShop = null;

    [Header("==== Right Group =====")]
    [SerializeField] private ButtonBase btnMinimodePanel = null;
    [SerializeField] private ButtonBase btnShop47 = null;

    /// <summary>
    /// Cached from Menu.Instance in Start, so the click handlers depend on Start having run.
    /// </summary>
    private Menu menu;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        menu = Menu.Instance;

        RegisterButtonListener();
        // Each listener added here has a matching RemoveListener in OnDestroy; a new subscription
        // needs both.
        EventDispatcher.AddListener(EventKey.OnUpdateAchievement, UpdateAchievementNoti);
        EventDispatcher.AddListener(EventKey.OnGotNewMessage, UpdateMailboxNoti);
        EventDispatcher.AddListener(EventKey.OnClaimEvent, UpdateEvent47Noti);

        UpdateButtonNoti();
        CheckDailyLogin();
        // The shop badge shows when either sale packs or limited packs are enabled.
        UpdateShopNoti(Global.Instance.GameConfig.SalePackEnable ||
                       Global.Instance.GameConfig.LimitedPackEnable);

        UpdateOpenEvent47();
    }

    private void OnDestroy()
    {
        EventDispatcher.RemoveListener(EventKey.OnUpdateAchievement, UpdateAchievementNoti);
        EventDispatcher.RemoveListener(EventKey.OnGotNewMessage, UpdateMailboxNoti);
        EventDispatcher.RemoveListener(EventKey.OnClaimEvent, UpdateEvent47Noti);
    }

    /// <summary>
    /// Refreshes the badges that are computed from current data; the daily reward and shop badges
    /// are set separately by CheckDailyLogin and UpdateShopNoti.
    /// </summary>
    public void UpdateButtonNoti()
    {
        UpdateMailboxNoti();
        UpdateAchievementNoti();
        UpdateEvent47Noti();
        UpdateNotiDailyMission();
    }

    private void UpdateAchievementNoti()
    {
        btnAchievement.SetNotification(DataManager.instance.HasAchievementClaimable());
    }

    private void UpdateEvent47Noti()
    {
        btnEvent.SetNotification(DataManager.instance.HasEvent47Noti);
    }

    /// <summary>
    /// Shows the daily-reward badge when the player has never checked in, or last checked in on an
    /// earlier calendar day than the server's. Example: a claim on the 3rd with server time on the
    /// 4th gives true, and a claim on the same day gives false.
    /// </summary>
    public void CheckDailyLogin()
    {
        if (DataManager.instance.ServerSetting == null)
        {
            // The comparison needs server time, so the setting is requested with this method as
            // the callback and the method returns.
            DataManager.instance.UpdateServerSetting(new System.Action[] { CheckDailyLogin });
            return;
        }

        int lastLoginDay = PrefData.DailyRewardChecked;
        System.DateTime claimDate = PrefData.DailyRewardCheckinDate;

        // Zero or DateTime.MinValue mark a reward never claimed; UtilitiesPanel.ResetDailyLogin
        // writes exactly these values.
        if (lastLoginDay == 0 || claimDate == System.DateTime.MinValue)
        {
            btnDailyReward.SetNotification(true);
        }
        else
        {
            // .Date drops the time of day, so only calendar days are compared.
            btnDailyReward.SetNotification(claimDate.Date < DataManager.instance.ServerSetting.Time.ToDateTime().Date);
        }
    }

    public void UpdateNotiDailyMission()
    {
        btnDailyMission.SetNotification(DataManager.instance.HasDailyMissionNoti);
    }

    public void UpdateMailboxNoti()
    {
        // Any non-empty UnreadMail value in PrefData counts as unread mail.
        btnMailBox.SetNotification(!string.IsNullOrEmpty(PrefData.UnreadMail));
    }

    public void UpdateShopNoti(bool showNoti)
    {
        btnShop.SetNotification(showNoti);
    }

    void RegisterButtonListener()
    {
        btnSetting.onClick.AddListener(OnClickSettingBtn);
        btnMailBox.onClick.AddListener(OnClickMailBoxBtn);
        btnAchievement.onClick.AddListener(OnClickAchievementBtn);
        btnDailyReward.onClick.AddListener(OnClickDailyRewardBtn);
        btnDailyMission.onClick.AddListener(OnClickDailyMissionBtn);
        btnMonsterPedia.onClick.AddListener(OnClickMonsterPediaBtn);
        btnSwordBag.onClick.AddListener(OnClickSwordBagBtn);
        btnMaterialBag.onClick.AddListener(OnClickMaterialBagBtn);
        btnPetBag.onClick.AddListener(OnClickPetBagBtn);
        btnCharacterBag.onClick.AddListener(OnClickCharacterBagBtn);
        btnShop.onClick.AddListener(OnClickShopBtn);
        btnEvent.onClick.AddListener(OnClickEventBtn);
        btnShop47.onClick.AddListener(OnClickShop47Btn);
        btnMinimodePanel.onClick.AddListener(OnClickMinimodeBtn);
    }

    void OnClickSettingBtn()
    {
        menu.ShowSettingPanel();
        Tracking.LogMenuButton(Tracking.MenuButton.Setting);
    }

    void OnClickMailBoxBtn()
    {
        menu.ShowMailBoxPanel();
        Tracking.LogMenuButton(Tracking.MenuButton.Mail);
    }

    void OnClickAchievementBtn()
    {
        menu.ShowAchievementPanel();
        Tracking.LogMenuButton(Tracking.MenuButton.Achievement);
    }

    void OnClickDailyRewardBtn()
    {
        menu.ShowDailyRewardPanel();
        Tracking.LogMenuButton(Tracking.MenuButton.DailyReward);
    }

    /// <summary>
    /// Toggles the daily mission panel. Opening it raises this button's own Canvas one sorting
    /// order above the panel's Canvas, so the button stays on top and can be pressed again to close
    /// it. The button object must carry a Canvas component.
    /// </summary>
    void OnClickDailyMissionBtn()
    {
        if (!menu.DailyMissionPanel.gameObject.activeInHierarchy)
        {
            menu.ShowDailyMissionPanel();

            Canvas canvas = btnDailyMission.GetComponent<Canvas>();
            canvas.overrideSorting = true;
            canvas.sortingOrder = menu.DailyMissionPanel.GetComponent<Canvas>().sortingOrder + 1;
        }
        else
        {
            menu.DailyMissionPanel.Hide(true);
        }

        Tracking.LogMenuButton(Tracking.MenuButton.DailyMission);
    }

    void OnClickMonsterPediaBtn()
    {
        // Shows a fixed error-style notice and opens no panel.
        NotificationText.Instance.Show("即将到来", NotificationText.NoticeType.Error);
    }

    void OnClickSwordBagBtn()
    {
        menu.ShowSwordBagPanel();
        Tracking.LogMenuButton(Tracking.MenuButton.Sword);
    }

    void OnClickMaterialBagBtn()
    {
        menu.ShowMaterialBagPanel(InventoryPageType.Sword);
        Tracking.LogMenuButton(Tracking.MenuButton.MaterialBag);
    }

    void OnClickPetBagBtn()
    {
        menu.ShowPetBagPanel();
        Tracking.LogMenuButton(Tracking.MenuButton.Pet);
    }

    void OnClickCharacterBagBtn()
    {
        menu.ShowCharacterBagPanel();
        Tracking.LogMenuButton(Tracking.MenuButton.Hero);
    }

    void OnClickShopBtn()
    {
        menu.ShowShopPanel(ShopPanel.Tab.Feature);
        Tracking.LogMenuButton(Tracking.MenuButton.Shop);
    }

    void OnClickEventBtn()
    {
        // Network is checked first, so an offline player gets this notice even when the event is
        // disabled.
        if (!Utilities.IsNetworkAvailable())
        {
            NotificationText.Instance.Show("请连接网络!", NotificationText.NoticeType.Error);
            return;
        }

        // When the event is disabled, the player sees a notice with the server's day and month
        // instead. If server settings are not loaded yet, they are requested with this handler as
        // the callback.
        if (!Global.Instance.GameConfig.Event47Enable)
        {
            if (DataManager.instance.ServerSetting == null)
            {
                DataManager.instance.UpdateServerSetting(new System.Action[] { OnClickEventBtn });
                return;
            }

            var time = DataManager.instance.ServerSetting.Time.ToDateTime();
            // Day comes before month, so a server time of 5 March shows 5/3.
            NotificationText.Instance.Show(string.Format("进入 : {0}/{1}", time.Day, time.Month),
                NotificationText.NoticeType.Error);
            return;
        }

        menu.ShowEventPanel();
        Tracking.LogMenuButton(Tracking.MenuButton.Event);
    }

    void OnClickShop47Btn()
    {
        menu.ShowShop47Panel();
        // Logs the same tracking button as the event button.
        Tracking.LogMenuButton(Tracking.MenuButton.Event);
    }

    void OnClickMinimodeBtn()
    {
        menu.ShowMinimodePanel();
        Tracking.LogMenuButton(Tracking.MenuButton.Minimode);
    }

    /// <summary>
    /// Grays out the event button's first child image when the event is disabled, and hides the 47
    /// shop button once it has expired.
    /// </summary>
    private void UpdateOpenEvent47()
    {
        if (!Global.Instance.GameConfig.Event47Enable)
        {
            // GetChild(0) requires the event button to have at least one child, and only that
            // child's Image is grayed.
            Image image = btnEvent.transform.GetChild(0).GetComponent<Image>();
            if (image != null)
            {
                // Instantiate gives this image its own copy of the gray material rather than the
                // shared asset.
                image.material = Instantiate(Global.Instance.PrefabCache.GrayMaterial);
            }
        }

        if (Global.Instance.GameConfig.Shop47Expired)
        {
            btnShop47.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Deactivates the mailbox button every frame while it is assigned, so it stays hidden even if
    /// other code activates it.
    /// </summary>
    void Update()
    {
        if (btnMailBox != null)
        {
            btnMailBox.gameObject.SetActive(false);
        }
    }
}
