/*
 * Panel that points the player to a material's source. OnOpenAndUpdateCollectPanel sets the drop
 * icon and remembers the enemy ID. The two buttons either open the shop's Feature tab or try to
 * send the player hunting that enemy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InventoryCollectMaterial : MonoBehaviour
{
    [SerializeField]
    private Image chestIcon;

    [SerializeField]
    private Image monsterIcon;

    [SerializeField]
    private ButtonBase btnGoOpenChest;

    [SerializeField]
    private ButtonBase btnGoHunting;

    private int enemyID;

    private void Awake()
    {
        btnGoOpenChest.onClick.AddListener(() => { Menu.Instance.ShowShopPanel(ShopPanel.Tab.Feature); });

        btnGoHunting.onClick.AddListener(OnGoHunting);
    }

    public void OnOpenAndUpdateCollectPanel(MaterialInfor infor)
    {
        monsterIcon.sprite = Global.Instance.SpriteCache.GetDropItemIcon(infor.Id);
        monsterIcon.GetComponent<FitSizeTool>().OnFitSize();

        enemyID = infor.EnemyID;
    }

    private void OnGoHunting()
    {
        // TargetLevel gives a nullable bool. A null or false result each shows an error notice and
        // stops. Only true goes on to hide the weapon bag panel.
        var atMaxLevel = Singleton<ScrollMapController>.Instance.TargetLevel(enemyID);

        if (atMaxLevel == null)
        {
            NotificationText.Instance.Show("没有敌人可以掉落这种材料", NotificationText.NoticeType.Error);

            return;
        }

        if (atMaxLevel.GetValueOrDefault(false) == false && atMaxLevel != null)
        {
            NotificationText.Instance.Show("你必须通过解锁新地图来获得这个材料", NotificationText.NoticeType.Error);

            return;
        }

        Menu.Instance.WeaponBagPanel.Hide(true);
    }
}
