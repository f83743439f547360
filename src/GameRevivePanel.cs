/*
 * Offers the player a revive after defeat, paid in gems or with a rewarded video, under a
 * five-second countdown. Show sets the game state to reviving, hides the in-game controls, prices
 * the gem option from StaticParam.CountRevive and starts IECountdown. IECountdown drains both
 * progress images and opens the game-over panel when time runs out. Hide stops that coroutine,
 * restores normal time scale and calls Reset. Both button handlers hide the panel before reviving,
 * so the countdown stops before it can reach the game-over call.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Sydelio.Common;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameRevivePanel : MonoFrame
{
    /// <summary>
    /// TextMeshPro sprite tag that draws the gem image from the "text_icon" sprite asset; it is
    /// spliced into both labels next to the amounts.
    /// </summary>
    private const string GEM_ICON = "<sprite=\"text_icon\" name=\"gem\"/>";

    [SerializeField] private ButtonBase btnVideoAds;
    [SerializeField] private ButtonBase btnGem;
    [SerializeField] private Image imageVideoProgress;
    [SerializeField] private Image imageGemProgress;
    [SerializeField] private TMP_Text txtGemValue;
    [SerializeField] private TMP_Text txtCurrentGemValue;

    protected override void Start()
    {
        base.Start();
        RegisterButtonEvents();
        // Reset here makes both progress images start full before the first Show.
        Reset();
    }

    public override void Show(object arrayData = null, bool aninate = true)
    {
        // The base frame is always shown unanimated with no data. A false flag leaves the panel
        // visible but skips the game-state change, the labels and the countdown.
        base.Show(null, false);
        if (arrayData != null)
        {
            var isShowAds = (bool) arrayData;
            if (!isShowAds)
            {
                return;
            }
        }

        Global.Instance.SetGameState(GameState.Reviving);
        GameManager.Instance.ButtonController.Hide();
        txtCurrentGemValue.text = string.Format("你有: {0}{1}", GEM_ICON, PrefData.CurrentGem);

        // A count of 0 charges ReviveGemCost1, enables the gem button only if the balance covers
        // it, and allows video. A count of 1 charges ReviveGemCost2, enables gems regardless of
        // balance and disables video. Counts of 2 or more match neither branch, so labels and
        // button states stay as they were left by the previous show.
        if (StaticParam.CountRevive == 0)
        {
            txtGemValue.text = string.Format("恢复 {0}{1}", GEM_ICON, GameConfig.ReviveGemCost1);
            btnGem.SetState(PrefData.CurrentGem >= GameConfig.ReviveGemCost1);
            btnVideoAds.SetState(true);
        }
        else if (StaticParam.CountRevive <= 1)
        {
            btnGem.SetState(true);
            btnVideoAds.SetState(false);
            txtGemValue.text = string.Format("恢复 {0}{1}", GEM_ICON, GameConfig.ReviveGemCost2);
        }

        StartCoroutine(IECountdown());
    }

    private IEnumerator IECountdown()
    {
        const float COUNTDOWN_TIMER = 5.0f;

        var currentTimer = 0.0f;
        // Because it adds Time.deltaTime, the countdown follows the time scale. For example, 2.5 s
        // into the 5 s window the fill is 1 - 0.5 = 0.5, and it reaches 0 at the end.
        while (currentTimer < COUNTDOWN_TIMER)
        {
            currentTimer += Time.deltaTime;
            var currentFillAmount = 1 - Mathf.Clamp(currentTimer / COUNTDOWN_TIMER, 0, 1);
            imageVideoProgress.fillAmount = currentFillAmount;
            imageGemProgress.fillAmount = currentFillAmount;
            yield return null;
        }

        // Reached only when the loop finishes without Hide stopping the coroutine first.
        MenuEndGame.Instance.ShowGameOverPanel();
    }

    public override void Hide(bool animate = true)
    {
        // Stopping coroutines before anything else keeps a running countdown from opening the
        // game-over panel after the player has chosen a revive.
        StopAllCoroutines();
        Time.timeScale = 1;

        Reset();

        base.Hide(animate);
    }

    public override void Back(bool animate = true)
    {
        MenuEndGame.Instance.ShowGameOverPanel();
    }
    
    private void Reset()
    {
        // The counter is cleared only at 2 or more, so a value of 1 survives the hide between a
        // first and a second revive.
        if (StaticParam.CountRevive >= 2)
        {
            StaticParam.CountRevive = 0;
        }

        imageVideoProgress.fillAmount = 1f;
        imageGemProgress.fillAmount = 1f;
    }

    #region // BUTTON EVENTS //

    private void RegisterButtonEvents()
    {
        btnGem.onClick.AddListener(OnButtonGemClicked);
        btnVideoAds.onClick.AddListener(OnButtonVideoClicked);
    }

    private void OnButtonGemClicked()
    {
        Hide();
        // Hide has already run Reset, so a count of 2 or more is 0 by now and is charged
        // ReviveGemCost1. A count of 1 is charged ReviveGemCost2.
        int price = StaticParam.CountRevive != 0 ? GameConfig.ReviveGemCost2 : GameConfig.ReviveGemCost1;
        // A negative amount debits the balance. SMScene.Revive tags where the spend came from.
        PrefData.UpdateGem(-price, SMScene.Revive, true);
        GameManager.Instance.Revive(100, true);
    }

    private void OnButtonVideoClicked()
    {
        StopAllCoroutines();
        Hide();
        GameManager.Instance.Revive(100, true);
        Tracking.LogRewardAds(Tracking.AdsType.Revive, true);
    }

    /// <summary>
    /// The video-success path matches the video button: hide, revive and log a successful reward
    /// ad.
    /// </summary>
    private void OnReviveWithVideoSuccessfully()
    {
        Hide();
        GameManager.Instance.Revive(100, true);
        Tracking.LogRewardAds(Tracking.AdsType.Revive, true);
    }

    /// <summary>
    /// On video failure the panel closes, game over is shown and the reward ad is logged as
    /// unsuccessful.
    /// </summary>
    private void OnReviveWithVideoFail()
    {
        Hide();
        MenuEndGame.Instance.ShowGameOverPanel();
        Tracking.LogRewardAds(Tracking.AdsType.Revive, false);
    }

    #endregion
}
