/*
 * A hero passive as the character data lists it: the owning hero's id, its icon and its name.
 */
using System;

[Serializable]
public class PassiveCharacterDataBase
{
    public int InitialID;
    public string ImgName;
    public string Name;
}
