/*
 * Manages weapons as two views: OwnedWeapons, the persisted record, and UserWeaponData, an asset
 * copy that MergeUserWeaponData rebuilds from it after each change. Crafting either grants the
 * weapon at once or records a start time in PrefData, which ForceCraft later clears while granting
 * it. Upgrades and skin purchases check and spend sword spells, materials or currency before
 * saving.
 */
using System;
using System.Linq;
using Sydelio.Common;
using UnityEngine;

public partial class DataManager
{
    private const int sCraftTut = 2;

    /// <summary>
    /// Slot 1 reads CurrentSword1; any other value reads CurrentSword2.
    /// </summary>
    public WeaponInfor GetWeaponData(int swordSlot)
    {
        var swordID = swordSlot == 1 ? PrefData.CurrentSword1 : PrefData.CurrentSword2;
        return GetWeaponDataWithID(swordID);
    }

    public WeaponInfor GetWeaponDataWithID(int id)
    {
        return UserWeaponData.Datas.Find(w => w.n_Id == id);
    }

    public WeaponInfor GetWeaponDataWithID(string id)
    {
        return UserWeaponData.Datas.Find(w => w.Id == id);
    }

    #region Modify MaterialOwned and WeaponOwned

    /// <summary>
    /// On first run it seeds weapons 1 and 6, plus weapon 2 once the tutorial has been played, and
    /// saves them. On both paths OwnedWeapons is then replaced by whatever PrefData.OwnedWeaponData
    /// parses to. UserWeaponData is reloaded fresh here, so MergeUserWeaponData must follow.
    /// </summary>
    public void LoadWeaponData()
    {
        if (OwnedWeapons == null)
        {
            OwnedWeapons = new OwnedWeaponData();
        }

        if (!PrefData.HasWeaponData || string.IsNullOrEmpty(PrefData.OwnedWeaponData))
        {
            OwnedWeapons.InitWithId(1);
            OwnedWeapons.InitWithId(6);
            if (PrefData.PlayedTutorial && !IsOwnedWeapon(2))
            {
                OwnedWeapons.InitWithId(2);
            }
            OwnedWeapons.SaveData();
        }

        OwnedWeapons = JsonUtility.FromJson<OwnedWeaponData>(PrefData.OwnedWeaponData);
        UserWeaponData = Instantiate(Resources.Load<GWeaponData>("Data/WeaponData"));
    }

    /// <summary>
    /// Copies level, current skin and owned skins from each owned record, skipping unknown weapon
    /// or skin ids. The stable descending sort then puts owned weapons (level 0 or above) and
    /// weapon 6 first, keeping their original order.
    /// </summary>
    public void MergeUserWeaponData()
    {
        foreach (var w in OwnedWeapons.Weapons)
        {
            var weaponInfor = UserWeaponData.Datas.Find(wea => wea.n_Id == w.n_Id);
            if (weaponInfor == null)
            {
                continue;
            }

            weaponInfor.currentLevel = w.currentLevel;
            weaponInfor.CurrentSkinId = w.currentSkin;
            foreach (var skin in w.skins)
            {
                var weaponSkin = weaponInfor.ListWeaponSkin.Find(i => i.Id == skin);
                if (weaponSkin == null)
                {
                    continue;
                }

                weaponSkin.IsOwn = true;
            }
        }

        UserWeaponData.Datas = UserWeaponData.Datas.OrderByDescending(w => w.currentLevel >= 0 || w.n_Id == 6).ToList();
    }

    /// <summary>
    /// With a CraftDuration, only the start time is stored and ForceCraft completes the craft
    /// later; otherwise the weapon is owned at once. Both paths deduct level-0 materials and
    /// LevelInfors[0].Cost in spells, with no balance check here.
    /// </summary>
    public void CraftWeapon(WeaponInfor weapon)
    {
        var currentweapon = UserWeaponData.Datas.Find(w => w.n_Id == weapon.n_Id);
        if (currentweapon == null)
        {
            Utilities.Log("Cannot craft" + weapon.Name);
            return;
        }

        if (weapon.CraftDuration > 0)
        {
            PrefData.SetWeaponCrafting(weapon.n_Id, Utilities.GetCurrentUnixTime());
        }
        else
        {
            if (GameManager.Instance.gameMode == GameMode.Tutorial && currentweapon.n_Id == 2)
            {
                LoadCurrentSwords();
            }

            SaveCurrentWeaponSkin(currentweapon.n_Id);
            SaveWeaponOwned(currentweapon.n_Id);
        }

        OwnedMaterials.DecreaseAmount(currentweapon, 0, SMScene.Sword);
        PrefData.UpdateSpellsSword(-weapon.LevelInfors[0].Cost, SMScene.Sword, true);
    }

    /// <summary>
    /// Completes a craft: clears the stored timer, sets level 0 on both the stored and the passed
    /// weapon object, and saves ownership. It then runs onFinish before dispatching the craft and
    /// achievement events.
    /// </summary>
    public void ForceCraft(WeaponInfor weaponInfor, Action onFinish = null)
    {
        PrefData.DeleteWeaponCrafting(weaponInfor.n_Id);
        var currentWeap = UserWeaponData.Datas.Find(w => w.n_Id == weaponInfor.n_Id);
        currentWeap.currentLevel = 0;
        weaponInfor.currentLevel = 0;
        SaveCurrentWeaponSkin(currentWeap.n_Id);
        SaveWeaponOwned(weaponInfor.n_Id);
        if (weaponInfor.n_Id == 2)
        {
            LoadCurrentSwords();
        }

        if (onFinish != null)
        {
            onFinish();
        }

        EventDispatcher.Dispatch(EventKey.OnCraftWeapon);
        EventDispatcher.Dispatch(EventKey.OnUpdateAchievement);
        if (weaponInfor.n_Id != 2 && !PrefData.RatePopupDone)
        {
            PrefData.CanShowRatePopup = true;
        }
    }

    /// <summary>
    /// Indexes LevelInfors at currentLevel + 1, so the weapon must be below its last level, as
    /// UpgradeWeapon checks first. Material ids come from the next-level requirement and quantities
    /// from GetCurrentMaterialNeed; empty slots count as met.
    /// </summary>
    public bool CheckUpgradable(WeaponInfor userWeapon, out string notify)
    {
        if (userWeapon.LevelInfors[userWeapon.currentLevel + 1].Cost > PrefData.CurrentSpellsSword)
        {
            Utilities.Log("金币不足");
            notify = "咒符不足";
            return false;
        }

        var matInfo = userWeapon.GetNextLevelMaterialNeed(userWeapon.currentLevel);
        bool fullMa1 = true;
        bool fullMa2 = true;
        bool fullMa3 = true;
        if (matInfo.FirstMatId != string.Empty)
        {
            fullMa1 = GetOwnedMaterialCount(matInfo.FirstMatId) >= userWeapon.GetCurrentMaterialNeed()
                          .FirstMatQuantity;
        }

        if (matInfo.SecondMatId != string.Empty)
        {
            fullMa2 = GetOwnedMaterialCount(matInfo.SecondMatId) >= userWeapon.GetCurrentMaterialNeed()
                          .SecondMatQuantity;
        }

        if (matInfo.ThirdMatId != string.Empty)
        {
            fullMa3 = GetOwnedMaterialCount(matInfo.ThirdMatId) >= userWeapon.GetCurrentMaterialNeed()
                          .ThirdMatQuantity;
        }

        if (!fullMa1 || !fullMa2 || !fullMa3)
        {
            notify = "材料不足";
            return false;
        }

        notify = string.Empty;
        return true;
    }

    /// <summary>
    /// Checks the level cap, the owned entry and affordability, then deducts materials. On a true
    /// GetDecision, it saves the next level, charges that level's spell Cost and raises the level.
    /// On a false decision the materials stay spent and no spells are charged.
    /// </summary>
    public bool UpgradeWeapon(WeaponInfor weapon)
    {
        if (weapon.currentLevel >= weapon.LevelInfors.Count - 1)
        {
            return false;
        }

        var currentWeap = UserWeaponData.Datas.Find(w => w.n_Id == weapon.n_Id);
        if (currentWeap == null)
        {
            Utilities.Log("Cannot craft" + weapon.Name);
            NotificationText.Instance.Show("发生了错误!", NotificationText.NoticeType.Error);
            return false;
        }

        string notify;
        if (!CheckUpgradable(weapon, out notify))
        {
            if (notify != string.Empty)
            {
                NotificationText.Instance.Show(notify, NotificationText.NoticeType.Error);
            }

            return false;
        }

        OwnedMaterials.DecreaseAmount(currentWeap, currentWeap.currentLevel + 1, SMScene.Sword);
        if (Utilities.GetDecision(100f))
        {
            OwnedWeapons.UpdateWeapon(currentWeap.n_Id, currentWeap.currentLevel + 1, 1);
            var spellConsume = weapon.LevelInfors[weapon.currentLevel + 1].Cost;
            PrefData.UpdateSpellsSword(-spellConsume, SMScene.Sword, true);
            Utilities.Log("upgradeSword Success");
            if (currentWeap.currentLevel < currentWeap.LevelInfors.Count)
            {
                currentWeap.currentLevel++;
            }

            // Reaching level 1 adds the weapon's passive pack.
            if (currentWeap.currentLevel == 1)
            {
                PassiveManager.Instance.AddPackPassiveWea(currentWeap.n_Id);
            }

            PrefData.CanShowRatePopup = true;
            return true;
        }
        else
        {
            Utilities.Log("UpgradeSword fail by rate");
            NotificationText.Instance.Show("UPGRADE FAIL!", NotificationText.NoticeType.Error);
            return false;
        }
    }

    /// <summary>
    /// True when any weapon reports it can be crafted or upgraded.
    /// </summary>
    public bool HasWeaponCraftNotification()
    {
        for (var i = 0; i < UserWeaponData.Datas.Count; i++)
        {
            if (UserWeaponData.Datas[i].CheckCraftable() || UserWeaponData.Datas[i].CheckUpgradable())
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// A negative level or unknown id does nothing. An owned weapon is updated to the given level,
    /// a new one is added, and the runtime view is merged again.
    /// </summary>
    public void SaveWeaponOwned(int id, int skinID = 1, int level = 0)
    {
        if (level < 0)
        {
            return;
        }

        var wInfor = UserWeaponData.Datas.Find(i => i.n_Id == id);

        if (wInfor == null)
        {
            return;
        }

        if (IsOwnedWeapon(id))
        {
            OwnedWeapons.UpdateWeapon(id, level, 1);
        }
        else
        {
            OwnedWeapons.AddNewWeapon(id);
        }

        MergeUserWeaponData();
    }

    /// <summary>
    /// Records an owned skin on an owned weapon, saves, and merges again; unowned weapons are
    /// ignored.
    /// </summary>
    public void SaveWeaponSkin(int id, int skinID)
    {
        var ownWeapon = OwnedWeapons.Weapons.Find(i => i.n_Id == id);
        if (ownWeapon == null)
        {
            return;
        }

        ownWeapon.SaveSkin(skinID);
        OwnedWeapons.SaveData();
        MergeUserWeaponData();
    }

    /// <summary>
    /// Sets the current skin on an owned weapon, saves, and merges again; unowned weapons are
    /// ignored.
    /// </summary>
    public void SaveCurrentWeaponSkin(int id, int currentSkin = 1)
    {
        var ownWeapon = OwnedWeapons.Weapons.Find(i => i.n_Id == id);
        if (ownWeapon == null)
        {
            return;
        }

        ownWeapon.SaveCurrentSkin(currentSkin);
        OwnedWeapons.SaveData();
        MergeUserWeaponData();
    }

    public bool IsOwnedWeapon(int id)
    {
        var owned = OwnedWeapons.Weapons.Find(i => i.n_Id == id);
        return owned != null;
    }

    public int GetTotalWeaponOwned()
    {
        return OwnedWeapons.Weapons.Count;
    }

    /// <summary>
    /// Buys a weapon skin the same way UnlockCharacterSkin buys a character skin. Ids of -1,
    /// unknown skins and owned skins return false. Only Diamond, Coin and Flag are charged, and
    /// SaveWeaponSkin persists and merges the result.
    /// </summary>
    public bool UnlockWeaponSkin(int weaponID, int skinID, SMCurreny currency)
    {
        if (weaponID == -1 || skinID == -1)
        {
            return false;
        }

        var targetWeapon = UserWeaponData.Datas.Find(x => x.n_Id == weaponID);
        var skin = targetWeapon.ListWeaponSkin.Find(x => x.Id == skinID);
        var skinInfo = targetWeapon.ListWeaponSkin.Find(x => x.Id == skinID);

        if (skinInfo == null)
        {
            Debug.LogError("Null SkinState or SkinInfo by ID");
            return false;
        }

        if (skin.IsOwn)
        {
            return false;
        }

        switch (currency)
        {
            case SMCurreny.Diamond:
                if (PrefData.CurrentGem < skinInfo.Cost)
                {
                    NotificationText.Instance.Show("宝石不足!", NotificationText.NoticeType.Error);
                    return false;
                }

                PrefData.UpdateGem(-skinInfo.Cost, SMScene.Sword, true);
                break;
            case SMCurreny.Coin:
                if (PrefData.CurrentCoin < skinInfo.Cost)
                {
                    NotificationText.Instance.Show("金币不足!", NotificationText.NoticeType.Error);
                    return false;
                }

                PrefData.UpdateCoin(-skinInfo.Cost, SMScene.Sword);
                break;
            case SMCurreny.Flag:
                if (PrefData.CurrentFlag < skinInfo.Cost)
                {
                    NotificationText.Instance.Show("旗不足!", NotificationText.NoticeType.Error);
                    return false;
                }

                PrefData.UpdateFlag(-skinInfo.Cost, SMScene.Hero);
                break;
        }

        skin.IsOwn = true;
        targetWeapon.CurrentSkinId = skinID;
        SaveWeaponSkin(targetWeapon.n_Id, skin.Id);
        EventDispatcher.Dispatch(EventKey.OnNewWeaponSkinUnlocked);
        return true;
    }

    public WeaponInfor GetWeapon(int ID)
    {
        return UserWeaponData.GetWeapon(ID);
    }

    public WeaponInfor GetWeapon(string name)
    {
        return UserWeaponData.GetWeapon(name);
    }

    #endregion
}
