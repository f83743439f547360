using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Com.LuisPedroFonseca.ProCamera2D;
using Spine.Unity;
using Sydelio.Common;
using UnityEngine;
using Xunit;

/// <summary>
/// A story battle started as the pre-battle start does (Global.GoGameScene) on the game scene's battle objects and the
/// level's map prefab; the test plays the host's part: the triggers and collisions that physics reports.
/// </summary>
public abstract class BattleTest : GameTest
{
    protected static PlayerController Player => PlayerController.Instance;

    /// <summary>Loads the data and builds the game scene's battle objects; returns the level's map prefab.</summary>
    protected static GameObject PrepareLevel(string mapPath = "Maps/Zone1/Level/level1-1")
    {
        PrefData.PlayedTutorial = true;
        LoadData();
        var cache = Global.Instance.PrefabCache;
        foreach (var text in new[] { cache.EnemyDamageTextEffect, cache.EnemyDamageCritTextEffect, cache.EnemyDamagePassiveTextEffect, cache.PlayerDamageTextEffect, cache.PlayerHealTextEffect })
        {
            var digits = text.GetComponent<TextDamage>() ?? text.AddComponent<TextDamage>();
            SceneFiller.Fill(digits, 1, true);
            digits.NumberSprites = Enumerable.Range(0, 10).Select(i => Resources.Load<Sprite>("Number" + i)).ToArray();
        }

        foreach (var hero in cache.CharacterIngame)
        {
            var box = hero.transform.Find("R_Hand_Sword_Box").gameObject;
            box.layer = LayerMask.NameToLayer("Sword");
            box.AddComponent<BoxCollider2D>();
        }

        var game = SceneFiller.Root<GameManager>("GameManager");
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.SetParent(game.transform, false);
        game.MainCamera = camera.AddComponent<Camera>();
        camera.AddComponent<ProCamera2D>();
        camera.AddComponent<CameraFilterPack_Color_BrightContrastSaturation>();
        SceneFiller.Root<Canvas>("UI", "UI");
        var ui = SceneFiller.Root<MenuEndGame>("MenuEndGame");
        SceneFiller.Root<CanvasLoading>("CanvasLoading");
        var ingame = SceneFiller.Root<MapManager>("Ingame", "Ingame");
        SceneFiller.Child<PlayerController>("Player", ingame.transform);
        foreach (var type in new[] { typeof(TextDamageController), typeof(EffectManager), typeof(DropItemSystem), typeof(ItemCollector), typeof(GameStats) })
        {
            SceneFiller.Child<Transform>(type.Name, ingame.transform).gameObject.AddComponent(type);
        }

        SceneFiller.Child<PlayerHPBar>("PlayerHPBar", ui.transform).gameObject.tag = "PlayerHPBar";
        SceneFiller.Root<PassiveManager>("PassiveManager");
        SceneFiller.Activate(() =>
        {
            var player = SceneFiller.Find<PlayerController>();
            player.gameObject.AddComponent<Rigidbody2D>();
            player.gameObject.AddComponent<AudioSource>();
            var buttons = game.ButtonController;
            for (var i = 0; i < 3; i++)
            {
                SceneFiller.Child<CoolDownPassive>("CoolDown" + i, buttons.PackPassiveChar);
                SceneFiller.Child<CoolDownPassive>("CoolDown", SceneFiller.Child<RectTransform>("Slot" + i, buttons.PackPassiveWea1.transform));
                SceneFiller.Child<CoolDownPassive>("CoolDown", SceneFiller.Child<RectTransform>("Slot" + i, buttons.PackPassiveWea2.transform));
            }

            buttons.ButtonPause.onClick.AddListener(buttons.OnButtonPauseClicked);
            var drops = SceneFiller.Find<DropItemSystem>();
            var material = Field<GameObject>(drops, "_baseMaterialPrefab");
            material.layer = LayerMask.NameToLayer("DropItem");
            material.tag = "MaterialItem";
            var coins = new[] { "_bronzeCoinPrefab", "_silverCoinPrefab", "_goldCoinPrefab" }.Select(f => Field<GameObject>(drops, f).GetComponent<CoinItem>()).ToArray();
            for (var i = 0; i < coins.Length; i++)
            {
                coins[i].Type = DropItemType.COIN;
                coins[i].CoinType = (CoinType)i;
                coins[i].gameObject.layer = material.layer;
                coins[i].tag = "Coin";
            }
        });
        EngineHost.Step();
        Random.InitState(1);
        Global.Instance.LoadVariables();
        var map = Resources.Load<GameObject>(mapPath);
        EngineHost.CreatePrefab("StartPoint").transform.SetParent(map.transform, false);
        map.transform.Find("StartPoint").localPosition = new Vector3(-2f, 0f, 0f);
        return map;
    }

    /// <summary>Starts the level as the pre-battle start does; plays the loading curtain.</summary>
    protected static PlayerController StartBattle(GameMode mode = GameMode.NormalMode)
    {
        Global.Instance.GoGameScene(mode);
        EngineHost.RunFor(1f);
        Assert.Equal(GameState.Playing, Global.Instance.GameState);
        Assert.Equal(-2f, Player.transform.position.x);
        Assert.True(ProCamera2D.Instance.FollowHorizontal);
        return Player;
    }

    /// <summary>An enemy or boss in the map prefab, as a level holds one.</summary>
    protected static T Add<T>(GameObject map, EnemyTypeID id, float x) where T : MonoBehaviour
    {
        var boss = typeof(Boss).IsAssignableFrom(typeof(T));
        var body = EngineHost.CreatePrefab(id.ToString());
        body.tag = boss ? "Boss" : "Enemy";
        body.transform.SetParent(map.transform, false);
        body.transform.localPosition = new Vector3(x, 0f, 0f);
        body.AddComponent<Rigidbody2D>();
        var skeleton = Part(body, "Animation");
        skeleton.AddComponent<MeshRenderer>();
        skeleton.AddComponent<SkeletonAnimation>();
        Part(body, "Collider").AddComponent<BoxCollider2D>().tag = body.tag;
        Part(body, "HealthBar").AddComponent<HPBar>();
        var added = body.AddComponent<T>();
        typeof(T).GetField("id").SetValue(added, id);
        SceneFiller.Fill(added, 1, true);
        return added;
    }

    protected static GameObject Part(GameObject owner, string name)
    {
        var part = EngineHost.CreatePrefab(name);
        part.transform.SetParent(owner.transform, false);
        return part;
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

    protected static void SwordHit(Component target) => Touch(target, "OnTriggerEnter2D", Collider("Sword"));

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

    protected static MaterialDropInfo Drop(string material, int quantity) =>
        new MaterialDropInfo { MaterialId = material, DropRates = 100, Quantity = quantity, QuantityMin = quantity };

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

public class CombatBattleTests : BattleTest
{
    [Fact]
    public void SwordHitOnAnEnemyAndABossLowersItsHPByTheComputedDamage()
    {
        var map = PrepareLevel();
        Add<Enemy1>(map, EnemyTypeID.E9, 3f);
        Add<BossE20>(map, EnemyTypeID.E20, 8f);
        StartBattle();
        var enemy = Live<Enemy1>();
        var boss = Live<BossE20>();
        var sword = Player.GetCharacterSword();

        var before = Hp(enemy);
        SwordHit(enemy);
        Assert.Equal(before - LastDamage(sword), Hp(enemy), 3);
        Assert.True(Hp(enemy) < before);

        before = Hp(boss);
        SwordHit(boss);
        Assert.Equal(before - LastDamage(sword), Hp(boss), 3);
        Assert.True(Hp(boss) < before);
        EngineHost.Step(5);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void EnemyDeathDropsItsLootAndShowsItsGate()
    {
        var map = PrepareLevel();
        var prefab = Add<Enemy1>(map, EnemyTypeID.E1, 3f);
        prefab.DropInfo.Add(Drop("m1-1", 2));
        var gate = Part(map, "FinishGate").AddComponent<LevelGate>();
        gate.Type = GateType.Finish;
        prefab.Gate = gate;
        StartBattle();
        var enemy = Live<Enemy1>();
        Assert.False(enemy.Gate.gameObject.activeSelf);

        enemy.DoOneHit();
        EngineHost.RunFor(3f);

        var drops = DropItemSystem.Instance.GetComponentsInChildren<DropItem>();
        Assert.Equal(2, drops.Count(d => !(d is CoinItem) && d._info.Id == "m1-1"));
        var coins = drops.OfType<CoinItem>().Sum(c => CoinGemSystem.CoinValues[(int)c.CoinType]);
        Assert.Equal(DataManager.instance.GetEnemyInfor(EnemyTypeID.E1).CurrentMode.CoinValue, coins);
        Assert.True(enemy.Gate.gameObject.activeSelf);
        Assert.False(enemy.gameObject.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void BossFightHurtsThePlayerAndTheBossDeathDropsItsLootAndShowsTheFinishGate()
    {
        var map = PrepareLevel();
        var prefab = Add<BossE20>(map, EnemyTypeID.E20, 8f);
        prefab.DropInfo.Add(Drop("m1-2", 1));
        StartBattle();
        var boss = Live<BossE20>();
        Assert.False(boss.FinishGate.activeSelf);
        var full = Player.CurrentHP;
        Touch(Player, "OnTriggerEnter2D", boss.transform.Find("Collider").GetComponent<Collider2D>());
        Assert.Equal(full - boss.info.CurrentMode.Damage, Player.CurrentHP);

        object announced = null;
        EventDispatcher.AddListener(EventKey.OnBossDie, b => announced = b);

        for (var i = 0; i < 500 && !boss.IsDead; i++)
        {
            SwordHit(boss);
        }

        EngineHost.Step(5);
        Assert.True(boss.IsDead);
        Assert.Same(boss, announced);
        Assert.True(boss.FinishGate.activeSelf);
        Assert.Contains(DropItemSystem.Instance.GetComponentsInChildren<DropItem>(), d => d._info != null && d._info.Id == "m1-2");
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void EnemyBulletHitLowersThePlayersHP()
    {
        var map = PrepareLevel();
        Add<Enemy17>(map, EnemyTypeID.E17, 6f);
        StartBattle();
        var bullet = Collider(null, "EnemyWeapon").gameObject.AddComponent<E17Bullet>();
        bullet.Owner = Live<Enemy17>();
        var before = Player.CurrentHP;

        Touch(Player, "OnTriggerEnter2D", bullet.GetComponent<Collider2D>());
        EngineHost.Step();

        Assert.Equal(before - bullet.Owner.enemyInfo.CurrentMode.Damage, Player.CurrentHP);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void DifficultyChosenBeforeTheBattleSetsTheEnemiesHP()
    {
        var map = PrepareLevel();
        Add<Enemy1>(map, EnemyTypeID.E2, 3f);
        Global.Instance.SetEnemyMode(EnemyMode.Hell);
        StartBattle();

        var levels = Resources.Load<GEnemyLevelData>("Data/GEnemyLevelData").ListEnemyDatas.Find(e => e.SID == "E2");
        Assert.Equal(levels.HellMode.Hp, Live<Enemy1>()._maxHP);
        Assert.Equal(levels.HellMode.Hp, Hp(Live<Enemy1>()));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void EnemyDeathAdvancesTheDailyKillMissionAndTheBriefCard()
    {
        var map = PrepareLevel();
        Add<Enemy1>(map, EnemyTypeID.E1, 3f);
        var data = DataManager.instance;
        data.MissionToday.lsMission[0] = new MissionTodayInfor(3, 0, "E1");
        var brief = data.GetBrief47Infor(data.GetBrief47Today().id);
        Assert.Equal((int)MissionStats.KillEnemy, brief.group);
        Assert.Equal("1", brief.detail);
        data.dayEvent47 = 1;
        StartBattle();

        Live<Enemy1>().DoOneHit();
        EngineHost.Step();

        Assert.Equal(1, data.GetMissionToday(3));
        Assert.Equal(1, data.GetBrief47Today().current);
        Assert.Empty(EngineHost.Exceptions);
    }
}

public class PassiveBattleTests : BattleTest
{
    [Fact]
    public void ApplyPassiveAddsTheHerosAndTheSwordsComponentsAndIcons()
    {
        PrepareLevel();
        DataManager.instance.GetCharacter(PrefData.CurrentCharacter).currentLevel = 1;
        DataManager.instance.GetWeapon(PrefData.CurrentSword1).currentLevel = 1;
        var passives = Singleton<PassiveManager>.Instance;
        passives.LoadPassiveCharacterCached();
        passives.LoadPassiveWeaCached();
        StartBattle();

        var hero = passives.PackCharEquiped.Single();
        Assert.IsType(passives.GetPassiveCharComponent(PrefData.CurrentCharacter), hero);
        var sword = passives.PackWeaEquiped1.Single();
        Assert.IsType<BasicOneComponent>(sword);
        var buttons = GameManager.Instance.ButtonController;
        Assert.True(buttons.PackPassiveChar.GetChild(0).gameObject.activeSelf);
        Assert.False(buttons.PackPassiveChar.GetChild(1).gameObject.activeSelf);
        Assert.Equal(0f, Field<UnityEngine.UI.Image>(buttons.PackPassiveChar.GetChild(0).GetComponent<CoolDownPassive>(), "_fill").fillAmount);
        var swordIcon = buttons.PackPassiveWea1.transform.GetChild(0).GetChild(0);
        Assert.True(swordIcon.gameObject.activeSelf);
        Assert.InRange(Field<UnityEngine.UI.Image>(swordIcon.GetComponent<CoolDownPassive>(), "_fill").fillAmount, 0.01f, 0.5f);
        Assert.False(buttons.PackPassiveWea1.transform.GetChild(1).GetChild(0).gameObject.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void RiseRevivesThePlayerOnceAndTheSecondDeathGoesToGameOver()
    {
        PrepareLevel();
        StartBattle();
        // No hero of the data carries Rise (passive 8): equip it as PassiveManager equips a hero's passive.
        var passives = Singleton<PassiveManager>.Instance;
        var icon = GameManager.Instance.ButtonController.PackPassiveChar.GetChild(0).GetComponent<CoolDownPassive>();
        var rise = passives.gameObject.AddComponent<RiseComponent>();
        rise.Init(icon.StartCoolDown, icon.SetFillAmout);
        passives.PackCharEquiped.Add(rise);
        var max = Player._playerInfo.GetMaxHP1();

        KillPlayer();
        Assert.False(Player._isDead);
        Assert.Equal(Mathf.CeilToInt(max / 2f), Player.CurrentHP);
        Assert.False(Shown<GameRevivePanel>());

        EngineHost.RunFor(4f);
        KillPlayer();
        Assert.True(Player._isDead);
        Assert.Equal(0f, Player.CurrentHP);
        Assert.True(Shown<GameRevivePanel>());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void DamagePassiveRaisesTheDamageAnEnemyTakes()
    {
        var map = PrepareLevel();
        Add<Enemy1>(map, EnemyTypeID.E20, 3f);
        DataManager.instance.GetCharacter(PrefData.CurrentCharacter).currentLevel = 1;
        Singleton<PassiveManager>.Instance.LoadPassiveCharacterCached();
        StartBattle();
        Assert.IsType<MomentOfRageComponent>(Singleton<PassiveManager>.Instance.PackCharEquiped.Single());
        var enemy = Live<Enemy1>();
        var before = Hp(enemy);
        Random.InitState(3);
        SwordHit(enemy);
        var atFullHp = before - Hp(enemy);

        Player.TakeDamage((int)(Player.CurrentHP * 0.8f));
        before = Hp(enemy);
        Random.InitState(3);
        SwordHit(enemy);

        Assert.Equal(before - LastDamage(Player.GetCharacterSword()), Hp(enemy), 3);
        Assert.True(before - Hp(enemy) > atFullHp);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void JumpFillsTheDoubleJumpCooldownAndLandingClearsIt()
    {
        PrepareLevel();
        PrefData.CurrentCharacter = 5;
        DataManager.instance.GetCharacter(5).currentLevel = 1;
        Singleton<PassiveManager>.Instance.LoadPassiveCharacterCached();
        StartBattle();
        var fill = Field<UnityEngine.UI.Image>(GameManager.Instance.ButtonController.PackPassiveChar.GetChild(0).GetComponent<CoolDownPassive>(), "_fill");
        Assert.Equal(0f, fill.fillAmount);

        Player._isGrounded = true; // physics' ground check
        Player.DoJump();
        Assert.Equal(1f, fill.fillAmount);

        // Physics reports no ground here: the landing that PlayerController.FixedUpdate announces.
        EventDispatcher.Dispatch(EventKey.OnPlayerLand, null);
        Assert.Equal(0f, fill.fillAmount);
        Assert.Empty(EngineHost.Exceptions);
    }
}

public class FlowBattleTests : BattleTest
{
    [Fact]
    public void BattleMoveJumpAttackAnEnemyToDeathAndPickUpTheLoot()
    {
        var map = PrepareLevel();
        var prefab = Add<Enemy1>(map, EnemyTypeID.E1, 3f);
        prefab.DropInfo.Add(Drop("m1-1", 1));
        StartBattle();
        var start = Player.transform.position.x;

        Player.ButtonRightOnDown();
        EngineHost.RunFor(0.5f);
        Player.ButtonRightUp();
        Assert.True(Player.transform.position.x > start);

        Player._isGrounded = true;
        Player.ButtonJumpOnDown();
        Assert.True(Player.PlayerRigidbody.velocity.y > 0);

        var enemy = Live<Enemy1>();
        for (var i = 0; i < 20 && !enemy.IsDead(); i++)
        {
            EngineHost.RunFor(1f);
            Player.DoAttack1();
            Player._animation.state.RaiseEvent("Box_Shot_Action");
            EngineHost.Step();
            Assert.True(Player.rightSwordBox.activeSelf);
            Touch(enemy, "OnTriggerEnter2D", Player.rightSwordBox.GetComponent<Collider2D>());
        }

        Assert.True(enemy.IsDead());
        EngineHost.RunFor(3f);
        PickUpDrops();

        Assert.Contains(Player.collectedDropItems, m => m.Id == "m1-1");
        Assert.Equal(DataManager.instance.GetEnemyInfor(EnemyTypeID.E1).CurrentMode.CoinValue, Player.GetIntCoinTotal());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void FinishGateShowsTheWinRewardsAndUnlocksTheNextLevel()
    {
        PrepareLevel();
        StartBattle();
        Assert.Equal(1, PrefData.UnlockedLevel);
        var owned = DataManager.instance.GetOwnedMaterialCount("m1-1");
        DropItemSystem.Instance.SpawnCoin(Player.transform.position, 3);
        DropItemSystem.Instance.DropMaterials(Player.transform.position, new List<MaterialDropInfo> { Drop("m1-1", 1) });
        EngineHost.RunFor(3f);
        PickUpDrops();
        var gate = Collider("Gate").gameObject.AddComponent<LevelGate>();
        gate.Type = GateType.Finish;

        Touch(Player, "OnTriggerEnter2D", gate.GetComponent<Collider2D>());
        EngineHost.RunFor(1f);

        Assert.True(Shown<GameWinPanel>());
        Assert.Equal(GameState.WinGame, Global.Instance.GameState);
        Assert.Equal(2, PrefData.UnlockedLevel);
        Assert.Equal("3", Field<TMPro.TextMeshProUGUI>(Panel<GameWinPanel>(), "txtCoin").text);
        Assert.Equal(3, PrefData.CurrentCoin);
        Assert.Equal(owned + 1, DataManager.instance.GetOwnedMaterialCount("m1-1"));
        Assert.Equal(1, PrefData.StoryClearTimes);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void DeathOffersARevivalForGemsThenGameOver()
    {
        PrepareLevel();
        StartBattle();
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
    public void PauseStopsTheBattleAndResumeAsksForATap()
    {
        PrepareLevel();
        StartBattle();

        GameManager.Instance.ButtonController.ButtonPause.onClick.Invoke();
        EngineHost.Step();
        Assert.Equal(GameState.Pausing, Global.Instance.GameState);
        Assert.True(Shown<GamePausePanel>());
        Assert.Equal(0f, Time.timeScale);

        Button<GamePausePanel>("btnResume").onClick.Invoke();
        EngineHost.Step();
        Assert.True(Shown<GameResumePanel>());
        Assert.Equal(GameState.Pausing, Global.Instance.GameState);
        Assert.Equal(0f, Time.timeScale);
        // The tap that resumes (MenuEndGame's background) is not played: HUD.HideAll and GameResumePanel.Hide call
        // each other without end (reported); once mended, tapping it must bring back Playing and timeScale 1.
        Assert.Empty(EngineHost.Exceptions);
    }
}

public class RuleBattleTests : BattleTest
{
    [Fact]
    public void EnemyFallingIntoTheDeadZoneDiesWithoutLoot()
    {
        var map = PrepareLevel();
        var prefab = Add<Enemy1>(map, EnemyTypeID.E1, 3f);
        prefab.DropInfo.Add(Drop("m1-1", 1));
        StartBattle();
        var enemy = Live<Enemy1>();

        Touch(enemy, "OnTriggerEnter2D", Collider("DeadZone"));
        EngineHost.RunFor(3f);

        Assert.True(enemy.IsDead());
        Assert.True(enemy == null || !enemy.gameObject.activeInHierarchy);
        Assert.Empty(DropItemSystem.Instance.GetComponentsInChildren<DropItem>());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TrapHurtsThePlayerButNotWhileImmortalAfterARevival()
    {
        PrepareLevel();
        StartBattle();
        PrefData.UpdateGem(5);
        var trap = new Collision2D(Collider("Trap"), Player._thisCollider);
        var full = Player.CurrentHP;

        Touch(Player, "OnCollisionEnter2D", trap);
        Assert.Equal(full - 20, Player.CurrentHP);

        EngineHost.RunFor(2f);
        KillPlayer();
        Button<GameRevivePanel>("btnGem").onClick.Invoke();
        EngineHost.Step();
        Touch(Player, "OnCollisionEnter2D", trap);
        Assert.Equal(full, Player.CurrentHP);

        EngineHost.RunFor(4f);
        Touch(Player, "OnCollisionEnter2D", trap);
        Assert.Equal(full - 20, Player.CurrentHP);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void SpecialZoneEnemiesKeepTheEasyHPWhateverTheDifficulty()
    {
        var map = PrepareLevel("Maps/Zone1/Level/level_story_1");
        Add<Enemy1>(map, EnemyTypeID.E2, 3f);
        Global.Instance.SetEnemyMode(EnemyMode.Hell);
        Global.Instance.SetSpecialMode(ZoneName.森林);
        StartBattle(GameMode.SpecialMode);

        Assert.Equal(DataManager.instance.GetEnemyInfor(EnemyTypeID.E2).GetMode(EnemyMode.Easy).Hp, Live<Enemy1>()._maxHP);
        Assert.Empty(EngineHost.Exceptions);
    }
}
