/*
 * Serializable hero list; GetCharacter returns the first entry with that ID, or null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GListCharacterData
{
    public List<CharacterInfor> Datas = new List<CharacterInfor>();

    public CharacterInfor GetCharacter(int ID)
    {
        return Datas.Find(x => x.ID == ID);
    }
}
