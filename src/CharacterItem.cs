/*
 * Displays one character in a shop list and handles buying it. Init stores the character, shows
 * its model in the container and sets the buy button, and it hides the name and blacks out the
 * model while the character's info is hidden. UpdateButton picks the button art and label from the
 * owned flag and the next level's price list. It also reruns when the upgrade event fires, which
 * the component subscribes to in Start and drops in OnDestroy. A click goes to a coin or gem
 * purchase, each gated by a balance check and a confirm popup, and a confirmed purchase unlocks
 * the character and refreshes the button.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using Sydelio.Common;

public class CharacterItem : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI TxtTitle;
    [SerializeField] Text TxtDescription;

    [SerializeField] Transform characterContainer;
    [SerializeField] ButtonBase BtnBuy;
    [SerializeField] Sprite ownedSprite;
    [SerializeField] Sprite notOwnSprite;

    /// <summary>
    /// Set only by Init. UpdateButton and every buy path read it without a null check, so Init must
    /// run before the upgrade event or a click reaches this item.
    /// </summary>
    public CharacterInfor info { get; private set; }

    private void RegisterEventDispatcher()
    {
        EventDispatcher.AddListener(EventKey.OnUpgradeCharacter, UpdateButton);
    }

    private void OnDestroy()
    {
        EventDispatcher.RemoveListener(EventKey.OnUpgradeCharacter, UpdateButton);
    }

    void Start()
    {
        RegisterEventDispatcher();
        BtnBuy.onClick.AddListener(OnBtnBuyClicked);
    }

    /// <summary>
    /// A null argument leaves the previous info and visuals unchanged.
    /// </summary>
    public void Init(CharacterInfor character)
    {
        if (character == null) return;

        info = character;
        TxtTitle.text = !info.IsHideInfo ? info.Name : "???";
        Global.Instance.PrefabCache.UpdateCharacterUI(characterContainer, info.ID);
        // Assumes UpdateCharacterUI leaves at least one child in the container. GetChild(0) throws
        // on an empty container rather than returning null.
        var first = characterContainer.GetChild(0);
        if (first)
        {
            var skeleton = first.GetComponent<Spine.Unity.SkeletonGraphic>();
            if (skeleton)
            {
                skeleton.color = !info.IsHideInfo ? Color.white : Color.black;
            }
        }

        UpdateButton();
    }

    /// <summary>
    /// Also runs from the upgrade event for every item, so each item re-reads its own info on any
    /// upgrade.
    /// </summary>
    public void UpdateButton()
    {
        if (info.IsHideInfo)
        {
            BtnBuy.SetState(false);
            BtnBuy.SetTitle("???", ButtonBase.TitleType.TMP);
            return;
        }

        // BtnBuy.transform.GetChild 0 == owned/not own bg
        BtnBuy.transform.GetChild(0).GetComponent<Image>().sprite = info.IsOwn ? ownedSprite : notOwnSprite;
        if (info.IsOwn)
        {
            BtnBuy.SetState(true);
            BtnBuy.SetTitle("已拥有", ButtonBase.TitleType.TMP);
        }
        else
        {
            BtnBuy.gameObject.SetActive(true);
            // Reads Price[0], so the next level must have at least one price. An IAP first price
            // uses the plain Text title and returns before interactable is set.
            if (info.NextLevelInfor.Price[0].Currency == SMCurreny.IAP)
            {
                BtnBuy.SetTitle("购买", ButtonBase.TitleType.Text);
                return;
            }

            var titlePrefix = $"{Utilities.CURRENCY_COIN_SPRITE}";
            var titlePostfix = string.Empty;

            // Several prices show the combined coin and gem icon with a buy label. A single price
            // shows its formatted cost, with the coin icon by default and the gem icon for
            // Diamond.
            if (info.NextLevelInfor.Price.Length > 1)
            {
                titlePrefix = $"{Utilities.CURRENCY_COIN_GEM_SPRITE}";
                titlePostfix = "购买";
            }
            else
            {
                titlePostfix = info.NextLevelInfor.Price[0].Cost.ToKFormat();

                if (info.NextLevelInfor.Price[0].Currency == SMCurreny.Diamond)
                {
                    titlePrefix = $"{Utilities.CURRENCY_GEM_SPRITE}";
                }
            }

            BtnBuy.SetTitle($"{titlePrefix} {titlePostfix}", ButtonBase.TitleType.TMP);
            BtnBuy.interactable = true;
        }
    }

    #region Buy

    void OnBtnBuyClicked()
    {
        {
            // Exactly two prices with no Flag entry means coin or gem. The confirm popup's two
            // buttons, labelled with each cost, map to BuyByCoin and BuyByGem.
            if (info.NextLevelInfor.Price.Length == 2)
            {
                if (!Array.Exists(info.NextLevelInfor.Price, x => x.Currency == SMCurreny.Flag))
                {
                    var coin = info.NextLevelInfor.GetPrice(SMCurreny.Coin);
                    var gem = info.NextLevelInfor.GetPrice(SMCurreny.Diamond);
                    Popup.Instance.ShowConfirmPopup(BuyByCoin, BuyByGem, "你想购买这个包?", string.Empty, true, $"{Utilities.CURRENCY_COIN_SPRITE}{coin.Cost.ToKFormat()}", $"{Utilities.CURRENCY_GEM_SPRITE}{gem.Cost.ToKFormat()}");
                    return;
                }
            }


            // Flag entries are skipped, and the first Coin or Diamond entry decides the currency.
            // For example, [Flag, Diamond] fails the check above and then buys with gems here. A
            // list with neither currency does nothing.
            for (int i = 0; i < info.NextLevelInfor.Price.Length; i++)
            {
                var price = info.NextLevelInfor.Price[i];
                if (price.Currency == SMCurreny.Flag)
                {
                    continue;
                }

                if (price.Currency == SMCurreny.Coin)
                {
                    BuyByCoin();
                    break;
                }

                if (price.Currency == SMCurreny.Diamond)
                {
                    BuyByGem();
                    break;
                }
            }
        }
    }

    void BuyByCoin()
    {
        var coin = info.NextLevelInfor.GetPrice(SMCurreny.Coin);
        // The check is a strict greater-than, so a cost equal to the balance is affordable. When
        // short, the popup offers to open the coin tab of the shop.
        if (coin.Cost > PrefData.CurrentCoin)
        {
            Popup.Instance.ShowConfirmPopup(() => { Menu.Instance.ShowShopPanel(ShopPanel.Tab.Coin); }, null,
                    $"没有足够的 {Utilities.CURRENCY_COIN_SPRITE}{coin.Cost.ToKFormat()}\n要买一些么?", string.Empty,
                    true, "是的", "取消");
            return;
        }

        // Nothing changes until the player confirms. The lambda captures coin, so the confirmed
        // cost is the one shown in the message.
        Popup.Instance.ShowConfirmPopup(() => { OnBuySuccessfully(SMCurreny.Coin, coin.Cost); }, null,
                $"花费 {Utilities.CURRENCY_COIN_SPRITE}{coin.Cost.ToKFormat()} 购买 <color=\"yellow\">{info.Name}</color>\n"
            + "确定吗?", string.Empty, true, "是的", "取消");
    }

    void BuyByGem()
    {
        var gem = info.NextLevelInfor.GetPrice(SMCurreny.Diamond);
        // Same flow as BuyByCoin, against the gem balance and the gem shop tab.
        if (gem.Cost > PrefData.CurrentGem)
        {
            Popup.Instance.ShowConfirmPopup(() => { Menu.Instance.ShowShopPanel(ShopPanel.Tab.Gem); }, null,
                    $"没有足够的 {Utilities.CURRENCY_GEM_SPRITE}{gem.Cost.ToKFormat()}\n要买一些么?", string.Empty,
                    true, "是的", "取消");
            return;
        }

        Popup.Instance.ShowConfirmPopup(() => { OnBuySuccessfully(SMCurreny.Diamond, gem.Cost); }, null,
                $"花费 {Utilities.CURRENCY_GEM_SPRITE}{gem.Cost.ToKFormat()} 购买 <color=\"yellow\">{info.Name}</color>\n"
            + "确定吗?", string.Empty, true, "是的", "取消");
    }

    /// <summary>
    /// The per-currency shop usage counter is bumped before DataManager unlocks the character with
    /// that currency. UpdateButton then redraws from info, which is expected to report ownership
    /// afterwards.
    /// </summary>
    void OnBuySuccessfully(SMCurreny option, int value)
    {
        if (option == SMCurreny.Coin)
        {
            PrefData.UseCoinShopPref++;
        }
        else if (option == SMCurreny.Diamond)
        {
            PrefData.UseGemShopPref++;
        }

        DataManager.instance.UnLockCharacter(info, option);
        UpdateButton();
    }

    #endregion
}
