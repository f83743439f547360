/*
 * Shows one login day's (or one play-time mission's) flag reward and chest icon and handles its
 * claim: flags are granted, a chest popup opens, the day or mission is recorded, and then the
 * parent's callback runs.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Login47Item : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI flagAm;
    [SerializeField]
    private Image iconChest;
    [SerializeField]
    private TextMeshProUGUI day;
    [SerializeField]
    public Image tick;
    [SerializeField]
    public ButtonBase btnClaim;

    public Daily47Infor data;
    public bool playTime;

    public void Init(Daily47Infor data, Sprite chestIcon, System.Action onUpdateLoginState, bool playTime = false)
    {
        this.data = data;
        this.playTime = playTime;
        flagAm.text = data.rewardAmount.ToString();
        iconChest.sprite = chestIcon;
        day.text = playTime ? data.id + " 分钟" : "今天 " + data.id;


        btnClaim.onClick.AddListener(() =>
        {
            Claim();
            onUpdateLoginState?.Invoke();
        });
    }

    private void Claim()
    {
        NotificationText.Instance.Show(string.Format("你得到 {0} 旗帜", data.rewardAmount), NotificationText.NoticeType.Info);
        PrefData.UpdateFlag(data.rewardAmount);
        // The chest id is the reward type's offset from LogTime, so a type two entries after
        // LogTime gives id 2.
        var id = (int)data.rewardType - (int)Shop.BuyType.LogTime;
        Popup.Instance.ShowPopup<OpenChestPopup>(Global.Instance.PrefabCache.OpenChestPopup, DataManager.instance.GetChestInfo(id));
        if (playTime)
        {
            DataManager.instance.ClaimPlayTime47(data.id);
        }
        else
        {
            DataManager.instance.ClaimLogin47(data.id);
        }
    }
}
