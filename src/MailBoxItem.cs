/*
 * Shows one mail row and claims it at most once. A claimed mail gets a dark mask, and a gift mail
 * also opens a reward popup. Rows compare by their Time text so sorting puts newer mail first, and
 * the mail panel keeps the two index fields to restore and track order.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MailBoxItem : MonoBehaviour, IComparable<MailBoxItem>
{
    [SerializeField] private TextMeshProUGUI txtTitle;
    [SerializeField] private TextMeshProUGUI txtTime;
    [SerializeField] private Image icon;
    [SerializeField] private Image blackMask;
    public MessageInfo MailInfo { private set; get; }
    public int indexBeforeSort;
    public int indexAfterSort;

    public void UpdateMail(MessageInfo mailBoxInfo, Sprite icon)
    {
        MailInfo = mailBoxInfo;
        txtTitle.text = mailBoxInfo.Title;
        txtTime.text = mailBoxInfo.Time;
        this.icon.sprite = icon;
        this.icon.GetComponent<FitSizeTool>().OnFitSize();
        blackMask.gameObject.SetActive(MailInfo.IsClaim);
    }

    public void OnClaimed()
    {
        // Returning when the mail is already claimed keeps a gift popup from opening twice, for
        // example under Claim All.
        if (MailInfo.IsClaim) return;

        MailInfo.IsClaim = true;

        if(blackMask.gameObject.activeInHierarchy == false)
        {
            blackMask.gameObject.SetActive(true);
        }
        if(MailInfo.Type == MailType.Gift)
        {
            GetMailReward(MailInfo.Data);
        }
    }

    private void GetMailReward(GiftReward gift)
    {
        if (gift == null) return;
        Popup.Instance.ShowPopup<GiftCodeRewardPopup>(Global.Instance.PrefabCache.GiftCodeRewardPopup, gift, null, true);
    }

    //Receive time in format yyyy-mm-dd and convert it to array of [dd,mm,yyyy]

    private int[] _convertTimeToArray(string time)
	{
        int[] result = new int[3];
        // Fields fill from index 2 downwards, and each dash moves to the next lower slot. Digits
        // accumulate as value times ten plus digit, so "12-3" gives 12 at index 2 and 3 at index
        // 1. The i >= 0 test stops reading after a third dash.
        for(int i = 2, j = 0; j < time.Length & i >= 0; j++)
		{
            if(time[j] == '-')
			{
                i--;
                continue;
			}
            result[i] = result[i] * 10 + (time[j] - 48);
        }
        return result;
    }

    public int CompareTo(MailBoxItem other)
    {
        string thisTime = MailInfo.Time;
        string otherTime = other.MailInfo.Time;
        // A missing time on either side counts as equal.
        if (thisTime == null || otherTime == null)
		{
            return 0;
		}

        int[] thisTimeArr = _convertTimeToArray(thisTime);
        int[] otherTimeArr = _convertTimeToArray(otherTime);

        //Compare the year firstly. if equal compare the month then. if still equal compare the day.
        //Result: List is sorted from new to old.
        for (int i = thisTimeArr.Length - 1; i >= 0; i--)
		{
            if(thisTimeArr[i] > otherTimeArr[i])
			{
                return -1;
			}
            else if(thisTimeArr[i] < otherTimeArr[i])
			{
                return 1;
			}
        }
        return 0;
    }
}
