/*
 * One gem pack of the shop: its picture, gem amount and bonus, the best value / best seller tags,
 * and the store price. A paid purchase adds the pack's gems and bonus.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GemCoinItem : MonoBehaviour
{
    [SerializeField] private Image imgIcon;
    [SerializeField] private TextMeshProUGUI txtName;
    [SerializeField] private TextMeshProUGUI txtAmount;
    [SerializeField] private TextMeshProUGUI txtBonus;
    [SerializeField] private GameObject tagBestValue;
    [SerializeField] private GameObject tagBestSeller;
    [SerializeField] private ButtonBase btnBuy;

    /// <summary>
    /// The pack on show, kept by Init so that SetUpWithGem and the purchase callbacks can read its
    /// id, cost and amounts.
    /// </summary>
    private SMShopCoinGem info;

    public void Init(SMShopCoinGem item, bool bestValue, bool bestSeller)
    {
        info = item;
        txtName.text = item.Name;
        imgIcon.sprite = Global.Instance.SpriteCache.GetShopUISprite(item.Image);
        imgIcon.SetNativeSize();
        tagBestValue.SetActive(bestValue);
        tagBestSeller.SetActive(bestSeller);

        // Without clearing, each Init on a reused item would add another OnClickButtonBuy, and one
        // tap would start several purchases.
        btnBuy.onClick.RemoveAllListeners();
        btnBuy.onClick.AddListener(OnClickButtonBuy);
        SetUpWithGem();
    }

    public void SetUpWithGem()
    {
        // IntValue1 is the base gem amount, written after a TextMeshPro sprite tag that draws the
        // gem icon.
        txtAmount.text = "<sprite=\"text_icon\" name=\"gem\"/>" + info.IntValue1;
        // IntValue2 is the bonus; the label hides when the bonus is zero or less, though its text
        // is still set.
        txtBonus.gameObject.SetActive(info.IntValue2 > 0);
        txtBonus.text = "+" + info.IntValue2;

        var market = MonoService<UnityIap>.Instance.GetLocalPrice(info.Id, info.cost, "$", "USD");
        // The title is the price followed by its symbol, so 4.99 with "$" reads "4.99$".
        btnBuy.SetTitle("" + market.localizedPrice + market.symbol, ButtonBase.TitleType.Text);
    }

    private void OnClickButtonBuy()
    {
        MonoService<UnityIap>.Instance.Buy(info.Id, OnBuySuccess, OnBuyFailed);
    }

    private void OnBuySuccess()
    {
        // The gems credited are base plus bonus, so 100 and 20 give 120, counted as a shop
        // purchase.
        PrefData.UpdateGem(info.IntValue1 + info.IntValue2, SMScene.Shop, true);
        NotificationText.Instance.Show(string.Format("购买 {0} 成功", info.Name), NotificationText.NoticeType.Info);
    }

    private void OnBuyFailed()
    {
        // A failed or cancelled purchase grants nothing and only shows an error notice.
        NotificationText.Instance.Show("推送失败!", NotificationText.NoticeType.Error);
    }
}
