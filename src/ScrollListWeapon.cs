/*
 * The sword bag's list: every sword of the sword data. In the tutorial the bag opens on Trinity.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrollListWeapon : ScrollListInventory<WeaponInfor>
{
    [SerializeField] private WeaponBagPanel weaponBagPanel;

    private void Awake()
    {
        // In the tutorial the bag opens on Trinity, the sword that the guide has the player craft.
        if (!PrefData.PlayedTutorial)
        {
            currentIndex = GetDatas().FindIndex(w => w.n_Id == 2);
        }
    }

    protected override List<WeaponInfor> GetDatas()
    {
        return DataManager.instance.UserWeaponData.Datas;
    }

    protected override Sprite GetIcon(WeaponInfor data)
    {
        return Global.Instance.SpriteCache.GetSwordSprite(data.n_Id, data.CurrentSkinId == 0 ? 1 : data.CurrentSkinId);
    }

    protected override void OnSelected(WeaponInfor data)
    {
        weaponBagPanel.infoPanel.UpdateWeaponInfo(data.currentLevel + 1, data.Name, GetIcon(data));

        var extendContent = weaponBagPanel.extendContent;
        if (data.IsOwn)
        {
            extendContent.OnOpenCurrentContent();
            extendContent.StatsContent.OnChangeInventoryData(data);
            extendContent.SkinsContent.OnChangeInventoryData(data);
        }
        else
        {
            extendContent.OnTheBtnTabSelected(extendContent.BtnTabs.Length);
            extendContent.CraftContent.OnUpdateWeaponInfo(data);
        }
    }

    public void ReloadWhenPassiveChange(List<int> listWeaLostPassive)
    {
        foreach (var item in items)
        {
            if (listWeaLostPassive.Contains(item.Data.n_Id))
            {
                item.OnLockPassive();
            }
            else
            {
                item.UnLockPassive();
            }
        }
    }
}
