/*
 * One offer of the event shop: a chest for flags. An offer with a buy limit above one shows how
 * many buys are left and closes when none are.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Shop47Item : MonoBehaviour
{
    [SerializeField] private Image iconChest;
    [SerializeField] private TextMeshProUGUI txtPrice;
    [SerializeField] private TextMeshProUGUI txtLimit;
    [SerializeField] private ButtonBase btnBuy;

    private Shop47Infor data;
    private int index;

    private int ChestId
    {
        // The enum value minus LogTime is the chest id: Chest2 (2) minus LogTime (0) gives 2, the
        // id GetChestInfo takes.
        get { return (int)data.RewardType - (int)Shop.BuyType.LogTime; }
    }

    public void Init(Shop47Infor data, int index)
    {
        this.data = data;
        this.index = index;
        iconChest.sprite = Global.Instance.SpriteCache.GetShopUISprite(DataManager.instance.GetChestInfo(ChestId).ImageName);
        txtPrice.text = "<sprite=\"text_icon\" name=\"flag\"> " + data.Price;
        btnBuy.onClick.AddListener(Buy);
        UpdateState();
    }

    private void UpdateState()
    {
        // A limit of 0 or 1 counts as unlimited: the counter is hidden and the button stays on
        // whatever the buy count.
        var limited = data.BuyLimit > 1;
        // Buys are counted by the offer's list position, not its Id; for example, limit 3 with 1
        // buy shows 2/3, and at 3 buys it shows 0/3 with the button off.
        var left = data.BuyLimit - DataManager.instance.GetShop47BuyTime(index);
        txtLimit.gameObject.SetActive(limited);
        txtLimit.text = left + "/" + data.BuyLimit;
        btnBuy.SetState(!limited || left > 0);
    }

    private void Buy()
    {
        // The limit is checked again when the button is tapped; unlimited offers skip the check.
        if (data.BuyLimit > 1 && DataManager.instance.GetShop47BuyTime(index) >= data.BuyLimit)
        {
            return;
        }

        // A shortfall shows an error notice and spends nothing.
        if (PrefData.CurrentFlag < data.Price)
        {
            NotificationText.Instance.Show("旗不足!", NotificationText.NoticeType.Error);
            return;
        }

        // The flags are spent and the buy recorded before the popup opens, so UpdateState then
        // reads the new count.
        PrefData.UpdateFlag(-data.Price);
        DataManager.instance.BuyItemShop47(index);
        Popup.Instance.ShowPopup<OpenChestPopup>(Global.Instance.PrefabCache.OpenChestPopup, DataManager.instance.GetChestInfo(ChestId));
        UpdateState();
    }
}
