/*
 * Asset made from the GameData create menu that holds four mission lists; brief and marathon
 * missions use one entry type, and daily and playtime missions use another.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Event47Data", menuName = "GameData/Event47Data", order = 2)]
public class Event47Data : ScriptableObject
{
    public List<Brief47Infor> briefMissions = new List<Brief47Infor>();
    public List<Daily47Infor> dailyMissions = new List<Daily47Infor>();
    public List<Daily47Infor> playtimeMissions = new List<Daily47Infor>();
    public List<Brief47Infor> marathonMissions = new List<Brief47Infor>();
}
