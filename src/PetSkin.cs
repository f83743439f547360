/*
 * Serializable pet skin record holding a number, a name, an image name and a level.
 */
using System;

[Serializable]
public class PetSkin
{
    public int ID;
    public string Name;
    public string ImageName;
    public int Level;
}
