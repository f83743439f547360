/*
 * Serves as the mini-mode result screen and the pause screen. Show treats missing data as
 * completion; otherwise the ShowType picks the pause layout or the complete or time-up title. Both
 * layouts freeze the game by setting the time scale to 0, through DoStop called 0.25 s later with
 * Invoke. Leaving through GoHome restores a time scale of 1, and Resume hides the title and layout
 * and opens the resume panel.
 */
using Sydelio.Common;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MiniResultPanel : MonoFrame
{
    [SerializeField] private Image imgTitle;
    [SerializeField] private GameObject horizontalLayout;

    [SerializeField] private ButtonBase btnReplay;
    [SerializeField] private ButtonBase btnHome;
    [SerializeField] private ButtonBase btnResume;
    [SerializeField] private ButtonBase btnQuit;

    [SerializeField] private Sprite completeSprite;
    [SerializeField] private Sprite timeupSprite;
    [SerializeField] private Sprite pauseSprite;

    private int countWin;

    public enum ShowType
    {
        Complete,
        UnComplete,
        Pause,
        /// <summary>
        /// Win and Lose share the values of Complete and UnComplete, so comparisons treat each pair
        /// the same.
        /// </summary>
        Win = Complete,
        Lose = UnComplete,
    }

    protected override void Start()
    {
        base.Start();
        btnReplay.onClick.AddListener(OnButtonReplayClicked);
        btnHome.onClick.AddListener(OnButtonHomeClicked);
        btnResume.onClick.AddListener(OnButtonResumeClicked);
        btnQuit.onClick.AddListener(OnButtonHomeClicked);
    }

    public override void Show(object arrayData = null, bool animated = false)
    {
        base.Show(arrayData, animated);

        if (arrayData == null)
        {
            Show(true);
            return;
        }

        var showType = (ShowType) arrayData;
        if (showType == ShowType.Pause)
        {
            ShowPause();
        }
        else
        {
            if (showType == ShowType.Complete)
            {
                Show(true);   
            }
            else
            {
                Show(false);
            }
        }
    }

    public void Show(bool complete)
    {
        if (!PrefData.NoAds)
        {
            // The interstitial is requested with a 0.5 s delay, and only for players without the
            // no-ads flag.
            Ads.ShowInterstitialWithPercent(RemoteData.Instance.AdsFinishStoryPercent, delay: 0.5f);
        }

        // Resume stays hidden on result screens, so replay and home act at once instead of asking
        // for confirmation.
        btnResume.gameObject.SetActive(false);
        horizontalLayout.SetActive(true);
        imgTitle.gameObject.SetActive(true);
        GameManager.Instance.ButtonController.HideControls();
        imgTitle.sprite = !complete ? timeupSprite : completeSprite;
        imgTitle.SetNativeSize();
        this.gameObject.SetActive(true);
        // DoStop freezes time 0.25 s later.
        Invoke(nameof(DoStop), 0.25f);

        countWin++;
        // Once RatePopupDone is true the counter keeps growing; otherwise it returns to 0 after
        // every fifth result.
        if (countWin < 5 || PrefData.RatePopupDone)
        {
            return;
        }
        
        countWin = 0;
    }

    public void ShowPause()
    {
        horizontalLayout.SetActive(true);
        imgTitle.gameObject.SetActive(true);
        imgTitle.sprite = pauseSprite;
        imgTitle.SetNativeSize();
        this.gameObject.SetActive(true);
        ShowButton(GameManager.Instance.gameMode);
        Invoke(nameof(DoStop), 0.25f);
    }

    private void HideAllButton()
    {
        btnReplay.gameObject.SetActive(false);
        btnHome.gameObject.SetActive(false);
        btnResume.gameObject.SetActive(false);
        btnQuit.gameObject.SetActive(false);
    }

    /// <summary>
    /// Pause shows resume, replay and home; quit stays hidden. The mode argument is not read.
    /// </summary>
    private void ShowButton(GameMode mode)
    {
        HideAllButton();
        btnResume.gameObject.SetActive(true);
        btnReplay.gameObject.SetActive(true);
        btnHome.gameObject.SetActive(true);
    }

    public override void Back(bool animate = true)
    {
        // While pausing, Back resumes; in any other state it goes home.
        if (Global.Instance.GameState == GameState.Pausing)
        {
            OnButtonResumeClicked();
        }
        else
        {
            OnButtonHomeClicked();
        }
    }

    #region // EVENT CLICKED //

    private void OnButtonReplayClicked()
    {
        // A visible Resume button means this is the pause layout, so replay asks for confirmation
        // first.
        if (btnResume.IsActive())
        {
            Popup.Instance.ShowConfirmPopup(() => { Replay(); }, null, "你确定?", string.Empty, true, "是的", "取消");
        }
        else
        {
            Replay();
        }
    }

    private void OnButtonHomeClicked()
    {
        if (btnResume.IsActive())
        {
            Popup.Instance.ShowConfirmPopup(() => { GoHome(); }, null, "你确定?", string.Empty, true, "是的", "取消");
        }
        else
        {
            GoHome();
        }
    }

    private void ShowTimer()
    {
        MenuEndGame.Instance.IngamePanel.CountDownTimer.gameObject.SetActive(true);
    }

    private void GoHome(bool showPrebattle = false)
    {
        // The time scale is restored before leaving, so the next screen is not frozen by DoStop.
        Time.timeScale = 1;
        MenuEndGame.Instance.IngamePanel.CountDownTimer.gameObject.SetActive(false);
        GameManager.Instance.GoHome(showPrebattle);
        Hide();
    }

    private void Replay()
    {
        // Replay is GoHome with the prebattle flag set.
        GoHome(true);
    }

    private void OnButtonResumeClicked()
    {
        horizontalLayout.SetActive(false);
        imgTitle.gameObject.SetActive(false);
        MenuEndGame.Instance.ShowGameResumePanel();
    }

    #endregion

    private void DoStop()
    {
        Time.timeScale = 0;
    }
}
