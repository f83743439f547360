/*
 * Runs the victory screen after a level. It records first-win tracking, unlocks the next level
 * when the player is at the frontier, decides whether the rate popup may show, may show an
 * interstitial ad, and lays out rewards and missions by mode. Callers fill it through
 * UpdateRewards and UpdateMissions, which spawn prefab rows into the reward and mission
 * containers. UpdateRewards also stores the coin amount and a copy of the drops, which the x2
 * button grants a second time. The buttons hide the panel and go through GameManager.GoHome; Next
 * first advances the saved zone and level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Sydelio.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameWinPanel : MonoFrame
{
    #region // VARIABLES //

    [SerializeField] private ButtonBase btnReplay;
    [SerializeField] private ButtonBase btnNext;
    [SerializeField] private ButtonBase btnHome;
    [SerializeField] private ButtonBase btnX2Reward;
    [SerializeField] private GameObject line;

    [Header("Mission list")] [SerializeField]
    private RectTransform missionListContainer;

    [SerializeField] private GameObject missionItemPrefab;

    /// <summary>
    /// Read in Start from the reward list's parent, so that SetShowContent can put the offset back
    /// after mini mode sets it to zero.
    /// </summary>
    [Header("Reward List")] private Vector2 offsetMaxReward;
    [SerializeField] private RectTransform rewardListContent;
    [SerializeField] private GameObject rewardItemPrefab;

    [SerializeField] private TextMeshProUGUI txtLevel;
    [SerializeField] private TextMeshProUGUI txtCoin;
    /// <summary>
    /// Base coin amount from UpdateRewards. The x2 reward credits it once more and shows double.
    /// </summary>
    private int coinValue;


    private List<MissionItem> ListMissionCell = new List<MissionItem>();

    /// <summary>
    /// Counts wins across shows. Interstitials are attempted on wins 1 to 4 of each cycle, and the
    /// counter returns to 0 after the fifth.
    /// </summary>
    private int countWin;
    private List<MaterialRewardItem> rewardItems;
    private List<MaterialInfor> collectedDropItems;

    #endregion

    #region // PUBLIC API //

    protected override void Start()
    {
        ListMissionCell = new List<MissionItem>();
        btnReplay.onClick.AddListener(OnButtonReplayClicked);
        btnNext.onClick.AddListener(OnButtonNextClicked);
        btnHome.onClick.AddListener(OnButtonHomeClicked);
        btnX2Reward.onClick.AddListener(OnButtonX2RewardClicked);
        offsetMaxReward = rewardListContent.parent.rectTransform().offsetMax;
    }

    public override void Show(object arrayData = null, bool animated = false)
    {
        base.Show(arrayData, animated);
        // The override forwards to the base frame and then to the parameterless Show, which calls
        // base.Show a second time with null data.
        Show();
    }

    public void Show()
    {
        // When TrackingFirstWin returns true, TriggerFirstWin is called and the progress log gets
        // true as its third argument; otherwise that argument is false.
        if (PrefData.TrackingFirstWin(PrefData.CurrentZone, PrefData.CurrentLevel))
        {
            PrefData.TriggerFirstWin(PrefData.CurrentZone, PrefData.CurrentLevel);
            Tracking.LogProgress(Global.Instance.EnemyMode, true, true);
        }
        else
        {
            Tracking.LogProgress(Global.Instance.EnemyMode, true, false);
        }

        gameObject.SetActive(true);

        countWin++;

        UnlockNextLevel();

        // Despite its name, isZone5 is true whenever the current level is 10, in any zone.
        var isZone5 = PrefData.CurrentLevel == 10;
        // The rate-popup flag is only ever set here, never cleared, and only while RatePopupDone
        // is false.
        if (!PrefData.RatePopupDone)
        {
            if (GameManager.Instance.gameMode == GameMode.SpecialMode)
            {
                PrefData.CanShowRatePopup = true;
            }

            if (isZone5)
            {
                PrefData.CanShowRatePopup = true;
            }
        }

        if (GameManager.Instance.gameMode == GameMode.SpecialMode)
        {
            EventDispatcher.Dispatch(EventID.WIN_MINI_MODE);
        }

        if (!PrefData.NoAds && countWin < 5)
        {
            Ads.ShowInterstitialWithPercent(RemoteData.Instance.AdsFinishStoryPercent);
        }

        // SetShowContent runs before the x2 button is reactivated, so each Show offers the
        // doubling again.
        SetShowContent();

        btnX2Reward.gameObject.SetActive(true);

        Global.Instance.SetGameState(GameState.WinGame);
        GameManager.Instance.ButtonController.Hide();

        Reset();

        base.Show(null, false);

        // The reset comes after the ad check, so the fifth win of a cycle skips the interstitial.
        if (countWin >= 5)
        {
            countWin = 0;
        }
    }

    private void SetShowContent()
    {
        // This branch reads Global.Instance.GameMode, whereas Show reads
        // GameManager.Instance.gameMode. Mini mode hides replay, the divider and missions, centers
        // the reward grid and zeroes the parent's offsetMax; other modes restore the offset saved
        // in Start.
        var isMiniMode = Global.Instance.GameMode == GameMode.SpecialMode;
        btnReplay.gameObject.SetActive(!isMiniMode);
        line.gameObject.SetActive(!isMiniMode);
        missionListContainer.gameObject.SetActive(!isMiniMode);

        if (isMiniMode)
        {
            rewardListContent.GetComponent<GridLayoutGroup>().childAlignment = TextAnchor.MiddleCenter;
            rewardListContent.parent.rectTransform().offsetMax = Vector2.zero;
        }
        else
        {
            rewardListContent.GetComponent<GridLayoutGroup>().childAlignment = TextAnchor.UpperLeft;
            rewardListContent.parent.rectTransform().offsetMax = offsetMaxReward;
        }
    }


    public override void Back(bool animate = true)
    {
        OnButtonHomeClicked();
    }

    #endregion

    #region //PRIVATE METHODS//

    private void UnlockNextLevel()
    {
        // SHOP is always dispatched, even in special mode.
        EventDispatcher.Dispatch(EventID.SHOP);
        if (GameManager.Instance.gameMode == GameMode.SpecialMode)
        {
            return;
        }

        // The unlock happens only at the frontier: the current zone must not be below the unlocked
        // zone, and the current level must not be below the unlocked level. For example, winning
        // in zone 2 with zone 3 unlocked unlocks nothing.
        if (PrefData.CurrentZone < PrefData.UnlockedZone)
        {
            return;
        }

        if (PrefData.CurrentLevel < PrefData.UnlockedLevel)
        {
            return;
        }

        DataManager.instance.UnlockLevel(PrefData.CurrentLevel);
    }

    /// <summary>
    /// Sets the same state and hides controls like Show does, but without tracking, ads, unlocking
    /// or content layout.
    /// </summary>
    public void ShowMiniMode()
    {
        Global.Instance.SetGameState(GameState.WinGame);
        GameManager.Instance.ButtonController.Hide();

        Reset();

        base.Show(null, false);
    }

    public void UpdateRewards(List<MaterialInfor> collectedDropItems, int coin)
    {
        coinValue = coin;

        //Update UI
        txtLevel.text = string.Format("{0}\n{1}-{2}", PrefData.GetZoneName(PrefData.CurrentZone),
            PrefData.CurrentZone, PrefData.CurrentLevel);
        txtCoin.text = coin.ToString();

        // The copy is what the x2 reward adds again, so later changes to the caller's list do not
        // alter it.
        this.collectedDropItems = collectedDropItems.ToList();

        // Old reward rows are cleared and rewardItems is rebuilt, so repeated calls do not stack
        // entries.
        rewardListContent.ClearChilds();
        ListMissionCell.Clear();

        rewardItems = new List<MaterialRewardItem>();
        if (collectedDropItems != null && collectedDropItems.Count > 0)
        {
            for (int i = 0; i < collectedDropItems.Count; i++)
            {
                GameObject g = rewardItemPrefab.Spawn(rewardListContent);
                g.transform.localScale = Vector3.one;
                MaterialRewardItem item = g.GetComponent<MaterialRewardItem>();
                item.Init(collectedDropItems[i].Id, collectedDropItems[i].Count);
                rewardItems.Add(item);
            }
        }
        else
        {
            // An empty drop list spawns no rows and only dispatches the blink event.
            EventDispatcher.Dispatch(EventID.BLINK_BUTTON_X3_MATERIAL);
        }
    }

    public void UpdateMissions()
    {
        //delete cell instaltiate
        missionListContainer.ClearChilds();

        //Set data to UI
        var level = DataManager.instance.MissionData.ListMissionData[PrefData.CurrentZone - 1]
            .ListLevelMission[PrefData.CurrentLevel - 1];
        EnemyMode eMode = level.CurrentEnemyMode;
        foreach (var sMMission in level.ListMission)
        {
            GameObject m = missionItemPrefab.Spawn(missionListContainer);
            m.transform.localScale = Vector3.one;
            // Each row gets the level's enemy mode, which its quantity and star lookups depend on.
            m.GetComponent<MissionItem>().Init(sMMission, eMode);
        }
    }

    private void StartMissionList()
    {
        foreach (var missionItem in ListMissionCell)
        {
            missionItem.UpdateCurrentState();
        }
    }

    public void Reset()
    {
        ListMissionCell = new List<MissionItem>();
    }

    #endregion

    #region // EVENT CLICKED //
    
    public void OnButtonReplayClicked()
    {
        Hide();
        GameManager.Instance.GoHome(true);
    }

    public void OnButtonNextClicked()
    {
        Hide();
        
        //quay ve mode 1 level1
        if (PrefData.CurrentZone == 5 && PrefData.CurrentLevel == 10)
        {
            PrefData.CurrentZone = 1;
            PrefData.CurrentLevel = 1;
        }
        else if (PrefData.CurrentZone < PrefData.UnlockedZone)
        {
            if (PrefData.CurrentLevel < 10)
            {
                PrefData.CurrentLevel++;
            }
            else
            {
                PrefData.CurrentLevel = 1;
                PrefData.CurrentZone = Mathf.Min(PrefData.CurrentZone + 1, PrefData.UnlockedZone);
            }
        }
        else
        {
            // In the frontier zone the level is capped at UnlockedLevel. For example, level 4 with
            // 5 unlocked becomes 5, while level 5 with 5 unlocked stays at 5.
            PrefData.CurrentLevel = Mathf.Min(PrefData.CurrentLevel + 1, PrefData.UnlockedLevel);
        }
        
        GameManager.Instance.GoHome(true);
    }

    public void OnButtonHomeClicked()
    {
        Hide();
        GameManager.Instance.GoHome(false);
    }

    private void OnButtonX2RewardClicked()
    {
        // Hiding the button first limits doubling to one press per Show.
        btnX2Reward.gameObject.SetActive(false);
        OnRewardX2Successfully();
        Tracking.LogRewardAds(Tracking.AdsType.x2RewardIngame, true);
    }

    private void OnRewardX2Successfully()
    {
        txtCoin.text = string.Format("{0}", coinValue * 2);
        // UpdateCoin credits coinValue again, so the label's doubled figure is the sum of both
        // credits.
        PrefData.UpdateCoin(coinValue, SMScene.Win);
        foreach (var materialRewardItem in rewardItems)
        {
            materialRewardItem.UpdateWithX2();
        }

        // The stored drops are added to owned materials a second time.
        DataManager.instance.OwnedMaterials.AddItems(collectedDropItems, SMScene.Win);
    }

    private void OnRewardX2VideoCompleted()
    {
        btnX2Reward.gameObject.SetActive(false);
        OnRewardX2Successfully();
        Tracking.LogRewardAds(Tracking.AdsType.x2RewardIngame, true);
    }

    private static void OnRewardX2VideoFailed()
    {
        Tracking.LogRewardAds(Tracking.AdsType.x2RewardIngame, false);
    }
    
    #endregion
}
