/*
 * Captures a hand-built map layout into MapInfo and later rebuilds it from that data. SaveData
 * walks the children tagged MapSection in name order. For boss and endless maps it records each
 * section's enemies, boss, decorations, barrels and chests; for other map types it records only
 * collectible spawn points. It can also destroy the scene objects it has read. LoadMapPrefabs and
 * its narrower variants LoadDecoMapPrefabs and LoadEnemyPrefabs then find each section again by
 * its saved name and spawn prefabs into the matching container children. Saving must run before
 * loading, and a section is only rebuilt if a child with its exact saved name still exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class MapManager : MonoBehaviour
{
    /// <summary>
    /// Holds the map type that selects every save and load branch below, plus the section list that
    /// SaveData rebuilds from scratch on each call.
    /// </summary>
    [SerializeField] public MapInformation MapInfo;
    [SerializeField] public Transform leftWall;
    [SerializeField] public Transform rightWall;

    /// <summary>
    /// Reads the current hierarchy into MapInfo. With deleteObj true, each object that was read is
    /// destroyed at once with DestroyImmediate, leaving only the saved data and the empty
    /// containers. With false, the scene is left intact and can be saved again.
    /// </summary>
    public void SaveData(bool deleteObj = true)
    {
        // The list is replaced rather than appended to, so calling SaveData twice never duplicates
        // sections.
        MapInfo.Sections = new List<AreaInfo>();
        MapInfo.Name     = transform.name;
        var startPointObj = transform.Find("StartPoint");
        if (startPointObj)
        {
            // The start point is stored as a world position, unlike the local positions saved for
            // enemies, decorations, barrels and chests.
            MapInfo.StartPoint = startPointObj.position;
        }

        var finishGates = transform.FindChildrenByTag("FinishGate");
        if (finishGates != null && finishGates.Count > 0)
        {
            // Only the first FinishGate child counts; LoadMapPrefabs uses its local position to
            // respawn the gate prefab on endless maps.
            MapInfo.FinishGatePoint = finishGates[0].localPosition;
            if (deleteObj)
            {
                DestroyImmediate(finishGates[0].gameObject);
            }
        }

        var mapSections = transform.FindChildrenByTag("MapSection");
        // Sorting by name gives a stable section order. LoadMapPrefabs walks the sections in this
        // order when it counts the index used for jump amounts and matrix picks.
        mapSections = mapSections.OrderBy((m) => m.name).ToList();
        foreach (var section in mapSections)
        {
            AreaInfo info = new AreaInfo
            {
                Name = section.name
            };
            // Boss and endless maps save their full content; every other map type saves only
            // collectible spawn points, in the else branch.
            if (MapInfo.Type == MapType.BOSS || MapInfo.Type == MapType.ENDLESS)
            {
                var enemiesObj = section.Find("Enemies");
                if (enemiesObj)
                {
                    var enemies = enemiesObj.GetComponentsInChildren<Enemy>();
                    foreach (var enemy in enemies)
                    {
                        info.Enemies.Add(new EnemyMapInfo(
                            enemy.GetComponent<Enemy>().id, enemy.transform.localPosition, enemy.transform.localScale,
                            enemy.transform.localRotation,
                            enemy.DropInfo,enemy.UseNewCoinValue,enemy.NewCoinValue));
                    }

                    // Only the first Boss found under Enemies is kept; if there is none, the
                    // section's boss is null.
                    var boss = enemiesObj.GetComponentsInChildren<Boss>();
                    if (boss != null && boss.Length > 0)
                    {
                        info.Boss = new EnemyMapInfo(boss[0].GetComponent<Boss>().id, boss[0].transform.localPosition,
                            boss[0].transform.localScale, boss[0].transform.localRotation);
                    }
                    else
                    {
                        info.Boss = null;
                    }

                    if (deleteObj)
                    {
                        foreach (var enemy in enemies)
                        {
                            DestroyImmediate(enemy.gameObject);
                        }
                    }
                }

                var basicObjObj = section.Find("Deco_OBJ");
                if (basicObjObj)
                {
                    // Takes only the direct children, in hierarchy order, copied into a list so
                    // that the destroy loop below does not change the collection being walked.
                    var basicObjs = basicObjObj.transform.Cast<Transform>().ToList();
                    info.DecoBackObjects.Clear();
                    foreach (var basicObj in basicObjs)
                    {
                        // Names are trimmed first because the saved name later becomes the
                        // Resources path of the decoration prefab.
                        basicObj.gameObject.TrimName();
                        Vector2 size=new Vector2(0f, 0f);
                        // Only this one decoration records its sprite size, so its resized sprite
                        // can be restored on load; every other decoration saves a zero size.
                        if (basicObj.gameObject.name.Equals("Z4DO_Dome_Center"))
                        {
                            SpriteRenderer renderer = basicObj.GetComponentInChildren<SpriteRenderer>();
                            if (renderer)
                            {
                                size=new Vector2(renderer.size.x,renderer.size.y);
                            }
                        }
                        info.DecoBackObjects.Add(new MapBasicObjectInfo(basicObj.name, basicObj.transform.localPosition,
                            basicObj.transform.localScale, basicObj.transform.localRotation, MapDecoType.DecoBackObj,size));
                    }

                    if (deleteObj)
                    {
                        foreach (var basicObj in basicObjs)
                        {
                            DestroyImmediate(basicObj.gameObject);
                        }
                    }
                }

                var barrelObj = section.Find("Barrels");
                if (barrelObj)
                {
                    var barrels = barrelObj.GetComponentsInChildren<Barrel>();
                    foreach (var barrel in barrels)
                    {
                        // The barrel type picks the prefab on load, and the object name is saved
                        // so the spawned copy gets the same name.
                        info.Barrels.Add(new BarrelInfo(barrel.gameObject.name, barrel.Type, barrel.RewardSetting,
                            barrel.transform.localPosition, barrel.transform.localScale, barrel.transform.localRotation));
                    }

                    if (deleteObj)
                    {
                        foreach (var barrel in barrels)
                        {
                            DestroyImmediate(barrel.gameObject);
                        }
                    }
                }

                // Chests sit under this fixed container name, and LoadMapPrefabs looks them up
                // with the same string.
                var chestObj = section.Find("箱子");
                if (chestObj)
                {
                    var chests = chestObj.GetComponentsInChildren<Chest>();
                    foreach (var chest in chests)
                    {
                        info.Chests.Add(new ChestInfo(chest.gameObject.name, chest.Type, chest.RewardSetting,
                            chest.transform.localPosition, chest.transform.localScale, chest.transform.localRotation));
                    }

                    if (deleteObj)
                    {
                        foreach (var chest in chests)
                        {
                            DestroyImmediate(chest.gameObject);
                        }
                    }
                }
            }
            else
            {
                // Other map types keep only spawn points, stored as world positions cast to
                // Vector2, which drops z; the mini-mode loader later drops collectibles at these
                // points.
                var collectSpawnObj = section.Find("Collectibles_spawn");
                if (collectSpawnObj)
                {
                    info.MiniModeSpawners.Clear();
                    var spawnPoints = collectSpawnObj.Cast<Transform>().ToList();
                    foreach (var collect in spawnPoints)
                    {
                        info.MiniModeSpawners.Add((Vector2) collect.position);
                    }

                    if (deleteObj)
                    {
                        foreach (var collect in spawnPoints)
                        {
                            DestroyImmediate(collect.gameObject);
                        }
                    }
                }
            }

            MapInfo.Sections.Add(info);
        }
    }

    /// <summary>
    /// Spawns the saved content back under each section, in this order: the boss reference, the
    /// matrix picks for the whole map, the endless finish gate, then for each section either its
    /// enemies, chests, barrels and decorations, or its mini-mode collectibles. Spawned enemies are
    /// also registered with GameManager when an instance exists.
    /// </summary>
    public void LoadMapPrefabs()
    {
        if (MapInfo.Type == MapType.BOSS)
        {
            // Boss maps need a child named Boss; its object is stored in MapInfo rather than
            // spawned.
            MapInfo.Boss = transform.Find("Boss").gameObject;
        }

        List<int> randomIndex = new List<int>();
        if (MapInfo.Type == MapType.MINIMODE_MATRIX)
        {
            // Matrix mode makes 11 draws once for the whole map, passing the picks made so far to
            // RandomInt on each draw. A section gets a collectible only if its index is among
            // these picks.
            for (int j = 0; j < 11; j++)
            {
                int rand = Utilities.RandomInt(0, MapInfo.Sections.Count - 1, randomIndex);
                randomIndex.Add(rand);
                Utilities.Log("random mini:" + rand);
            }
        }

        // Endless maps get the finish gate prefab back at the saved FinishGatePoint, spawned under
        // this map.
        if (MapInfo.Type == MapType.ENDLESS)
        {
            var goldChest = Global.Instance.PrefabCache.ItemFinishGate;
            if (goldChest)
            {
                goldChest.Spawn(gameObject.transform, MapInfo.FinishGatePoint);
            }
        }

        // Counts only the sections whose child was found, so a missing section shifts the index of
        // every later one. For example, with sections A, B and C where B is missing, C gets index
        // 1 for its jump amount and matrix pick.
        int index = 0;
        foreach (var section in MapInfo.Sections)
        {
            var sectionTrans = transform.Find(section.Name);
            if (sectionTrans)
            {
                if (MapInfo.Type == MapType.BOSS || MapInfo.Type == MapType.ENDLESS)
                {
                    var enemiesTrans = sectionTrans.Find("Enemies");
                    if (enemiesTrans)
                    {
                        foreach (var enemyInfo in section.Enemies)
                        {
                            // Enemy prefabs are looked up by their id as a string; an id with no
                            // cached prefab spawns nothing.
                            var enemyPrefab = Global.Instance.PrefabCache
                                .GetPrefab(Global.Instance.PrefabCache.Enemies, enemyInfo.Id.ToString());
                            if (enemyPrefab)
                            {
                                var GoEnemy = enemyPrefab.Spawn(enemiesTrans.transform, enemyInfo.Position,
                                    enemyInfo.Rotation);
                                var enemy = GoEnemy.GetComponent<Enemy>();
                                enemy.UseNewCoinValue = enemyInfo.UseNewCoinValue;
                                enemy.NewCoinValue = enemyInfo.NewCoinValue;

                                // Registration is skipped when no GameManager instance exists.
                                if (GameManager.Instance != null)
                                {
                                    GameManager.Instance.AddEnemyToList(enemy);
                                }
                            }
                        }
                    }
                    else
                    {
                        Utilities.Log(section.Name + " _mEnemies null...");
                    }

                    var chestsTrans = sectionTrans.Find("箱子");
                    if (chestsTrans)
                    {
                        foreach (var chestInfo in section.Chests)
                        {
                            // Maps each of the three chest types to its cache key.
                            var path = string.Empty;
                            switch (chestInfo.Type)
                            {
                                case InGameChestType.Type1:
                                    path = "chest1";
                                    break;
                                case InGameChestType.Type2:
                                    path = "chest2";
                                    break;
                                case InGameChestType.Type3:
                                    path = "chest3";
                                    break;
                            }

                            Debug.Log("path :  " + path);
                            var chestPrefab = Global.Instance.PrefabCache
                                .GetPrefab(Global.Instance.PrefabCache.Chests, path);
                            if (chestPrefab)
                            {
                                var chest = chestPrefab.Spawn(chestsTrans.transform, chestInfo.Position,
                                    chestInfo.Rotation);
                                // Scale, reward setting and name are copied from the saved data
                                // onto the spawned chest.
                                chest.transform.localScale = chestInfo.Scale;
                                chest.GetComponent<Chest>().RewardSetting = chestInfo.Setting;
                                chest.name = chestInfo.Name;
                            }
                        }
                    }
                    else
                    {
                        Utilities.Log(section.Name + " _mChests null...");
                    }

                    var barrelsTrans = sectionTrans.Find("Barrels");
                    if (barrelsTrans)
                    {
                        foreach (var barrelInfo in section.Barrels)
                        {
                            var barrelsPrefab = string.Empty;
                            switch (barrelInfo.Type)
                            {
                                case BarrelType.BOX:
                                    barrelsPrefab = "BarrelBox";
                                    break;
                                case BarrelType.BARREL1:
                                    barrelsPrefab = "Barrel1";
                                    break;
                                case BarrelType.BARREL2:
                                    barrelsPrefab = "Barrel2";
                                    break;
                                case BarrelType.BARREL3:
                                    barrelsPrefab = "Barrel3";
                                    break;
                            }

                            var prefab = Global.Instance.PrefabCache.GetPrefab(
                                Global.Instance.PrefabCache.Barrels, barrelsPrefab);

                            if (prefab)
                            {
                                var barrel = prefab.Spawn(barrelsTrans.transform, barrelInfo.Position,
                                    barrelInfo.Rotation);
                                barrel.transform.localScale = barrelInfo.Scale;
                                barrel.GetComponent<Barrel>().RewardSetting = barrelInfo.Setting;
                                barrel.name = barrelInfo.Name;
                            }
                        }
                    }
                    else
                    {
                        Utilities.Log(section.Name + " _mBarrels null...");
                    }

                    var decoBackObjsTrans = sectionTrans.Find("Deco_OBJ");
                    if (decoBackObjsTrans)
                    {
                        foreach (var basicObj in section.DecoBackObjects)
                        {
                            // Decorations load from Resources under Maps/Decorations/ by their
                            // name after TrimCloneName; a name with no matching prefab is skipped.
                            string path = string.Format("{0}{1}", "Maps/Decorations/",
                                basicObj.Name.TrimCloneName());
                            var basicObjPrefab = Resources.Load<GameObject>(path);
                            if (basicObjPrefab != null)
                            {
                                var basicObjObj = basicObjPrefab.Spawn(decoBackObjsTrans.transform, basicObj.Position,
                                    basicObj.Rotation);
                                basicObjObj.transform.localScale = basicObj.Scale;
                                basicObjObj.name = basicObj.Name;
                                // Restores the saved sprite size only for this one decoration,
                                // matching what SaveData recorded.
                                if (basicObjObj.gameObject.name.Equals("Z4DO_Dome_Center"))
                                {
                                    SpriteRenderer renderer = basicObjObj.GetComponentInChildren<SpriteRenderer>();
                                    if (renderer)
                                    {
                                        renderer.size = basicObj.Size;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        Utilities.Log(section.Name + " _mDecos null...");
                    }
                }
                else
                {
                    // Outside mini mode this returns from the whole method, so no later section is
                    // loaded and index stops advancing.
                    if (Global.Instance.GameMode != GameMode.MiniMode)
                    {
                        return;
                    }

                    // Holds the spawn point indices that receive a collectible in this section.
                    List<int> selectedIndex = new List<int>();
                    if (MapInfo.Type == MapType.MINIMODE_DEFEND)
                    {
                        // Defend mode only records the GrumpyBear child of this map as its target
                        // and drops no collectibles.
                        MapInfo.DefendTarget = sectionTrans.parent.Find("GrumpyBear").transform;
                    }
                    else if (MapInfo.Type == MapType.MINIMODE_MATRIX)
                    {
                        // A matrix section that was picked gets one random spawn point; the int
                        // Random.Range excludes its upper bound, so 4 spawners give an index from
                        // 0 to 3.
                        if (randomIndex.Exists((m) => m == index))
                        {
                            selectedIndex.Add(UnityEngine.Random.Range(0, section.MiniModeSpawners.Count));
                        }
                    }
                    else if (MapInfo.Type == MapType.MINIMODE_JUMP)
                    {
                        int spawnAmount = 0;
                        // The int Range upper bound is exclusive, so MaxAmount + 1 makes MaxAmount
                        // reachable: MinAmount 2 and MaxAmount 4 give 2, 3 or 4 collectibles.
                        // JumpSections is indexed by the found-section index and needs an entry
                        // for each section.
                        spawnAmount = UnityEngine.Random.Range(
                            DataManager.instance.CurrentSeason.JumpSections[index].MinAmount,
                            DataManager.instance.CurrentSeason.JumpSections[index].MaxAmount + 1);
                        for (int i = 0; i < spawnAmount; i++)
                        {
                            // Each draw passes the indices already chosen, and the result is then
                            // added to them.
                            int randSec = Utilities.RandomInt(0, section.MiniModeSpawners.Count - 1,
                                selectedIndex);
                            selectedIndex.Add(randSec);
                            Utilities.Log("random mini:" + randSec);
                        }
                    }


                    var collectSpawnObj = sectionTrans.Find("Collectibles_spawn");
                    if (collectSpawnObj)
                    {
                        // Each chosen index points into MiniModeSpawners, which SaveData filled
                        // for this section.
                        foreach (var targetIndex in selectedIndex)
                        {
                            if (MapInfo.Type == MapType.MINIMODE_JUMP)
                            {
                                DropItemSystem.Instance.DropMiniTarget(MiniModeTargetItem.TYPE3, collectSpawnObj,
                                    section.MiniModeSpawners[targetIndex]);
                            }
                            else if (MapInfo.Type == MapType.MINIMODE_DEFEND)
                            {
                                continue;
                            }
                            else if (MapInfo.Type == MapType.MINIMODE_MATRIX)
                            {
                                DropItemSystem.Instance.DropMiniTarget(MiniModeTargetItem.TYPE2, collectSpawnObj,
                                    section.MiniModeSpawners[targetIndex]);
                            }

                        }
                    }
                }

                index++;
            }
        }
    }

    /// <summary>
    /// Spawns only the saved decorations of boss and endless maps, with their position, rotation,
    /// scale and name; it skips enemies, chests and barrels and ignores other map types.
    /// </summary>
    public void LoadDecoMapPrefabs()
    {
        foreach (var section in MapInfo.Sections)
        {
            var sectionTrans = transform.Find(section.Name);
            if (sectionTrans)
            {
                if (MapInfo.Type == MapType.BOSS || MapInfo.Type == MapType.ENDLESS)
                {
                    var decoBackObjsTrans = sectionTrans.Find("Deco_OBJ");
                    if (decoBackObjsTrans)
                    {
                        foreach (var basicObj in section.DecoBackObjects)
                        {
                            string path = string.Format("{0}{1}", "Maps/Decorations/",
                                basicObj.Name.TrimCloneName());
                            var basicObjPrefab = Resources.Load<GameObject>(path);
                            if (basicObjPrefab != null)
                            {
                                var basicObjObj = basicObjPrefab.Spawn(decoBackObjsTrans.transform, basicObj.Position,
                                    basicObj.Rotation);
                                basicObjObj.transform.localScale = basicObj.Scale;
                                basicObjObj.name = basicObj.Name;
                            }
                        }
                    }
                    else
                    {
                        Utilities.Log(section.Name + " _mDecos null...");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Spawns only the saved enemies of every section, whatever the map type. Unlike
    /// LoadMapPrefabs, it also applies the saved scale and drop info, and it does not register the
    /// enemies with GameManager.
    /// </summary>
    public void LoadEnemyPrefabs()
    {
        foreach (var section in MapInfo.Sections)
        {
            var sectionTrans = transform.Find(section.Name);
            if (sectionTrans)
            {
                var enemiesTrans = sectionTrans.Find("Enemies");
                if (enemiesTrans)
                {
                    foreach (var enemyInfo in section.Enemies)
                    {
                        var enemyPrefab = Global.Instance.PrefabCache
                            .GetPrefab(Global.Instance.PrefabCache.Enemies, enemyInfo.Id.ToString());
                        if (enemyPrefab)
                        {
                            var enemyObj = enemyPrefab.Spawn(enemiesTrans.transform, enemyInfo.Position,
                                enemyInfo.Rotation);
                            enemyObj.transform.localScale = enemyInfo.Scale;
                            var enemy = enemyObj.GetComponent<Enemy>();
                            enemy.DropInfo = enemyInfo.DropInfo;
                            enemy.UseNewCoinValue = enemyInfo.UseNewCoinValue;
                            enemy.NewCoinValue = enemyInfo.NewCoinValue;
                        }
                    }
                }
                else
                {
                    Utilities.Log(section.Name + " _mEnemies null...");
                }
            }
        }
    }
}
