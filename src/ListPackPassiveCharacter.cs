/*
 * Every hero's passive pack, saved as JSON in PrefData.OwnedPassiveChar. A new list holds a pack
 * for each upgraded hero of the data.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ListPackPassiveCharacter
{
    public List<CharacterPackPassive> Datas = new List<CharacterPackPassive>();

    public ListPackPassiveCharacter()
    {
    }

    public ListPackPassiveCharacter(GListCharacterData characterData)
    {
        foreach (var character in characterData.Datas)
        {
            if (character.currentLevel >= 1)
            {
                Datas.Add(new CharacterPackPassive(character.ID));
            }
        }
    }

    public CharacterPackPassive GetPackPassive(int id)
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
