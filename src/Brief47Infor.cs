/*
 * Serializable definition of one Brief47 entry: group, texts, target and reward.
 */
using System;

[Serializable]
public class Brief47Infor
{
    public int id;
    public int group;
    public string detail;
    public string des;
    public int rewardFlag;
    public int rewardAmount;
    public int targetAmount;
}
