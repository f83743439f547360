using System.Linq;
using System.Reflection;
using Sydelio.Common;
using UnityEngine;
using Xunit;

/// <summary>
/// Battles played from the start's home screen on the start's Game scene and map prefabs: the test taps as a player
/// would and plays the host's part of physics (the triggers and collisions that it reports).
/// </summary>
public abstract class BattleTest : GameTest
{
    protected static PlayerController Player => PlayerController.Instance;

    protected static EquipmentPanel Equipment => Field<EquipmentPanel>(Menu.Instance, "EquipmentPanel");

    protected static ButtonBase EquipButton(string name) => Field<ButtonBase>(Equipment, name);

    /// <summary>Boots a player who has played the tutorial (and reached a level) to the home screen.</summary>
    protected static void Home(int zone = 1, int level = 1)
    {
        PrefData.PlayedTutorial = true;
        PrefData.UnlockedZone = PrefData.CurrentZone = zone;
        PrefData.UnlockedLevel = PrefData.CurrentLevel = level;
        BootHome();
        Random.InitState(1);
    }

    /// <summary>Taps a button (a story map item's, a home button) and sees the pre-battle panel.</summary>
    protected static void TapToPreBattle(UnityEngine.UI.Button button)
    {
        button.onClick.Invoke();
        EngineHost.Step(2);
        Assert.True(Equipment.gameObject.activeSelf);
    }

    /// <summary>Boots (at a level reached), taps the level on the story map and sees its pre-battle panel.</summary>
    protected static void TapLevel(int zone = 1, int level = 1)
    {
        Home(zone, level);
        var map = Object.FindObjectOfType<StoryMapSelection>();
        var item = level % 10 == 0 ? Field<StoryMapBossItem[]>(map, "bossMapItems")[zone - 1] : Field<StoryMapNormalItem[]>(map, "normalMapItems")[(zone - 1) * 9 + level - 1];
        TapToPreBattle(Field<UnityEngine.UI.Button>(item, "mainButton"));
    }

    /// <summary>Taps Play on the pre-battle panel and waits for the loading curtain.</summary>
    protected static PlayerController Play()
    {
        EquipButton("btnStartBattle").onClick.Invoke();
        EngineHost.RunFor(1.5f);
        Assert.Equal(GameState.Playing, Global.Instance.GameState);
        Assert.Empty(EngineHost.Exceptions);
        return Player;
    }

    /// <summary>Taps level 1-1 (or the given one) and plays it.</summary>
    protected static PlayerController Battle(int zone = 1, int level = 1)
    {
        TapLevel(zone, level);
        return Play();
    }

    protected static T Live<T>() where T : Component => Object.FindObjectOfType<T>();

    /// <summary>A collider on a layer or with a tag: the thing that touches.</summary>
    protected static Collider2D Collider(string layer, string tag = "Untagged")
    {
        var go = new GameObject(layer ?? tag) { layer = layer == null ? 0 : LayerMask.NameToLayer(layer), tag = tag };
        return go.AddComponent<BoxCollider2D>();
    }

    /// <summary>What physics calls on a touch.</summary>
    protected static void Touch(Component target, string message, object with) =>
        target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, new[] { with });

    protected static void SwordHit(Component target) => Touch(target, "OnTriggerEnter2D", Player.rightSwordBox.GetComponent<Collider2D>());

    /// <summary>The damage StatsCharacterManager worked out for the last blow of a sword (GetDmgWeapon's sum).</summary>
    protected static float LastDamage(WeaponInfor sword)
    {
        var spec = Singleton<StatsCharacterManager>.Instance.GetSword(sword);
        return spec.DmgTotal + spec.ArrayDmgAff.Skip(1).Sum();
    }

    protected static T Field<T>(object owner, string name)
    {
        for (var type = owner.GetType(); type != null; type = type.BaseType)
        {
            var field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (field != null)
            {
                return (T)field.GetValue(owner);
            }
        }

        throw new System.MissingFieldException(owner.GetType().Name, name);
    }

    /// <summary>What lies on the ground lands (physics' collision with the ground) and the player walks over it.</summary>
    protected static void PickUpDrops()
    {
        foreach (var drop in DropItemSystem.Instance.GetComponentsInChildren<DropItem>())
        {
            var body = drop.GetComponent<Collider2D>() ?? drop.gameObject.AddComponent<BoxCollider2D>();
            Touch(drop, "OnCollisionEnter2D", new Collision2D(Collider(null, TagDefined.GROUND), body));
            Touch(Player, "OnTriggerStay2D", body);
        }
    }

    /// <summary>The player walks into the map's finish gate.</summary>
    protected static void EnterGate()
    {
        var gate = Live<LevelGate>();
        Assert.True(gate.Type == GateType.Finish && gate.gameObject.activeInHierarchy);
        Touch(Player, "OnTriggerEnter2D", gate.GetComponent<Collider2D>());
        EngineHost.RunFor(1f);
    }

    protected static float Hp(object owner) => Field<float>(owner, "_currentHp");

    protected static void KillPlayer()
    {
        Player.TakeDamage(100000);
        EngineHost.RunFor(1.5f);
    }

    protected static TPanel Panel<TPanel>() where TPanel : Component => Field<TPanel>(MenuEndGame.Instance, typeof(TPanel).Name);

    protected static bool Shown<TPanel>() where TPanel : Component => Panel<TPanel>().gameObject.activeInHierarchy;

    protected static ButtonBase Button<TPanel>(string name) where TPanel : Component => Field<ButtonBase>(Panel<TPanel>(), name);
}

public class FlowBattleTests : BattleTest
{
    [Fact]
    public void LevelOneMovesJumpsAndAttacksThroughTheControlsKillsItsEnemyPicksUpTheLootAndWinsAtTheGate()
    {
        TapLevel();
        var rows = Field<MonsterItemEquipment[]>(Field<LeftEquipmentPanel>(Equipment, "leftEquipmentPanel"), "monsters");
        Assert.Equal(3, rows.Count(r => r.gameObject.activeSelf));
        Assert.Contains("消灭", Field<TMPro.TextMeshProUGUI>(rows[0], "content").text);
        Play();
        var buttons = GameManager.Instance.ButtonController;
        var start = Player.transform.position.x;
        Assert.Equal(-2f, start);

        buttons.ButtonRight.onDown.Invoke();
        EngineHost.RunFor(0.5f);
        buttons.ButtonRight.onUp.Invoke();
        Assert.True(Player.transform.position.x > start);

        Player._isGrounded = true; // physics' ground check
        buttons.ButtonJump.onDown.Invoke();
        Assert.True(Player.PlayerRigidbody.velocity.y > 0);

        var enemy = Live<Enemy1>();
        for (var i = 0; i < 20 && !enemy.IsDead(); i++)
        {
            EngineHost.RunFor(1f);
            buttons.ButtonAttack1.onDown.Invoke();
            Player._animation.state.RaiseEvent("Box_Shot_Action");
            EngineHost.Step();
            Assert.True(Player.rightSwordBox.activeSelf);
            SwordHit(enemy);
        }

        Assert.True(enemy.IsDead());
        EngineHost.RunFor(3f);
        PickUpDrops();
        Assert.Contains(Player.collectedDropItems, m => m.Id == "m1-1");
        var coins = Player.GetIntCoinTotal();
        Assert.Equal(DataManager.instance.GetEnemyInfor(EnemyTypeID.E1).CurrentMode.CoinValue, coins);

        EnterGate();
        Assert.True(Shown<GameWinPanel>());
        Assert.Equal(GameState.WinGame, Global.Instance.GameState);
        Assert.Equal(2, PrefData.UnlockedLevel);
        Assert.Equal(coins, PrefData.CurrentCoin);
        Assert.Equal(1, DataManager.instance.GetOwnedMaterialCount("m1-1"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void DeathOffersARevivalForGemsThenGameOverWithoutEnough()
    {
        Battle();
        PrefData.UpdateGem(20);

        KillPlayer();
        Assert.True(Shown<GameRevivePanel>());
        Button<GameRevivePanel>("btnGem").onClick.Invoke();
        EngineHost.RunFor(4f);
        Assert.Equal(15, PrefData.CurrentGem);
        Assert.False(Player._isDead);
        Assert.Equal(Player._playerInfo.GetMaxHP1(), Player.CurrentHP);
        Assert.Equal(GameState.Playing, Global.Instance.GameState);

        PrefData.UpdateGem(-15);
        KillPlayer();
        Assert.True(Shown<GameOverPanel>());
        Assert.False(Shown<GameRevivePanel>());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void PauseResumesOnATapAndGoesHomeOnConfirm()
    {
        Battle();
        GameManager.Instance.ButtonController.ButtonPause.onClick.Invoke();
        EngineHost.Step();
        Assert.Equal(GameState.Pausing, Global.Instance.GameState);
        Assert.True(Shown<GamePausePanel>());
        Assert.Equal(0f, Time.timeScale);

        Button<GamePausePanel>("btnResume").onClick.Invoke();
        EngineHost.Step();
        Assert.True(Shown<GameResumePanel>());
        Field<UnityEngine.UI.Button>(MenuEndGame.Instance, "background").onClick.Invoke();
        EngineHost.Step();
        Assert.Equal(GameState.Playing, Global.Instance.GameState);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown<GamePausePanel>());

        EngineHost.RunFor(1f);
        GameManager.Instance.ButtonController.ButtonPause.onClick.Invoke();
        EngineHost.Step();
        Button<GamePausePanel>("btnHome").onClick.Invoke();
        EngineHost.Step();
        Field<ButtonBase>(Popup.Instance.CurrentFrame, "yesBtn").onClick.Invoke();
        EngineHost.RunFor(2f);
        Assert.Equal(GameState.HomeUIs, Global.Instance.GameState);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AReturningPlayerAtTheBossLevelKillsTheBossWinsAndUnlocksZoneTwo()
    {
        Battle(1, 10);
        var boss = Live<Enemy15>();
        for (var i = 0; i < 500 && !boss.IsDead(); i++)
        {
            SwordHit(boss);
        }

        EngineHost.RunFor(3f);
        EnterGate();
        Assert.True(Shown<GameWinPanel>());
        Assert.Equal(2, PrefData.UnlockedZone);
        Assert.Equal(1, PrefData.UnlockedLevel);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void SpecialZoneLevelKeepsTheEasyHPAndRunsToItsResult()
    {
        Home(1, 5);
        var special = Field<StoryMapSpecialItem[]>(Object.FindObjectOfType<StoryMapSelection>(), "specialMapItems")[0];
        TapToPreBattle(Field<UnityEngine.UI.Button>(special, "mainButton"));
        Play();
        Assert.Equal(GameMode.SpecialMode, Global.Instance.GameMode);
        var enemies = GameManager.Instance.mapSpawnTrans.GetComponentsInChildren<Enemy>();
        Assert.All(enemies, e => Assert.Equal(DataManager.instance.GetEnemyInfor(e.id).GetMode(EnemyMode.Easy).Hp, e._maxHP));
        foreach (var enemy in enemies)
        {
            enemy.DoOneHit();
        }

        EngineHost.RunFor(3f);
        EnterGate();
        Assert.True(Shown<GameWinPanel>());
        Assert.Empty(EngineHost.Exceptions);
    }
}

public class MiniModeBattleTests : BattleTest
{
    private static void PlayMiniMode(string modeButton)
    {
        Home();
        Field<ButtonBase>(HomeScene.Instance, "btnMinimodePanel").onClick.Invoke();
        EngineHost.Step();
        var panel = Field<MinimodePanel>(Menu.Instance, "MinimodePanel");
        Assert.False(Field<Component>(panel, "rewardDialog").gameObject.activeSelf);
        TapToPreBattle(Field<ButtonBase>(panel, modeButton));
        Play();
        Assert.Equal(GameMode.MiniMode, Global.Instance.GameMode);
    }

    [Fact]
    public void DefendRunsItsWavesAndItsTimerThroughAPauseToTheResult()
    {
        PlayMiniMode("btnDefendMode");
        EngineHost.RunFor(10f);
        Assert.NotEmpty(GameManager.Instance.mapSpawnTrans.GetComponentsInChildren<Enemy>());
        GameManager.Instance.ButtonController.ButtonPause.onClick.Invoke();
        EngineHost.Step();
        Assert.True(Shown<MiniResultPanel>());
        EngineHost.RunFor(0.5f);
        Button<MiniResultPanel>("btnResume").onClick.Invoke();
        EngineHost.Step();
        Field<UnityEngine.UI.Button>(MenuEndGame.Instance, "background").onClick.Invoke();
        Assert.False(Shown<MiniResultPanel>());
        var timer = Panel<IngamePanel>().CountDownTimer;
        var left = Field<float>(timer, "targetTime");
        EngineHost.RunFor(1f);
        Assert.Equal(left - 1f, Field<float>(timer, "targetTime"), 1);

        EngineHost.RunFor(DataManager.instance.CurrentSeason.DefendDuration);
        Assert.True(Shown<MiniResultPanel>());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void JumpQuestDropsItsTargetsAndRunsToTheResult()
    {
        PlayMiniMode("btnJumpQuestMode");
        Assert.NotEmpty(GameManager.Instance.mapSpawnTrans.GetComponentsInChildren<DropItem>());
        EngineHost.RunFor(DataManager.instance.CurrentSeason.JumpDuration + 1);
        Assert.True(Shown<MiniResultPanel>());
        Assert.Empty(EngineHost.Exceptions);
    }
}
