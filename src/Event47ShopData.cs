/*
 * Asset made from the GameData create menu that holds the list of shop entries.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Event47ShopData", menuName = "GameData/Event47ShopData", order = 2)]
public class Event47ShopData : ScriptableObject
{
    public List<Shop47Infor> ShopInfors = new List<Shop47Infor>();
}
