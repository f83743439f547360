using System;
using Sydelio.CloudData;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

public class CloudTests : GameTest
{
    /// <summary>A signed-in player, as the sign-in service would report one (the stand-in's sign-in fails).</summary>
    private class SignedIn : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser { get { return this; } }
        public string userName { get { return "Player"; } }
        public string id { get { return "player-1"; } }
        public bool authenticated { get { return true; } }

        public void Authenticate(Action<bool> callback)
        {
            callback(true);
        }
    }

    [Fact]
    public void SignInFailsAndNothingIsSavedToTheCloud()
    {
        LoadData();
        var signedIn = 0;
        var failed = 0;
        GameCenter.Instance.Login(() => signedIn++, () => failed++);
        EngineHost.Step(3);
        CloudManager.Instance.SaveDataToCloud();

        Assert.Equal(0, signedIn);
        Assert.Equal(1, failed);
        Assert.False(GameCenter.Instance.IsAuthencated());
        Assert.Equal(0, PrefData.DataVersion);
    }

    [Fact]
    public void CloudSaveThenFetchRestoresTheProgress()
    {
        LoadData();
        var platform = Social.Active;
        Social.Active = new SignedIn();
        try
        {
            PrefData.UpdateCoin(300);
            PrefData.UnlockedLevel = 5;
            CloudManager.Instance.SaveDataToCloud(false, true);
            PrefData.ResetAllData();

            var fetched = 0;
            CloudManager.Instance.FetchCloudData(() => fetched++, () => fetched--);
            EngineHost.RunFor(1f);

            Assert.Equal(1, fetched);
            Assert.Equal(300, PrefData.CurrentCoin);
            Assert.Equal(5, PrefData.UnlockedLevel);
        }
        finally
        {
            Social.Active = platform;
        }
    }
}
