/*
 * Popup showing a shop chest's contents and price, with a buy path and a free-open path. Show
 * stores the chest passed as data, and Start then fills the view through InitData and wires the
 * buttons, so Show must run before Start. A chest with a cost of zero or less shows only the free
 * button. Otherwise the buy button checks the coin or gem balance, deducts the cost and opens the
 * chest popup. Opening a zero-cost chest starts the stored free-chest timer, and the button stays
 * disabled while that timer flag is set.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System;
using Sydelio.Common;

public class ChestDetailPopup : MonoFrame
{
    [SerializeField] TextMeshProUGUI txtTitle;
    [SerializeField] GameObject matGoS;
    [SerializeField] GameObject matGoA;
    [SerializeField] GameObject matGoB;
    [SerializeField] TextMeshProUGUI txtDescription, txtAmountTotal;
    [SerializeField] TextMeshProUGUI txtMatS, txtMatA, txtMatB;
    [SerializeField] Sprite legendBloomSprite, rareBloomSprite;
    [SerializeField] Image imgChest, imgShining, imgChestBloom;
    [SerializeField] ButtonBase btnBuy;
    [SerializeField] ButtonBase btnFree;
    /// <summary>
    /// Assigned by Show from its data argument. It is null when that argument is not an SMChest.
    /// </summary>
    SMChest chestInfo;

    protected override void Start()
    {
        base.Start();
        InitData(chestInfo);


        btnBuy.onClick.AddListener(Buy);
        // Only Free-type chests get the free-button handler. For other types the free button,
        // which InitData may still show, has no listener.
        if (chestInfo.Type != SMChestType.Free) return;
        btnFree.onClick.AddListener(ShowFree);
        if (PrefData.HasFreeChestTimer) { btnFree.SetInteract(false, 0); }

    }



    void InitData(SMChest chest)
    {
        gameObject.SetActive(true);
        chestInfo = chest;

        txtTitle.text = chestInfo.Name;
        txtDescription.text = chestInfo.Description;
        // The total is the sum of the three tiers. For example, S 2, A 3 and B 5 display "x10".
        txtAmountTotal.text = $"x{chestInfo.SMaterialAmount + chestInfo.AMaterialAmount + chestInfo.BMaterialAmount}";
        var txtSR = matGoS.GetComponent<TextMeshProUGUI>();
        // Only ids 3 and 4 relabel the S row's own text. Other ids keep whatever label it already
        // has.
        if (chest.Id == 3) {
            txtSR.text = "S";
        } else if (chest.Id == 4) {
            txtSR.text = "S,P";
        }
        
        if (chestInfo.SMaterialAmount > 0)
        {
            matGoS.SetActive(true);
            txtMatS.text = string.Format("x{0}", chestInfo.SMaterialAmount);
        }
        else
        {
            matGoS.SetActive(false);
        }

        if (chestInfo.AMaterialAmount > 0)
        {
            matGoA.SetActive(true);
            txtMatA.text = string.Format("x{0}", chestInfo.AMaterialAmount);
        }
        else
        {
            matGoA.SetActive(false);
        }

        if (chestInfo.BMaterialAmount > 0)
        {
            matGoB.SetActive(true);
            txtMatB.text = string.Format("x{0}", chestInfo.BMaterialAmount);
        }
        else
        {
            matGoB.SetActive(false);
        }

        imgChest.sprite = Global.Instance.SpriteCache.GetShopUISprite(chestInfo.ImageName);
        imgChest.SetNativeSize();

        // Type sets the title colour. Free and Normal hide the bloom and shine, while Rare and
        // Epic only swap the bloom sprite and leave their active state as it is. Any other type
        // throws.
        switch (chestInfo.Type)
        {
            case SMChestType.Free:
                imgChestBloom.gameObject.SetActive(false);
                imgShining.gameObject.SetActive(false);
                
                txtTitle.color = Utilities.hexToColor("FFFFFFFF");
                break;
            case SMChestType.Normal:
                imgChestBloom.gameObject.SetActive(false);
                imgShining.gameObject.SetActive(false);

                txtTitle.color = Utilities.hexToColor("65DD2CFF");
                break;
            case SMChestType.Rare:
                imgChestBloom.sprite = rareBloomSprite;
                
                txtTitle.color = Utilities.hexToColor("00ABFFFF");
                break;
            case SMChestType.Epic:
                imgChestBloom.sprite = legendBloomSprite;
                txtTitle.color = Utilities.hexToColor("FFCA15FF");
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        // Returning here skips the buy title, so a free chest never formats a price.
        if(chestInfo.Cost<=0)
        {
            btnFree.gameObject.SetActive(true);
            btnBuy.gameObject.SetActive(false);
            return;
        }
        else
        {
            btnFree.gameObject.SetActive(false);
        }

        // The currency icon comes from IsGemCost, and the amount is the K-formatted cost.
        var gem = string.Format("<sprite=\"text_icon\" name=\"{0}\"/> {1}", !chestInfo.IsGemCost ? "coin" : "gem",
                                               chestInfo.Cost.ToKFormat());
        btnBuy.SetTitle(gem, ButtonBase.TitleType.TMP);
        btnBuy.gameObject.SetActive(true);
    }

    void ShowFree()
    {
        Popup.Instance.ShowPopup<OpenChestPopup>(Global.Instance.PrefabCache.OpenChestPopup, chestInfo);
        // A negative cost also shows the free button, but only an exact zero records the
        // timestamp, sets the timer flag and disables the button.
        if (chestInfo.Cost != 0) return;

        PrefData.FreeChestTime = Utilities.GetCurrentUnixTime();
        PrefData.HasFreeChestTimer = true;
        Menu.Instance.ShopPanel.UpdateFreeChest();
        btnFree.SetInteract2(false);
        Tracking.LogRewardAds(Tracking.AdsType.OpenChestIShop, true);
    }

    void Buy()
    {
        // The balance checks use a strict greater-than in the chest's own currency. There is no
        // confirm step, so an affordable click spends immediately.
        if (chestInfo.IsGemCost && chestInfo.Cost > PrefData.CurrentGem)
        {
            Popup.Instance.ShowConfirmPopup(() => { Menu.Instance.ShowShopPanel(ShopPanel.Tab.Gem); }, null,
                "没有足够的 " + Utilities.CURRENCY_GEM_SPRITE + chestInfo.Cost.ToKFormat() + "\n要买一些么?", string.Empty,
                true, "是的", "取消");
        }
        else if (!chestInfo.IsGemCost && chestInfo.Cost > PrefData.CurrentCoin)
        {
            Popup.Instance.ShowConfirmPopup(() => { Menu.Instance.ShowShopPanel(ShopPanel.Tab.Coin); }, null,
                "没有足够的 " + Utilities.CURRENCY_COIN_SPRITE + chestInfo.Cost.ToKFormat() + "\n要买一些么?", string.Empty,
                true, "是的", "取消");
        }
        else
        {
            OnBuySuccessfully();
        }
    }

    void OnBuySuccessfully()
    {
        if (chestInfo.IsGemCost)
        {
            // The balance is changed by a negative delta tagged with the shop scene, and the
            // open-chest popup follows.
            PrefData.UpdateGem(-chestInfo.Cost, SMScene.Shop);
        }
        else
        {
            PrefData.UpdateCoin(-chestInfo.Cost, SMScene.Shop);
        }

        Popup.Instance.ShowPopup<OpenChestPopup>(Global.Instance.PrefabCache.OpenChestPopup, chestInfo);
    }

    public override void Show(object arrayData = null, bool animated = false)
    {
        chestInfo = arrayData as SMChest;
        base.Show(arrayData, animated);
    }
}
