/*
 * Keeps owned materials, per-map mission progress and map unlock state, and picks random materials
 * of each grade. Materials are saved as one JSON string, and mission data as one string per map
 * number starting at 1. Map unlocking is saved as just UnlockedZone and UnlockedLevel, from which
 * LoadMapData rebuilds the asset's Unlocked flags. PrefData holds 1-based zone and level numbers,
 * while the lists are 0-based.
 */
using System.Linq;
using Sydelio.Common;
using UnityEngine;

public partial class DataManager
{
    /// <summary>
    /// Upper bound that UnlockZone accepts.
    /// </summary>
    public const int MaxZone = 5;

    #region Ingame Data

    /// <summary>
    /// With an empty saved string the current list is kept. Otherwise the saved data replaces it,
    /// then empty stacks are dropped and the rest sorted by type.
    /// </summary>
    public void LoadInventoryData()
    {
        if (OwnedMaterials == null)
        {
            OwnedMaterials = new OwnedMaterialData();
        }

        if (PrefData.OwnedMaterials.Equals(string.Empty))
        {
            return;
        }

        OwnedMaterials = JsonUtility.FromJson<OwnedMaterialData>(PrefData.OwnedMaterials);
        OwnedMaterials.ClearEmptyMaterial();
        OwnedMaterials.SortByType();
    }

    /// <summary>
    /// Cleans and sorts before serialising, so the stored list never holds empty stacks.
    /// </summary>
    public void SaveOwnedMaterialsData()
    {
        OwnedMaterials.ClearEmptyMaterial();
        OwnedMaterials.SortByType();
        PrefData.OwnedMaterials = JsonUtility.ToJson(OwnedMaterials);
    }

    public int GetOwnedMaterialCount(string id)
    {
        var ma = OwnedMaterials.items.Find(m => m.Id == id);
        return ma == null ? 0 : ma.Count;
    }

    public void ClearOwnedMaterial()
    {
        OwnedMaterials.items.Clear();
    }

    /// <summary>
    /// Map and level are 1-based, and values of 0 or below fall back to the first entry. For
    /// example, map 2, level 3 reads index 1 and then index 2, counting missions completed in the
    /// given mode.
    /// </summary>
    public int GetMissionStar(int map, int level, EnemyMode mode)
    {
        return MissionData.ListMissionData[map <= 0 ? 0 : map - 1].ListLevelMission[level <= 0 ? 0 : level - 1].
            ListMission.Count(mission => mission.IsCompletedMission(mode));
    }

    /// <summary>
    /// For each map with a saved string, copies saved mission state into the asset entry at the
    /// same level and slot, but only where the mission Type matches, so a slot whose type changed
    /// keeps the asset's default. Every map is then saved again in the asset's current shape.
    /// </summary>
    private void LoadMissionData()
    {
        if (MissionData == null)
        {
            var mData = Resources.Load<SMMapMissionData>("Data/MissionData");
            MissionData = Instantiate(mData);
        }

        for (var i = 0; i < MissionData.ListMissionData.Count; i++)
        {
            if (PrefData.HasMapMission(i + 1) && PrefData.GetMapMission(i + 1) != string.Empty)
            {
                var smMissionDataFromPref
                    = JsonUtility.FromJson<SMMissionData>(PrefData.GetMapMission(i + 1));

                for (var j = 0; j < smMissionDataFromPref.ListLevelMission.Count; j++)
                {
                    for (var k = 0; k < smMissionDataFromPref.ListLevelMission[j].ListMission.Count; k++)
                    {
                        if (smMissionDataFromPref.ListLevelMission[j].ListMission[k].Type ==
                            MissionData.ListMissionData[i].ListLevelMission[j].ListMission[k].Type)
                        {
                            MissionData.ListMissionData[i].ListLevelMission[j].ListMission[k].CloneTheSameTypeData(
                                smMissionDataFromPref.ListLevelMission[j].ListMission[k]);
                        }
                    }
                }
            }

            var dataStringToSave = JsonUtility.ToJson(MissionData.ListMissionData[i]);
            PrefData.SetMapMission(i + 1, dataStringToSave);
        }
    }

    public void SaveAllMissionData()
    {
        for (var i = 0; i < MissionData.ListMissionData.Count; i++)
        {
            var dataStringToSave = JsonUtility.ToJson(MissionData.ListMissionData[i]);
            PrefData.SetMapMission(i + 1, dataStringToSave);
        }
    }

    /// <summary>
    /// Clears saved mission strings for map numbers 1 to 8, whatever the length of the mission
    /// list.
    /// </summary>
    public void ClearAllMission()
    {
        for (var i = 0; i < 8; i++)
        {
            if (PrefData.HasMapMission(i + 1))
            {
                PrefData.ClearMapMission(i + 1);
            }
        }
    }

    /// <summary>
    /// Runs the zone 5 migration first, so it is reflected in the flags. Every zone below
    /// UnlockedZone is unlocked. Earlier zones unlock all their levels, and the last unlocked zone
    /// unlocks only its first UnlockedLevel levels. For example, zone 2 with level 3 unlocks all of
    /// zone 1 and indices 0 to 2 of zone 2.
    /// </summary>
    private void LoadMapData()
    {
        if (MapData == null)
        {
            var mData = Resources.Load<SMMapSelectionData>("Data/SMMapSelectionData");
            MapData = Instantiate(mData);
        }

        UnlockNewZonePublish();
        for (var j = 0; j < MapData.ListMap.Count; j++)
        {
            if (j < PrefData.UnlockedZone)
            {
                MapData.ListMap[j].Unlocked = true;
                var list = MapData.ListMap[j].LevelInfomation;
                for (var i = 0; i < list.Count; i++)
                {
                    var level = MapData.ListMap[j].LevelInfomation[i];
                    if (j < PrefData.UnlockedZone - 1 || i < PrefData.UnlockedLevel)
                    {
                        level.Unlocked = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unlocks every zone and level, dispatching OnFinishMapAction once per level, and then
    /// recomputes the saved numbers.
    /// </summary>
    public void UnlockAllMap()
    {
        for (var i = 0; i < MapData.ListMap.Count; i++)
        {
            var map = MapData.ListMap[i];
            map.Unlocked = true;
            PrefData.UnlockedZone = i + 1;

            foreach (var level in map.LevelInfomation)
            {
                level.Unlocked = true;
                PrefData.UnlockedLevel = level.level;
                EventDispatcher.Dispatch(EventKey.OnFinishMapAction);
            }
        }

        SaveAllMapData();
    }

    /// <summary>
    /// Leaves only the first zone, and the first level of each zone, unlocked. SaveAllMapData then
    /// stores zone 1 and level 1, and the current position is reset to the same.
    /// </summary>
    public void ClearAllMapData()
    {
        for (var i = 0; i < MapData.ListMap.Count; i++)
        {
            MapData.ListMap[i].Unlocked = i == 0;
            for (var j = 0; j < MapData.ListMap[i].LevelInfomation.Count; j++)
            {
                MapData.ListMap[i].LevelInfomation[j].Unlocked = j == 0;
            }
        }

        SaveAllMapData();
        
        PrefData.CurrentZone = 1;
        PrefData.CurrentLevel = 1;
    }

    /// <summary>
    /// Scans from the last zone back to the highest unlocked zone, then from level 10 down to its
    /// highest unlocked level, and stores both. Each zone is expected to have at least 10 levels.
    /// If no level is unlocked in that zone, UnlockedLevel is left unchanged.
    /// </summary>
    private void SaveAllMapData()
    {
        for (var i = MapData.ListMap.Count - 1; i >= 0; i--)
        {
            if (MapData.ListMap[i].Unlocked)
            {
                PrefData.UnlockedZone = i + 1;
                for (var j = 10; j > 0; j--)
                {
                    if (MapData.ListMap[i].LevelInfomation[j - 1].Unlocked)
                    {
                        PrefData.UnlockedLevel = j;
                        break;
                    }
                }

                break;
            }
        }
    }

    /// <summary>
    /// Never lowers progress. Zones at or below the unlocked zone, zones below 1 and zones above
    /// MaxZone are ignored.
    /// </summary>
    private void UnlockZone(int zone)
    {
        if (zone > MaxZone || zone <= 0 || zone <= PrefData.UnlockedZone)
        {
            return;
        }

        PrefData.UnlockedZone = zone;
        MapData.ListMap[zone - 1].Unlocked = true;
    }

    /// <summary>
    /// currentLevel is the 1-based level just finished, used as the 0-based index of the next
    /// level. For example, finishing level 3 unlocks index 3 (level 4) in the current zone and
    /// stores UnlockedLevel 4. Finishing level 10 unlocks the next zone and sets currentLevel to 0,
    /// so UnlockedLevel becomes 1. In the last zone it only logs and returns.
    /// </summary>
    public void UnlockLevel(int currentLevel)
    {
        if (currentLevel >= 10)
        {
            if (PrefData.CurrentZone == MapData.ListMap.Count)
            {
                Debug.Log("[StoryMap] All Map Unlocked!");
                return;
            }

            UnlockZone(PrefData.CurrentZone + 1);
            currentLevel = 0;
        }

        var level =
            MapData.ListMap[PrefData.CurrentZone - 1].LevelInfomation[currentLevel <= 0 ? 0 : currentLevel];
        if (!level.Unlocked)
        {
            level.Unlocked = true;
        }

        PrefData.UnlockedLevel = Mathf.Min(currentLevel + 1, 10);

        EventDispatcher.Dispatch(EventKey.OnFinishMapAction);
    }

    /// <summary>
    /// A save at zone 4, level 10 is moved to zone 5, level 1, as both the unlocked and the current
    /// position.
    /// </summary>
    private void UnlockNewZonePublish()
    {
        if (PrefData.UnlockedZone == 4
            && PrefData.UnlockedLevel == 10)
        {
            PrefData.UnlockedZone = 5;
            PrefData.UnlockedLevel = 1;
            PrefData.CurrentZone = 5;
            PrefData.CurrentLevel = 1;
        }
    }

    #endregion

    #region Public data

    /// <summary>
    /// Logs an empty or unknown id. It returns a copy with count 1, or null when the id is unknown.
    /// </summary>
    public MaterialInfor GetMaterial(string id)
    {
        if (id == string.Empty)
        {
            Debug.Log("ID Empty");
        }

        if (MaterialBaseData.GetItem(id) == null)
        {
            Debug.LogError("Null ID " + id);
        }

        return MaterialBaseData.GetItem(id)?.CloneWithCount(1);
    }

    /// <summary>
    /// Pool: S-grade materials whose Zone is at most mapIndex (or UnlockedZone when mapIndex is
    /// negative). Boss materials are included only with hasBossMat, and ids in arrayMatExist are
    /// removed. FindAll returns a new list, so the removals leave the base data untouched. An empty
    /// pool falls back to a fixed material id, and the result is a copy carrying count.
    /// </summary>
    public MaterialInfor GetRandomSMaterial(int count = 1, int mapIndex = -1, bool hasBossMat = false,
        string[] arrayMatExist = null)
    {
        var map = mapIndex < 0 ? PrefData.UnlockedZone : mapIndex;

        var list = hasBossMat
            ? MaterialBaseData.ListTypeS.FindAll(m => m.Zone <= map)
            : MaterialBaseData.ListTypeS.FindAll(m => m.Zone <= map && !m.IsBossMaterial);

        if (arrayMatExist != null && arrayMatExist.Length > 0)
        {
            foreach (var id in arrayMatExist)
            {
                list.RemoveAll(m => m.Id == id);
            }
        }

        return list.Count <= 0
            ? MaterialBaseData.GetItem("m1-3").CloneWithCount(count)
            : list[Random.Range(0, list.Count)].CloneWithCount(count);
    }

    /// <summary>
    /// Same as the S picker but with no zone or boss filter; ToList copies the P list before ids
    /// are removed.
    /// </summary>
    public MaterialInfor GetRandomPMaterial(int count = 1, string[] arrayMatExist = null)
    {
        var list = MaterialBaseData.ListTypeP.ToList();

        if (arrayMatExist != null && arrayMatExist.Length > 0)
        {
            foreach (var id in arrayMatExist)
            {
                list.RemoveAll(m => m.Id == id);
            }
        }

        return list.Count <= 0
            ? MaterialBaseData.GetItem("m1-3").CloneWithCount(count)
            : list[Random.Range(0, list.Count)].CloneWithCount(count);
    }

    /// <summary>
    /// Same rules as the S picker, over A-grade materials and with its own fallback id.
    /// </summary>
    public MaterialInfor GetRandomAMaterial(int count = 1, int mapIndex = -1, bool hasBossMat = false,
        string[] arrayMatExist = null)
    {
        var map = mapIndex < 0 ? PrefData.UnlockedZone : mapIndex;
        var list = hasBossMat
            ? MaterialBaseData.ListTypeA.FindAll(m => m.Zone <= map)
            : MaterialBaseData.ListTypeA.FindAll(m => m.Zone <= map && !m.IsBossMaterial);
        if (arrayMatExist != null && arrayMatExist.Length > 0)
        {
            foreach (var id in arrayMatExist)
            {
                list.RemoveAll(m => m.Id == id);
            }
        }

        return list.Count <= 0
            ? MaterialBaseData.GetItem("m1-2").CloneWithCount(count)
            : list[UnityEngine.Random.Range(0, list.Count)].CloneWithCount(count);
    }

    /// <summary>
    /// Same rules as the S picker, over B-grade materials and with its own fallback id.
    /// </summary>
    public MaterialInfor GetRandomBMaterial(int count = 1, int mapIndex = -1, bool hasBossMat = false,
        string[] arrayMatExist = null)
    {
        var map = mapIndex < 0 ? PrefData.UnlockedZone : mapIndex;
        var list = hasBossMat
            ? MaterialBaseData.ListTypeB.FindAll(m => m.Zone <= map)
            : MaterialBaseData.ListTypeB.FindAll(m => m.Zone <= map && !m.IsBossMaterial);
        if (arrayMatExist != null && arrayMatExist.Length > 0)
        {
            foreach (var id in arrayMatExist)
            {
                list.RemoveAll(m => m.Id == id);
            }
        }

        return list.Count <= 0
            ? MaterialBaseData.GetItem("m1-1").CloneWithCount(count)
            : list[UnityEngine.Random.Range(0, list.Count)].CloneWithCount(count);
    }

    public void RemoveMaterial(MaterialInfor info, int amount, SMScene scene = SMScene.None)
    {
        OwnedMaterials.DecreaseAmount(info, amount, scene);
    }

    #endregion
}
