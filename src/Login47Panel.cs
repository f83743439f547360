/*
 * The event's login tab: one card per login day with its flag reward and chest. A day whose reward
 * is due (a day before the current login day) and unclaimed shows its claim button; a claimed day
 * shows its tick.
 */
using System.Collections.Generic;
using UnityEngine;

public class Login47Panel : MonoBehaviour
{
    [SerializeField] private Login47Item itemPrefab;
    [SerializeField] private RectTransform container;

    private List<Login47Item> items = new List<Login47Item>();

    private void Awake()
    {
        var eventData = Menu.Instance.EventPanel.event47.event47Data;
        foreach (var data in eventData.dailyMissions)
        {
            var item = itemPrefab.Spawn(container);
            item.transform.localScale = Vector3.one;
            var chest = DataManager.instance.GetChestInfo((int)data.rewardType - (int)Shop.BuyType.LogTime);
            item.Init(data, Global.Instance.SpriteCache.GetShopUISprite(chest.ImageName), UpdateLoginState);
            items.Add(item);
        }
    }

    private void OnEnable()
    {
        UpdateLoginState();
    }

    private void UpdateLoginState()
    {
        foreach (var item in items)
        {
            var simple = DataManager.instance.GetLogin47Simple(item.data.id);
            var claimed = simple != null && simple.claimed;
            item.tick.gameObject.SetActive(claimed);
            item.btnClaim.gameObject.SetActive(!claimed && item.data.id < DataManager.instance.loginDays);
        }
    }
}
