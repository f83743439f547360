/*
 * The newbie pack of the shop's feature tab: a free gift of materials (those of the tutorial's
 * extraction among them), claimed once. Claiming opens the gift popup, which grants it.
 */
using UnityEngine;

public class NewbieCell : MonoBehaviour
{
    public ButtonBase _btnBuy;

    [SerializeField] private string packID = "newbie_pack";
    [SerializeField] private MaterialSimpleInfo[] materials;

    private void Start()
    {
        _btnBuy.onClick.AddListener(OnClaimClicked);
        UpdateButtonState();
    }

    private void UpdateButtonState()
    {
        var owned = PrefData.IsOwnedPack(packID);
        _btnBuy.SetState(!owned);
        if (owned)
        {
            _btnBuy.SetTitle("已拥有", ButtonBase.TitleType.TMP);
        }
    }

    private void OnClaimClicked()
    {
        if (PrefData.IsOwnedPack(packID)) return;

        PrefData.SetOwnedPack(packID);
        var reward = new GiftReward();
        reward.Materials = materials;
        Popup.Instance.ShowPopup<GiftCodeRewardPopup>(Global.Instance.PrefabCache.GiftCodeRewardPopup, reward, null, true);
        UpdateButtonState();
    }
}
