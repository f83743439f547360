/*
 * Displays one limited-time pack in the shop and runs its purchase flow. Init fills the visuals,
 * then UpdateButtonBuyState sets up the buy button and UpdateOpenState decides whether the pack is
 * upcoming, finished or on sale. UpdateOpenState also starts a once-per-second countdown that
 * shares totalTimeLeft with UpdateTotalTimeLeft. A click pays with gems or goes through UnityIap.
 * A successful purchase grants the rewards, and for non-consumable packs it records ownership and
 * refreshes the button.
 */
using DG.Tweening;
using Sydelio;
using Sydelio.Common;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class LimitedPackItem : MonoBehaviour
{
    [SerializeField]
    private Image mainIcon;
    [SerializeField]
    private TextMeshProUGUI txtName;
    [SerializeField]
    private TextMeshProUGUI txtValue;
    [SerializeField]
    private GameObject bonusObj;
    [SerializeField]
    private TextMeshProUGUI txtDescription;
    [SerializeField]
    private TextMeshProUGUI txtTimeLeftCoundown;
    [SerializeField]
    private ButtonBase btnBuy;

    /// <summary>
    /// Seconds until the next boundary: the open time while the pack is upcoming, the end time
    /// while it is on sale. UpdateOpenState sets it and UpdateTotalTimeLeft counts it down.
    /// </summary>
    private double totalTimeLeft = 0;
    /// <summary>
    /// Stays null when Init receives null; in that case Init returns before any other method is set
    /// up to read it.
    /// </summary>
    private LimitedPackInfo info;

    public void Init(LimitedPackInfo infomation)
    {
        this.info = infomation;

        if (this.info == null)
        {
            return;
        }

        this.txtName.text = this.info.name;
        mainIcon.sprite = this.info.mainIcon;
        this.mainIcon.SetNativeSize();
        // Multiplies the current scale rather than setting it, and a non-positive scale counts as
        // 1. For example, a scale of 1.5 turns a local scale of 1 into 1.5.
        this.mainIcon.transform.localScale *= this.info.scale > 0 ? this.info.scale : 1;
        this.mainIcon.rectTransform.anchoredPosition = this.info.anchorPos;
        this.txtValue.text = string.Format("<size=75%>x</size>{0}", this.info.materialValue.ToString());
        bonusObj.SetActive(this.info.hasBonusChest);

        // The button state is set before the open state, so that in the sale window SetState can
        // then enable or disable the button by ownership.
        this.UpdateButtonBuyState();

        this.UpdateOpenState();
    }

    private void UpdateOpenState()
    {
        double currentTime = DataManager.instance.ServerSetting.Time.ToTimeSpan().TotalSeconds;
        double openTime = this.info.openTime.ToTimeSpan().TotalSeconds;
        double endTime = this.info.endTime.ToTimeSpan().TotalSeconds;
        // Times are compared in seconds. Before openTime the pack counts down to opening. After
        // endTime it is shown as finished. Otherwise it is on sale and counts down to endTime.
        if (openTime > currentTime)
        {
            this.txtDescription.text = "即将到来...";
            totalTimeLeft = openTime - currentTime;
            // Any running countdown is cancelled first; two repeating invokes would each decrement
            // totalTimeLeft, making it drop two seconds per real second.
            if (IsInvoking("UpdateTotalTimeLeft"))
            {
                CancelInvoke("UpdateTotalTimeLeft");
            }
            InvokeRepeating("UpdateTotalTimeLeft", 1f, 1f);
            this.btnBuy.gameObject.SetActive(false);
        }
        else if (endTime < currentTime)
        {
            this.txtDescription.text = "已完成!";
            this.txtTimeLeftCoundown.gameObject.SetActive(false);
            this.btnBuy.gameObject.SetActive(false);
        }
        else
        {
            this.btnBuy.gameObject.SetActive(true);
            this.btnBuy.SetState(!PrefData.IsOwnedPack(this.info.packID));
            this.txtDescription.text = "限制包!";
            totalTimeLeft = endTime - currentTime;
            if (IsInvoking("UpdateTotalTimeLeft"))
            {
                CancelInvoke("UpdateTotalTimeLeft");
            }
            InvokeRepeating("UpdateTotalTimeLeft", 1f, 1f);
        }
    }

    private void UpdateButtonBuyState()
    {
        if (PrefData.IsOwnedPack(this.info.packID))
        {
            this.btnBuy.SetState(false);
            this.btnBuy.SetTitle("Owned", ButtonBase.TitleType.TMP);
        }
        else
        {
            // Listeners are replaced rather than added, so repeated calls do not stack purchase
            // handlers.
            this.btnBuy.onClick.RemoveAllListeners();
            this.btnBuy.onClick.AddListener(OnClickButtonBuy);
            // For any currency other than these two, the button title is left unchanged.
            if (this.info.currency == SMCurreny.Diamond)
            {
                this.btnBuy.SetTitle("<sprite=\"text_icon\" name=\"gem\"/>" + this.info.price.ToString(), ButtonBase.TitleType.TMP);
            }
            else if (this.info.currency == SMCurreny.IAP)
            {
                var market = MonoService<UnityIap>.Instance.GetLocalPrice(this.info.packID, this.info.price, "$", "USD");
                // The title is the localized price followed by the symbol that GetLocalPrice
                // returns.
                this.btnBuy.SetTitle("" + market.localizedPrice + market.symbol, ButtonBase.TitleType.Text);
            }
        }
    }

    private void UpdateTotalTimeLeft()
    {
        if (totalTimeLeft > 0)
        {
            // UpdateOpenState refreshes only when a decrement crosses below zero, e.g. 0.5 becomes
            // -0.5 and is clamped to 0. A value that lands exactly on 0 stops the countdown
            // without a refresh.
            totalTimeLeft--;
            this.txtTimeLeftCoundown.text = "<sprite=\"text_icon\" name=\"clock\"/>" + Utilities.ConvertToTimeFormat3(totalTimeLeft);
            if (totalTimeLeft < 0)
            {
                totalTimeLeft = 0;
                this.UpdateOpenState();
            }
        }
    }

    private void OnClickButtonBuy()
    {
        if (this.info.currency == SMCurreny.Diamond)
        {
            // With too few gems, a confirm popup offers to open the Gem tab of the shop. With
            // enough gems, the purchase completes at once; the gems are deducted in
            // OnBuyPackSuccess.
            if (PrefData.CurrentGem < this.info.price)
            {
                Popup.Instance.ShowConfirmPopup(delegate
                {
                    Menu.Instance.ShowShopPanel(ShopPanel.Tab.Gem);
                }, null, string.Format("没有足够的 <sprite=\"text_icon\" name=\"gem\"/>{0}\n要买一些么?", this.info.price), string.Empty, true, "是的", "取消");
            }
            else
            {
                this.OnBuyPackSuccess();
            }
        }
        else if (this.info.currency == SMCurreny.IAP)
        {
            // UnityIap calls back OnBuyPackSuccess or OnBuyPackFailed.
            MonoService<UnityIap>.Instance.Buy(this.info.packID, OnBuyPackSuccess, OnBuyPackFailed);
        }
    }

    private void OnBuyPackSuccess()
    {
        // Only gem purchases deduct currency here; IAP success arrives from the store callback.
        if (this.info.currency == SMCurreny.Diamond)
        {
            PrefData.UpdateGem(-(int)this.info.price, SMScene.Shop, true);
        }

        GiftReward reward = new GiftReward();
        // Each reward kind holds at most one entry, and it is included only when its value or id
        // is positive.
        if (this.info.materialValue > 0)
        {
            reward.Materials = new MaterialSimpleInfo[1] { new MaterialSimpleInfo(this.info.material.id, info.materialValue) };
        }
        if (this.info.characterID > 0)
        {
            reward.Characters = new CharacterSimpleInfo[1] { new CharacterSimpleInfo(this.info.characterID, 1, 0) };
        }

        Popup.Instance.ShowPopup<GiftCodeRewardPopup>(Global.Instance.PrefabCache.GiftCodeRewardPopup, reward, null, true);

        if (this.info.hasBonusChest)
        {
            var chests = DataManager.instance.ChestBaseData.GetChests(this.info.bonusChest);
            if (chests != null && chests.Length > 0)
            {
                // With one chest, index 0 is used. Otherwise Random.Range with int bounds excludes
                // the upper bound, so three chests give an index of 0, 1 or 2.
                Popup.Instance.ShowPopup<OpenChestPopup>(Global.Instance.PrefabCache.OpenChestPopup, chests[chests.Length == 1 ? 0 : UnityEngine.Random.Range(0, chests.Length)], null, true);
            }
        }

        NotificationText.Instance.Show(string.Format("购买 {0} 成功", info.name), NotificationText.NoticeType.Info);

        // Only non-consumable packs are marked owned, which turns the button into the disabled
        // "Owned" state. Consumable packs stay buyable.
        if (this.info.packType == ProductType.NonConsumable)
        {
            PrefData.SetOwnedPack(this.info.packID);
            this.UpdateButtonBuyState();
        }
    }

    private void OnBuyPackFailed()
    {
        NotificationText.Instance.Show("推送失败!", NotificationText.NoticeType.Error);
    }
}
