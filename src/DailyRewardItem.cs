/*
 * Drives one day slot of a daily reward list. Init works out a state from the saved count of
 * claimed days, the saved check-in date and the server time, draws the slot, and wires its button
 * to pass GetReward to the panel through AssignClaimEvent. A slot that is both CLAIMABLE and the
 * current day presses its own button at once, so the panel's claim buttons already hold its
 * handler. GetReward grants the reward; after one call, or two when the panel's isOpen2Times is
 * set, UpdateCheckinDate saves the claim and has the panel call Init again on every slot.
 */
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardItem : MonoBehaviour
{

    [SerializeField]
    private ButtonBase button;

    [SerializeField]
    private Image imgReward;
    
    [SerializeField]
    private Image imgTick;

    [SerializeField]
    private Image imgIcon;

    [SerializeField]
    private TMP_Text txtReward;

    [SerializeField]
    private TMP_Text txtDay;

    [Header("Color Settings")]
    [SerializeField]
    private Color claimedColor;

    [SerializeField]
    private Color claimableColor;

    /// <summary>
    /// True for the slot whose day equals the today value passed to Init; once a day has been
    /// saved, the server date must also be on or after the saved check-in date.
    /// </summary>
    public bool IsCurrentDay { get; private set; }

    private DailyRewardReward rewardInfo;

    /// <summary>
    /// True only while the slot is CLAIMABLE and the current day. The panel reads it to decide
    /// whether its claim buttons are shown.
    /// </summary>
    public bool claimable;

    private RewardState rewardState;

    private int day;

    /// <summary>
    /// Counts GetReward calls made in double-claim mode; the check-in is saved only when it reaches
    /// exactly 2.
    /// </summary>
    private int openTimes;

    public void Init(DailyRewardInfor info, int today, int savedDay, DateTime date)
    {
        day = info.day;
        rewardInfo = info.lsReward[0];
        txtDay.text = info.day.ToString();
        // No day saved yet: every slot starts CLAIMABLE, but only day 1 (today = 1) is current, so
        // only that slot can be claimed.
        if (savedDay == 0)
        {
            IsCurrentDay = info.day == today;
            rewardState = RewardState.CLAIMABLE;
        }
        else
        {
            if (DataManager.instance.ServerSetting == null)
                Debug.LogError("NullRef Server Setting");
            else
            {
                var d = DataManager.instance.ServerSetting.Time.ToDateTime();
                Debug.Log(d.ToString());
            }
            // Uses >= so that on the same date as the last claim the next day still counts as
            // current (the panel puts its border there), even though its state below becomes
            // NEXTDAY. Example: savedDay 3, today 4, last check-in yesterday, server date today:
            // day 4 is current.
            IsCurrentDay = info.day == today && DataManager.instance.ServerSetting != null && DataManager.instance.ServerSetting.Time.ToDateTime().Date >= date.Date;
            // Example with savedDay 3: days 1 to 3 become CLAIMED. Day 4 becomes CLAIMABLE only if
            // the server date is later than the saved check-in date, and NEXTDAY otherwise. Days 5
            // and up are NEXTDAY.
            if (info.day <= savedDay)
            {
                rewardState = RewardState.CLAIMED;
            }
            else if(info.day - 1 == savedDay && DataManager.instance.ServerSetting != null)
            {
                if(DataManager.instance.ServerSetting.Time.ToDateTime().Date > date.Date)
                    rewardState = RewardState.CLAIMABLE;
                else
                    rewardState = RewardState.NEXTDAY;
            }
            else
            {
                rewardState = RewardState.NEXTDAY;
            }
        }
        DailyRewardReward reward = info.lsReward[0];
        button.SetSprite(Menu.Instance.DailyRewardPanel.GetRewardSprite(reward.type));
        // The icon is set after a 0.05 s delay; the closure uses the reward captured above. Reward
        // types other than the three spell kinds hide the icon.
        DOVirtual.DelayedCall(0.05f, () =>
        {
            if (reward.type == RewardType.CSpells)
            {
                imgIcon.sprite =Global.Instance.SpriteCache.GetCommonSprite("spell_hero");
                FitSizeIcon();
            }
            else if (reward.type == RewardType.WSpells)
            {
                imgIcon.sprite = Global.Instance.SpriteCache.GetCommonSprite("spell_sword");
                FitSizeIcon();
            }
            else if (reward.type == RewardType.PSpells)
            {
                imgIcon.sprite = Global.Instance.SpriteCache.GetCommonSprite("spell_pet");
                FitSizeIcon();
            }
            else
            {
                imgIcon.gameObject.SetActive(false);
            }
        });

        txtReward.text = reward.value.ToString();
        UpdateClaimableState();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the icon, then after another 0.05 s calls OnFitSize if a FitSizeTool is on the same
    /// object.
    /// </summary>
    private void FitSizeIcon()
    {

        imgIcon.gameObject.SetActive(true);
        DOVirtual.DelayedCall(0.05f, () =>
        {
            var fit = imgIcon.GetComponent<FitSizeTool>();
            if (fit)
            {
                fit.OnFitSize();
            }
        });

    }

    private void UpdateClaimableState()
    {
        // NEXTDAY slots stay interactable, so tapping one reaches GetReward and shows the wait
        // popup. Only CLAIMED slots get the claimed colour and the tick.
        button.interactable = rewardState == RewardState.CLAIMABLE || rewardState == RewardState.NEXTDAY;
        button.SetImageColor(button.interactable ? claimableColor : claimedColor);
        imgTick.enabled = !button.interactable;
        txtReward.color = button.interactable ? claimableColor : claimedColor;
        txtDay.color = button.interactable ? claimableColor : claimedColor;
        claimable = rewardState == RewardState.CLAIMABLE && IsCurrentDay;
        // Init runs again on the same slots after each claim, so old listeners are dropped to keep
        // one handler per button.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() =>
        {
            // Hands the panel this slot's GetReward, whether the reward is a chest (which changes
            // how the panel waits between double claims), and whether it can be claimed now.
            Menu.Instance.DailyRewardPanel.AssignClaimEvent(GetReward, rewardInfo.type == RewardType.Chest1 || rewardInfo.type == RewardType.Chest2 || rewardInfo.type == RewardType.Chest3 || rewardInfo.type == RewardType.Chest4, claimable);
        });
        // Pressing the button here makes the panel's onClaim point at the claimable slot without
        // any tap.
        if (claimable)
        {
            button.onClick.Invoke();
        }
    }

    private void GetReward()
    {
        // With no server settings the claim can't be dated, so a popup is shown and GetReward is
        // passed as the callback for UpdateServerSetting to retry.
        if (DataManager.instance.ServerSetting == null)
        {
            Popup.Instance.ShowConfirmPopup(null, "噢! 请检查你的连接!", true);
            DataManager.instance.UpdateServerSetting(GetReward);
            return;
        }
        Debug.LogFormat("Is x2 {0}  OpenTimes {1} claimable {2}",Menu.Instance.DailyRewardPanel.isOpen2Times, openTimes,claimable);
        if (!claimable)
        {
            Popup.Instance.ShowConfirmPopup(null, "噢! 你可以在明天购买，请耐心等待!", true);
        }
        else
        {
            // Claiming day 28 turns on the rate popup flag.
            if (!PrefData.CanShowRatePopup && day == 28)
            {
                PrefData.CanShowRatePopup = true;
            }
            // Chest rewards open the chest popup for chest 1 to 4. Coin, gem and spell rewards are
            // added through PrefData and announced. Any other type grants nothing, but the
            // check-in below is still saved.
            switch (rewardInfo.type)
            {
                case RewardType.Chest1:
                    {
                       Popup.Instance.ShowPopup<OpenChestPopup>(Global.Instance.PrefabCache.OpenChestPopup,DataManager.instance.GetChestInfo(1), null, true);
                        break;
                    }
                case RewardType.Chest2:
                    {
                       Popup.Instance.ShowPopup<OpenChestPopup>(Global.Instance.PrefabCache.OpenChestPopup,DataManager.instance.GetChestInfo(2), null, true);
                        break;
                    }
                case RewardType.Chest3:
                    {
                       Popup.Instance.ShowPopup<OpenChestPopup>(Global.Instance.PrefabCache.OpenChestPopup,DataManager.instance.GetChestInfo(3), null, true);
                        break;
                    }
                case RewardType.Chest4:
                    {
                       Popup.Instance.ShowPopup<OpenChestPopup>(Global.Instance.PrefabCache.OpenChestPopup,DataManager.instance.GetChestInfo(4), null, true);
                        break;
                    }
                case RewardType.Coin:
                    {
                        PrefData.UpdateCoin(rewardInfo.value, SMScene.DailyReward);
                        NotificationText.Instance.Show($"你得到 {rewardInfo.value} <sprite=\"text_icon\" name=\"coin\"/>", NotificationText.NoticeType.Info);
                        break;
                    }
                case RewardType.Diamond:
                    {
                        PrefData.UpdateGem(rewardInfo.value, SMScene.DailyReward, true);
                        NotificationText.Instance.Show($"你得到 {rewardInfo.value} <sprite=\"text_icon\" name=\"gem\"/>", NotificationText.NoticeType.Info);
                        break;
                    }
                case RewardType.CSpells:
                    {
                        PrefData.UpdateSpellsHero(rewardInfo.value, SMScene.DailyReward, true);
                        NotificationText.Instance.Show($"你得到 {rewardInfo.value} <sprite=\"text_spells\" name=\"hero\"/>", NotificationText.NoticeType.Info);
                        break;
                    }
                case RewardType.WSpells:
                    {
                        PrefData.UpdateSpellsSword(rewardInfo.value, SMScene.DailyReward, true);
                        NotificationText.Instance.Show($"你得到 {rewardInfo.value} <sprite=\"text_spells\" name=\"sword\"/>", NotificationText.NoticeType.Info);
                        break;
                    }
                case RewardType.PSpells:
                    {
                        PrefData.UpdateSpellsPet(rewardInfo.value, SMScene.DailyReward, true);
                        NotificationText.Instance.Show($"你得到 {rewardInfo.value} <sprite=\"text_spells\" name=\"pet\"/>", NotificationText.NoticeType.Info);
                        break;
                    }
            }
            // In double-claim mode the panel calls this twice; saving on the first call would have
            // UpdateData mark the slot as claimed before the second grant.
            if (Menu.Instance.DailyRewardPanel.isOpen2Times)
            {
                openTimes++;
                if (openTimes == 2)
                    UpdateCheckinDate();
            }
            else
                UpdateCheckinDate();
        }

    }

    /// <summary>
    /// Clears claimable first, then stores the server time as the check-in date and raises the
    /// claimed-day count by one. UpdateData then runs Init again on all slots, this one included,
    /// with the new values.
    /// </summary>
    void UpdateCheckinDate()
    {
        claimable = false;
        PrefData.DailyRewardCheckinDate = DataManager.instance.ServerSetting.Time.ToDateTime();
        PrefData.DailyRewardChecked = PrefData.DailyRewardChecked + 1;
        Menu.Instance.DailyRewardPanel.UpdateData();
        if (HomeScene.Instance != null)
        {
            HomeScene.Instance.CheckDailyLogin();
        }
        else
        {
            Sydelio.Common.Logs.LogError("HomeScene is null");
        }
    }

    /// <summary>
    /// CLAIMED: taken, shown with a tick and not interactable. CLAIMABLE: can be taken if it is
    /// also the current day. NEXTDAY: interactable, but a tap only shows the wait popup.
    /// </summary>
    private enum RewardState
    {
        CLAIMED,
        CLAIMABLE,
        NEXTDAY
    }
}
