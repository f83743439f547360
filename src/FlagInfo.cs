/*
 * Passes PrefData.CurrentFlag to the CurrencyInfo base with KeyEvent 7. Clicking its ButtonBase
 * opens the shop on the gem tab.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.Events;

public class FlagInfo : CurrencyInfo
{
    protected override int CurrentValue => PrefData.CurrentFlag;

    protected override void SetUpKeyEvent()
    {
        KeyEvent = 7;
    }

    private void Start()
    {
        GetComponent<ButtonBase>().onClick.AddListener(delegate { Menu.Instance.ShowShopPanel(ShopPanel.Tab.Gem); });
    }
}
