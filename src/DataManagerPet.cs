/*
 * Loads pet state as an instantiated GPetData copy plus an OwnedPetData record read from PrefData.
 * It removes duplicate records and copies owned levels into the copy. Crafting and upgrading both
 * go through UpgradePet, which checks pet spells and up to three materials, spends them, and
 * refreshes the equipped pet's stat bonuses in PrefData.
 */
using System.Linq;
using Sydelio.Common;
using UnityEngine;

public partial class DataManager
{
    public GPetData UserPetData { get; set; }
    public OwnedPetData OwnedPet { get; private set; }

    private void LoadPetData()
    {
        // A fresh copy is loaded on every call, so levels come only from the merge below.
        UserPetData = Instantiate(Resources.Load<GPetData>("Data/PetData"));
        if (!PrefData.HasPetData || PrefData.OwnedPetData == string.Empty)
        {
            OwnedPet = new OwnedPetData();
            PrefData.OwnedPetData = JsonUtility.ToJson(OwnedPet);
        }
        else
        {
            OwnedPet = JsonUtility.FromJson<OwnedPetData>(PrefData.OwnedPetData);
        }

        ClearDublicatePetData();
        MergeOwnedToUserPet();
    }

    /// <summary>
    /// Keeps one record, the highest level, for each of pet ids 1, 2 and 3. Records for other ids
    /// and records at level -1 are dropped, and the result is saved through SavePetData.
    /// </summary>
    private void ClearDublicatePetData()
    {
        var listPetOne = OwnedPet.SimpleData.Where(pet => pet.ID == 1).OrderByDescending(pet => pet.CurrentLevel);
        var listPetTwo = OwnedPet.SimpleData.Where(pet => pet.ID == 2).OrderByDescending(pet => pet.CurrentLevel);
        var listPetThree = OwnedPet.SimpleData.Where(pet => pet.ID == 3).OrderByDescending(pet => pet.CurrentLevel);

        var listPetOneDistinct = listPetOne.ToList().Count <= 0 ? null : listPetOne.First();
        var listPetTwoDistinct = listPetTwo.ToList().Count <= 0 ? null : listPetTwo.First();
        var listPetThreeDistinct = listPetThree.ToList().Count <= 0 ? null : listPetThree.First();
        OwnedPet.SimpleData.Clear();
        if (listPetOneDistinct != null && listPetOneDistinct.CurrentLevel > -1)
        {
            OwnedPet.SimpleData.Add(listPetOneDistinct);
        }

        if (listPetTwoDistinct != null && listPetTwoDistinct.CurrentLevel > -1)
        {
            OwnedPet.SimpleData.Add(listPetTwoDistinct);
        }

        if (listPetThreeDistinct != null && listPetThreeDistinct.CurrentLevel > -1)
        {
            OwnedPet.SimpleData.Add(listPetThreeDistinct);
        }

        OwnedPet.SavePetData();
    }

    /// <summary>
    /// Copies each owned record's level into the matching UserPetData entry.
    /// </summary>
    public void MergeOwnedToUserPet()
    {
        foreach (var owedPet in OwnedPet.SimpleData)
        {
            var petInfor = GetPetInfor(owedPet.ID);
            petInfor.currentLevel = owedPet.CurrentLevel;
        }
    }

    public PetInfor GetPetInfor(int ID)
    {
        var user = UserPetData.ListData.Datas.Find(x => x.ID == ID);

        return user;
    }

    /// <summary>
    /// Equips the pet and stores its current level's HP, crit chance, crit damage and extra damage
    /// as bonuses in PrefData. An unknown id stores zeros.
    /// </summary>
    public void SetSkinWasEquiped(int idPet)
    {
        PrefData.CurrentPetID = idPet;
        var petInfor = GetPetInfor(idPet);
        PrefData.HpExtraPet = (petInfor == null) ? 0 : petInfor.CurrentLevelInfor.HP;
        PrefData.CritPercentExtraPet = (petInfor == null) ? 0 : petInfor.CurrentLevelInfor.CritPercent;
        PrefData.DmgCritExtraPet = (petInfor == null) ? 0 : petInfor.CurrentLevelInfor.DmgCrit;
        PrefData.DmgExtraPet = (petInfor == null) ? 0 : petInfor.CurrentLevelInfor.ExtraCharDmg;
    }

    /// <summary>
    /// Level 7 is treated as the cap. The method checks pet spells against the next level's Cost,
    /// then each material slot with a non-empty id; empty slots count as met. A shortfall shows an
    /// error notice and returns false.
    /// </summary>
    public bool CheckCraftable(PetInfor infor)
    {
        if (infor.currentLevel == 7)
        {
            return false;
        }

        if (PrefData.CurrentSpellsPet < infor.NextLevelInfor.Cost)
        {
            NotificationText.Instance.Show("宠物咒符不足!", NotificationText.NoticeType.Error);
            return false;
        }

        var matInfo = infor.MaterialNeedNext;
        var fullMa1 = true;
        var fullMa2 = true;
        var fullMa3 = true;
        if (matInfo.FirstMatId != string.Empty)
        {
            fullMa1 = GetOwnedMaterialCount(matInfo.FirstMatId) >= matInfo.FirstMatQuantity;
        }

        if (matInfo.SecondMatId != string.Empty)
        {
            fullMa2 = GetOwnedMaterialCount(matInfo.SecondMatId) >= matInfo.SecondMatQuantity;
        }

        if (matInfo.ThirdMatId != string.Empty)
        {
            fullMa3 = GetOwnedMaterialCount(matInfo.ThirdMatId) >= matInfo.ThirdMatQuantity;
        }

        if (!fullMa1 || !fullMa2 || !fullMa3)
        {
            NotificationText.Instance.Show("材料不足!", NotificationText.NoticeType.Error);
            return false;
        }

        return true;
    }

    public bool CraftPet(int ID)
    {
        var craftSuccess = UpgradePet(ID, true);
        if (craftSuccess)
        {
            EventDispatcher.Dispatch(EventKey.OnNewPetUnlocked, this);
        }

        return craftSuccess;
    }

    /// <summary>
    /// Raises the level before reading MaterialNeedCurrent and CurrentLevelInfor, so materials and
    /// spells are charged at the new level's values. In craft mode, a pet already owned at level 0
    /// or above has the increment undone and returns false with nothing spent.
    /// </summary>
    public bool UpgradePet(int ID, bool isCraft)
    {
        var petInfo = GetPetInfor(ID);
        if (!CheckCraftable(petInfo))
        {
            return false;
        }

        petInfo.currentLevel++;
        if (isCraft)
        {
            if (OwnedPet.IsOwnedPet(ID) && OwnedPet.GetPet(ID).CurrentLevel > -1)
            {
                petInfo.currentLevel--;
                Logs.LogError("Already exist pet, [craft fail]");
                return false;
            }

            OwnedPet.AddOwnPet(ID);
        }
        else
        {
            OwnedPet.UpdateOwnPet(ID, petInfo.currentLevel);
        }

        var info = petInfo.MaterialNeedCurrent;
        MinusMaterial(info);
        var levelInfor = petInfo.CurrentLevelInfor;

        PrefData.UpdateSpellsPet(-levelInfor.Cost, SMScene.Pet, true);
        // Re-applies the bonuses when the upgraded pet is the equipped one.
        if (PrefData.CurrentPetID == petInfo.ID)
        {
            SetSkinWasEquiped(petInfo.ID);
        }

        EventDispatcher.Dispatch(EventKey.OnUpgradePet, this);
        return true;
    }

    /// <summary>
    /// Deducts each material slot that has a non-empty id, tagged with the Pet scene.
    /// </summary>
    private void MinusMaterial(MaterialCraftInfo ma)
    {
        if (ma.FirstMatId != string.Empty)
        {
            OwnedMaterials.DecreaseAmount(ma.FirstMatId, ma.FirstMatQuantity, SMScene.Pet);
        }

        if (ma.SecondMatId != string.Empty)
        {
            OwnedMaterials.DecreaseAmount(ma.SecondMatId, ma.SecondMatQuantity, SMScene.Pet);
        }

        if (ma.ThirdMatId != string.Empty)
        {
            OwnedMaterials.DecreaseAmount(ma.ThirdMatId, ma.ThirdMatQuantity, SMScene.Pet);
        }
    }
}
