/*
 * A compact serializable hero entry holding id, level and chosen skin.
 */
using System;

[Serializable]
public class CharacterSimpleInfo
{
    public int ID;
    public int Level;
    public int SkinID;

    public CharacterSimpleInfo(int id, int level, int skinID)
    {
        ID = id;
        Level = level;
        SkinID = skinID;
    }
}
