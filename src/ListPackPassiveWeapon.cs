/*
 * Every sword's passive pack, saved as JSON in PrefData.OwnedPassiveWea. A new list holds a pack
 * for each upgraded sword of the data.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ListPackPassiveWeapon
{
    public List<WeaponPackPassive> Datas = new List<WeaponPackPassive>();

    public ListPackPassiveWeapon()
    {
    }

    public ListPackPassiveWeapon(GWeaponData weaponData)
    {
        foreach (var weapon in weaponData.Datas)
        {
            if (weapon.currentLevel >= 1)
            {
                Datas.Add(new WeaponPackPassive(weapon.n_Id));
            }
        }
    }

    public WeaponPackPassive GetPackPassive(int id)
    {
        return Datas.Find(x => x.ID1 == id);
    }

    public int GetSlotFill(int id)
    {
        var pack = GetPackPassive(id);
        if (pack == null)
            return 0;
        return (pack.ID2 != 0 ? 1 : 0) + (pack.ID3 != 0 ? 1 : 0);
    }
}
