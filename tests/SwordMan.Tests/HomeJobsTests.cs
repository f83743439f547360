using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Sydelio.SwordMan.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The home screen's jobs, played through its buttons after the boot.</summary>
public class HomeJobsTests : GameTest
{
    private static bool Dot(ButtonBase button)
    {
        return Field<GameObject>(button, "notification").activeSelf;
    }

    private static string ServerDay(int daysAgo)
    {
        return DateTime.UtcNow.AddDays(-daysAgo).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }

    /// <summary>The back key pressed and released.</summary>
    private static void PressBack()
    {
        Input.SetKey(KeyCode.Escape, true);
        EngineHost.Step();
        Input.SetKey(KeyCode.Escape, false);
        EngineHost.Step();
    }

    private static void BootReturning(Action store)
    {
        store();
        BootReturning();
    }

    [Fact]
    public void HomeButtonsOpenTheirPanelsBackReturnsAndDotsFollow()
    {
        BootHome();
        var menu = Menu.Instance;
        Assert.True(Dot(Home("btnDailyReward")));
        Assert.False(Dot(Home("btnMailBox")));

        // The server's 47 event window is past: the event button names the day instead of opening.
        var today = DataManager.instance.ServerSetting.Time.ToDateTime();
        Tap(Home("btnEvent"));
        Assert.Equal("进入 : " + today.Day + "/" + today.Month, Notice());
        Assert.Null(menu.CurrentFrame);

        Assert.False(menu.AchievementPanel.gameObject.activeSelf);
        Tap(Home("btnAchievement"));
        Assert.Same(menu.AchievementPanel, menu.CurrentFrame);
        Assert.True(menu.AchievementPanel.gameObject.activeSelf);
        Assert.Equal(DataManager.instance.AchievementData.lsAchievementInfor.Count,
            Field<Transform>(menu.AchievementPanel, "content").GetComponentsInChildren<AchievementItem>().Length);

        Tap(Home("btnShop"));
        Assert.Same(menu.ShopPanel, menu.CurrentFrame);
        Assert.True(menu.AchievementPanel.gameObject.activeSelf);

        // A server message arrives while the shop is open; the dots are redrawn when a panel closes.
        PrefData.UnreadMail = "{\"Data\":[{\"ID\":\"m1\",\"Title\":\"Hi\",\"Time\":\"2026-12-01\",\"Type\":1}]}";
        Tap(menu.ShopPanel.closeButton);
        Assert.False(menu.ShopPanel.gameObject.activeSelf);
        Assert.Same(menu.AchievementPanel, menu.CurrentFrame);
        Assert.True(Dot(Home("btnMailBox")));

        Tap(menu.AchievementPanel.closeButton);
        Assert.Null(menu.CurrentFrame);
        Assert.False(menu.AchievementPanel.gameObject.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void SettingsKeepMusicAndSoundAndTheDebugCheatsPanelGrantsGems()
    {
        BootHome();
        // The home screen plays the lobby music after the start.
        var bgm = Field<AudioSource>(SoundManager.instance, "bgmSource");
        Assert.True(bgm.isPlaying);
        Assert.Same(Field<AudioClip>(SoundManager.instance, "lobbyBgm"), bgm.clip);
        var setting = Menu.Instance.SettingPanel;
        Tap(Home("btnSetting"));
        Assert.Same(setting, Menu.Instance.CurrentFrame);
        var music = Field<Toggle>(setting, "toggleMusic");
        Assert.True(music.isOn);

        music.isOn = false;
        Field<Toggle>(setting, "toggleSound").isOn = false;
        Field<Slider>(setting, "sliderMusic").value = 0.25f;
        Field<Slider>(setting, "sliderSound").value = 0.5f;
        Assert.False(bgm.isPlaying);
        Assert.Equal(0, PlayerPrefs.GetInt("BackgroundMusicEnable", 1));
        Assert.Equal(0, PlayerPrefs.GetInt("SoundEffectEnable", 1));
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("BackgroundVolume", 1f));
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("SoundEffectVolume", 1f));

        Tap(setting.closeButton);
        Tap(Home("btnSetting"));
        Assert.False(music.isOn);
        Assert.False(Field<Toggle>(setting, "toggleSound").isOn);
        Assert.Equal(0.25f, Field<Slider>(setting, "sliderMusic").value);

        // A debug build shows the debug button, which spawns the cheats panel.
        Assert.Null(UnityEngine.Object.FindObjectOfType<UtilitiesPanel>());
        setting.EnableDebug(true);
        Tap(Field<ButtonBase>(setting, "btnDebug"));
        var cheats = UnityEngine.Object.FindObjectOfType<UtilitiesPanel>();
        Field<Dropdown>(cheats, "dropdownCurrency").value = 2;
        Field<InputField>(cheats, "inputCurrencyValue").text = "50";
        var gems = PrefData.CurrentGem;
        Tap(Field<Button>(cheats, "btnAddCurrency"));
        Assert.Equal(gems + 50, PrefData.CurrentGem);
        Tap(Field<ButtonBase>(cheats, "BtnImmortal"));
        Assert.True(PrefData.ImmortalMode);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void DailyRewardClaimedTwiceWithX2OnceAServerDay()
    {
        BootHome();
        var panel = Menu.Instance.DailyRewardPanel;
        var coins = PrefData.CurrentCoin;
        Tap(Home("btnDailyReward"));
        Assert.Same(panel, Menu.Instance.CurrentFrame);
        var items = Field<RectTransform>(panel, "listContent").GetComponentsInChildren<DailyRewardItem>();
        Assert.Equal(Field<DailyRewardData>(panel, "rewardData").lsDailyReward.Count, items.Length);
        Assert.True(items[0].claimable);

        // A day not yet due is refused with a wait message; the claim buttons stay for today's day.
        var refused = Field<ConfirmPopup>(Popup.Instance, "ConfirmPopup");
        Tap(Field<ButtonBase>(items[1], "button"));
        Tap(Field<ButtonBase>(panel, "btnClaim"));
        Assert.Equal("噢! 你可以在明天购买，请耐心等待!", Field<TextMeshProUGUI>(refused, "contentText").text);
        Tap(Field<ButtonBase>(refused, "yesBtn"));
        Assert.True(Field<ButtonBase>(panel, "btnClaim").gameObject.activeSelf && Field<ButtonBase>(panel, "btnClaimx2").gameObject.activeSelf);
        Tap(Field<ButtonBase>(items[0], "button"));
        Assert.Equal(coins, PrefData.CurrentCoin);

        Tap(Field<ButtonBase>(panel, "btnClaimx2"));
        EngineHost.RunFor(1.5f);
        var first = Field<DailyRewardData>(panel, "rewardData").lsDailyReward[0].lsReward[0].value;
        Assert.Equal(coins + 2 * first, PrefData.CurrentCoin);
        Assert.Equal(1, PrefData.DailyRewardChecked);
        Assert.False(Dot(Home("btnDailyReward")));
        Assert.False(Field<ButtonBase>(panel, "btnClaim").gameObject.activeSelf);

        // Tapping the claimed day again today is refused.
        Tap(Field<ButtonBase>(items[0], "button"));
        Tap(Field<ButtonBase>(panel, "btnClaim"));
        Assert.Equal(coins + 2 * first, PrefData.CurrentCoin);
        Assert.Equal("噢! 你可以在明天购买，请耐心等待!", Field<TextMeshProUGUI>(refused, "contentText").text);
        Tap(Field<ButtonBase>(refused, "yesBtn"));

        // On the next server day (the claim now dates from yesterday) day 2 is due.
        PrefData.DailyRewardCheckinDate = PrefData.DailyRewardCheckinDate.AddDays(-1);
        Tap(panel.closeButton);
        Tap(Home("btnDailyReward"));
        Assert.False(items[0].claimable);
        Assert.True(items[1].claimable);
        Assert.True(Field<ButtonBase>(panel, "btnClaim").gameObject.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AchievementProgressShownAndItsRewardClaimedOnce()
    {
        BootHome();
        Assert.True(Dot(Home("btnAchievement")));
        Tap(Home("btnAchievement"));
        EngineHost.RunFor(0.5f);
        var items = Field<Transform>(Menu.Instance.AchievementPanel, "content").GetComponentsInChildren<AchievementItem>();
        var item = items.First(i => Field<ButtonBase>(i, "btnClaim").interactable);
        var info = Field<AchievementInfor>(item, "_achievementInfo");
        var state = info.lsState[Field<int>(item, "currentStateIndex")];
        var done = Field<int>(item, "currentValue");
        Assert.EndsWith("(" + done + "/" + state.neededValue + ")", Field<TextMeshProUGUI>(item, "txtDes").text);

        var coins = PrefData.CurrentCoin;
        var claim = Field<ButtonBase>(item, "btnClaim");
        Tap(claim);
        Assert.Equal(coins + state.lsReward[0].value, PrefData.CurrentCoin);
        Assert.True(PrefData.IsPassedAchievement(info.PrefKey, state.Id));
        Assert.False(claim.interactable);
        Assert.Equal(info.lsState[1].name, Field<TextMeshProUGUI>(item, "txtName").text);

        Tap(Menu.Instance.AchievementPanel.closeButton);
        Assert.False(Dot(Home("btnAchievement")));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void MonsterPediaTurnsPagesAndModes()
    {
        BootHome();
        Tap(Home("btnMonsterPedia"));
        Assert.Equal("即将到来", Notice());

        var pedia = Field<MonsterPediaPanel>(Menu.Instance, "MonsterPediaPanel");
        Menu.Instance.ShowMonsterPediaPanel();
        EngineHost.Step(2);
        var data = Field<GEnemyLevelData>(pedia, "monsterData").ListEnemyDatas;
        var pages = (data.Count + 24) / 25;
        Assert.Equal("1/" + pages, Field<TextMeshProUGUI>(pedia, "pageName").text);
        Assert.Equal("Easy", Field<TextMeshProUGUI>(pedia, "modeName").text);
        Assert.Equal(data[0].Name, Field<TextMeshProUGUI>(pedia, "monsterName").text);

        Tap(Field<ButtonBase>(pedia, "btnNextMode"));
        Assert.Equal("Hard", Field<TextMeshProUGUI>(pedia, "modeName").text);
        Assert.Equal(data[0].HardMode.Hp.ToString(), Field<TextMeshProUGUI>(pedia, "txtHealth").text);

        Tap(Field<ButtonBase>(pedia, "btnNextMode"));
        Assert.Equal("Hell", Field<TextMeshProUGUI>(pedia, "modeName").text);
        Assert.False(Field<ButtonBase>(pedia, "btnNextMode").gameObject.activeSelf);

        // The data fills one page: the next page keeps it; a monster's button shows that monster in the mode.
        Tap(Field<ButtonBase>(pedia, "btnNextPageMonster"));
        Assert.Equal("1/" + pages, Field<TextMeshProUGUI>(pedia, "pageName").text);
        Tap(Field<List<ButtonBase>>(pedia, "listMonsterButton")[3]);
        Assert.Equal(data[3].Name, Field<TextMeshProUGUI>(pedia, "monsterName").text);
        Assert.Equal(data[3].HellMode.Damage.ToString(), Field<TextMeshProUGUI>(pedia, "txtDamge").text);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void MailboxClaimsAServerGiftClaimsAllAndDeletes()
    {
        BootReturning(() => PrefData.UnreadMail = "{\"Data\":[" +
            "{\"ID\":\"g2\",\"Title\":\"More\",\"Time\":\"2026-12-01\",\"Type\":0,\"Data\":{\"Materials\":[{\"Id\":\"m1-1\",\"Amount\":2}]}}," +
            "{\"ID\":\"n1\",\"Title\":\"News\",\"Time\":\"2026-12-02\",\"Description\":\"Hello\",\"Type\":1}," +
            "{\"ID\":\"g1\",\"Title\":\"Gift\",\"Time\":\"2026-12-03\",\"Description\":\"For you\",\"Type\":0,\"Data\":{\"Materials\":[{\"Id\":\"m1-1\",\"Amount\":3}]}}]}");
        Assert.False(Home("btnMailBox").gameObject.activeSelf);
        Menu.Instance.ShowMailBoxPanel();
        EngineHost.Step(2);
        var mail = Menu.Instance.MailBoxPanel.mailContent;
        Assert.Equal(new[] { "More", "News", "Gift" }, mail.listMailBoxItem.Select(i => i.MailInfo.Title));
        Assert.Equal(string.Empty, PrefData.UnreadMail);

        var materials = DataManager.instance.GetOwnedMaterialCount("m1-1");
        Tap(mail.listMailBoxItem[2].GetComponent<ButtonBase>());
        Assert.Equal("For you", Field<TextMeshProUGUI>(mail, "txtMailContent").text);
        var claim = Field<ButtonBase>(mail, "btnClaimGift");
        Tap(claim);
        Assert.Equal(materials + 3, DataManager.instance.GetOwnedMaterialCount("m1-1"));
        Assert.False(claim.interactable);

        // One back closes the gift's popup, not the mailbox under it.
        Assert.IsType<GiftCodeRewardPopup>(Popup.Instance.CurrentFrame);
        PressBack();
        Assert.Null(Popup.Instance.CurrentFrame);
        Assert.Same(Menu.Instance.MailBoxPanel, Menu.Instance.CurrentFrame);

        // After a sort, claim all pays each gift's own mail; the gift already claimed pays nothing again.
        Tap(Field<ButtonBase>(mail, "btnSort"));
        Assert.Equal(new[] { "Gift", "News", "More" }, mail.listMailBoxItem.Select(i => i.MailInfo.Title));
        Tap(Field<ButtonBase>(mail, "btnClaimAll"));
        Assert.Equal(materials + 5, DataManager.instance.GetOwnedMaterialCount("m1-1"));
        Assert.All(JsonUtility.FromJson<ServerMessageData>(PrefData.MailBox).Data, m => Assert.True(m.IsClaim));

        Tap(Field<ButtonBase>(mail, "btnDeleteSelected"));
        Tap(Field<ButtonBase>(Field<ConfirmPopup>(Popup.Instance, "ConfirmPopup"), "yesBtn"));
        Assert.Equal(new[] { "News", "More" }, mail.listMailBoxItem.Select(i => i.MailInfo.Title));
        Assert.Equal(new[] { "More", "News" }, JsonUtility.FromJson<ServerMessageData>(PrefData.MailBox).Data.Select(m => m.Title));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void DailyMissionsOfTheDayProgressAndClaimOnce()
    {
        BootReturning(() =>
        {
            PrefData.LastOpenTime = ServerDay(0);
            PrefData.MissionToday = "{\"lsMission\":[{\"id\":2},{\"id\":7},{\"id\":8},{\"id\":9},{\"id\":14}]}";
            PrefData.CurrentCoin = 1000;
        });
        Assert.Equal(new[] { 2, 7, 8, 9, 14 }, DataManager.instance.MissionToday.lsMission.Select(m => m.id));

        var panel = Menu.Instance.DailyMissionPanel;
        Tap(Home("btnDailyMission"));
        Assert.Same(panel, Menu.Instance.CurrentFrame);
        Assert.All(Field<List<DailyMissionItem>>(panel, "items"), i => Assert.True(i.gameObject.activeInHierarchy));
        var spend = Field<List<DailyMissionItem>>(panel, "items").First(i => i.today.id == 2);
        Assert.Equal("0/1000", Field<TextMeshProUGUI>(spend, "txtProgress").text);

        // "Spend 1000 coins": Go opens the shop's chests, and the coin chest is bought for 1000.
        Tap(Field<ButtonBase>(spend, "btnGo"));
        Assert.Same(Menu.Instance.ShopPanel, Menu.Instance.CurrentFrame);
        var chest = Field<Transform>(Menu.Instance.ShopPanel, "chestContainer").GetComponentsInChildren<ChestItem>().Single(c => c.chestInfo.Cost == 1000 && !c.chestInfo.IsGemCost);
        Tap(Field<ButtonBase>(chest, "btnBuy"));
        Tap(Field<ButtonBase>(Assert.IsType<ChestDetailPopup>(Popup.Instance.CurrentFrame), "btnBuy"));
        Assert.Equal(0, PrefData.CurrentCoin);
        EngineHost.RunFor(1f);
        Tap(Menu.Instance.ShopPanel.closeButton);
        Tap(Home("btnDailyMission"));
        Assert.Same(panel, Menu.Instance.CurrentFrame);
        Assert.Equal("1000/1000", Field<TextMeshProUGUI>(spend, "txtProgress").text);
        var claim = Field<ButtonBase>(spend, "btnClaim");
        Assert.True(claim.gameObject.activeSelf);

        var gems = PrefData.CurrentGem;
        Tap(claim);
        Tap(claim);
        Assert.Equal(gems + 5, PrefData.CurrentGem);
        Assert.True(DataManager.instance.MissionToday.lsMission[0].claimed);
        Assert.False(Dot(Home("btnDailyMission")));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void QuitPopupAsksAndTheBackKeyClosesThePanelThenQuits()
    {
        BootHome();
        var console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            Popup.Instance.ShowQuitGamePopup();
            EngineHost.Step();
            var confirm = Field<ConfirmPopup>(Popup.Instance, "ConfirmPopup");
            Assert.Same(confirm, Popup.Instance.CurrentFrame);
            Assert.Equal("你确定?", Field<TextMeshProUGUI>(confirm, "contentText").text);
            Tap(Field<ButtonBase>(confirm, "noBtn"));
            Assert.Null(Popup.Instance.CurrentFrame);

            Tap(Home("btnSetting"));
            PressBack();
            Assert.Null(Menu.Instance.CurrentFrame);
            Assert.False(Menu.Instance.SettingPanel.gameObject.activeSelf);
            Assert.DoesNotContain("[Application] Quit", printed.ToString());

            PressBack();
            Assert.Contains("[Application] Quit", printed.ToString());
        }
        finally
        {
            Console.SetOut(console);
        }

        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void DebugLogPanelShowsALineAndClosesAndFpsDisplayCounts()
    {
        BootHome();
        var log = DebugLogPanel.Instance;
        EngineHost.Step();
        log.ShowLog("hello");
        Assert.True(Field<Canvas>(log, "_canvas").enabled);
        Assert.EndsWith(" hello", Field<RectTransform>(log, "_content").GetChild(0).GetComponent<TMP_Text>().text);
        Tap(Field<Button>(log, "_buttonClose"));
        Assert.False(Field<Canvas>(log, "_canvas").enabled);

        var fps = SceneFiller.Root<UnityCommon.FpsDisplay>("Fps");
        SceneFiller.Activate();
        EngineHost.RunFor(1.5f);
        Assert.Equal(Mathf.RoundToInt(1f / EngineHost.FrameSeconds) + " FPS", fps.GetComponent<Text>().text);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void Event47BriefCardLoginDayMarathonPlayTimeAndShop()
    {
        // The server's settings open the event for the whole year (the game compares month and day only); the player is on its second login day.
        var year = DateTime.UtcNow.Year;
        var window = (Newtonsoft.Json.Linq.JObject)typeof(GameServerStandIn).GetProperty("Settings", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        window["serverSetting"]["Event47"]["OpenTime"] = year + "-01-01 00:00:00";
        window["serverSetting"]["Event47"]["EndTime"] = year + "-12-31 23:59:59";
        BootReturning(() =>
        {
            PrefData.LastOpenTime = ServerDay(0);
            PrefData.LoginDays47 = 2;
            PrefData.Brief47 = "{\"id\":2,\"current\":1000,\"completed\":true}";
            PrefData.Marathon47 = "{\"datas\":[{\"id\":1},{\"id\":2,\"current\":10,\"completed\":true},{\"id\":3}]}";
            PrefData.PlayedTime47 = 10;
            PrefData.CurrentFlag = 20;
        });
        Assert.True(Dot(Home("btnEvent")));

        // The shop refuses a chest the flags don't pay for.
        Tap(Home("btnShop47"));
        var shop = Menu.Instance.Shop47Panel;
        Assert.Same(shop, Menu.Instance.CurrentFrame);
        var offers = Field<List<Shop47Item>>(shop, "items");
        Assert.Equal(DataManager.instance.Event47ShopData.ShopInfors.Count, offers.Count);
        Tap(Field<ButtonBase>(offers[0], "btnBuy"));
        Assert.Equal("旗不足!", Notice());
        Assert.Equal(20, PrefData.CurrentFlag);
        Tap(shop.closeButton);

        Tap(Home("btnEvent"));
        var ev = Menu.Instance.EventPanel.event47;
        Assert.Same(Menu.Instance.EventPanel, Menu.Instance.CurrentFrame);
        var brief = Field<Brief47Panel>(ev, "briefPanel");
        Assert.True(brief.gameObject.activeSelf);
        Assert.Equal(ev.event47Data.briefMissions.Count, Field<List<Brief47Item>>(brief, "lsBrief").Count);
        var coins = PrefData.CurrentCoin;
        Tap(Field<ButtonBase>(brief, "btnClaim"));
        Tap(Field<ButtonBase>(brief, "btnClaim"));
        Assert.Equal(coins + 500, PrefData.CurrentCoin);
        Assert.Equal(25, PrefData.CurrentFlag);

        Tap(Field<ButtonBase>(ev, "btnLogin"));
        var login = Field<List<Login47Item>>(Field<Login47Panel>(ev, "loginPanel"), "items");
        Assert.True(login[0].btnClaim.gameObject.activeSelf);
        Assert.False(login[1].btnClaim.gameObject.activeSelf);
        Tap(login[0].btnClaim);
        Assert.Equal(30, PrefData.CurrentFlag);
        Assert.True(login[0].tick.gameObject.activeSelf);
        // Ten minutes played leave the play-time reward due, so the login tab keeps its dot; its card pays once and the dot goes off.
        Assert.True(Dot(Field<ButtonBase>(ev, "btnLogin")));
        var played = login.Single(i => i.playTime && i.data.id == 10);
        Tap(played.btnClaim);
        Assert.Equal(35, PrefData.CurrentFlag);
        Assert.True(played.tick.gameObject.activeSelf);
        Assert.False(played.btnClaim.gameObject.activeSelf);
        Assert.False(Dot(Field<ButtonBase>(ev, "btnLogin")));

        Tap(Field<ButtonBase>(ev, "btnMara"));
        var marathon = Field<List<Marathon47Item>>(Field<Marathon47Panel>(ev, "marathonPanel"), "items").Single(i => i.data.id == 2);
        Tap(Field<ButtonBase>(marathon, "btnClaim"));
        Assert.Equal(55, PrefData.CurrentFlag);
        Assert.True(Field<GameObject>(marathon, "tick").activeSelf);
        Assert.False(Dot(Field<ButtonBase>(ev, "btnMara")));
        Tap(Menu.Instance.EventPanel.closeButton);

        Tap(Home("btnShop47"));
        Tap(Field<ButtonBase>(offers[0], "btnBuy"));
        Assert.Equal(5, PrefData.CurrentFlag);
        Assert.Equal("9/10", Field<TextMeshProUGUI>(offers[0], "txtLimit").text);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void RatePopupShowsOnceItsConditionsHoldAndFeedbackPaysGems()
    {
        BootHome();
        Tap(Home("btnShop"));
        var chest = Field<Transform>(Menu.Instance.ShopPanel, "featureContainer").GetComponentsInChildren<ChestItem>().Single(c => c.chestInfo.Id == 4);
        Tap(Field<ButtonBase>(chest, "btnInfo"));
        Assert.True(PrefData.CanShowRatePopup);
        Tap(Assert.IsType<ChestDetailPopup>(Popup.Instance.CurrentFrame).closeButton);
        Assert.Null(Popup.Instance.CurrentFrame);

        Tap(Menu.Instance.ShopPanel.closeButton);
        var rate = Assert.IsType<RatePopup>(Popup.Instance.CurrentFrame);
        Assert.True(rate.gameObject.activeSelf);
        Assert.Equal("评 5 星可得到 10 宝石哦!", Field<TextMeshProUGUI>(rate, "txtContent").text);
        Assert.Equal(1, PrefData.ShowRatePopupTimes);
        Assert.False(PrefData.CanShowRatePopup);

        // One star asks for feedback; sending it pays the rating reward.
        var gems = PrefData.CurrentGem;
        Field<MyToggle[]>(rate, "stars")[0].OnPointerClick(null);
        EngineHost.RunFor(1.5f);
        Assert.True(Field<RectTransform>(rate, "feedbPanel").gameObject.activeSelf);
        Tap(Field<ButtonBase>(rate, "btnSendFb"));
        EngineHost.RunFor(1f);
        Assert.Equal(gems + 10, PrefData.CurrentGem);
        Assert.True(PrefData.RatePopupDone);
        Assert.True(Field<RectTransform>(rate, "refundPanel").gameObject.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }
}
