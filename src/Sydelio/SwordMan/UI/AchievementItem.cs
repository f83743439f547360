/*
 * Shows one achievement row with its progress, stars, reward and claim button. InitData stores the
 * data and runs UpdateUI 0.1 s later; OnEnable runs it again once data is set. UpdateProgress
 * reads a counter and finds the first state whose reward has not been claimed, then sets up the
 * row as complete, claimable or in progress. Claiming pays the first reward of that state, marks
 * it passed and runs the evaluation again. Each setup leaves priotyId at 1 for claimable, 2 for in
 * progress or 3 for all claimed. GetPrioty returns it, and the last row or a claim asks the
 * achievement panel to sort its cells.
 */
namespace Sydelio.SwordMan.UI
{
    using DG.Tweening;
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    using TMPro;
    using UnityEngine.EventSystems;

    public class AchievementItem : MonoBehaviour
    {
        /// <summary>
        /// Copied from the achievement data in UpdateUI.
        /// </summary>
        public int Id;

        /// <summary>
        /// Ends as 3 only when every state has been passed, because any later unfinished state
        /// overwrites it with 1 or 2.
        /// </summary>
        [SerializeField]
        int priotyId = 0;

        #region Header Group
        [Header("Complete")]
        [SerializeField]
        GameObject txtComplete;
        [SerializeField]
        GameObject bgComplete;
        #endregion

        #region Header Text
        [Header("Text")]
        [Space(5)]
        [SerializeField]
        TextMeshProUGUI txtName;
        [SerializeField]
        TextMeshProUGUI txtDes;
        [SerializeField]
        TMP_Text txtRewardValue;
        #endregion

        #region Header Icon
        [Header("Icon")]
        [Space(5)]
        [SerializeField]
        RectTransform imgIconFrame;
        [SerializeField]
        Image imgIcon;
        [SerializeField]
        AspectRatioFitter imgIconAspect;
        #endregion

        #region Header Progress
        [Header("Progress")]
        [SerializeField]
        RectTransform transProgressFull;
        [SerializeField]
        RectTransform transProgress;
        #endregion

        #region Header Button Claim
        [Header("Button Claim")]
        [Space(5)]
        [SerializeField]
        ButtonBase btnClaim;
        [SerializeField]
        Sprite inactiveSprite;
        [SerializeField]
        Sprite activeSprite;
        #endregion

        #region Header Button Test
        /// <summary>
        /// Test buttons, hidden in Start.
        /// </summary>
        [SerializeField]
        ButtonBase btnAdd;
        [SerializeField]
        ButtonBase btnRemove;
        [SerializeField]
        ButtonBase btnReset;

        #endregion

        #region Header Star Group
        [Space(5)]
        [SerializeField]
        AchievementStarGroup sGroup;
        #endregion

        #region Header Color
        [Space(5)]
        [SerializeField]
        Color32 coinColor;
        [Space(5)]
        [SerializeField]
        Color32 gemColor;
        #endregion

        AchievementInfor _achievementInfo;
        int currentValue;
        int currentStateIndex;
        /// <summary>
        /// Replaced in each UpdateProgress by the full bar width minus 6.
        /// </summary>
        float progressWidth = 795f;
        AspectRatioFitter iconAspectRatio;
        /// <summary>
        /// When set, this row asks the panel to sort its cells after each setup.
        /// </summary>
        bool isLastItem;

        #region Code lifecycle of unity
        void OnEnable()
        {
            if (_achievementInfo == null)
                return;
            UpdateUI();
        }

        /// <summary>
        /// On 4:3 screens the icon width drives its height; on other ratios the height drives the
        /// width.
        /// </summary>
        void Awake()
        {
            imgIconAspect.aspectMode = Global.Instance.ScreenRatio.Equals(ScreenRatio.Ratio4x3) ?
                AspectRatioFitter.AspectMode.WidthControlsHeight : AspectRatioFitter.AspectMode.HeightControlsWidth;
            imgIconAspect.enabled = true;
        }

        void Start()
        {
            // all test button disable
            btnAdd.gameObject.SetActive(false);
            btnRemove.gameObject.SetActive(false);
            btnReset.gameObject.SetActive(false);
        }
        #endregion

        #region Code registers
        public void InitData(AchievementInfor info, bool isLastCell = false)
        {
            _achievementInfo = info;
            isLastItem = isLastCell;
            // Invoke looks the method up by its name string, so renaming UpdateUI breaks this call
            // without a compile error.
            Invoke("UpdateUI", 0.1f);
        }

        public void UpdateUI()
        {
            if (_achievementInfo == null)
                return;
            Id = _achievementInfo.Id;
            txtName.text = _achievementInfo.Name;
            // The native size is taken from the first state's icon; SetUpUncomplete later swaps
            // only the sprite for the current state's icon.
            imgIcon.sprite = Global.Instance.SpriteCache.GetAchievementIcon(_achievementInfo.lsState[0].iconId);
            imgIcon.SetNativeSize();
            UpdateIconImage();
            UpdateProgress();
        }

        /// <summary>
        /// Passing true shows the completed text and background and hides the claim image and
        /// reward text; false does the reverse.
        /// </summary>
        void OnComplete(bool state)
        {
            txtComplete.SetActive(state);
            bgComplete.SetActive(state);
            btnClaim.GetComponent<Image>().enabled = !state;
            txtRewardValue.gameObject.SetActive(!state);
        }
        void UpdateProgress()
        {
            progressWidth = transProgressFull.rect.width - 6f;
            // Weapon achievements read their values from weapon data
            if (_achievementInfo.PrefKey.Equals("CRAFTED_TIMES"))
            {
                currentValue = DataManager.instance.UserWeaponData.GetTotalCraftTimes();
            }
            else if (_achievementInfo.PrefKey.Equals("UPGRADED_TIMES"))
            {
                currentValue = DataManager.instance.UserWeaponData.GetTotalUpgradeTimes();
            }
            else if (_achievementInfo.PrefKey.Equals("UPGRADED_LV2"))
            {
                currentValue = DataManager.instance.UserWeaponData.Getlv2Weapons();
            }
            else if (_achievementInfo.PrefKey.Equals("UPGRADED_LV5"))
            {
                currentValue = DataManager.instance.UserWeaponData.Getlv5Weapons();
            }
            else if (_achievementInfo.PrefKey.Equals("UPGRADED_LV8"))
            {
                currentValue = DataManager.instance.UserWeaponData.Getlv8Weapons();
            }
            else
            {
                // Any other key reads the saved int, 0 when absent. A negative stored value is
                // written back as 0.
                currentValue = PrefData.GetInt(_achievementInfo.PrefKey, 0);
                if (currentValue < 0)
                {
                    PrefData.SetInt(_achievementInfo.PrefKey, 0);
                    currentValue = 0;
                }
            }

            // For example, with needed values 10, 50, 100 and a counter of 60: if state 0 is
            // passed, the walk moves on; if state 1 is not passed, it is shown as claimable and
            // the walk stops. If both are passed, state 2 is shown in progress at 60/100. An empty
            // state list leaves the row unchanged.
            for (int i = 0; i < _achievementInfo.lsState.Count; i++)
            {
                if (currentValue >= _achievementInfo.lsState[i].neededValue)
                {
                    bool passed = PrefData.IsPassedAchievement(_achievementInfo.PrefKey, _achievementInfo.lsState[i].Id);
                    if (passed)
                    {
                        priotyId = 3;
                        // If it is final state of achievement
                        if (i == _achievementInfo.lsState.Count - 1)
                        {
                            // Set up UI complete
                            SetUpComplete();
                        }
                        continue;
                    }
                    else
                    {
                        // Set up UI uncomplete
                        SetUpUncomplete(i, true);
                        break;
                    }
                }
                else
                {
                    SetUpUncomplete(i, false);
                    break;
                }
            }
        }

        /// <summary>
        /// Shows the last state's name and description and passes the raw counter to the star
        /// group. The two OnComplete calls leave the row in its completed look.
        /// </summary>
        void SetUpComplete()
        {
            txtName.text = _achievementInfo.lsState[_achievementInfo.lsState.Count - 1].name;
            txtDes.text = _achievementInfo.lsState[_achievementInfo.lsState.Count - 1].description;
            sGroup.SetStar(currentValue, _achievementInfo.lsState.Count);
            OnComplete(false);
            OnComplete(true);
            if (isLastItem)
                Menu.Instance.AchievementPanel.SortCells();
        }

        /// <summary>
        /// The bar's right edge is set from the progress ratio, capped at 1. With a width of 789
        /// and 30/100, the delta is 789 - 236.7 + 8 = 560.3, so offsetMax.x is -560.3. At a full
        /// ratio the delta is 8, which is not above 8, so it is clamped to -8.
        /// </summary>
        void SetUpUncomplete(int progressIndex, bool claimable)
        {
            currentStateIndex = progressIndex;
            txtName.text = _achievementInfo.lsState[progressIndex].name;
            sGroup.SetStar(progressIndex, _achievementInfo.lsState.Count);
            float newSizeDelta = 0;
            float piran = ((float)currentValue / (float)_achievementInfo.lsState[progressIndex].neededValue);
            if (piran > 1f) piran = 1f;
            newSizeDelta = progressWidth - progressWidth * piran + 8f;
            transProgress.offsetMax = new Vector2(newSizeDelta > 8f ? -newSizeDelta : -8f, transProgress.offsetMax.y);
            imgIcon.sprite = Global.Instance.SpriteCache.GetAchievementIcon(_achievementInfo.lsState[progressIndex].iconId);
            txtDes.text = string.Format("{0} ({1}/{2})",
                _achievementInfo.lsState[progressIndex].description,
                currentValue,
                _achievementInfo.lsState[progressIndex].neededValue);
            // Only the first reward of the state is shown, as TextMeshPro rich text with a sprite
            // and font tag. Reward types other than Coin and Diamond leave the text and color as
            // they were.
            switch (_achievementInfo.lsState[progressIndex].lsReward[0].type)
            {
                case RewardType.Coin:
                    txtRewardValue.color = coinColor;
                    txtRewardValue.text = string.Format("<sprite=\"text_icon\" name=\"coin\"> <font=\"Clash-Regular SDF\" material=\"Clash-Regular-Outline-Orange\">{0}</font>", _achievementInfo.lsState[progressIndex].lsReward[0].value);
                    break;
                case RewardType.Diamond:
                    txtRewardValue.color = gemColor;
                    txtRewardValue.text = string.Format("<sprite=\"text_icon\" name=\"gem\"> <font=\"Clash-Regular SDF\" material=\"Clash-Regular-Outline-Blue\">{0}</font>", _achievementInfo.lsState[progressIndex].lsReward[0].value);
                    break;
            }

            priotyId = (claimable == false) ? 2 : 1;

            btnClaim.interactable = claimable;
            btnClaim.SetSprite(claimable == false ? inactiveSprite : activeSprite);
            // Old listeners are removed first so repeated setups of a reused row never stack
            // several claim handlers.
            btnClaim.onClick.RemoveAllListeners();
            btnClaim.onClick.AddListener(() => OnButtonClaimClick());
            // The calls run true then false, which leaves the row in its not-completed look.
            OnComplete(true);
            OnComplete(false);
            if (isLastItem)
                Menu.Instance.AchievementPanel.SortCells();
        }

        /// <summary>
        /// Pays the current state's first reward, marks that state passed and evaluates again,
        /// which moves the row to the next state or to complete. It always asks the panel to sort,
        /// even for rows that are not last.
        /// </summary>
        void OnButtonClaimClick()
        {
            switch (_achievementInfo.lsState[currentStateIndex].lsReward[0].type)
            {
                case RewardType.Coin:
                    PrefData.UpdateCoin(_achievementInfo.lsState[currentStateIndex].lsReward[0].value, SMScene.Achievement);
                    break;
                case RewardType.Diamond:
                    PrefData.UpdateGem(_achievementInfo.lsState[currentStateIndex].lsReward[0].value, SMScene.Achievement, true);
                    break;
            }
            PrefData.SetPassedAchievement(_achievementInfo.PrefKey, _achievementInfo.lsState[currentStateIndex].Id, true);
            UpdateProgress();
            Menu.Instance.AchievementPanel.SortCells();
        }

        /// <summary>
        /// Raises the stored counter by one. Keys backed by weapon data never read this stored
        /// value, so their rows do not change.
        /// </summary>
        void OnButtonAddClick()
        {
            PrefData.SetInt(_achievementInfo.PrefKey, currentValue + 1);
            UpdateProgress();
        }

        void OnButtonRemoveClick()
        {
            PrefData.SetInt(_achievementInfo.PrefKey, currentValue <= 0 ? 0 : currentValue - 1);
            UpdateProgress();
        }

        /// <summary>
        /// Clears the passed flag of every state and zeroes the counter before evaluating again.
        /// </summary>
        void OnButtonResetClick()
        {
            foreach (var state in _achievementInfo.lsState)
            {
                PrefData.SetPassedAchievement(_achievementInfo.PrefKey, state.Id, false);
            }
            PrefData.SetInt(_achievementInfo.PrefKey, 0);
            UpdateProgress();
        }

        /// <summary>
        /// Shrinks the icon to 75 percent only on 4:3 screens; other ratios keep the native size.
        /// </summary>
        void UpdateIconImage()
        {
            if (Global.Instance.ScreenRatio.Equals(ScreenRatio.Ratio4x3))
            {
                imgIcon.rectTransform.SetSizeByPercent(75f);
            }
        }

        /// <summary>
        /// Returns the priority left by the last UpdateProgress.
        /// </summary>
        public int GetPrioty()
        {
            return priotyId;
        }
        #endregion

        #region Event handling
        #endregion

        #region Methods
        #endregion

        #region Properties
        #endregion

        #region Coroutines
        #endregion
    }
}
