using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void BootReachesTheHomeScreenWithFirstRunValues()
    {
        BootHome();

        Assert.NotNull(HomeScene.Instance);
        Assert.Equal(GameState.HomeUIs, Global.Instance.GameState);
        Assert.Equal(GameMode.Tutorial, Global.Instance.GameMode);
        Assert.False(PrefData.PlayedTutorial);
        Assert.Equal(1, PrefData.UnlockedZone);
        Assert.Equal(1, PrefData.UnlockedLevel);
        Assert.Equal(1, PrefData.OpenTimes);
        Assert.True(DataManager.instance.GetCharacter(PrefData.CurrentCharacter).IsOwn);
    }
}
