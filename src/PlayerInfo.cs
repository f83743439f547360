/*
 * Serializable player stats that default to a move speed of 7 and a jump height of 18. The max-HP
 * bonus scales 10 per stored multiplier, so a PrefData.PlayerMaxHPTimes of 3 gives 30.
 */
using System;
using UnityEngine;
#region Class PlayerStat

[Serializable]
public class PlayerInfo
{
    public const int MaxHPBonus = 10;
    public float maxHP;
    public float moveSpeed;
    public float jumpHeight;
    public System.Func<float> GetMaxHP1;

    public PlayerInfo()
    {
        moveSpeed = 7;
        jumpHeight = 18;
    }
    public float GetMaxHPBonus()
    {
        return MaxHPBonus * PrefData.PlayerMaxHPTimes;
    }
}
#endregion Class PlayerStat
