/*
 * Asset listing each day's rewards, made from the GameData/DailyRewardData asset menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "DailyRewardData", menuName = "GameData/DailyRewardData", order = 2)]
public class DailyRewardData : ScriptableObject
{
    public List<DailyRewardInfor> lsDailyReward = new List<DailyRewardInfor>();
}
