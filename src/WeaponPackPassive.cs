/*
 * The passives a sword carries: ID1 is the sword's own (its id), ID2 and ID3 the extra passives
 * taken from other swords (0 = empty slot).
 */
using System;

[Serializable]
public class WeaponPackPassive
{
    public int ID1;
    public int ID2;
    public int ID3;

    public WeaponPackPassive()
    {
    }

    public WeaponPackPassive(int id)
    {
        ID1 = id;
    }

    public void Reset()
    {
        ID2 = 0;
        ID3 = 0;
    }
}
