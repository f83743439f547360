using TMPro;
using UnityEngine;
using Xunit;

public class CoreServicesTests : GameTest
{
    [Fact]
    public void GemUpdateIsSavedAndShownByTheGemCounter()
    {
        var counter = SceneFiller.Root<GemInfo>("Gems");
        counter.gameObject.AddComponent<ButtonBase>();
        SceneFiller.Activate();
        EngineHost.Step();

        PrefData.UpdateGem(25);
        PrefData.UpdateGem(-5);

        Assert.Equal(20, PrefData.CurrentGem);
        Assert.Equal("20", counter.GetComponentInChildren<TMP_Text>().text);
        PlayerPrefs.Save();
        EngineHost.Reset();
        Assert.Equal(20, PrefData.CurrentGem);
    }

    [Fact]
    public void ResetAllDataForgetsProgressAndCurrencies()
    {
        PrefData.UpdateCoin(500);
        PrefData.UnlockedLevel = 4;
        PrefData.PlayedTutorial = true;

        PrefData.ResetAllData();

        Assert.Equal(0, PrefData.CurrentCoin);
        Assert.Equal(1, PrefData.UnlockedLevel);
        Assert.False(PrefData.PlayedTutorial);
    }
}
