using System.Linq;
using Sydelio.CloudData;
using UnityEngine;
using Xunit;

public class CloudTests : GameTest
{
    [Fact]
    public void TheTutorialsSaveIsFetchedByTheNextRunsLoading()
    {
        BootHome();
        Assert.True(GameCenter.Instance.IsAuthencated());

        // The tutorial's end marks it played and saves to the cloud (TutorialControlUI).
        PrefData.UpdateCoin(300);
        PrefData.UnlockedLevel = 5;
        PrefData.NoAds = true;
        PrefData.PlayedTutorial = true;
        CloudManager.Instance.SaveDataToCloud(false, false);

        // The next run on the same data folder, after the local data is lost: the loading signs in and restores the save.
        PrefData.ResetAllData();
        Relaunch();
        BootHome();
        Assert.True(GameCenter.Instance.IsAuthencated());
        Assert.Equal(300, PrefData.CurrentCoin);
        Assert.Equal(5, PrefData.UnlockedLevel);
        Assert.True(PrefData.NoAds);
        Assert.True(PrefData.PlayedTutorial);
        Assert.Equal(GameMode.NormalMode, Global.Instance.GameMode);
    }

    [Fact]
    public void TheTriggerAfterLevel13ReachesTheServerAndItsMessageTheMailbox()
    {
        BootReturning();
        Assert.Equal(new[] { "lv1.3" }, RemoteData.Instance.TriggerKey);

        // Signed out, the player comes home from level 1-3, the trigger level: nothing is pushed.
        GameCenter.Instance.Logout();
        PrefData.CurrentZone = 1;
        PrefData.CurrentLevel = 3;
        GameManager.Instance.GoHome();
        EngineHost.RunFor(2f);
        Assert.True(string.IsNullOrEmpty(PrefData.UnreadMail));

        GameCenter.Instance.Login();
        GameManager.Instance.GoHome();
        EngineHost.RunFor(2f);
        Assert.Contains("trigger_lv1.3", PrefData.UnreadMail);

        Menu.Instance.ShowMailBoxPanel();
        EngineHost.Step(2);
        Assert.Contains("恭喜!", Menu.Instance.MailBoxPanel.mailContent.listMailBoxItem.Select(i => i.MailInfo.Title));
        Assert.Empty(EngineHost.Exceptions);
    }
}
