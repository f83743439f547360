/*
 * Shows one shop chest entry. Init fills the title, frame, item count and icon from an SMChest,
 * then UpdateButtonStatus shows either a paid or a free button. While isInFreeCountDown is set,
 * Update runs a one-hour free-chest countdown from the start time stored in PrefData. Both buttons
 * go through BuyClicked, which either offers the gem or coin shop when funds are short or opens
 * the detail popup through ShowInfo.
 */
using System;
using Sydelio.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChestItem : MonoBehaviour
{
    [Header("Background"), SerializeField]
    private Image background;

    [SerializeField] private GameObject tagBest;
    /// <summary>
    /// Indexed by the integer value of SMChestType; Init falls back to frame 0 when the type value
    /// is past the end of the array.
    /// </summary>
    [SerializeField] private Sprite[] bgFrame;

    [Header("Detail"), SerializeField]
    private Image imgChest;

    [SerializeField] private TextMeshProUGUI txtTitle;
    [SerializeField] private TextMeshProUGUI txtItemAmount;
    [SerializeField] private TextMeshProUGUI txtBuyTitle;
    [SerializeField] private ButtonBase btnBuy;
    [SerializeField] private ButtonBase btnInfo;
    [SerializeField] public ButtonBase btnFree;
    [SerializeField] public GameObject imgFreeNormal;
    [SerializeField] public GameObject imgFreeDisable;
    [SerializeField] public TextMeshProUGUI txtBtnFreeTimeCountDown;

    [Header("Prefab"), SerializeField]
    private GameObject detailPopupPrefab;

    /// <summary>
    /// Set by UpdateButtonStatus from PrefData.HasFreeChestTimer and cleared by Update once the
    /// hour has passed; Update does nothing while it is false.
    /// </summary>
    public bool isInFreeCountDown;

    public SMChest chestInfo { get; private set; }

    private void OnEnable()
    {
        // OnEnable can run before Init has assigned chestInfo, and UpdateButtonStatus reads
        // chestInfo, so the refresh waits until a chest is set.
        if (chestInfo == null)
        {
            return;
        }

        UpdateButtonStatus();
    }

    private void Start()
    {
        btnInfo.onClick.AddListener(ShowInfo);
        btnBuy.onClick.AddListener(BuyClicked);

        // A free chest has Cost 0, so BuyClicked passes both fund checks and goes straight to
        // ShowInfo.
        btnFree.onClick.AddListener(BuyClicked);
    }

    // Update is called once per frame
    void Update()
    {
        if (!isInFreeCountDown) return;
        int currentTime = Utilities.GetCurrentUnixTime();
        // Seconds since the stored start time; e.g. 1000 elapsed shows 2600 remaining, and at 3600
        // or more the timer flag is cleared and the free button is refreshed.
        int leftTime = currentTime - PrefData.FreeChestTime;
        if (leftTime >= 3600)
        {
            PrefData.HasFreeChestTimer = false;
            isInFreeCountDown = false;
            UpdateButtonStatus();
        }
        else
        {
            txtBtnFreeTimeCountDown.text = Utilities.ConvertToShortTimeString(3600 - leftTime);
        }
    }

    public void Init(SMChest chest)
    {
        if (chest == null)
        {
            Sydelio.Common.Logs.LogError("ChestData Null");
            return;
        }

        chestInfo = chest;
        txtTitle.text = chestInfo.Name;
        tagBest.SetActive(chest.Type == SMChestType.Epic);
        var typeValue = (int) chest.Type;
        // E.g. with three frames, a type value of 3 would index past the array, so frame 0 is used
        // instead.
        if (typeValue >= bgFrame.Length)
        {
            typeValue = 0;
        }

        background.sprite = bgFrame[typeValue];

        // Shows the sum of the three material amounts, e.g. 10 + 5 + 1 gives "x16".
        txtItemAmount.text = $"x{chestInfo.AMaterialAmount + chestInfo.BMaterialAmount + chestInfo.SMaterialAmount}";
        imgChest.sprite = Global.Instance.SpriteCache.GetShopUISprite(chestInfo.ImageName);
        imgChest.SetNativeSize();
        UpdateButtonStatus();
    }

    public void UpdateButtonStatus()
    {
        btnBuy.gameObject.SetActive(chestInfo.Cost > 0);
        // Exactly one of the two buttons is visible: the paid button when Cost is above zero, the
        // free button otherwise.
        btnFree.gameObject.SetActive(!btnBuy.gameObject.activeSelf);
        if (btnBuy.gameObject.activeSelf)
        {
            // The TextMeshPro sprite tag puts the coin or gem icon before the price.
            txtBuyTitle.text = $"<sprite=\"text_icon\" name=\"{(!chestInfo.IsGemCost ? "coin" : "gem")}\"/> {chestInfo.Cost}";
        }
        else
        {
            isInFreeCountDown = PrefData.HasFreeChestTimer;
            btnFree.interactable = !isInFreeCountDown;
            imgFreeNormal.SetActive(!isInFreeCountDown);
            imgFreeDisable.SetActive(isInFreeCountDown);
        }
    }

    public void Shake()
    {
    }

    private void BuyClicked()
    {
        if (chestInfo.IsGemCost)
        {
            if (chestInfo.Cost > PrefData.CurrentGem)
            {
                Popup.Instance.ShowConfirmPopup(
                    () => { Menu.Instance.ShowShopPanel(ShopPanel.Tab.Gem); }, null,
                    $"没有足够的 <sprite=\"text_icon\" name=\"gem\"/>{chestInfo.Cost.ToKFormat()}\n要买一些么?",
                    string.Empty, true, "是的", "取消");
            }
            else ShowInfo();
            return;
        }

        if (!chestInfo.IsGemCost && chestInfo.Cost > PrefData.CurrentCoin)
        {
            Popup.Instance.ShowConfirmPopup(() => { Menu.Instance.ShowShopPanel(ShopPanel.Tab.Coin); },
                null, $"没有足够的 <sprite=\"text_icon\" name=\"coin\"/>{chestInfo.Cost.ToKFormat()}\n要买一些么?",
                string.Empty, true, "是的", "取消");
            return;
        }

        ShowInfo();
    }

    private void ShowInfo()
    {
        Popup.Instance.ShowPopup<ChestDetailPopup>(detailPopupPrefab, chestInfo, null, true);

        if (!PrefData.RatePopupDone)
        {
            // The rate flag is set only while the rating popup is not done, and only for chest Ids
            // 3 and 4.
            if (chestInfo.Id == 3 || chestInfo.Id == 4)
            {
                PrefData.CanShowRatePopup = true;
            }
        }
    }
}
