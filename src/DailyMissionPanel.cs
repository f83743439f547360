/*
 * Today's missions: one item per mission of MissionToday, with its description, progress and
 * reward (pictured as the daily reward pictures it). A mission's item redraws its progress when
 * DailyMissionChanged names that mission.
 */
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;

public class DailyMissionPanel : MonoFrame
{
    [SerializeField] private Transform itemContainer;
    [SerializeField] private DailyMissionItem itemPrefab;

    private List<DailyMissionItem> items = new List<DailyMissionItem>();

    private void Awake()
    {
        // Subscribed from Awake to OnDestroy, not only while shown, so an event that arrives while
        // the panel is hidden still updates its item.
        EventDispatcher.AddListener(EventKey.DailyMissionChanged, OnMissionChanged);
    }

    private void OnDestroy()
    {
        EventDispatcher.RemoveListener(EventKey.DailyMissionChanged, OnMissionChanged);
    }

    public override void Show(object data = null, bool animated = true)
    {
        base.Show(data, animated);
        // Items are built on the first show only. Later shows just redraw each item's progress
        // from its today record and its target.
        if (items.Count == 0)
        {
            LoadItems();
        }
        else
        {
            items.ForEach(x => x.UpdateProgress(x.today.current, x.database.targetAmount));
        }
    }

    private void LoadItems()
    {
        var missions = DataManager.instance.MissionToday.lsMission;
        for (int i = 0; i < missions.Count; i++)
        {
            var today = missions[i];
            // Looks up the static definition whose id matches today's entry.
            var data = DataManager.instance.DailyMissionData.lsData.Find(x => x.id == today.id);
            var item = itemPrefab.Spawn(itemContainer);
            item.transform.localScale = Vector3.one;
            // Every RewardType whose value lies between Chest1 and Chest4 inclusive counts as a
            // chest, so this depends on the order in which the enum declares them.
            var isChest = data.rewardType >= RewardType.Chest1 && data.rewardType <= RewardType.Chest4;
            item.Init(data, today, Menu.Instance.DailyRewardPanel.GetRewardSprite(data.rewardType), isChest);
            items.Add(item);
        }
    }

    private void OnMissionChanged(object id)
    {
        // The payload is the mission id boxed as an int; an id with no item is ignored.
        var item = items.Find(x => x.today.id == (int)id);
        if (item != null)
        {
            item.UpdateProgress(item.today.current, item.database.targetAmount);
        }
    }
}
