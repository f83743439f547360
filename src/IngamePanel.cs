/*
 * Drives the in-game HUD: the character icon, the zone and level labels, the boss HP bar, the
 * collect counter and the countdown timer. Each Setup method configures these for one mode. Mini
 * mode reads the selected sub-mode from MinimodePanel and sizes the timer from the current
 * season's durations. Two switches move the canvas between overlay and camera render modes.
 */
using System;
using Sydelio.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class IngamePanel : MonoFrame
{
    [Header("Character Icon")] [SerializeField]
    private Image characterIconImg;

    [SerializeField] private ButtonBase btnHowToPlay;
    [SerializeField] private TMP_Text txtZone;
    [SerializeField] private TMP_Text txtLevel;

    public BossHPBar BossHPBar;
    public IngameCollectUI CollectUI;
    public CountdownTimer CountDownTimer;

    protected override void Start()
    {
        base.Start();
        btnHowToPlay.onClick.AddListener(OnButtonHowToPlayClick);
    }

    public override void Show(object data = null, bool animated = false)
    {
        base.Show(data, animated);
    }

    public override void Back(bool animate = true)
    {
        // Back pauses only while playing; in any other state it does nothing.
        if (Global.Instance.GameState == GameState.Playing)
        {
            GameManager.Instance.Pause();
        }
    }

    private void OnButtonHowToPlayClick()
    {
        if (GameManager.Instance.IsUIBusy)
        {
            return;
        }
    }

    public void UpdateCharacterIcon()
    {
        var current = DataManager.instance.GetCharacter(PrefData.CurrentCharacter);
        // Skin 1 is used when GetCharacter returns null.
        characterIconImg.sprite = Global.Instance.SpriteCache.GetCharacterIconSprite(PrefData.CurrentCharacter,
            current == null ? 1 : current.CurrentSkinId);
    }

    public void SetRenderModeOverlay()
    {
        GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
    }

    public void SetRenderModeSpaceCamera()
    {
        GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
    }

    private void UpdatePauseText(string zone, string level)
    {
        txtZone.text = zone;
        txtLevel.text = level;
    }

    public void SetupTrainingIngameUI()
    {
        // Training clears both labels, while the tutorial and mini-mode setups write fixed letters
        // instead of numbers.
        UpdatePauseText(string.Empty, string.Empty);
        btnHowToPlay.gameObject.SetActive(false);
    }

    public void SetupTutorialModeUI()
    {
        UpdatePauseText("T", "U");
        btnHowToPlay.gameObject.SetActive(false);
    }

    public void SetupStoryModeUI(int zone, int level)
    {
        // Story mode hides the timer and sets up the collect counter as NormalMode with DEFEND at
        // zero.
        CountDownTimer.gameObject.SetActive(false);
        CollectUI.SetupUI(GameMode.NormalMode, MiniModeType.DEFEND);
        CollectUI.SetValue(0);
        btnHowToPlay.gameObject.SetActive(false);
        UpdatePauseText(zone.ToString(), level.ToString());
    }

    public void SetupMiniModeUI()
    {
        // The timer is reset before it is activated and given its new duration.
        CountDownTimer.Reset();

        CountDownTimer.gameObject.SetActive(true);
        btnHowToPlay.gameObject.SetActive(true);
        UpdatePauseText("M", "N");
        var mode = Menu.Instance.MinimodePanel.currentMode;
        CollectUI.SetupUI(GameMode.MiniMode, mode);
        CollectUI.SetValue(0);
        // Each sub-mode takes its own season duration. Any other MiniModeType value throws
        // ArgumentOutOfRangeException, so a new sub-mode needs a case here.
        switch (mode)
        {
            case MiniModeType.DEFEND:
                CountDownTimer.Init(DataManager.instance.CurrentSeason.DefendDuration);
                break;
            case MiniModeType.MATRIX:
                CountDownTimer.Init(DataManager.instance.CurrentSeason.MatrixDuration);
                break;
            case MiniModeType.JUMPQUEST:
                CountDownTimer.Init(DataManager.instance.CurrentSeason.JumpDuration);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
}
