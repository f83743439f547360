using UnityEngine;
using Xunit;

public class DataModelTests : GameTest
{
    [Fact]
    public void HeroUpgradeChargesItsPriceAndIsSaved()
    {
        var data = LoadData();
        var hero = data.GetCharacter(2);
        var price = hero.NextLevelInfor.GetPrice(SMCurreny.Coin).Cost;
        PrefData.UpdateCoin(price - 1);
        Assert.False(data.UpgradeCharacter(hero, SMCurreny.Coin));
        Assert.Equal(-1, hero.currentLevel);

        PrefData.UpdateCoin(1);
        Assert.True(data.UpgradeCharacter(hero, SMCurreny.Coin));
        Assert.Equal(0, PrefData.CurrentCoin);
        Assert.Equal(0, data.GetCharacter(2).currentLevel);
        Assert.Contains(JsonUtility.FromJson<OwnedCharacterData>(PrefData.OwnedCharacterData).SimpleData, c => c.ID == 2);
    }
}
