/*
 * Shows a won reward with its item pictures, in the same reward popup that the mailbox and the
 * limited packs open for theirs.
 */
using UnityEngine;

public class NotificationController : MonoBehaviour
{
    public static NotificationController Instance { get; private set; }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void PushItemImage(GiftReward reward)
    {
        Popup.Instance.ShowPopup<GiftCodeRewardPopup>(Global.Instance.PrefabCache.GiftCodeRewardPopup, reward, null, true);
    }
}
