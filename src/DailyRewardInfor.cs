/*
 * The list of rewards granted for one numbered day.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class DailyRewardInfor
{
    public int day;
    public List<DailyRewardReward> lsReward = new List<DailyRewardReward>();
}
