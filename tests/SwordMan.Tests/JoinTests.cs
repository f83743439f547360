using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JoinTests : GameTest
{
    [Fact]
    public void CraftingASwordRefreshesTheSwordBag()
    {
        PrefData.PlayedTutorial = true;
        BootHome();
        Menu.Instance.ShowSwordBagPanel();
        EngineHost.Step(3);
        // The crafted sign is hidden in the scene until a craft or upgrade fades it in.
        var sign = (Image)typeof(WeaponBagPanel).GetField("sign", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .GetValue(Menu.Instance.WeaponBagPanel);
        sign.color = new Color(1f, 1f, 1f, 0f);

        var sword = DataManager.instance.UserWeaponData.Datas.Find(w => w.currentLevel < 0);
        DataManager.instance.ForceCraft(sword);
        EngineHost.RunFor(1f);

        Assert.True(sign.color.a > 0f);
        Assert.Equal(0, DataManager.instance.UserWeaponData.Datas.Find(w => w.n_Id == sword.n_Id).currentLevel);
        Assert.Empty(EngineHost.Exceptions);
    }
}
