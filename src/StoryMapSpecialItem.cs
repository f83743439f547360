/*
 * A special-zone button with a daily ticket count. It shows the zone's tickets out of three and
 * refreshes when a GoSpecialMap event names its zone. It sells extra tickets for gems, at most
 * GameConfig.SpecialPurchaseTimesMax times a day. A click with tickets left sets special mode for
 * the zone and opens the equipment panel; Global.GoGameScene spends the ticket when the battle
 * starts.
 */
using UnityEngine;
using UnityEngine.UI;
using Sydelio.Common;
using TMPro;
using System;

public class StoryMapSpecialItem : StoryMapItem
{
    [SerializeField] ButtonBase btnBuyPlayCount;
    [SerializeField] TextMeshProUGUI txtPlayCount;
    [SerializeField] Image icon;
    [SerializeField] public ZoneName _zoneName;
    [SerializeField] int minuteCoutdown = 5;

    void Start()
    {
        AssignButtonEvent();
        EventDispatcher.AddListener(EventKey.GoSpecialMap, UpdateTicket);
    }

    [ContextMenu("Clear turn play")]
    public void ClearAllTurnPlay()
    {
        PrefData.SetSpecialGiveTicket(_zoneName, 0);
        PrefData.SetSpecialGiveTicket(_zoneName, 0);
    }

    void OnEnable()
    {
        UpdateTextTicket();
        // The buy button is shown and hidden together with this item.
        btnBuyPlayCount.gameObject.SetActive(true);
    }

    private void OnDisable()
    {
        btnBuyPlayCount.gameObject.SetActive(false);
    }
    
    void UpdateTicket(object a)
    {
        // The event payload must be a ZoneName, and items for other zones ignore it.
        ZoneName zone = (ZoneName)a;

        if (zone == _zoneName)
        {
            UpdateTextTicket();
        }
    }

    void UpdateTextTicket()
    {
        var playTime = PrefData.GetTotalSpecialTicket(_zoneName);
        txtPlayCount.text = playTime + "/3";
        // With no tickets, the item's own button cannot be clicked.
        GetComponent<ButtonBase>().interactable = playTime > 0;
    }

    void AssignButtonEvent()
    {
        btnBuyPlayCount.onClick.AddListener(OnBuyTicketSpecialClicked);
    }

    void OnBuyTicketSpecialClicked()
    {
        int purchaseCount = PrefData.GetSpecialPurchasedTimesToday(_zoneName);
        if (purchaseCount >= GameConfig.SpecialPurchaseTimesMax)
        {
            NotificationText.Instance.Show("你今天已经够买了，明天再来!", NotificationText.NoticeType.Error);
            return;
        }
        // The first purchase of the day costs 10 gems and the second 20. With a count of 0 the
        // cost is 10, with 1 it is 20, and with 2 the check above refuses.
        int gemCost = purchaseCount == 0 ? 10 : 20;

        string msg = string.Format("你想花钱继续此次任务吗\n花费 {0} {1}", gemCost, "<sprite=\"text_icon\" name=\"gem\"/>");


        Action<int> actionYes = (int cost) =>
        {
            // The balance is checked when the player confirms. On success the gems are taken,
            // today's purchase count and the purchased tickets each rise by one, and the label
            // refreshes.
            if (PrefData.CurrentGem < cost)
            {
                NotificationText.Instance.Show("宝石不足!", NotificationText.NoticeType.Error);
                return;
            }
            else
            {
                PrefData.UpdateGem(-gemCost, SMScene.Home);
                PrefData.SetSpecialPurchasedTimesToday(_zoneName, purchaseCount + 1);
                PrefData.SetSpecialPurchasedTicket(_zoneName, PrefData.GetSpecialPurchasedTicket(_zoneName) + 1);
                UpdateTextTicket();
            }
        };

        Popup.Instance.ShowConfirmPopup(() => actionYes(gemCost), null, msg, string.Empty, true, "是的", "取消");        
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SetReferenceObject1(Image icon, ButtonBase mainBtn, ButtonBase bBuyPlayCount, TextMeshProUGUI tPlaycount)
    {
        this.icon = icon;
        this.mainButton = mainBtn;
        this.btnBuyPlayCount = bBuyPlayCount;
        this.txtPlayCount = tPlaycount;
    }

    public override void OnClicked()
    {
        if(_zoneName == 0)
        {
            // An unset zone is only logged, and the click still goes on.
            Logs.LogError("ZoneName in StoryMapSpecialItem not set value yet");
        }
        if (PrefData.GetTotalSpecialTicket(_zoneName) <= 0)
        {
            // This uses a literal 2 while the buy handler uses GameConfig.SpecialPurchaseTimesMax,
            // so the two must be changed together.
            if (PrefData.GetSpecialPurchasedTimesToday(_zoneName) < 2)
            {
                NotificationText.Instance.Show("点击下方按钮购买", NotificationText.NoticeType.Error);
            }
            else
            {
                NotificationText.Instance.Show("你今天已经够买了，明天再来!", NotificationText.NoticeType.Error);
            }
        }
        else
        {
            Global.Instance.SetSpecialMode(_zoneName);
            Menu.Instance.ShowEquipmentPanel(this);
        }        
    }
}
