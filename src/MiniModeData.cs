/*
 * Configuration asset for seasonal mini modes. Each season has a date range kept as plain strings,
 * three target numbers, a duration and section list for each of the defend, matrix and jump modes,
 * and one reward.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "MiniModeData", menuName = "GameData/MiniModeData", order = 1)]
public class MiniModeData : ScriptableObject
{
    public List<MiniModeSeason> ListSeason = new List<MiniModeSeason>();
}

[System.Serializable]
public class MiniModeSeason
{
    public int SeasonId;
    public string SeasonName;
    public string FromDate;
    public string ToDate;

    public int Target1No;
    public int Target2No;
    public int Target3No;

    public float DefendDuration;
    public List<MiniModeSection> DefendSections = new List<MiniModeSection>();
    
    public float MatrixDuration;
    public List<MiniModeSection> MatrixSections = new List<MiniModeSection>();

    public float JumpDuration;
    public List<MiniModeSection> JumpSections = new List<MiniModeSection>();

    public SeasonReward Reward = new SeasonReward();
}

[System.Serializable]
public class SeasonReward
{
    public RewardType Type;
    public int RewardId;
}

[System.Serializable]
public class MiniModeSection
{
    /// <summary>
    /// Range only clamps the inspector fields to 0–50; nothing here keeps MinAmount at or below
    /// MaxAmount.
    /// </summary>
    [Range(0, 50)]
    public int MinAmount;
    [Range(0, 50)]
    public int MaxAmount;
}
