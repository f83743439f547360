/*
 * Drives the seasonal mini-mode screen. Each Show refreshes the season through DataManager and
 * fills in the date range, the three progress counters and the reward picture; the claim button is
 * enabled only when every counter reaches its target. Progress lives in PrefData under three keys,
 * and claiming subtracts each target from its counter, opens a chest popup and redraws. Play
 * buttons record the chosen mode in currentMode and hand it to Menu. Info buttons toggle a shared
 * reward dialog, and their toggle decision reads that same currentMode.
 */
using System;
using Sydelio;
using Sydelio.Common;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MinimodePanel : MonoFrame
{
    #region Mono Variables
    [Header("UI References")]
    [SerializeField]
    private TMP_Text txtDateRemain;
    [SerializeField]
    private Image imgReward;

    [Space(5)]
    [SerializeField]
    private MiniModeRewardDialog rewardDialog;

    [Space(5)]
    [SerializeField]
    private ButtonBase btnDefendMode;
    [SerializeField]
    private ButtonBase btnDefendModeInfo;

    [SerializeField]
    private ButtonBase btnMatrixMode;
    [SerializeField]
    private ButtonBase btnMatrixModeInfo;

    [SerializeField]
    private ButtonBase btnJumpQuestMode;
    [SerializeField]
    private ButtonBase btnJumpQuestModeInfo;

    [Header("UI Bottom References")]
    [SerializeField]
    private TMP_Text txtTarget1;
    [SerializeField]
    private TMP_Text txtTarget2;
    [SerializeField]
    private TMP_Text txtTarget3;

    [SerializeField]
    private ButtonBase btnClaim;

    [Header("Dialog Anchor position")]
    [SerializeField]
    private RectTransform rectP1;
    [SerializeField]
    private RectTransform rectP2;
    [SerializeField]
    private RectTransform rectP3;

    [Space(5)]
    [SerializeField]
    private Sprite _eggRewardSprite;

    /// <summary>
    /// Fixed display height of the reward image; UpdateRewardImage derives the width from the
    /// sprite's aspect ratio.
    /// </summary>
    [SerializeField]
    [Range(50, 200)]
    private float _rewardHeight = 87;
    #endregion    

    #region Properties
    /// <summary>
    /// Written by both the play and the info buttons, so after a play click the matching info
    /// button can close an already open dialog instead of re-showing it.
    /// </summary>
    public MiniModeType currentMode { get; private set; }
    #endregion

    #region Mono Functions
    /// <summary>
    /// Listeners are added once per component lifetime here rather than in Show, so repeated Show
    /// calls do not stack duplicate handlers.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        btnDefendModeInfo.onClick.AddListener(OnButtonDefendInfoClicked);
        btnMatrixModeInfo.onClick.AddListener(OnButtonMatrixInfoClicked);
        btnJumpQuestModeInfo.onClick.AddListener(OnButtonJQInfoClicked);

        btnDefendMode.onClick.AddListener(OnButtonDefendClicked);
        btnMatrixMode.onClick.AddListener(OnButtonMatrixClicked);
        btnJumpQuestMode.onClick.AddListener(OnButtonJQClicked);

        btnClaim.onClick.AddListener(OnButtonClaimClicked);
    }
    #endregion    

    #region Private Methods

    #region Update Data Method    
    /// <summary>
    /// The single refresh path, called from Show and again after a claim; it rewrites every label,
    /// button state and the reward image from the current season.
    /// </summary>
    private void UpdateData()
    {
        // The null test below reads whatever value this call leaves in CurrentSeason.
        DataManager.instance.UpdateCurrentSeason();
        // With no season, every counter shows placeholders and all four action buttons are
        // disabled, so neither play nor claim is possible.
        if (DataManager.instance.CurrentSeason == null)
        {
            txtDateRemain.text = "Season ended";
            txtTarget1.text = "???/???";
            txtTarget2.text = "???/???";
            txtTarget3.text = "???/???";

            imgReward.enabled = false;

            btnClaim.SetState(false);
            btnDefendMode.SetState(false);
            btnMatrixMode.SetState(false);
            btnJumpQuestMode.SetState(false);
        }
        else
        {
            DateTime FromDate = Convert.ToDateTime(DataManager.instance.CurrentSeason.FromDate);
            DateTime ToDate = Convert.ToDateTime(DataManager.instance.CurrentSeason.ToDate);

            // The start date shows day and month only, the end date adds the year, and both use
            // day-first order.
            txtDateRemain.text = string.Format("{0:dd/MM} - {1:dd/MM/yyyy}", FromDate, ToDate);

            // These key strings must match the ones written in ChangeRewardAmount, or progress and
            // display would track different counters.
            int amount1 = PrefData.GetCurrentSeasonAmount("TARGET1_AMOUNT");
            int amount2 = PrefData.GetCurrentSeasonAmount("TARGET2_AMOUNT");
            int amount3 = PrefData.GetCurrentSeasonAmount("TARGET3_AMOUNT");

            txtTarget1.text = string.Format("{0}/{1}", amount1, DataManager.instance.CurrentSeason.Target1No);
            txtTarget2.text = string.Format("{0}/{1}", amount2, DataManager.instance.CurrentSeason.Target2No);
            txtTarget3.text = string.Format("{0}/{1}", amount3, DataManager.instance.CurrentSeason.Target3No);

            btnDefendMode.SetState(true);
            btnMatrixMode.SetState(true);
            btnJumpQuestMode.SetState(true);

            // Claim is enabled only when all three counters meet their targets; for example 5/5,
            // 3/3 and 2/4 leaves it disabled.
            btnClaim.SetState(amount1 >= DataManager.instance.CurrentSeason.Target1No &&
                amount2 >= DataManager.instance.CurrentSeason.Target2No && amount3 >= DataManager.instance.CurrentSeason.Target3No);

            // Only a Chest1 reward sets a picture here.
            if (DataManager.instance.CurrentSeason.Reward.Type == RewardType.Chest1)
            {
                // The chest is matched by Id against the reward's RewardId; a missing chest and a
                // missing sprite both fall back to _eggRewardSprite, so UpdateRewardImage never
                // gets null from here.
                SMChest chest = DataManager.instance.ChestBaseData.ListChest.Find(c => c.Id.Equals(DataManager.instance.CurrentSeason.Reward.RewardId));
                Sprite spr = chest != null ? Global.Instance.SpriteCache.GetShopUISprite(chest.ImageName) : null;
                UpdateRewardImage(spr ?? _eggRewardSprite);
            }
        }
    }

    private void UpdateRewardImage(Sprite sprite)
    {
        // sprite must not be null, since its rect is read immediately.
        Vector2 spriteSize;
        spriteSize = new Vector2(sprite.rect.width, sprite.rect.height);

        //calculate suitable width for the sprite
        float width = _rewardHeight * spriteSize.x / spriteSize.y;
        // The width keeps the sprite's aspect ratio at the fixed height: a 200 by 100 sprite with
        // _rewardHeight 87 gives 87 * 200 / 100 = 174.
        imgReward.rectTransform.sizeDelta = new Vector2(width, _rewardHeight);

        imgReward.sprite = sprite;
        imgReward.enabled = true;
    }
    #endregion
    #endregion

    #region Override Methods
    public override void Show(object arrayData, bool animated)
    {
        // The panel is activated before the refresh so it is visible with the freshly written
        // data.
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);

        UpdateData();
    }
    #endregion

    #region ChangeRewardAmount Method    
    /// <summary>
    /// Changing current amount from daily target. Currently applied on minimode gameplays.
    /// </summary>
    /// <param name="target">Target index. Can be 1, 2 or 3.</param>
    /// <param name="amount">Amount value you want to add. Can be negative if you want to remove.</param>
    private void ChangeRewardAmount(int target, int amount)
    {
        // Without a season nothing is written to PrefData.
        if (DataManager.instance.CurrentSeason == null)
            return;

        //detect target
        string prefKey;
        // Any target other than 1 or 2, including 0 or out-of-range values, goes to the third
        // counter.
        switch (target)
        {
            case 1:
                prefKey = "TARGET1_AMOUNT";
                break;
            case 2:
                prefKey = "TARGET2_AMOUNT";
                break;
            default:
                prefKey = "TARGET3_AMOUNT";
                break;
        }

        //add amount value
        PrefData.AddCurrentSeasonAmount(prefKey, amount);
    }
    #endregion

    #region Event Handle
    /// <summary>
    /// Reachable only while the claim button is enabled, which UpdateData allows only with a season
    /// and all targets met.
    /// </summary>
    private void OnButtonClaimClicked()
    {
        if (DataManager.instance.CurrentSeason.Reward.Type == RewardType.Chest1)
        {
            SMChest chest = DataManager.instance.GetChestInfo(DataManager.instance.CurrentSeason.Reward.RewardId);
            // A missing chest returns before any deduction or refresh. Otherwise each counter
            // loses exactly its target, so surplus carries over: a counter at 7 with target 5 is
            // left at 2.
            if (chest == null)
                return;

            //remove daily targets
            ChangeRewardAmount(1, -DataManager.instance.CurrentSeason.Target1No);
            ChangeRewardAmount(2, -DataManager.instance.CurrentSeason.Target2No);
            ChangeRewardAmount(3, -DataManager.instance.CurrentSeason.Target3No);

            Popup.Instance.ShowPopup<OpenChestPopup>(Global.Instance.PrefabCache.OpenChestPopup, chest, null, true);
        }
        else
        {
            // A non-chest reward deducts nothing, but the panel is still redrawn below.
            Utilities.Log("Not chest reward!!!!");
        }

        //reload new data
        UpdateData();
    }

    /// <summary>
    /// Records the mode, then opens the equipment mini-mode screen for it through Menu.
    /// </summary>
    private void OnButtonDefendClicked()
    {
        currentMode = MiniModeType.DEFEND;
        Menu.Instance.ShowEquipmentMiniMode(MiniModeType.DEFEND);
    }

    private void OnButtonMatrixClicked()
    {
        currentMode = MiniModeType.MATRIX;
        Menu.Instance.ShowEquipmentMiniMode(MiniModeType.MATRIX);
    }

    private void OnButtonJQClicked()
    {
        currentMode = MiniModeType.JUMPQUEST;
        Menu.Instance.ShowEquipmentMiniMode(MiniModeType.JUMPQUEST);
    }

    private void OnButtonDefendInfoClicked()
    {
        // A second press on the same info button while the dialog is open hides it. Any other case
        // switches currentMode and re-shows the dialog anchored at this button's rectP1.
        if (currentMode == MiniModeType.DEFEND && rewardDialog.gameObject.activeSelf)
        {
            rewardDialog.gameObject.SetActive(false);
        }
        else
        {
            currentMode = MiniModeType.DEFEND;
            rewardDialog.Show(MiniModeType.DEFEND, rectP1, false);
        }
    }

    private void OnButtonMatrixInfoClicked()
    {
        // Same toggle as the defend info handler, anchored at rectP2.
        if (currentMode == MiniModeType.MATRIX && rewardDialog.gameObject.activeSelf)
        {
            rewardDialog.gameObject.SetActive(false);
        }
        else
        {
            currentMode = MiniModeType.MATRIX;
            rewardDialog.Show(MiniModeType.MATRIX, rectP2, true);
        }
    }

    private void OnButtonJQInfoClicked()
    {
        // Same toggle as the defend info handler, anchored at rectP3.
        if (currentMode == MiniModeType.JUMPQUEST && rewardDialog.gameObject.activeSelf)
        {
            rewardDialog.gameObject.SetActive(false);
        }
        else
        {
            currentMode = MiniModeType.JUMPQUEST;
            rewardDialog.Show(MiniModeType.JUMPQUEST, rectP3, true);
        }
    }
    #endregion
}
