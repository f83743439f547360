/*
 * The event's login tab: one card per login day and one per play-time mission, each with its claim button.
 */
using System.Collections.Generic;
using UnityEngine;

public class Login47Panel : MonoBehaviour
{
    [SerializeField] private Login47Item itemPrefab;
    [SerializeField] private RectTransform container;
    [SerializeField] private RectTransform playTimeContainer;

    /// <summary>
    /// Holds the spawned cards in creation order, daily cards first and play-time cards after.
    /// UpdateLoginState walks this list.
    /// </summary>
    private List<Login47Item> items = new List<Login47Item>();

    private void Awake()
    {
        // The event data is read once in Awake, so each panel instance builds its cards a single
        // time.
        var eventData = Menu.Instance.EventPanel.event47.event47Data;
        foreach (var data in eventData.dailyMissions)
        {
            AddItem(data, container, false);
        }

        foreach (var data in eventData.playtimeMissions)
        {
            AddItem(data, playTimeContainer, true);
        }
    }

    private void AddItem(Daily47Infor data, RectTransform parent, bool playTime)
    {
        var item = itemPrefab.Spawn(parent);
        item.transform.localScale = Vector3.one;
        // The chest index is rewardType minus the LogTime value. For example, a rewardType three
        // above LogTime picks chest 3's image.
        var chest = DataManager.instance.GetChestInfo((int)data.rewardType - (int)Shop.BuyType.LogTime);
        // UpdateLoginState is passed to the item so that it can redraw the tick and button of
        // every card.
        item.Init(data, Global.Instance.SpriteCache.GetShopUISprite(chest.ImageName), UpdateLoginState, playTime);
        items.Add(item);
    }

    private void OnEnable()
    {
        UpdateLoginState();
    }

    private void UpdateLoginState()
    {
        foreach (var item in items)
        {
            var simple = item.playTime ? DataManager.instance.GetPlayTime47Simple(item.data.id) : DataManager.instance.GetLogin47Simple(item.data.id);
            var claimed = simple != null && simple.claimed;
            // A play-time id is a played-time threshold and counts as reached when equal. A login
            // id is a day index and must be below loginDays. With loginDays 3, ids 0, 1 and 2 are
            // due.
            var due = item.playTime ? item.data.id <= GameManager.Instance.GetPlayedTime() : item.data.id < DataManager.instance.loginDays;
            item.tick.gameObject.SetActive(claimed);
            // The claim button shows only for a due, unclaimed card. A claimed card shows just its
            // tick.
            item.btnClaim.gameObject.SetActive(!claimed && due);
        }
    }
}
