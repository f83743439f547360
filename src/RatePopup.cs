/*
 * A star-rating flow. Each MyToggle dispatches OnRateStars with its index. While shown, RatePopup
 * stores the rating and after 1 s sends 5 stars to the store and any other rating to a feedback
 * form that opens mail. The first time RatePopupDone is false, a reward is granted: coins for
 * older users, gems for newer ones. Older users get coins again while ShowRatePopupBonusTimes is
 * at most 1. Each Open method activates one of the three panels, hides the other two and points
 * closeButton at that panel's close button.
 */
using DG.Tweening;
using Sydelio.Common;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Sydelio;

/// <summary>
/// Index is 0-based, and DoRate adds 1 to turn it into a star count.
/// </summary>
public class MyToggle : Toggle, IPointerClickHandler
{
    public bool IsClicked;
    public int Index;

    public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        IsClicked = true;
        EventDispatcher.Dispatch(EventKey.OnRateStars, Index);
    }
}

public class RatePopup : MonoFrame
{
    [SerializeField]
    TextMeshProUGUI txtContent;

    [SerializeField]
    RectTransform ratePanel, feedbPanel, refundPanel;

    [SerializeField]
    ButtonBase btnCloseRate, btnCloseFeedb, btnCloseRefund;

    [SerializeField]
    private MyToggle[] stars;

    [SerializeField]
    ButtonBase btnSendFb;

    [SerializeField]
    ButtonBase confirmRefund;

    [SerializeField]
    TMP_InputField txtFeedb;

    [SerializeField]
    TextMeshProUGUI txtDes;

    [SerializeField]
    bool isOlderUser;

    /// <summary>
    /// This flag stops a second rating from scheduling another store or feedback jump until the
    /// next Show resets it.
    /// </summary>
    bool isDirectFbOrStore = false;
    /// <summary>
    /// This flag makes sure the button listeners are added only once across Shows. The event
    /// listener is added on every Show and removed in Hide.
    /// </summary>
    bool isAssigned = false;

    string olderContent = "评 5 星可得到 4000 金币哦!";
    string newerContent = "评 5 星可得到 10 宝石哦!";

    string email_string = "feedback@studio.example";

    string subject_string = "[Swordman Reforged] User feeback";
    string body_string = string.Empty;

    private void AssignVariable()
    {
        EventDispatcher.AddListener(EventKey.OnRateStars, DoRate);
        if (isAssigned) return;
        isAssigned = true;

        btnCloseRate.onClick.AddListener(() => 
        {
            ratePanel.gameObject.SetActive(false);
            Hide();
        });

        btnCloseFeedb.onClick.AddListener(() =>
        {
            feedbPanel.gameObject.SetActive(false);
            Hide();
        });

        btnCloseRefund.onClick.AddListener(() =>
        {
            refundPanel.gameObject.SetActive(false);
            Hide();
        });

        confirmRefund.onClick.AddListener(() =>
        {
            refundPanel.gameObject.SetActive(false);
            Hide();
        });

        btnSendFb.onClick.AddListener(SendFeeb);
    }

    public override void Hide(bool animated = true)
    {
        base.Hide(animated);
        EventDispatcher.RemoveListener(EventKey.OnRateStars, DoRate);
    }

    public override void Show(object data = null,bool animated = false)
    {
        Menu.Instance.HideAll();
        AssignVariable();
        isDirectFbOrStore = false;
        btnCloseRate.gameObject.SetActive(false);

        if (data != null)
        {
            isOlderUser = (bool)data;
        }

        // The close button appears after 2 s for older users and 4 s for newer ones. The trailing
        // true makes the delay ignore Time.timeScale.
        DOVirtual.DelayedCall(isOlderUser ? 2 : 4, () => 
        {
            btnCloseRate.gameObject.SetActive(true);
        }, true);
        
        txtContent.text = isOlderUser ? olderContent : newerContent;
        OpenRate();
        // This pre-fills the last rating. SetRateStars(3), for example, turns on toggles 0, 1 and
        // 2 and turns off the rest.
        SetRateStars(PrefData.LastStarsRate);

        // The base Show runs last, after the text and panels are set.
        base.Show(data, animated);
    }

    void SetRateStars(int amount)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].isOn = i < amount;
        }
    }

    void DoRate(object i)
    {
        // For example, toggle Index 4 gives 5 stars, which are saved and drawn, and the store
        // opens after 1 s.
        int index = (int)i;
        int stars = index + 1;
        PrefData.LastStarsRate = stars;
        SetRateStars(stars);
        
        // Only the first rating in each Show schedules navigation. Later clicks still update and
        // save the stars.
        if (stars == -1 || isDirectFbOrStore) return;
        
        isDirectFbOrStore = true;
        DOVirtual.DelayedCall(1f, () =>
        {
            if (stars == 5)
            {
                GoToStore();
                return;
            }

            OpenFeeback();
        }, true);
    }

    void GoToStore()
    {
        Utilities.ShowAppInStore();
        // This is the first-time reward branch. It pays once, marks the popup done and shows the
        // refund panel.
        if (!PrefData.RatePopupDone)
        {
            if (isOlderUser) PrefData.UpdateCoin(4000, SMScene.Rate);
            else PrefData.UpdateGem(10, SMScene.Rate);
            PrefData.RatePopupDone = true;
            OpenRefund(isOlderUser);
        }
        else
        {
            // Repeat rewards go only to older users and only as coins. Everyone else just closes.
            if (isOlderUser && PrefData.ShowRatePopupBonusTimes <= 1)
            {
                PrefData.UpdateCoin(4000, SMScene.Rate);
                OpenRefund(isOlderUser);
            }
            else
            {
                Hide(true);
            }
        }
    }

    void OpenRate()
    {
        ratePanel.gameObject.SetActive(true);
        feedbPanel.gameObject.SetActive(false);
        refundPanel.gameObject.SetActive(false);
        closeButton = btnCloseRate;
    }

    void OpenFeeback()
    {
        ratePanel.gameObject.SetActive(false);
        feedbPanel.gameObject.SetActive(true);
        refundPanel.gameObject.SetActive(false);
        closeButton = btnCloseFeedb;
    }

    void OpenRefund(bool isOlder)
    {
        if (isOlder)
        {
            // The sprite tag draws an inline coin icon from TextMeshPro's "text_icon" sprite
            // asset.
            txtDes.text = "你得到 4000 <sprite=\"text_icon\" name=\"coin\"/> 评分奖励";
        }
        else
        {
            txtDes.text = "你得到 10 <sprite=\"text_icon\" name=\"gem\"/> 评分奖励";
        }
         
        ratePanel.gameObject.SetActive(false);
        feedbPanel.gameObject.SetActive(false);
        refundPanel.gameObject.SetActive(true);
        closeButton = btnCloseRefund;
    }
    
    void SendFeeb()
    {
        body_string = txtFeedb.text;
        // After a 0.5 s delay that ignores time scale, the mail app opens and the same reward
        // branches as GoToStore apply.
        DOVirtual.DelayedCall(0.5f, () =>
        {
            feedbPanel.gameObject.SetActive(false);
            sendEMailToSingleRecipient();
            if (!PrefData.RatePopupDone)
            {
                if (isOlderUser) PrefData.UpdateCoin(4000, SMScene.Rate);
                else PrefData.UpdateGem(10,SMScene.Rate);
                PrefData.RatePopupDone = true;
                OpenRefund(isOlderUser);
            }
            else
            {
                if (isOlderUser && PrefData.ShowRatePopupBonusTimes <= 1)
                {
                    PrefData.UpdateCoin(4000, SMScene.Rate);
                    OpenRefund(isOlderUser);
                }
                else
                {
                    Hide(true);
                }
            }
        }, true);
       
    }

    /// <summary>
    /// ContextMenu lets this reset be run from the component's inspector menu in the editor.
    /// </summary>
    [ContextMenu("Reset Rate")]
    void ResetRate()
    {
        PrefData.ShowRatePopupTimes = 0;
        PrefData.RatePopupDone = false;
    }

    private void sendEMailToSingleRecipient()
    {

        string email = email_string;
        string subject = EscapeURLFunction(subject_string);
        string body = EscapeURLFunction(body_string);

        // The URL is built as a mailto link, with the subject and the typed feedback as escaped
        // query values.
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);

    }

    private string EscapeURLFunction(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    public static float GetTimeFromLastShowToNow()
    {
        // The difference is divided by 3600. If both values are in seconds this gives hours, so
        // 5400 becomes 1.5.
        return (((float)(Utilities.GetCurrentUnixTime() - PrefData.LastShowRate)) / 60 / 60);
    }
}
