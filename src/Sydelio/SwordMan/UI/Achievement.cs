/*
 * Drives one achievement row. It reads the achievement's current count, either from weapon data
 * for five special keys or from a pref int, then walks the ordered tiers to find the first one
 * that is reached but unclaimed, or not yet reached. It fills in the name, stars, progress bar,
 * reward text and claim button for that tier, or shows the complete group once every tier is
 * claimed. InitData stores the data and defers the first UpdateUI. Claiming pays the reward, marks
 * the tier passed, recomputes the row and asks the achievement panel to re-sort its cells.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;


namespace Sydelio.SwordMan.UI
{
    public class Achievement : MonoBehaviour
    {
        /// <summary>
        /// Copied from the achievement data on every UpdateUI.
        /// </summary>
        public int Id;
        /// <summary>
        /// Set to 1 for a claimable tier, 2 for a tier still in progress and 3 for a passed tier.
        /// GetPrioty returns it.
        /// </summary>
        [SerializeField] private int _priotyId;

        [Header("UI refs")]
        [SerializeField] private GameObject _uncompleteGroup;
        [SerializeField] private GameObject _completeGroup;
        [Space(5)]
        [SerializeField] private TextMeshProUGUI _txtName;
        [SerializeField] private TextMeshProUGUI _txtDesComplete;
        [SerializeField] private TextMeshProUGUI _txtDesUncomplete;
        [Space(5)]
        [SerializeField] private RectTransform _imgIconFrame;
        [SerializeField] private Image _imgIcon;
        [SerializeField] private AspectRatioFitter _imgIconAspect;
        [SerializeField] private TMP_Text _txtRewardValue;
        [SerializeField] private RectTransform _transProgressFull;
        [SerializeField] private RectTransform _transProgress;
        [Space(5)]
        [SerializeField] private ButtonBase _btnClaim;
        [SerializeField] private Sprite _inactiveSprite;
        [SerializeField] private Sprite _activeSprite;
        [SerializeField] private ButtonBase _btnAdd;
        [SerializeField] private ButtonBase _btnRemove;
        [SerializeField] private ButtonBase _btnReset;

        [Space(5)]
        [SerializeField] private AchievementStarGroup _sGroup;

        [Space(5)]
        [SerializeField] private Color32 _coinColor;
        [Space(5)]
        [SerializeField] private Color32 _gemColor;

        /// <summary>
        /// Stays null until InitData runs. UpdateUI and OnEnable do nothing while it is null.
        /// </summary>
        private AchievementInfor _achievementInfo;
        private int _currentValue;
        /// <summary>
        /// Index of the tier shown by SetUpUncomplete; the claim button pays and marks this tier.
        /// </summary>
        private int _currentStateIndex;
        private AspectRatioFitter _iconAspectRatio;
        /// <summary>
        /// Recomputed from the full bar's width on every UpdateProgress, so the initial value is
        /// only a placeholder.
        /// </summary>
        private float _progressWidth = 795;
        private bool _isLastCell;

        private void OnEnable()
        {
            // Skipping here avoids a refresh before InitData. Once data is set, re-enabling the
            // row shows counts that changed while it was hidden.
            if (_achievementInfo == null)
                return;
            UpdateUI();
        }

        private void Awake()
        {
            // On 4:3 screens the width drives the icon's height; on all other ratios the height
            // drives the width.
            _imgIconAspect.aspectMode = GameManager.ScreenRatio.Equals(ScreenRatio.Ratio4x3) ? AspectRatioFitter.AspectMode.WidthControlsHeight : AspectRatioFitter.AspectMode.HeightControlsWidth;
            _imgIconAspect.enabled = true;
        }

        private void Start()
        {
            // Add, remove and reset only write the pref counter and passed flags. They are hidden
            // at start.
            _btnAdd.gameObject.SetActive(false);
            _btnRemove.gameObject.SetActive(false);
            _btnReset.gameObject.SetActive(false);
        }

        public void InitData(AchievementInfor info, bool isLastCell = false)
        {
            _achievementInfo = info;
            _isLastCell = isLastCell;
            // UpdateUI runs 0.1 seconds later by name, so renaming the method breaks this call
            // silently.
            Invoke("UpdateUI", 0.1f);
        }

        public void UpdateUI()
        {
            if (_achievementInfo == null)
                return;
            Id = _achievementInfo.Id;
            _txtName.text = _achievementInfo.Name;
            // Needs at least one state. The first tier's icon is shown here and replaced by the
            // current tier's icon in SetUpUncomplete. SetNativeSize runs before UpdateIconImage so
            // the 4:3 resize applies to the native size.
            _imgIcon.sprite = Global.Instance.SpriteCache.GetAchievementIcon(_achievementInfo.lsState[0].iconId);
            _imgIcon.SetNativeSize();
            UpdateIconImage();
            UpdateProgress();
        }

        private void UpdateProgress()
        {
            // Subtracting 6 leaves a 3-unit inset at each end of the bar. For example, a full
            // width of 801 gives 795.
            _progressWidth = _transProgressFull.rect.width - 6;

            // These five keys are counted from weapon data instead of prefs.
            // AchievementInfor.CanClaim uses the same branches, so the two must change together.
            if (_achievementInfo.PrefKey.Equals("CRAFTED_TIMES"))
            {
                _currentValue = DataManager.instance.UserWeaponData.GetTotalCraftTimes();
            }

            else if (_achievementInfo.PrefKey.Equals("UPGRADED_TIMES"))
            {
                _currentValue = DataManager.instance.UserWeaponData.GetTotalUpgradeTimes();
            }

            else if(_achievementInfo.PrefKey.Equals("UPGRADED_LV2"))
            {
                _currentValue = DataManager.instance.UserWeaponData.Getlv2Weapons();
            }

            else if (_achievementInfo.PrefKey.Equals("UPGRADED_LV5"))
            {
                _currentValue = DataManager.instance.UserWeaponData.Getlv5Weapons();
            }

            else if (_achievementInfo.PrefKey.Equals("UPGRADED_LV8"))
            {
                _currentValue = DataManager.instance.UserWeaponData.Getlv8Weapons();
            }
            else
            {
                _currentValue = PrefData.GetInt(_achievementInfo.PrefKey, 0);
                // A negative stored count is written back as 0 before use.
                if (_currentValue < 0)
                {
                    PrefData.SetInt(_achievementInfo.PrefKey, 0);
                    _currentValue = 0;
                }
            }

            // Tiers are checked in list order. Example: needed values 5, 20, 50 with a count of
            // 25, where tier 0 is claimed but tier 1 is not. Tier 0 continues, and tier 1 stops
            // the loop as claimable. Once tier 1 is claimed, tier 2 stops the loop in progress at
            // 25/50.
            for (int i = 0; i < _achievementInfo.lsState.Count; i++)
            {
                if (_currentValue >= _achievementInfo.lsState[i].neededValue)
                {
                    var passed = PrefData.IsPassedAchievement(_achievementInfo.PrefKey, _achievementInfo.lsState[i].Id);
                    if (passed)
                    {
                        // This value is overwritten to 1 or 2 if a later tier stops the loop. It
                        // stays 3 only when every tier is passed.
                        _priotyId = 3;
                        //Complete the last level
                        if (i == _achievementInfo.lsState.Count - 1)
                        {
                            // Only the final tier being passed switches the row to the complete
                            // group.
                            SetUpComplete();
                        }
                        continue;
                    }
                    else
                    {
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

        private void SetUpComplete()
        {
            // The complete view takes its name and description from the last tier.
            _txtName.text = _achievementInfo.lsState[_achievementInfo.lsState.Count - 1].name;
            _txtDesComplete.text = _achievementInfo.lsState[_achievementInfo.lsState.Count - 1].description;
            _sGroup.SetStar(_currentValue, _achievementInfo.lsState.Count);
            _uncompleteGroup.SetActive(false);
            _completeGroup.SetActive(true);

            // Only the cell flagged as last asks the panel to sort, so a full refresh of all cells
            // triggers one sort at its end.
            if (_isLastCell)
            {
                Menu.Instance.AchievementPanel.SortCells();
            }
        }

        private void SetUpUncomplete(int progressIndex, bool claimable)
        {
            _currentStateIndex = progressIndex;
            _txtName.text = _achievementInfo.lsState[progressIndex].name;
            // Passing the tier index lights one star per tier before the current one. For example,
            // index 1 of 3 tiers lights one star.
            _sGroup.SetStar(progressIndex, _achievementInfo.lsState.Count);
            // Example: a count of 3 with 10 needed gives 0.3. Width is then 795 - 238.5 + 3 =
            // 559.5, so the bar's right offset becomes -559.5. The ratio is capped at 1, which
            // gives a width of 3 and keeps the 3-unit inset.
            float progress = (float)_currentValue / (float)_achievementInfo.lsState[progressIndex].neededValue;
            if (progress > 1)
            {
                progress = 1;
            }
            var width = _progressWidth - _progressWidth * progress + 3;
            _transProgress.offsetMax = new Vector2(width < 3 ? -3 : -width, _transProgress.offsetMax.y);
            _imgIcon.sprite = Global.Instance.SpriteCache.GetAchievementIcon(_achievementInfo.lsState[progressIndex].iconId);
            _txtDesUncomplete.text = string.Format("{0} ({1}/{2})", _achievementInfo.lsState[progressIndex].description, _currentValue, _achievementInfo.lsState[progressIndex].neededValue);
            // Only the first reward of the tier is displayed. Types other than Coin and Diamond
            // leave the text and color as they were.
            switch (_achievementInfo.lsState[progressIndex].lsReward[0].type)
            {
                case RewardType.Coin:
                    _txtRewardValue.color = _coinColor;
                    _txtRewardValue.text = string.Format("<sprite=\"text_icon\" name=\"coin\"> <font=\"Clash-Regular SDF\" material=\"Clash-Regular-Outline-Orange\">{0}</font>", _achievementInfo.lsState[progressIndex].lsReward[0].value);
                    break;
                case RewardType.Diamond:
                    _txtRewardValue.color = _gemColor;
                    _txtRewardValue.text = string.Format("<sprite=\"text_icon\" name=\"gem\"> <font=\"Clash-Regular SDF\" material=\"Clash-Regular-Outline-Blue\">{0}</font>", _achievementInfo.lsState[progressIndex].lsReward[0].value);
                    break;
            }
            // Sets priority 1 when the tier is claimable and 2 when it is still in progress.
            _priotyId = claimable ? 1 : 2;
            _btnClaim.interactable = claimable;
            _btnClaim.SetSprite(claimable ? _activeSprite : _inactiveSprite);
            // Clearing listeners first stops repeated refreshes from stacking the claim handler,
            // which would pay the reward several times per click.
            _btnClaim.onClick.RemoveAllListeners();
            _btnClaim.onClick.AddListener(OnButtonClaimClick);
            _completeGroup.SetActive(false);
            _uncompleteGroup.SetActive(true);

            if (_isLastCell)
            {
                Menu.Instance.AchievementPanel.SortCells();
            }
        }

        /// <summary>
        /// Pays only the first reward of the current tier: coins or gems, with other types paying
        /// nothing. It then marks the tier passed, which lets UpdateProgress move on to the next
        /// tier. Finally it re-sorts the panel, since this cell's priority may have changed.
        /// </summary>
        private void OnButtonClaimClick()
        {
            switch (_achievementInfo.lsState[_currentStateIndex].lsReward[0].type)
            {
                case RewardType.Coin:
                    PrefData.UpdateCoin(_achievementInfo.lsState[_currentStateIndex].lsReward[0].value, SMScene.Achievement);
                    break;
                case RewardType.Diamond:
                    PrefData.UpdateGem(_achievementInfo.lsState[_currentStateIndex].lsReward[0].value, SMScene.Achievement, true);
                    break;
            }
            PrefData.SetPassedAchievement(_achievementInfo.PrefKey, _achievementInfo.lsState[_currentStateIndex].Id, true);
            UpdateProgress();
            Menu.Instance.AchievementPanel.SortCells();
        }

        private void OnButtonAddClick()
        {
            // Raises the stored pref count by one and redraws.
            PrefData.SetInt(_achievementInfo.PrefKey, _currentValue + 1);
            UpdateProgress();
        }

        private void OnButtonRemoveClick()
        {
            // Lowers the stored count by one, never going below 0.
            PrefData.SetInt(_achievementInfo.PrefKey, _currentValue <= 0 ? 0 : _currentValue - 1);
            UpdateProgress();
        }

        private void OnButtonResetClick()
        {
            // Clears the passed flag of every tier, then zeroes the count, so every tier can be
            // claimed again once it is reached.
            foreach (var state in _achievementInfo.lsState)
            {
                PrefData.SetPassedAchievement(_achievementInfo.PrefKey, state.Id, false);
            }

            PrefData.SetInt(_achievementInfo.PrefKey, 0);
            UpdateProgress();
        }

        private void UpdateIconImage()
        {
            if(GameManager.ScreenRatio.Equals(ScreenRatio.Ratio4x3))
            {
                // Only 4:3 screens resize the icon, using SetSizeByPercent(75).
                _imgIcon.rectTransform.SetSizeByPercent(75);
            }
        }

        public int GetPrioty()
        {
            return _priotyId;
        }
    }
}
