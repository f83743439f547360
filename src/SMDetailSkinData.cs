/*
 * Serializable container for a list of skins, each with an id, a name and an ownership flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SMDetailSkinData
{
    public List<SMSkin> ListSkin = new List<SMSkin>();
}

[Serializable]
public class SMSkin
{
    public int Id;
    public string Name;
    public bool IsOwn;
}
