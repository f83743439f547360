/*
 * One daily mission's definition; DailyMissionPanel checks its rewardType against the Chest1 to
 * Chest4 range.
 */
using System;

[Serializable]
public class DailyMissionInfor
{
    public int id;
    public int group;
    public MissionType missionType;
    public string des;
    public RewardType rewardType;
    public int rewardAmount;
    public int targetAmount;
}
