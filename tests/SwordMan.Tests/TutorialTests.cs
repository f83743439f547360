/*
 * Drives a fresh install through the intro, the tutorial battle and the guide, checks the starter
 * pack, weapon and spells it grants, then relaunches to confirm those survive and the game returns
 * in normal mode.
 */
using UnityEngine;
using Xunit;

public class TutorialTests : GameTest
{
    [Fact]
    public void AFreshInstallPlaysTheTutorialToItsEndAndARelaunchKeepsTheSave()
    {
        BootHome();
        Program.TapIntro();
        Assert.Equal(GameState.Playing, Global.Instance.GameState);
        Assert.Equal(GameMode.Tutorial, Global.Instance.GameMode);
        var buttons = GameManager.Instance.ButtonController;
        var controls = new[] { buttons.ButtonJump, buttons.ButtonAttack1, buttons.ButtonAttack2 };
        // The jump and both attack buttons all start hidden, so the battle is what reveals them.
        Assert.DoesNotContain(controls, c => c.gameObject.activeSelf);

        // The boards unlock jump, attack 1 and attack 2 in turn; the finish gate brings the player home to the guide.
        Assert.Equal(controls, Program.PlayTutorialBattle());
        Assert.Equal(GameState.HomeUIs, Global.Instance.GameState);
        Assert.True(Program.PlayGuide());

        Assert.True(PrefData.IsOwnedPack("newbie_pack"));
        Assert.True(DataManager.instance.IsOwnedWeapon(2));
        Assert.Equal(2, PrefData.CurrentSword1);
        // Kept so the check after the relaunch compares against this exact spell value.
        var spells = PrefData.CurrentSpellsSword;
        Assert.True(spells > 0);
        Assert.Empty(EngineHost.Exceptions);

        Relaunch();
        BootHome();
        Assert.Equal(GameMode.NormalMode, Global.Instance.GameMode);
        // The launch counter reads 2 because the relaunch boots home a second time.
        Assert.Equal(2, PrefData.OpenTimes);
        Assert.Equal(spells, PrefData.CurrentSpellsSword);
        Assert.True(PrefData.IsOwnedPack("newbie_pack"));
        Assert.True(DataManager.instance.IsOwnedWeapon(2));
    }
}
