/*
 * Drives the story map: Start subscribes to level events, clamps the saved zone, then fills every
 * normal, boss and special item with its mission data, lock state and enemies. All zone-and-level
 * lookups go through GetMapNormalItem's index rule over flat item arrays. Selection events move
 * the character icon, while unlock and return-home events unlock the matching item and refresh the
 * star text. That star text reads MapData and MissionData, so LoadMapData must have run first.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using Sydelio.Common;

public class StoryMapSelection : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI[] zoneName;
    [SerializeField]
    private TextMeshProUGUI[] zoneStarProgress;
    [SerializeField]
    private StoryMapNormalItem[] normalMapItems;
    [SerializeField]
    private StoryMapBossItem[] bossMapItems;
    [SerializeField]
    private StoryMapSpecialItem[] specialMapItems;

    [SerializeField] 
    private Transform characterIcon;

    [Header("Tutorial")] 
    [SerializeField] 
    private GameObject tutorialMask;
    
    private SMMapData[] MapData;
    private SMMissionData[] MissionData;

    /// <summary>
    /// Normal items followed by boss items, filled at the end of Start; GetStoryMapItem searches
    /// this list, so it finds nothing before Start.
    /// </summary>
    List<StoryMapNormalItem> normalAndBoss = new List<StoryMapNormalItem>();
    
    private void RegisterEventDispatcher()
    {
        EventDispatcher.AddListener(EventKey.OnLevelSelectedChange, OnLevelSelectedChange);
        EventDispatcher.AddListener(EventKey.OnNewMapLevelUnlocked, OnNewMapLevelUnlocked);
        EventDispatcher.AddListener(EventKey.OnGoHome, UpdatePassedLevel);
    }

    private void OnDestroy()
    {
        EventDispatcher.RemoveListener(EventKey.OnLevelSelectedChange, OnLevelSelectedChange);
        EventDispatcher.RemoveListener(EventKey.OnNewMapLevelUnlocked, OnNewMapLevelUnlocked);
        EventDispatcher.RemoveListener(EventKey.OnGoHome, UpdatePassedLevel);
    }

    private void OnLevelSelectedChange(object selected)
    {
        if (selected == null) return;
        
        //quick fix for show boss icon when selected higher level
        for (int i = 0; i < bossMapItems.Length; i++)
        {
            // Bosses are walked in zone order; each unlocked one shows its icon, and the walk
            // stops at the first locked boss.
            StoryMapBossItem item = bossMapItems[i];
            if (item.Unlocked) item.ShowBossIcon(true);
            else break;
        }
        
        // Boss items derive from StoryMapNormalItem, so this cast covers both kinds.
        var lv = selected as StoryMapNormalItem;
        lv.SetSelected(characterIcon);
    }

    private void OnNewMapLevelUnlocked()
    {
        // Refreshes the current level first, then unlocks the item at the saved unlocked zone and
        // level unless it is absent or already unlocked.
        UpdatePassedLevel();
        
        StoryMapNormalItem item = GetMapNormalItem(PrefData.UnlockedZone, PrefData.UnlockedLevel);
        if (item == null || item.Unlocked) return;
        
        item.UpdateLockStatus(false);
        if (item is StoryMapBossItem)
            (item as StoryMapBossItem).SetGrayButton(false);
        
    }

    private void UpdatePassedLevel()
    {
        // The trigger is named after the current level, e.g. zone 2 level 5 gives lv2.5.
        DataManager.instance.PushTrigger($"lv{PrefData.CurrentZone}.{PrefData.CurrentLevel}");
        // With only level 1-1 unlocked nothing has been passed, so the method returns before
        // unlocking anything or refreshing the star text.
        if (PrefData.UnlockedZone == 1 && PrefData.UnlockedLevel == 1)
        {
            return;
        }
        else
        {
            StoryMapNormalItem item = GetMapNormalItem(PrefData.CurrentZone, PrefData.CurrentLevel);
            if (item == null) return;

            // When the unlocked item is level 3, the unlocked zone's special stage is rechecked,
            // since special items follow level 3's lock state.
            item.UpdateLockStatus(false);
            //Update Special Event
            if (item.data != null && item.data.level == 3)
                UpdateSpecialMapState(PrefData.UnlockedZone);

            if (item is StoryMapBossItem)
                (item as StoryMapBossItem).SetGrayButton(false);
        }
        UpdateProgressMap();
    }

    private void Start()
    {
        RegisterEventDispatcher();
        UpdateData();
        LoadMapData();
        normalAndBoss.AddRange(normalMapItems);
        normalAndBoss.AddRange(bossMapItems);
    }

    /// <summary>
    /// check and update map data
    /// </summary>
    private void UpdateData()
    {
        // A negative saved zone becomes 1, and a zone more than one past the map count is clamped,
        // e.g. 7 with 5 maps gives 4, because 6 exceeds 5.
        int currentZone = PrefData.CurrentZone;
        if (currentZone < 0)
        {
            currentZone = 1;
            PrefData.CurrentZone = 1;
        }
        else if (currentZone - 1 > DataManager.instance.MapData.ListMap.Count)
        {
            currentZone = DataManager.instance.MapData.ListMap.Count - 1;
            PrefData.CurrentZone = currentZone;
        }
    }

    public StoryMapNormalItem GetMapNormalItem(int zone, int level)
    {
        if (zone < 1) return null;
        if (level < 1) level = 1;
        // Nine normal levels per zone sit in one flat array, and bosses, at levels divisible by
        // 10, in another: zone 3 level 10 maps to bossMapItems[2], and zone 2 level 3 maps to
        // normalMapItems[2 + 9].
        if (level % 10 == 0) return bossMapItems[zone - 1];
        return normalMapItems[level - 1 + (zone - 1) * 9];
    }
    
    private void LoadMapData()
    {
        List<SMMapData> mapDatas = DataManager.instance.MapData.ListMap;
        List<SMMissionData> missionDatas = DataManager.instance.MissionData.ListMissionData;

        MapData = new SMMapData[mapDatas.Count];
        MissionData = new SMMissionData[missionDatas.Count];

        for (int i = 0; i < mapDatas.Count; i++)
        {
            MapData[i] = mapDatas[i];
            MissionData[i] = missionDatas[i];
            var levelDat = MissionData[i].ListLevelMission;
            for (int j = 0; j < levelDat.Count; j++)
            {
                var missionData = levelDat[j];
                StoryMapNormalItem mapItem = GetMapNormalItem(missionData.zone, missionData.level);

                // Mission j and level info j describe the same level; bosses also take their gray
                // button state from this lock flag.
                bool locked = !MapData[i].LevelInfomation[j].Unlocked;
                mapItem.UpdateData(missionData, locked, MapData[i].LevelInfomation[j].MapEnemies.ToArray());
                if (mapItem is StoryMapBossItem)
                    (mapItem as StoryMapBossItem).SetGrayButton(locked);

                if (missionData.level == PrefData.CurrentLevel && missionData.zone == PrefData.CurrentZone)
                {
                    // The marker goes to the current level unless it equals the unlocked level
                    // number, in which case it goes one level back, e.g. level 5 selects level 4;
                    // level 1 minus one is raised back to 1 by GetMapNormalItem.
                    StoryMapNormalItem playableItem = missionData.level!=PrefData.UnlockedLevel?GetMapNormalItem(missionData.zone, missionData.level):
                        GetMapNormalItem(missionData.zone, missionData.level-1);
                    playableItem = playableItem == null ? mapItem : playableItem;
                    OnLevelSelectedChange(playableItem);
                    ScrollMapController.Instance.MoveToLevel(playableItem.transform, (int)playableItem._zoneUI);
                }
            }

            // Runs after all of the zone's levels are loaded, since the special stage reads that
            // zone's level 3.
            UpdateSpecialMapState(i + 1);
        }

        UpdateProgressMap();
    }

    /// <summary>
    /// Check zone is unlocked or not, than show/hide based on condition
    /// </summary>
    /// <param name="zone">zone need to check, 1-|</param>
    private void UpdateSpecialMapState(int zone)
    {
        // Zones beyond the special array are skipped; otherwise the zone's special item mirrors
        // the lock state of its level 3.
        if (zone > specialMapItems.Length) return;
        StoryMapNormalItem item = GetMapNormalItem(zone, 3);
        if (item == null)
        {
            Debug.Log($"Null Level: {zone}-{3}");
            return;
        }
        if (item.Unlocked)
        {
            specialMapItems[zone - 1].UpdateLockStatus(false);
        }
        else
        {
            specialMapItems[zone - 1].UpdateLockStatus(true);
        }
    }

    public void HideTutorial()
    {
        tutorialMask.SetActive(false);
    }
    /// <summary>
    /// Updates the star progress text of each zone.
    /// </summary>
    private void UpdateProgressMap()
    {
        for (int i = 0; i < zoneStarProgress.Length; i++)
        {
            // Shows collected over required stars, e.g. 12/30, pairing both arrays with the text
            // by index.
            zoneStarProgress[i].text = string.Format("{0}/{1}", MissionData[i].GetStarsCurrentEMode(), MapData[i].RequiredStar);
        }
    }

    /// <summary>
    /// Find missionie that contains enemy that have id
    /// </summary>
    /// <param name="enemyID">id to search</param>
    /// <returns></returns>
    public StoryMapItem GetStoryMapItem(int enemyID)
    {
        //For each enemy of each level
        for (int i = 0; i < normalAndBoss.Count; i++)
        {
            // string enemy in enemy data
            foreach (var enemy in normalAndBoss[i].enemies)
            {
                //convert to int 
                var id = GetNumberInString(enemy);
                // Enemy entries are read by their digits; entries with none are skipped, and the
                // first item with a match is returned.
                if (id == null) continue;
                //if true, found!
                if (id == enemyID)
                {
                    return normalAndBoss[i];
                }
            }
        }

        return null;
    }

    private int? GetNumberInString(string s)
    {
        int? number = null;
        foreach (char c in s)
        {
            // All digits are appended in order and other characters are ignored, so a5b12 gives
            // 512; a string with no digits leaves the result null.
            int digit = c - '0';
            if (digit >= 0 && digit <= 9)
            {
                number = number ?? 0;
                number *= 10;
                number += digit;
            }
        }

        return number;
    }

    public StoryMapSpecialItem GetStorySpecialPlayable()
    {
        // Returns the first unlocked special item, in array order, that holds at least one ticket
        // for its zone name, or null.
        for(int i = 0 ; i < specialMapItems.Length ; i++)
        {
            StoryMapSpecialItem smsi = specialMapItems[i];
            if (smsi.Unlocked && PrefData.GetTotalSpecialTicket(smsi._zoneName) > 0)
            {
                return smsi;
            }
        }
        return null;
    }
}
