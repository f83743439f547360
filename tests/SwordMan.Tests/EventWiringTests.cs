using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Events heard under the name their listeners use and raised where their thing happens: a craft, the daily reward, the free chest, missions, and a special level.</summary>
public class EventWiringTests : BattleTest
{
    /// <summary>A returning player's store with today's missions.</summary>
    private static void Missions(string missions)
    {
        PrefData.PlayedTutorial = true;
        PrefData.LastOpenTime = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        PrefData.MissionToday = "{\"lsMission\":[" + missions + "]}";
    }

    private static MissionTodayInfor Mission(int id) => DataManager.instance.MissionToday.lsMission.Single(m => m.id == id);

    /// <summary>Plays the open-chest popup on top to its end, a tap a material; false when none opens.</summary>
    private static bool PlayChest()
    {
        EngineHost.RunFor(2.5f);
        var chest = Popup.Instance.CurrentFrame as OpenChestPopup;
        for (var i = 0; i < 20 && chest != null; i++)
        {
            Field<Button>(chest, "btnGray").onClick.Invoke();
            EngineHost.RunFor(0.5f);
        }

        return chest is OpenChestPopup && chest == null;
    }

    [Fact]
    public void CraftingASwordRefreshesTheSwordBag()
    {
        BootReturning();
        Menu.Instance.ShowSwordBagPanel();
        EngineHost.Step(3);
        // The crafted sign is hidden in the scene until a craft or upgrade fades it in.
        var sign = Field<Image>(Menu.Instance.WeaponBagPanel, "sign");
        sign.color = new Color(1f, 1f, 1f, 0f);

        var sword = DataManager.instance.UserWeaponData.Datas.Find(w => w.currentLevel < 0);
        DataManager.instance.ForceCraft(sword);
        EngineHost.RunFor(1f);

        Assert.True(sign.color.a > 0f);
        Assert.Equal(0, DataManager.instance.UserWeaponData.Datas.Find(w => w.n_Id == sword.n_Id).currentLevel);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void DailyRewardReopenedThenX2OfAChestOpensBothChestsAndCountsTheDayOnce()
    {
        PrefData.DailyRewardChecked = 2;
        PrefData.DailyRewardCheckinDate = DateTime.UtcNow.AddDays(-1);
        BootReturning();
        var panel = Menu.Instance.DailyRewardPanel;
        Tap(Home("btnDailyReward"));
        Tap(panel.closeButton);
        Tap(Home("btnDailyReward"));

        // Day 3 is a chest: x2 opens it, and the second one once the first closes.
        Tap(Field<ButtonBase>(panel, "btnClaimx2"));
        Assert.True(PlayChest());
        Assert.True(PlayChest());
        Assert.False(PlayChest());
        Assert.Equal(3, PrefData.DailyRewardChecked);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TheFreeChestCountsAWatchedVideoAndTheAllDoneMissionCountsTheClaimedOnes()
    {
        Missions("{\"id\":2,\"current\":1000},{\"id\":7,\"current\":1},{\"id\":8,\"current\":1},{\"id\":9,\"current\":1},{\"id\":14}");
        BootHome();
        Menu.Instance.ShowShopPanel(ShopPanel.Tab.Chest);
        EngineHost.Step(2);
        var free = Field<Transform>(Menu.Instance.ShopPanel, "chestContainer").GetComponentsInChildren<ChestItem>().First(c => c.chestInfo.Cost == 0);
        Tap(free.btnFree);
        Tap(Field<ButtonBase>(Popup.Instance.CurrentFrame, "btnFree"));
        Assert.True(PlayChest());
        Assert.Equal(2, Mission(7).current);
        Tap(Menu.Instance.ShopPanel.closeButton);

        Tap(Home("btnDailyMission"));
        var items = Field<List<DailyMissionItem>>(Menu.Instance.DailyMissionPanel, "items");
        foreach (var item in items.Take(4))
        {
            Tap(Field<ButtonBase>(item, "btnClaim"));
        }

        var allDone = items.Single(i => i.today.id == 14);
        Assert.Equal("4/4", Field<TextMeshProUGUI>(allDone, "txtProgress").text);
        var claim = Field<ButtonBase>(allDone, "btnClaim");
        Assert.True(claim.gameObject.activeSelf);
        Tap(claim);
        Assert.True(PlayChest());
        Assert.True(Mission(14).claimed);
        Assert.Equal(4, Mission(14).current);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void WinningASpecialLevelAtEasyHPSpendsItsTicketAtOnceCountsForItsMissionAndItsX2ForTheVideoMission()
    {
        Missions("{\"id\":1},{\"id\":7},{\"id\":8},{\"id\":9},{\"id\":14}");
        PrefData.SetSpecialGiveTicket(ZoneName.森林, 1);
        Home(1, 5);
        var special = Field<StoryMapSpecialItem[]>(Live<StoryMapSelection>(), "specialMapItems")[0];
        TapToPreBattle(Field<Button>(special, "mainButton"));
        Play();
        Assert.Equal(GameMode.SpecialMode, Global.Instance.GameMode);
        Assert.Equal("0/3", Field<TextMeshProUGUI>(special, "txtPlayCount").text);
        var enemies = GameManager.Instance.mapSpawnTrans.GetComponentsInChildren<Enemy>();
        Assert.All(enemies, e => Assert.Equal(DataManager.instance.GetEnemyInfor(e.id).GetMode(EnemyMode.Easy).Hp, e._maxHP));
        foreach (var enemy in enemies)
        {
            enemy.DoOneHit();
        }

        EngineHost.RunFor(3f);
        EnterGate();
        Assert.True(Shown<GameWinPanel>());
        Assert.Equal(1, Mission(1).current);

        Button<GameWinPanel>("btnX2Reward").onClick.Invoke();
        Assert.Equal(1, Mission(7).current);
        Assert.Empty(EngineHost.Exceptions);
    }
}
