/*
 * The passives a hero carries: ID1 is the hero's own (its id), ID2 and ID3 the extra passives
 * taken from other heroes (0 = empty slot).
 */
using System;

[Serializable]
public class CharacterPackPassive
{
    public int ID1;
    public int ID2;
    public int ID3;

    public CharacterPackPassive()
    {
    }

    public CharacterPackPassive(int id)
    {
        ID1 = id;
    }
}
