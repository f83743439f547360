/*
 * The event's marathon tab: one item per marathon mission of the event data. An item redraws its
 * progress when Marathon47ProgressChanged names its mission.
 */
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;

public class Marathon47Panel : MonoBehaviour
{
    [SerializeField] private Marathon47Item itemPrefab;
    [SerializeField] private RectTransform container;

    /// <summary>
    /// Kept so that progress events can be matched to their item by mission id.
    /// </summary>
    private List<Marathon47Item> items = new List<Marathon47Item>();

    private void Awake()
    {
        var eventData = Menu.Instance.EventPanel.event47.event47Data;
        foreach (var data in eventData.marathonMissions)
        {
            var item = itemPrefab.Spawn(container);
            item.transform.localScale = Vector3.one;
            item.Init(data);
            items.Add(item);
        }

        // The listener is added in Awake and removed in OnDestroy, so items keep updating while
        // the panel is hidden.
        EventDispatcher.AddListener(EventKey.Marathon47ProgressChanged, OnProgressChanged);
    }

    private void OnDestroy()
    {
        EventDispatcher.RemoveListener(EventKey.Marathon47ProgressChanged, OnProgressChanged);
    }

    private void OnEnable()
    {
        // Each time the panel is shown, every item is redrawn from saved progress.
        items.ForEach(x => x.UpdateState());
    }

    private void OnProgressChanged(object id)
    {
        // The event payload must be a boxed int id, or the cast throws. An id with no matching
        // item is ignored.
        var item = items.Find(x => x.data.id == (int)id);
        if (item != null)
        {
            item.UpdateState();
        }
    }
}
