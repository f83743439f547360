/*
 * Battle tests that drive the game as a player would. BattleTest sets saved progress and boots
 * (Home), taps a story map item to open the pre-battle panel (TapItem, TapLevel) and starts the
 * battle (Play). It also delivers, through Program.Touch, the trigger and collision messages that
 * physics would send. The steps run in that order, and tests change saved or data values between
 * TapLevel and Play so that the battle starts with them. The four test classes share static game
 * state through PrefData, DataManager.instance and the scene singletons, and read fields by name
 * through Field; most of the tests end by requiring that EngineHost recorded no exception.
 */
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
    /// <summary>
    /// Read afresh on each use, so after a scene load it gives whichever PlayerController is
    /// current rather than one held from before.
    /// </summary>
    protected static PlayerController Player => PlayerController.Instance;

    /// <summary>Boots a returning player who has reached a level to the home screen.</summary>
    protected static void Home(int zone = 1, int level = 1)
    {
        // Unlocked and current progress are set alike before the boot reads them; Home(1, 10)
        // leaves zone 1 and level 10 in both.
        PrefData.UnlockedZone = PrefData.CurrentZone = zone;
        PrefData.UnlockedLevel = PrefData.CurrentLevel = level;
        BootReturning();
        // Seeding after the boot makes the battle's random draws repeat from run to run, whatever
        // the boot itself drew.
        Random.InitState(1);
    }

    /// <summary>Taps a button (a story map item's, a home button) and sees the pre-battle panel.</summary>
    protected static void TapToPreBattle(UnityEngine.UI.Button button)
    {
        button.onClick.Invoke();
        EngineHost.Step(2);
        Assert.True(Equipment.gameObject.activeSelf);
    }

    /// <summary>Taps a level on the story map and sees its pre-battle panel.</summary>
    protected static void TapItem(int zone, int level)
    {
        var map = Live<StoryMapSelection>();
        // Each zone takes nine normal items and one boss item. Level 10 picks bossMapItems[zone -
        // 1]; any other level picks normalMapItems[(zone - 1) * 9 + level - 1]. For example, zone
        // 2 level 3 gives 9 + 2 = 11, and zone 1 level 1 gives 0.
        var item = level % 10 == 0 ? Field<StoryMapBossItem[]>(map, "bossMapItems")[zone - 1] : Field<StoryMapNormalItem[]>(map, "normalMapItems")[(zone - 1) * 9 + level - 1];
        TapToPreBattle(Field<UnityEngine.UI.Button>(item, "mainButton"));
    }

    /// <summary>Boots (at a level reached) and taps the level.</summary>
    protected static void TapLevel(int zone = 1, int level = 1)
    {
        // Home must come first, because the map item is looked up on the live StoryMapSelection
        // that the boot leaves.
        Home(zone, level);
        TapItem(zone, level);
    }

    /// <summary>Taps Play on the pre-battle panel and waits for the loading curtain.</summary>
    protected static PlayerController Play()
    {
        Field<ButtonBase>(Equipment, "btnStartBattle").onClick.Invoke();
        EngineHost.RunFor(1.5f);
        Assert.Equal(GameState.Playing, Global.Instance.GameState);
        Assert.Empty(EngineHost.Exceptions);
        // Read after the load, so the caller gets the battle scene's controller.
        return Player;
    }

    /// <summary>Taps level 1-1 (or the given one) and plays it.</summary>
    protected static PlayerController Battle(int zone = 1, int level = 1)
    {
        TapLevel(zone, level);
        return Play();
    }

    /// <summary>
    /// Used where any one instance will do or the scene holds only one, such as a level's boss, the
    /// finish gate or the grumpy bear.
    /// </summary>
    protected static T Live<T>() where T : Component => Object.FindObjectOfType<T>();

    /// <summary>A collider on a layer or with a tag: the thing that touches.</summary>
    protected static Collider2D Collider(string layer, string tag = "Untagged")
    {
        // With no layer, the object stays on layer 0 and is named after its tag. Collider(null,
        // "EnemyWeapon") gives an object named EnemyWeapon tagged EnemyWeapon, while
        // Collider("Trap") sits on the Trap layer and is Untagged.
        var go = new GameObject(layer ?? tag) { layer = layer == null ? 0 : LayerMask.NameToLayer(layer), tag = tag };
        return go.AddComponent<BoxCollider2D>();
    }

    /// <summary>
    /// Sends OnTriggerEnter2D to the target with the collider of the player's right sword box, the
    /// message physics would send when the blade overlaps it.
    /// </summary>
    protected static void SwordHit(Component target) => Program.Touch(target, "OnTriggerEnter2D", Player.rightSwordBox.GetComponent<Collider2D>());

    /// <summary>The damage StatsCharacterManager worked out for the last blow of a sword (GetDmgWeapon's sum).</summary>
    protected static float LastDamage(WeaponInfor sword)
    {
        var spec = Singleton<StatsCharacterManager>.Instance.GetSword(sword);
        // DmgTotal plus every ArrayDmgAff entry after the first; DmgTotal 10 with ArrayDmgAff {10,
        // 2, 3} gives 10 + 2 + 3 = 15.
        return spec.DmgTotal + spec.ArrayDmgAff.Skip(1).Sum();
    }

    /// <summary>What was dropped lands on the map's ground (physics' collision) and the player walks over it.</summary>
    protected static void PickUpDrops()
    {
        // Single fails the test unless the spawned map holds exactly one collider tagged as
        // ground.
        var ground = GameManager.Instance.mapSpawnTrans.GetComponentsInChildren<Collider2D>().Single(c => c.CompareTag(TagDefined.GROUND));
        foreach (var drop in DropItemSystem.Instance.GetComponentsInChildren<DropItem>())
        {
            // The landing is sent before the player's touch, the order in which physics would
            // report them.
            Program.Touch(drop, "OnCollisionEnter2D", new Collision2D(ground, drop.GetComponent<Collider2D>()));
            Program.Touch(Player, "OnTriggerStay2D", drop.GetComponent<Collider2D>());
        }
    }

    /// <summary>The player walks into the map's finish gate.</summary>
    protected static void EnterGate()
    {
        var gate = Live<LevelGate>();
        // The gate must be the Finish one and active in the hierarchy before the player walks in;
        // a level whose gate is still hidden fails here.
        Assert.True(gate.Type == GateType.Finish && gate.gameObject.activeInHierarchy);
        Program.Touch(Player, "OnTriggerEnter2D", gate.GetComponent<Collider2D>());
        EngineHost.RunFor(1f);
    }

    /// <summary>
    /// Reads the _currentHp field of any owner, enemy or boss alike.
    /// </summary>
    protected static float Hp(object owner) => Field<float>(owner, "_currentHp");

    protected static void KillPlayer()
    {
        // A blow of 100000 is meant to kill in one hit, and 1.5 s then lets the death handling (a
        // revival or the revive panel) run.
        Player.TakeDamage(100000);
        EngineHost.RunFor(1.5f);
    }

    /// <summary>
    /// Each end-game panel is the MenuEndGame field named like its type;
    /// Panel&lt;GameWinPanel&gt;() reads the field GameWinPanel.
    /// </summary>
    protected static TPanel Panel<TPanel>() where TPanel : Component => Field<TPanel>(MenuEndGame.Instance, typeof(TPanel).Name);

    /// <summary>
    /// activeInHierarchy, so a panel counts as shown only while its parents are active too.
    /// </summary>
    protected static bool Shown<TPanel>() where TPanel : Component => Panel<TPanel>().gameObject.activeInHierarchy;

    protected static ButtonBase Button<TPanel>(string name) where TPanel : Component => Field<ButtonBase>(Panel<TPanel>(), name);
}

/// <summary>
/// Whole flows through a battle: a level played to its win, death and revival, pausing, and a boss
/// level that unlocks the next zone.
/// </summary>
public class FlowBattleTests : BattleTest
{
    [Fact]
    public void LevelOneMovesJumpsAndAttacksThroughTheControlsKillsItsSlimesPicksUpTheLootAndWinsAtTheGateWithTheKillMissionMet()
    {
        TapLevel();
        var rows = Field<MonsterItemEquipment[]>(Field<LeftEquipmentPanel>(Equipment, "leftEquipmentPanel"), "monsters");
        // Level 1-1 lists three active monster rows on the pre-battle panel; hidden rows in the
        // array are not counted.
        Assert.Equal(3, rows.Count(r => r.gameObject.activeSelf));
        Assert.Contains("消灭", Field<TMPro.TextMeshProUGUI>(rows[0], "content").text);
        Play();
        var buttons = GameManager.Instance.ButtonController;
        var start = Player.transform.position.x;
        // The level's spawn puts the player at x = -2, and the walk check below compares against
        // that.
        Assert.Equal(-2f, start);

        // onDown, half a second of host time, then onUp together act as a held finger on the Right
        // button.
        buttons.ButtonRight.onDown.Invoke();
        EngineHost.RunFor(0.5f);
        buttons.ButtonRight.onUp.Invoke();
        Assert.True(Player.transform.position.x > start);

        Player._isGrounded = true; // physics' ground check
        buttons.ButtonJump.onDown.Invoke();
        // Checked straight after the press, before any step, since nothing in the stub moves or
        // slows the body by itself.
        Assert.True(Player.PlayerRigidbody.velocity.y > 0);

        var slimes = GameManager.Instance.mapSpawnTrans.GetComponentsInChildren<Enemy1>();
        // The first mission of zone 1, level 1 is taken as the kill mission; its Hell target must
        // equal the number of slimes the map spawned.
        var kill = DataManager.instance.MissionData.ListMissionData[0].ListLevelMission[0].ListMission[0];
        Assert.Equal(kill.GetTargetAmount(EnemyMode.Hell), slimes.Length);
        var enemy = slimes[0];
        // The gate is read from the last slime, and it stays hidden until the slimes are dead.
        var gate = slimes.Last().Gate;
        Assert.False(gate.gameObject.activeSelf);
        // Up to 20 rounds of: wait 1 s, press attack, raise Box_Shot_Action (after which the sword
        // box must be active), step once, then hit. The loop stops as soon as the first slime
        // dies.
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
        // The other slimes die through DoOneHit, so the test need not land every blow.
        foreach (var slime in slimes.Skip(1))
        {
            slime.DoOneHit();
        }

        EngineHost.RunFor(3f);
        Assert.True(gate.gameObject.activeSelf);
        PickUpDrops();
        // One m1-1 is collected for each slime; three slimes give a count of 3.
        Assert.Equal(slimes.Length, Player.collectedDropItems.Single(m => m.Id == "m1-1").Count);
        var coins = Player.GetIntCoinTotal();
        // Coins are the slime count times E1's coin value in its current mode; three slimes worth
        // 5 each give 15.
        Assert.Equal(slimes.Length * DataManager.instance.GetEnemyInfor(EnemyTypeID.E1).CurrentMode.CoinValue, coins);

        EnterGate();
        Assert.True(Shown<GameWinPanel>());
        Assert.Equal(GameState.WinGame, Global.Instance.GameState);
        Assert.Equal(2, PrefData.UnlockedLevel);
        Assert.True(kill.IsCompletedMission(EnemyMode.Ease));
        Assert.Equal(coins.ToString(), Field<TMPro.TextMeshProUGUI>(Panel<GameWinPanel>(), "txtCoin").text);
        Assert.Equal("x" + slimes.Length, Field<TMPro.TextMeshProUGUI>(Live<MaterialRewardItem>(), "txtCount").text);
        Assert.Equal(coins, PrefData.CurrentCoin);
        // The x2 reward doubles both the saved coins and the owned m1-1 count, so 15 coins become
        // 30.
        Button<GameWinPanel>("btnX2Reward").onClick.Invoke();
        Assert.Equal(2 * coins, PrefData.CurrentCoin);
        Assert.Equal(2 * slimes.Length, DataManager.instance.GetOwnedMaterialCount("m1-1"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void DeathRefusesTheGemRevivalWithoutEnoughGemsRevivesForAVideoOrGemsThenEndsTheGame()
    {
        Battle();
        // With this gem amount btnGem is not interactable, and the video revival costs no gems.
        PrefData.UpdateGem(4);
        KillPlayer();
        Assert.True(Shown<GameRevivePanel>());
        Assert.False(Button<GameRevivePanel>("btnGem").interactable);
        Button<GameRevivePanel>("btnVideoAds").onClick.Invoke();
        // 4 s lets the video revival bring the player back and return the state to Playing.
        EngineHost.RunFor(4f);
        Assert.False(Player._isDead);
        Assert.Equal(GameState.Playing, Global.Instance.GameState);

        // With the 16 passed here btnGem becomes interactable, and after the gem revival exactly 5
        // gems must be left.
        PrefData.UpdateGem(16);
        KillPlayer();
        Assert.True(Button<GameRevivePanel>("btnGem").interactable);
        Button<GameRevivePanel>("btnGem").onClick.Invoke();
        EngineHost.RunFor(4f);
        Assert.Equal(5, PrefData.CurrentGem);
        Assert.Equal(Player._playerInfo.GetMaxHP1(), Player.CurrentHP);

        // After a video revival and a gem revival, the third death offers no revive; 6 s later the
        // game over panel is up.
        KillPlayer();
        EngineHost.RunFor(6f);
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
        // Pausing sets Time.timeScale to 0, and resuming must bring it back to 1.
        Assert.Equal(0f, Time.timeScale);

        Button<GamePausePanel>("btnResume").onClick.Invoke();
        EngineHost.Step();
        Assert.True(Shown<GameResumePanel>());
        // Resuming goes through the resume panel; a tap on MenuEndGame's background closes it and
        // play continues.
        Field<UnityEngine.UI.Button>(MenuEndGame.Instance, "background").onClick.Invoke();
        EngineHost.Step();
        Assert.Equal(GameState.Playing, Global.Instance.GameState);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown<GamePausePanel>());

        // A second pause goes home this time: btnHome opens a popup, whose current frame's yesBtn
        // confirms.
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
        // Level 10 of zone 1 is the boss level, which TapItem takes from bossMapItems[0].
        Battle(1, 10);
        var boss = Live<Enemy15>();
        var bar = Panel<IngamePanel>().BossHPBar.gameObject;
        // Until the player enters the boss zone, the HP bar stays hidden and the boss does not
        // attack, even after 4 s.
        EngineHost.RunFor(4f);
        Assert.False(bar.activeSelf || Field<bool>(boss, "_isAttack"));

        // The player reaches the zone before the boss: its HP bar shows and it attacks.
        Program.Touch(Player, "OnTriggerEnter2D", GameObject.FindGameObjectWithTag("BossZone").GetComponent<Collider2D>());
        EngineHost.RunFor(4f);
        Assert.True(bar.activeSelf && Field<bool>(boss, "_isAttack"));
        // The bound of 500 ends the loop if the boss never dies, and the win checks below then
        // fail.
        for (var i = 0; i < 500 && !boss.IsDead(); i++)
        {
            SwordHit(boss);
        }

        EngineHost.RunFor(3f);
        EnterGate();
        Assert.True(Shown<GameWinPanel>());
        // Winning the last level of zone 1 moves progress to zone 2, level 1.
        Assert.Equal(2, PrefData.UnlockedZone);
        Assert.Equal(1, PrefData.UnlockedLevel);
        Assert.Empty(EngineHost.Exceptions);
    }
}

/// <summary>
/// Mini modes reached from the home screen's minimode panel: Defend, Jump Quest and the Labyrinth.
/// </summary>
public class MiniModeBattleTests : BattleTest
{
    /// <summary>
    /// modeButton names the panel field of the mode to start, such as btnDefendMode.
    /// </summary>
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
        // 10 s lets the first wave spawn under the map.
        EngineHost.RunFor(10f);
        Assert.NotEmpty(GameManager.Instance.mapSpawnTrans.GetComponentsInChildren<Enemy>());

        // The bear cooks a target for the player; an enemy reaching it makes it angry.
        var bear = Live<GrumpyBear>();
        Assert.NotEmpty(bear.GetComponentsInChildren<DropItem>());
        // The enemy's own child collider is passed straight to the bear's public OnTriggerEnter2D,
        // as physics would on contact.
        bear.OnTriggerEnter2D(Live<Enemy>().GetComponentInChildren<Collider2D>());
        EngineHost.Step();
        Assert.Equal("angry", Field<Spine.Unity.SkeletonAnimation>(bear, "_animation").AnimationState.GetCurrent(0).Animation.Name);
        // In a mini mode the pause button opens MiniResultPanel rather than GamePausePanel.
        GameManager.Instance.ButtonController.ButtonPause.onClick.Invoke();
        EngineHost.Step();
        Assert.True(Shown<MiniResultPanel>());
        EngineHost.RunFor(0.5f);
        Button<MiniResultPanel>("btnResume").onClick.Invoke();
        EngineHost.Step();
        Field<UnityEngine.UI.Button>(MenuEndGame.Instance, "background").onClick.Invoke();
        Assert.False(Shown<MiniResultPanel>());
        var timer = Panel<IngamePanel>().CountDownTimer;
        // targetTime counts down with play time: 1 s later it must be 1 less, to one decimal
        // place, so 59.98 becomes about 58.98.
        var left = Field<float>(timer, "targetTime");
        EngineHost.RunFor(1f);
        Assert.Equal(left - 1f, Field<float>(timer, "targetTime"), 1);

        // Running the season's whole DefendDuration from here ends the mode, so the result panel
        // shows again.
        EngineHost.RunFor(DataManager.instance.CurrentSeason.DefendDuration);
        Assert.True(Shown<MiniResultPanel>());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void DefendTurnClearedJustBeforeItsLimitStartsOnlyTheNextTurn()
    {
        PlayMiniMode("btnDefendMode");
        var spawner = Live<MinimodeEnemySpawner>();
        var limit = Field<MinimodeEnemyWave>(spawner, "WaveSetting").Turns[0].LimitTime;

        // The first turn's two enemies fall a moment before its limit runs out.
        EngineHost.RunFor(limit - 2f);
        var first = spawner.GetComponentsInChildren<Enemy>();
        // By limit - 2 s the first turn has spawned exactly two enemies.
        Assert.Equal(2, first.Length);
        foreach (var enemy in first)
        {
            for (var i = 0; i < 500 && !enemy.IsDead(); i++)
            {
                SwordHit(enemy);
            }
        }

        // The second turn's two enemies come, and the cleared turn's limit starts no other turn.
        EngineHost.RunFor(4f);
        Assert.Equal(2, spawner.GetComponentsInChildren<Enemy>().Length);
        // 1 means only the next turn has started; one more turn started by the cleared turn's
        // limit would make it 2.
        Assert.Equal(1, Field<int>(spawner, "currentTurn"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void GoingHomeFromAMiniModePauseLeavesNoBattlePanelAtHome()
    {
        PlayMiniMode("btnDefendMode");
        GameManager.Instance.ButtonController.ButtonPause.onClick.Invoke();
        EngineHost.RunFor(0.5f);
        // In a mini mode, home is reached through MiniResultPanel's btnHome and then the popup's
        // yesBtn.
        Button<MiniResultPanel>("btnHome").onClick.Invoke();
        EngineHost.Step();
        Field<ButtonBase>(Popup.Instance.CurrentFrame, "yesBtn").onClick.Invoke();
        EngineHost.RunFor(2f);
        Assert.Equal(GameState.HomeUIs, Global.Instance.GameState);
        Assert.False(Shown<IngamePanel>());
    }

    [Theory]
    [InlineData("btnJumpQuestMode", "TARGET3_AMOUNT")]
    [InlineData("btnMatrixMode", "TARGET2_AMOUNT")]
    public void JumpQuestAndTheLabyrinthDropTheirTargetsAndAPickedUpTargetScoresAtTheResult(string mode, string points)
    {
        PlayMiniMode(mode);
        var target = GameManager.Instance.mapSpawnTrans.GetComponentInChildren<DropItem>();
        // The player touches the first drop under the map, and that one pickup must add 1 to the
        // mode's season amount.
        Program.Touch(Player, "OnTriggerStay2D", target.GetComponent<Collider2D>());
        // The longer of the two durations plus 1 s ends either mode; durations 60 and 90 give 91
        // s.
        EngineHost.RunFor(Mathf.Max(DataManager.instance.CurrentSeason.JumpDuration, DataManager.instance.CurrentSeason.MatrixDuration) + 1);
        Assert.True(Shown<MiniResultPanel>());
        Assert.Equal(1, PrefData.GetCurrentSeasonAmount(points));
        Assert.Empty(EngineHost.Exceptions);
    }
}

/// <summary>
/// Damage, hits and HP in battle, checked against the numbers the game's managers compute.
/// </summary>
public class CombatBattleTests : BattleTest
{
    [Fact]
    public void SwordHitOnAnEnemyLowersItsHPByTheComputedDamage()
    {
        TapLevel();
        // Between TapLevel and Play the first pet is set to level 0 and equipped, so the battle
        // starts with it.
        var pet = DataManager.instance.UserPetData.ListData.Datas[0];
        pet.currentLevel = 0;
        DataManager.instance.SetSkinWasEquiped(pet.ID);
        Play();
        // The equipped pet adds its own crit percent to the sword's and the hero's.
        var crit = DataManager.instance.GetWeaponDataWithID(PrefData.CurrentSword1).GetCurrentLevelInfor().CritPercent;
        // Sword 5, hero 3 and pet 2, for example, give a CritBase of 10.
        Assert.Equal(crit + Player.charInfor.CurrentLevelInfor.CritPercent + pet.CurrentLevelInfor.CritPercent, Singleton<StatsCharacterManager>.Instance.Sword1.CritBase);
        var enemy = Live<Enemy1>();
        var before = Hp(enemy);

        SwordHit(enemy);

        // Precision 3 compares to three decimals, since the damage is a float sum.
        Assert.Equal(before - LastDamage(Player.GetCharacterSword()), Hp(enemy), 3);
        Assert.True(Hp(enemy) < before);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void BossFightHurtsThePlayerAndTheBossDeathDropsItsLootAndShowsTheFinishGate()
    {
        Battle(2, 10);
        var boss = Live<BossE20>();
        Assert.False(boss.FinishGate.activeSelf);
        var full = Player.CurrentHP;
        // The boss's child named Collider touching the player costs exactly the boss's Damage in
        // its current mode.
        Program.Touch(Player, "OnTriggerEnter2D", boss.transform.Find("Collider").GetComponent<Collider2D>());
        Assert.Equal(full - boss.info.CurrentMode.Damage, Player.CurrentHP);

        object announced = null;
        // The listener keeps whatever object OnBossDie carries, so the test can check that it is
        // this boss.
        EventDispatcher.AddListener(EventKey.OnBossDie, b => announced = b);
        var before = Hp(boss);
        SwordHit(boss);
        Assert.Equal(before - LastDamage(Player.GetCharacterSword()), Hp(boss), 3);
        for (var i = 0; i < 500 && !boss.IsDead; i++)
        {
            SwordHit(boss);
        }

        // Five steps let the death be announced, the gate appear and the loot drop, including
        // m6-1.
        EngineHost.Step(5);
        Assert.Same(boss, announced);
        Assert.True(boss.FinishGate.activeSelf);
        Assert.Contains(DropItemSystem.Instance.GetComponentsInChildren<DropItem>(), d => d._info != null && d._info.Id == "m6-1");
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void EnemyBulletHitLowersThePlayersHP()
    {
        Battle();
        // A bare object tagged EnemyWeapon gets the bullet component and an owner, whose Damage
        // the hit must cost.
        var bullet = Collider(null, "EnemyWeapon").gameObject.AddComponent<E17Bullet>();
        bullet.Owner = Live<Enemy1>();
        var before = Player.CurrentHP;

        Program.Touch(Player, "OnTriggerEnter2D", bullet.GetComponent<Collider2D>());
        EngineHost.Step();

        Assert.Equal(before - bullet.Owner.enemyInfo.CurrentMode.Damage, Player.CurrentHP);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void HellChosenBeforeTheBattleSetsTheEnemiesHP()
    {
        Home();
        // Setting every mission of level 1-1 to 100 in Ease and Hard unlocks the Hell button,
        // index 2 of btnEnemyModes.
        foreach (var mission in DataManager.instance.MissionData.ListMissionData[0].ListLevelMission[0].ListMission)
        {
            mission.SetCurrentAmount(EnemyMode.Ease, 100);
            mission.SetCurrentAmount(EnemyMode.Hard, 100);
        }

        TapItem(1, 1);
        var hell = Field<ButtonBase[]>(Equipment, "btnEnemyModes")[2];
        Assert.True(hell.interactable);
        Assert.False(hell.transform.Find("Lock").gameObject.activeSelf);
        // The Ease button, index 0, shows no lock either.
        Assert.False(Field<ButtonBase[]>(Equipment, "btnEnemyModes")[0].transform.Find("Lock").gameObject.activeSelf);
        hell.onClick.Invoke();
        Play();

        // The expected HP comes straight from the Resources asset's E1 entry in Hell mode, not
        // from DataManager.
        var levels = Resources.Load<GEnemyLevelData>("Data/GEnemyLevelData").ListEnemyDatas.Find(e => e.SID == "E1");
        Assert.Equal(levels.HellMode.Hp, Live<Enemy1>()._maxHP);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void EnemyDeathAdvancesTheDailyKillMissionAndTheBriefCard()
    {
        TapLevel();
        var data = DataManager.instance;
        // Today's first mission is replaced by one aimed at E1, the enemy killed below.
        data.MissionToday.lsMission[0] = new MissionTodayInfor(3, 0, "E1");
        var brief = data.GetBrief47Infor(data.GetBrief47Today().id);
        Assert.Equal((int)MissionStats.KillEnemy, brief.group);
        data.dayEvent47 = 1;
        Play();

        Live<Enemy1>().DoOneHit();
        EngineHost.Step();

        Assert.Equal(1, data.GetMissionToday(3));
        Assert.Equal(1, data.GetBrief47Today().current);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void EnemyFallingIntoTheDeadZoneDiesWithoutLoot()
    {
        Battle();
        var enemy = Live<Enemy1>();

        // Collider("DeadZone") gives an object on the DeadZone layer; touching it kills the enemy
        // with nothing dropped.
        Program.Touch(enemy, "OnTriggerEnter2D", Collider("DeadZone"));
        EngineHost.RunFor(3f);

        Assert.True(enemy.IsDead());
        Assert.Empty(DropItemSystem.Instance.GetComponentsInChildren<DropItem>());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TrapHurtsThePlayerButNotWhileImmortalAfterARevival()
    {
        Battle();
        // 5 gems are enough for the gem revival below, where the death test showed 4 were not.
        PrefData.UpdateGem(5);
        var trap = new Collision2D(Collider("Trap"), Player._thisCollider);
        var full = Player.CurrentHP;

        Program.Touch(Player, "OnCollisionEnter2D", trap);
        // Each trap touch costs 20 HP.
        Assert.Equal(full - 20, Player.CurrentHP);

        EngineHost.RunFor(2f);
        KillPlayer();
        Button<GameRevivePanel>("btnGem").onClick.Invoke();
        EngineHost.Step();
        Program.Touch(Player, "OnCollisionEnter2D", trap);
        // Right after the revival the player is immortal, so the trap does nothing and HP stays
        // full.
        Assert.Equal(full, Player.CurrentHP);

        // Once 4 s have passed, immortality is over and the trap again costs 20.
        EngineHost.RunFor(4f);
        Program.Touch(Player, "OnCollisionEnter2D", trap);
        Assert.Equal(full - 20, Player.CurrentHP);
        Assert.Empty(EngineHost.Exceptions);
    }
}

/// <summary>
/// Passives of the hero and the sword, their icons and their effects in battle.
/// </summary>
public class PassiveBattleTests : BattleTest
{
    /// <summary>
    /// Child i of the hero passive pack; with one hero passive, only child 0 is active.
    /// </summary>
    private static CoolDownPassive HeroIcon(int i) => GameManager.Instance.ButtonController.PackPassiveChar.GetChild(i).GetComponent<CoolDownPassive>();

    /// <summary>Taps a level with the hero (and the first sword) at level 1, whose passives the pre-battle start applies.</summary>
    private static PassiveManager PlayWithPassives(int hero = 0, bool sword = false, int level = 1)
    {
        TapLevel(1, level);
        // hero 0 keeps the saved character, and any other number selects that hero.
        PrefData.CurrentCharacter = hero > 0 ? hero : PrefData.CurrentCharacter;
        DataManager.instance.GetCharacter(PrefData.CurrentCharacter).currentLevel = 1;
        if (sword)
        {
            DataManager.instance.GetWeapon(PrefData.CurrentSword1).currentLevel = 1;
        }

        // The caches are reloaded after the level changes above and before Play, so the battle
        // start applies the new levels.
        var passives = Singleton<PassiveManager>.Instance;
        passives.LoadPassiveCharacterCached();
        passives.LoadPassiveWeaCached();
        Play();
        return passives;
    }

    [Fact]
    public void ApplyPassiveAddsTheHerosAndTheSwordsComponentsAndIcons()
    {
        var passives = PlayWithPassives(sword: true);

        // The hero's component type comes from PassiveManager itself; the first sword's must be
        // BasicOneComponent.
        Assert.IsType(passives.GetPassiveCharComponent(PrefData.CurrentCharacter), passives.PackCharEquiped.Single());
        Assert.IsType<BasicOneComponent>(passives.PackWeaEquiped1.Single());
        var buttons = GameManager.Instance.ButtonController;
        Assert.True(HeroIcon(0).gameObject.activeSelf);
        Assert.False(HeroIcon(1).gameObject.activeSelf);
        // The hero icon starts with an empty fill, while the sword icon starts partly filled,
        // between 0.01 and 0.5.
        Assert.Equal(0f, Field<UnityEngine.UI.Image>(HeroIcon(0), "_fill").fillAmount);
        var swordIcon = buttons.PackPassiveWea1.transform.GetChild(0).GetChild(0);
        Assert.True(swordIcon.gameObject.activeSelf);
        Assert.InRange(Field<UnityEngine.UI.Image>(swordIcon.GetComponent<CoolDownPassive>(), "_fill").fillAmount, 0.01f, 0.5f);
        Assert.False(buttons.PackPassiveWea1.transform.GetChild(1).GetChild(0).gameObject.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void RiseRevivesThePlayerOnceAndTheSecondDeathGoesToGameOver()
    {
        Battle();
        // No hero of the data carries Rise (passive 8): equip it as PassiveManager equips a hero's passive.
        var passives = Singleton<PassiveManager>.Instance;
        var rise = passives.gameObject.AddComponent<RiseComponent>();
        rise.Init(HeroIcon(0).StartCoolDown, HeroIcon(0).SetFillAmout);
        passives.PackCharEquiped.Add(rise);
        var max = Player._playerInfo.GetMaxHP1();

        KillPlayer();
        Assert.False(Player._isDead);
        // Rise brings the player back at half max HP rounded up, so 101 max gives 51.
        Assert.Equal(Mathf.CeilToInt(max / 2f), Player.CurrentHP);
        Assert.False(Shown<GameRevivePanel>());

        // After 4 s a second death is not caught by Rise, so the revive panel shows.
        EngineHost.RunFor(4f);
        KillPlayer();
        Assert.True(Player._isDead);
        Assert.True(Shown<GameRevivePanel>());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void DamagePassiveRaisesTheDamageAnEnemyTakes()
    {
        // Level 10 is played for its Enemy15; the current hero's passive must be
        // MomentOfRageComponent.
        var passives = PlayWithPassives(level: 10);
        Assert.IsType<MomentOfRageComponent>(passives.PackCharEquiped.Single());
        var enemy = Live<Enemy15>();
        var before = Hp(enemy);
        // Reseeding before each hit makes both hits draw the same random numbers, so only the
        // passive can account for a difference.
        Random.InitState(3);
        SwordHit(enemy);
        var atFullHp = before - Hp(enemy);

        // Losing 80% of current HP (100 down to 20) is what lets the passive raise the next hit.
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
        // Hero 5 is played, and its first icon tracks the double jump cooldown.
        PlayWithPassives(5);
        var fill = Field<UnityEngine.UI.Image>(HeroIcon(0), "_fill");
        Assert.Equal(0f, fill.fillAmount);

        Player._isGrounded = true; // physics' ground check
        GameManager.Instance.ButtonController.ButtonJump.onDown.Invoke();
        // A grounded jump fills the icon at once.
        Assert.Equal(1f, fill.fillAmount);

        // Physics reports no ground here: the landing that PlayerController.FixedUpdate announces.
        EventDispatcher.Dispatch(EventKey.OnPlayerLand, null);
        Assert.Equal(0f, fill.fillAmount);
        Assert.Empty(EngineHost.Exceptions);
    }
}
