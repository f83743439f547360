/*
 * A game-over frame. Show logs progress, may show an interstitial ad, sets the GameOver state and
 * saves. It then hides the in-game buttons, greys the camera and slides the top and bottom bars
 * from ±180 to 0 over 0.5 s. Time freezes once the bottom slide ends. Hide undoes the time scale,
 * the bar positions and the grey camera before the base hide. Both buttons hide the panel and call
 * GoHome, with Replay passing true, and Back acts as Home.
 */
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using DG.Tweening;
public class GameOverPanel : MonoFrame
{
    [SerializeField]
    private ButtonBase btnReplay;
    [SerializeField]
    private ButtonBase btnHome;
    [SerializeField]
    RectTransform _topTransf;
    [SerializeField]
    RectTransform _botTransf;

    protected override void Start()
    {
        ResetDefaultPosition();
        btnReplay.onClick.AddListener(OnButtonReplayClicked);
        btnHome.onClick.AddListener(OnButtonHomeClicked);
    }

    public void ResetDefaultPosition()
    {
        // A duration of 0 snaps the bars at once to 180 and -180, the off-screen start points that
        // Show slides them in from.
        _topTransf.DOAnchorPosY(180, 0);
        _botTransf.DOAnchorPosY(-180, 0);
    }

    public override void Show(object arrayData = null, bool animate = true)
    {
        base.Show(arrayData, animate);

        Tracking.LogProgress(Global.Instance.EnemyMode, false, false);

        if (!PrefData.NoAds)
        Ads.ShowInterstitialWithPercent(RemoteData.Instance.AdsFinishStoryPercent);
        Global.Instance.SetGameState(GameState.GameOver);
        GameManager.Instance.SaveDataIngame();
        GameManager.Instance.ButtonController.Hide();
        GameManager.Instance.SetCameraGray(true);
        _topTransf.DOAnchorPosY(0, 0.5f);
        // The time scale drops to 0 only in OnComplete, so the slide-in is not frozen midway.
        _botTransf.DOAnchorPosY(0, 0.5f).OnComplete(() =>
        {
            Time.timeScale = 0;
        });
        // Replay is hidden in SpecialMode.
        btnReplay.gameObject.SetActive(Global.Instance.GameMode != GameMode.SpecialMode);
}

    public override void Hide(bool animate = true)
    {
        // The time scale is restored first so the animated hide that follows is not stuck at scale
        // 0.
        Time.timeScale = 1;
        ResetDefaultPosition();
        GameManager.Instance.SetCameraGray(false);
        base.Hide(true);
       
    }
    public override void Back(bool animate = true)
    {
        OnButtonHomeClicked();
    }

    public void OnButtonHomeClicked()
    {
        Hide(true);
        GameManager.Instance.GoHome(false);
    }

    public void OnButtonReplayClicked()
    {
        Hide(true);
        GameManager.Instance.GoHome(true);
    }
}
