/*
 * One reward of a day: its RewardType and amount.
 */
using System;

[Serializable]
public class DailyRewardReward
{
    public RewardType type;
    public int value;
}
