/*
 * Registers each non-empty key in UnityIapKey.Gems as a product and wraps purchases. A success
 * first increments PrefData.UseIAPTimes and then runs the caller's callback. A loading icon shows
 * from purchase start to purchase end.
 */
using System;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.Purchasing;

public class UnityIap : BaseIap<UnityIap>
{
    protected override void IapInit(ConfigurationBuilder builder)
    {
        foreach (var iapInfor in UnityIapKey.Gems)
        {
            // Entries with an empty key never reach the builder.
            if (iapInfor.Key != string.Empty)
            {
                builder.AddProduct(iapInfor.Key, iapInfor.productType);
            }
        }
    }

    public override void Buy(string productId, Action onBuyCompleted = null, Action onBuyFailed = null)
    {
        base.Buy(productId, () =>
        {
            PrefData.UseIAPTimes++;
            if (onBuyCompleted != null)
            {
                onBuyCompleted();
            }
        }, onBuyFailed);
    }

    public override void OnPurchaseStart()
    {
        base.OnPurchaseStart();
        LoadingIcon.Instance.Show();
    }

    public override void OnPurchaseEnd()
    {
        base.OnPurchaseEnd();
        LoadingIcon.Instance.Hide();
    }
}
