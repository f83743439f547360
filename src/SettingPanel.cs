/*
 * Settings screen with two tabs: sound controls bound to SoundManager, and buttons for rating,
 * external links, a debug panel and the game version. Start wires every control once and then
 * copies the current sound state into the toggles and sliders. Show, ShowIngame and ShowTab
 * reconfigure which tab and buttons are visible. Update then hides the rate and save buttons, the
 * user name and id and the second tab button while the panel is enabled, so those settings do not
 * last past the next frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Sydelio.CloudData;
using Sydelio.Common;
using TMPro;

public class SettingPanel : MonoFrame {

    [SerializeField]
    Toggle toggleMusic, toggleSound;

    [SerializeField]
    Slider sliderMusic, sliderSound;

    [SerializeField]
    ButtonBase btnRate, btnSave, btnDebug, btnDiscord, btnCredits, btnWiki, btnFB;

    [SerializeField]
    TMP_Text txtUName, txtUID, txtVersion;

    [SerializeField]
    GameObject UtilitiesPanel, CreditsPanel;

    [Header("Tab Refs")]
    [SerializeField] GameObject tab1Panel, tab2Panel;
    [SerializeField] ButtonBase btnTab1, btnTab2;
    [SerializeField] Color tabHideColor;

    int currentTabIndex = 1;

    protected override void Start ()
    {
        base.Start ();
        
        ( this.transform as RectTransform ).SetFullStretchOffset ();
        toggleMusic. onValueChanged.AddListener(a => { OnToggleBGMChanged(); });
        toggleSound.onValueChanged.AddListener(a => { OnToggleSEChanged(); });

        // The handlers read the slider rather than the callback argument. Setting value in
        // UpdateMusicAndSound fires them too, which writes the same volume back.
        sliderMusic. onValueChanged.AddListener(a => { SoundManager.instance.SetBGMVolume(sliderMusic.value); });
        sliderSound. onValueChanged.AddListener(a => { SoundManager.instance.SetSEVolume(sliderSound.value); });

        btnCredits .onClick.AddListener( OnButtonCreditsClicked );
        btnRate    .onClick.AddListener( OnButtonRateClicked    );
        btnDiscord .onClick.AddListener( OnButtonDiscordClicked );
        btnFB.onClick.AddListener(()=> { Application.OpenURL("https://www.facebook.com/groups/ExampleGameClub/"); });
        btnWiki.onClick.AddListener(() => { Application.OpenURL("http://game-wiki.example/wiki/Main_Page"); });
        btnTab1.onClick.AddListener(()=> { ShowTab(true); });
        btnTab2.onClick.AddListener(()=> { ShowTab(false); });

        UpdateButtonLogin();
        // Always hidden at start. Only a call to EnableDebug(true) shows it.
        EnableDebug(false);
        txtVersion.text = Utilities.GetGameVersion();
        UpdateMusicAndSound();
    }

    public void EnableDebug(bool enable)
    {
        if(!enable)
        {
            btnDebug.gameObject.SetActive(enable);
            return;
        }

        btnDebug.gameObject.SetActive(enable);
        // Clearing first keeps repeated enable calls from stacking duplicate click handlers.
        btnDebug.onClick.RemoveAllListeners();
        btnDebug.onClick.AddListener(OnButtonDebugClicked);
    }

    public override void Show ( object arrayData = null, bool animated = true )
    {
        // The arguments are ignored and the base shows with its defaults. Sound controls are
        // re-synced because the volume may have changed while the panel was hidden.
        base.Show();
        UpdateMusicAndSound();
        ShowTab(true);
        btnTab2.interactable = true;
    }

    /// <summary>
    /// In-game mode opens on the first tab with the second tab, save and rate buttons disabled and
    /// debug hidden.
    /// </summary>
    public void ShowIngame()
    {
        base.Show();
        ShowTab(true);
        UpdateMusicAndSound();
        btnTab2.SetState(false);
        btnSave.SetState(false);
        btnRate.SetState(false);
        btnDebug.gameObject.SetActive(false);
    }

    /// <summary>
    /// true shows the first tab and the user name and id, and tints the second tab's button with
    /// tabHideColor. false does the reverse.
    /// </summary>
    void ShowTab(bool setting)
    {
        tab1Panel.SetActive(setting);
        tab2Panel.SetActive(!setting);
        txtUName.gameObject.SetActive(setting);
        txtUID.gameObject.SetActive(setting);
        btnTab1.SetImageColor(!setting ? tabHideColor : Color.white);
        btnTab2.SetImageColor(setting ? tabHideColor : Color.white);
    }

    private void UpdateButtonLogin()
    {
    }

    void OnButtonCreditsClicked ()
    {
    }

    void OnButtonSaveCloudClicked()
    {
    }

    void OnButtonLoadClicked()
    {
    }

    void OnButtonDiscordClicked()
    {
        Application.OpenURL("https://discord.gg/EXAMPLE_INVITE");
    }

    void OnButtonDebugClicked() {
        ObjectPoolExtensions.Spawn(UtilitiesPanel);
    }

    void OnButtonLoginClicked ()
    {
        GameCenter.Instance.Login(() =>
        {
            if (Utilities.IsNetworkAvailable())
            {
                UpdateButtonLogin();
                CloudManager.Instance.FetchCloudData(null, null);
                return;
            }

            if (!PrefData.HasDataVersion)
            {
                Popup.Instance.ShowConfirmPopup(null, "No internet connection!\nTurn on it to load your last saved game data.", true);
            }
        }, () =>
        {
            if (!PrefData.HasDataVersion)
            {
                Popup.Instance.ShowConfirmPopup(null, "No internet connection!\nTurn on it to load your last saved game data.", true);
            }
        });
    }

    void Logout()
    {
    }

    void OnButtonRateClicked()
    {
        Popup.Instance.ShowPopup<RatePopup>(Popup.Instance.RatePopup.gameObject);
    }

    /// <summary>
    /// Changing isOn or value here raises the listeners added in Start, but they only pass the same
    /// state back to SoundManager.
    /// </summary>
    void UpdateMusicAndSound()
    {
        toggleMusic.isOn = SoundManager.instance.BackgroundMusicEnable;
        toggleSound.isOn = SoundManager.instance.SoundEffectEnable;
        sliderMusic.value = SoundManager.instance.BackgroundVolume;
        sliderSound.value = SoundManager.instance.SoundEffectVolume;
    }

    void OnToggleBGMChanged()
    {
        SoundManager.instance.SetBgmStatus(toggleMusic.isOn);
    }

    void OnToggleSEChanged()
    {
        SoundManager.instance.SetSeStatus(toggleSound.isOn);
    }

    void Update()
    {
                if (btnRate != null)
                {
                        btnRate.gameObject.SetActive(false);
                }
                if(btnSave!=null)
                btnSave.gameObject.SetActive(false);
                if(txtUName!=null)
                txtUName.gameObject.SetActive(false);
                if(txtUID!=null)
                txtUID.gameObject.SetActive(false);
                if(btnTab2!=null)
                btnTab2.gameObject.SetActive(false);
    }
}
