/*
 * Passes PrefData.CurrentGem to the CurrencyInfo base with KeyEvent 1. Clicking its ButtonBase
 * opens the shop on the gem tab.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.Events;

public class GemInfo : CurrencyInfo
{
    protected override int CurrentValue => PrefData.CurrentGem;

    protected override void SetUpKeyEvent()
    {
        KeyEvent = 1;
    }

    private void Start()
    {
        GetComponent<ButtonBase>().onClick.AddListener(delegate { Menu.Instance.ShowShopPanel(ShopPanel.Tab.Gem); });
    }
}
