// What the battle's scene and prefabs hold: the Game scene's passive manager, the player's body and
// sword box, the drops and damage texts, the pre-battle panel's rows and difficulty buttons, the
// story map items' art, the on-screen controls' wiring, and a placeholder prefab for each map that
// the game loads (only what the code looks up in a map: ground, start point, finish gate, the enemies
// that the level's missions ask for, a boss map's boss and its zone, a mini mode's spawner).
using System;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
    private const float MapStep = 4f;

    static partial void ArrangeBattle()
    {
        SceneFiller.Counts["LeftEquipmentPanel.monsters"] = 3;
        SceneFiller.Counts["EquipmentPanel.btnEnemyModes"] = 3;
        SceneFiller.Counts["StoryMapNormalItem.stars"] = 3;
        SceneFiller.Counts["TextDamage.NumberSprites"] = 10;
        SceneFiller.Inactive.Add("MinimodePanel.rewardDialog");
        foreach (var text in new[] { "EnemyDamageTextEffect", "EnemyDamageCritTextEffect", "EnemyDamagePassiveTextEffect", "PlayerDamageTextEffect", "PlayerHealTextEffect" })
        {
            SceneFiller.Holds["PrefabCache." + text] = new[] { typeof(TextDamage) };
        }

        EngineHost.RegisterPrefab("Maps/Zone", LevelMap);
        EngineHost.RegisterPrefab("Maps/Minimode/", MiniModeMap);
    }

    static partial void BuildSplashParts()
    {
        // Each hero's sword box is a trigger on the Sword layer.
        foreach (var hero in SceneFiller.Find<Global>().PrefabCache.CharacterIngame)
        {
            var box = hero.transform.Find("R_Hand_Sword_Box").gameObject;
            box.layer = LayerMask.NameToLayer("Sword");
            box.AddComponent<BoxCollider2D>();
        }
    }

    static partial void BuildBattle(GameManager game)
    {
        SceneFiller.Fill(SceneFiller.Root<PassiveManager>("PassiveManager"), 0);
        var player = SceneFiller.Find<PlayerController>();
        player.gameObject.AddComponent<Rigidbody2D>();
        player.gameObject.AddComponent<AudioSource>();

        // The drops lie on the DropItem layer, tagged as the player's pick-up looks them up; each coin knows its kind.
        var drops = SceneFiller.Find<DropItemSystem>();
        var material = Field<GameObject>(drops, "_baseMaterialPrefab");
        material.layer = LayerMask.NameToLayer("DropItem");
        material.tag = "MaterialItem";
        var coins = new[] { "_bronzeCoinPrefab", "_silverCoinPrefab", "_goldCoinPrefab" };
        for (var i = 0; i < coins.Length; i++)
        {
            var coin = Field<GameObject>(drops, coins[i]).GetComponent<CoinItem>();
            coin.Type = DropItemType.COIN;
            coin.CoinType = (CoinType)i;
            coin.gameObject.layer = material.layer;
            coin.tag = "Coin";
        }

        // The on-screen controls call the controller on touch down and up.
        var buttons = game.ButtonController;
        Wire(buttons.ButtonLeft, buttons.OnButtonLeftClicked, buttons.OnButtonLeftUp);
        Wire(buttons.ButtonRight, buttons.OnButtonRightClicked, buttons.OnButtonRightUp);
        Wire(buttons.ButtonJump, buttons.OnButtonJumpClicked, buttons.OnButtonJumpUp);
        Wire(buttons.ButtonAttack1, buttons.OnButtonAttack1Clicked, buttons.OnButtonAttack1Up);
        Wire(buttons.ButtonAttack2, buttons.OnButtonAttack2Clicked, buttons.OnButtonAttack2Up);
        Wire(buttons.ButtonInteract, buttons.OnButtonInterractClicked, buttons.OnButtonInterractUp);

        // Each difficulty button holds its two eyes (image and particles) and a lock, hidden until EquipmentPanel shows it.
        foreach (var mode in Field<ButtonBase[]>(SceneFiller.Find<EquipmentPanel>(), "btnEnemyModes"))
        {
            SceneFiller.Child<Image>("E1", mode.transform).gameObject.AddComponent<ParticleSystem>();
            SceneFiller.Child<Image>("E2", mode.transform).gameObject.AddComponent<ParticleSystem>();
            SceneFiller.Child<RectTransform>("Lock", mode.transform).gameObject.SetActive(false);
        }

        // A level item's unlocked art is an image; a boss item is an image with its stage art deep in its deck.
        var map = SceneFiller.Find<StoryMapSelection>();
        foreach (var item in Field<StoryMapNormalItem[]>(map, "normalMapItems"))
        {
            Field<GameObject>(item, "unLockedGroup").AddComponent<Image>();
        }

        foreach (var boss in Field<StoryMapBossItem[]>(map, "bossMapItems"))
        {
            boss.gameObject.AddComponent<Image>();
            var deck = SceneFiller.Child<RectTransform>("Deck", boss.transform);
            SceneFiller.Child<PivotImage>("Stage", SceneFiller.Child<RectTransform>("Frame", deck));
        }
    }

    private static void Wire(ETCButton button, UnityEngine.Events.UnityAction down, UnityEngine.Events.UnityAction up)
    {
        button.onDown.AddListener(down);
        button.onUp.AddListener(up);
    }

    /// <summary>A story level (Maps/Zone{z}/Level/level{z}-{l}) or a special zone (…/level_story_{z}): its missions' enemies, then the gate.</summary>
    private static GameObject LevelMap(string path)
    {
        var name = path.Substring(path.LastIndexOf('/') + 1);
        var zones = Resources.Load<SMMapMissionData>("Data/MissionData").ListMissionData;
        IEnumerable<SMLevelMission> levels;
        if (name.StartsWith("level_story_"))
        {
            var zone = int.Parse(name.Substring("level_story_".Length));
            levels = zones[zone - 1].ListLevelMission.Where(l => l.level < GameConfig.StoryMapLevelBoss);
        }
        else
        {
            var parts = name.Substring("level".Length).Split('-');
            levels = new[] { zones[int.Parse(parts[0]) - 1].ListLevelMission[int.Parse(parts[1]) - 1] };
        }

        var missions = levels.SelectMany(l => l.ListMission).ToList();
        var loot = missions.Where(m => m.Type == SMMissionType.Collection).Select(m => m.TargetId).Distinct()
            .Select(id => new MaterialDropInfo { MaterialId = id, DropRates = 100, Quantity = 1, QuantityMin = 1 }).ToList();
        var map = Map(name);
        // Each target as many times as its kill missions ask on the hardest mode.
        var modes = Enum.GetValues(typeof(EnemyMode)).Cast<EnemyMode>();
        var enemies = missions.Where(m => m.Type == SMMissionType.Kill).GroupBy(m => m.TargetId)
            .SelectMany(g => Enumerable.Repeat(g.Key, g.Max(m => modes.Max(m.GetTargetAmount)))).ToList();
        var gate = FinishGate(map, enemies.Count + 1);
        for (var i = 0; i < enemies.Count; i++)
        {
            // The farthest enemy (a boss level's boss) opens the gate when it dies.
            EnemyPrefab(Kind("Enemy" + enemies[i].Substring(1), "Boss" + enemies[i]), map.transform, (i + 1) * MapStep, loot, i == enemies.Count - 1 ? gate : null);
        }

        if (name.EndsWith("-10"))
        {
            // A boss level's map holds its boss as the child Boss (MapInfo.Boss) and, on the way to it, the zone where it gets ready.
            var boss = map.transform.Find(enemies[enemies.Count - 1]);
            boss.name = "Boss";
            (map.AddComponent<MapManager>().MapInfo = ScriptableObject.CreateInstance<MapInformation>()).Type = MapType.BOSS;
            var zone = Point("BossZone", map.transform, boss.localPosition.x - MapStep / 2).gameObject.AddComponent<BoxCollider2D>();
            zone.isTrigger = true;
            zone.tag = "BossZone";
        }

        return map;
    }

    /// <summary>A mini mode's map: Defend holds the target to guard and the enemy spawner; Jump Quest and the labyrinth the sections whose spawn points their targets drop at.</summary>
    private static GameObject MiniModeMap(string path)
    {
        var name = path.Substring(path.LastIndexOf('/') + 1);
        var map = Map(name);
        var info = map.AddComponent<MapManager>().MapInfo = ScriptableObject.CreateInstance<MapInformation>();
        var jump = name == "Minimode_jump";
        info.Type = name == "Minimode_defend" ? MapType.MINIMODE_DEFEND : jump ? MapType.MINIMODE_JUMP : MapType.MINIMODE_MATRIX;

        // Jump Quest draws up to JumpSections' most targets in its one section; the labyrinth one target in each of 11 drawn sections.
        var points = jump ? Resources.Load<MiniModeData>("Data/MiniModeData").ListSeason.Max(s => s.JumpSections.Max(j => j.MaxAmount)) : 1;
        for (var i = 0; i < (info.Type == MapType.MINIMODE_MATRIX ? 11 : 1); i++)
        {
            var area = new AreaInfo { Name = "Section" + i };
            area.MiniModeSpawners.AddRange(Enumerable.Range(1, points).Select(p => new Vector2((i + p) * MapStep, 2f)));
            info.Sections.Add(area);
            SceneFiller.Child<Transform>("Collectibles_spawn", SceneFiller.Child<Transform>(area.Name, map.transform, true), true);
        }

        if (info.Type == MapType.MINIMODE_DEFEND)
        {
            // The target to guard: the bear cooks a target for the player and gets angry while an enemy reaches it.
            var bear = SceneFiller.Child<GrumpyBear>("GrumpyBear", map.transform, true);
            foreach (var (field, animation) in new[] { ("_idle0Ani", "idle0"), ("_idle1Ani", "cook"), ("_idleAttackAni", "angry") })
            {
                Set(bear, field, animation);
            }

            Set(bear, "_cookDuration", 5f);
            Set(bear, "_angryDuration", 2f);
            var spawner = SceneFiller.Child<MinimodeEnemySpawner>("Spawner", map.transform, true);
            var kinds = Resources.Load<GEnemyData>("Data/GEnemyData").Datas.Select(e => Kind("MiniMode.E" + e.ID + "Minimode", "E" + e.ID + "Minimode")).Where(t => t != null);
            var enemies = kinds.Select(k => EnemyPrefab(k, null, 0f, new List<MaterialDropInfo>(), null)).ToArray();

            // Three turns of two: clearing the last turn steps back three turns (MinimodeEnemySpawner.RemoveEnemy).
            var turns = Enumerable.Range(0, 3).Select(i => new MinimodeEnemyTurn { Enemies = enemies, Amount = 2, DelayTime = 1f, LimitTime = 10f });
            Set(spawner, "WaveSetting", new MinimodeEnemyWave { Turns = turns.ToArray() });
            Set(spawner, "_parentTranform", spawner.transform);
            Set(spawner, "_spawnPoints", new[] { -2f, 2f }.Select(x => Point("Spawn", spawner.transform, x)).ToArray());
        }

        return map;
    }

    /// <summary>A map's finish gate, at the given step: a trigger on the Gate layer.</summary>
    private static LevelGate FinishGate(GameObject map, int step)
    {
        var gate = SceneFiller.Child<LevelGate>("FinishGate", map.transform, true);
        gate.gameObject.AddComponent<SpriteRenderer>();
        gate.gameObject.AddComponent<BoxCollider2D>();
        gate.gameObject.tag = "FinishGate";
        gate.gameObject.layer = LayerMask.NameToLayer("Gate");
        gate.Type = GateType.Finish;
        gate.transform.localPosition = new Vector3(step * MapStep, 0f, 0f);
        return gate;
    }

    private static GameObject Map(string name)
    {
        var map = EngineHost.CreatePrefab(name);
        Point("StartPoint", map.transform, -2f);
        SceneFiller.Child<BoxCollider2D>("Ground", map.transform, true).tag = TagDefined.GROUND;
        return map;
    }

    private static Transform Point(string name, Transform parent, float x)
    {
        var point = SceneFiller.Child<Transform>(name, parent, true);
        point.localPosition = new Vector3(x, 0f, 0f);
        return point;
    }

    /// <summary>The first of the named enemy classes that the game has ("Enemy1" or "BossE1"), or null.</summary>
    private static Type Kind(params string[] names)
    {
        return names.Select(n => typeof(Enemy).Assembly.GetType(n)).FirstOrDefault(t => t != null);
    }

    /// <summary>An enemy or boss as its prefab holds it: a body, its skeleton, its hit box, its health bar and the script.</summary>
    private static GameObject EnemyPrefab(Type kind, Transform parent, float x, List<MaterialDropInfo> loot, LevelGate gate)
    {
        var id = (EnemyTypeID)Enum.Parse(typeof(EnemyTypeID), kind.Name.Replace("Minimode", string.Empty).Replace("Enemy", "E").Replace("BossE", "E"));
        var boss = typeof(Boss).IsAssignableFrom(kind);
        var body = EngineHost.CreatePrefab(id.ToString());
        body.tag = boss ? "Boss" : "Enemy";
        if (parent != null)
        {
            body.transform.SetParent(parent, false);
            body.transform.localPosition = new Vector3(x, 0f, 0f);
        }

        body.AddComponent<Rigidbody2D>();
        var skeleton = SceneFiller.Child<SkeletonAnimation>("Animation", body.transform, true);
        skeleton.gameObject.AddComponent<MeshRenderer>();
        var box = SceneFiller.Child<BoxCollider2D>("Collider", body.transform, true);
        box.tag = body.tag;
        SceneFiller.Child<HPBar>("HealthBar", body.transform, true);
        if (typeof(Enemy3).IsAssignableFrom(kind))
        {
            SceneFiller.Child<Transform>("BulletSpawnPoint", body.transform, true);
        }

        var script = body.AddComponent(kind);
        kind.GetField("id").SetValue(script, id);
        kind.GetField("DropInfo").SetValue(script, loot);

        // The hit box tells whose it is.
        var info = box.gameObject.AddComponent<BoundingBoxInfo>();
        info.rootParent = script as Enemy;
        info.bossInfo = script as Boss;
        if (gate != null)
        {
            kind.GetField(boss ? "FinishGate" : "Gate").SetValue(script, boss ? (object)gate.gameObject : gate);
        }

        SceneFiller.Fill(script, 1, true);
        return body;
    }
}
