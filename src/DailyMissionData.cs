/*
 * Asset of all daily mission definitions; DailyMissionPanel finds each of today's missions here by
 * id.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "DailyMissionData", menuName = "GameData/DailyMissionData", order = 2)]
public class DailyMissionData : ScriptableObject
{
    public List<DailyMissionInfor> lsData = new List<DailyMissionInfor>();
}
