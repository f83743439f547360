/*
 * Checks the game's services through the engine host. The server's time must reach the loaded
 * settings. An unpaid in-app purchase must fail and leave gems and the purchase count alone. A
 * rewarded video must pay once, and an interstitial must open only at its percent. Once ads are
 * removed, an interstitial must not open but must still run its completion callback.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ServicesTests : GameTest
{
    [Fact]
    public void ServerTimeReachesTheGameSettings()
    {
        var data = LoadData();
        var serverNow = data.ServerSetting.Time.ToDateTime();
        // The server time may differ from the local UTC clock by up to one minute either way.
        Assert.InRange((System.DateTime.UtcNow - serverNow).TotalMinutes, -1, 1);
    }

    [Fact]
    public void PurchaseFailsUnpaidAndLeavesTheCurrencies()
    {
        LoadData();
        PrefData.UpdateGem(7);
        var done = 0;
        var failed = 0;
        MonoService<UnityIap>.Instance.Buy(UnityIapKey.Gems[0].Key, () => done++, () => failed++);
        // Five frames give the store time to call back with the failure.
        EngineHost.Step(5);

        Assert.Equal(0, done);
        Assert.Equal(1, failed);
        Assert.Equal(7, PrefData.CurrentGem);
        Assert.Equal(0, PrefData.UseIAPTimes);
    }

    [Fact]
    public void RewardedVideoPaysOnceAnInterstitialShowsAtItsPercentAndNotAfterRemoveAds()
    {
        Service<Sydelio.Common.Ads>.Instance.Preload();
        EngineHost.RunFor(2f);
        var paid = 0;
        var skipped = 0;
        Sydelio.Common.Ads.ShowRewardVideo("test", () => paid++, () => skipped++);
        EngineHost.RunFor(1f);
        Assert.Equal(1, paid);
        Assert.Equal(0, skipped);

        var opened = 0;
        Sydelio.Common.EventDispatcher.AddListener<Sydelio.Common.AdsEvent.OnInterstitialOpen>(() => opened++);
        Sydelio.Common.Ads.ShowInterstitialWithPercent(0, "test");
        EngineHost.RunFor(1f);
        Assert.Equal(0, opened);
        Sydelio.Common.Ads.ShowInterstitialWithPercent(100, "test");
        EngineHost.RunFor(1f);
        Assert.Equal(1, opened);

        // From here on, a 100 percent interstitial stays closed, yet its callback still counts as
        // completed.
        Assert.True(Sydelio.Common.Ads.SetRemoveAds());
        var completed = 0;
        Sydelio.Common.Ads.ShowInterstitialWithPercent(100, "test", () => completed++);
        EngineHost.RunFor(1f);
        Assert.Equal(1, opened);
        Assert.Equal(1, completed);
    }
}
