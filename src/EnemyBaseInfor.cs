/*
 * One difficulty's enemy numbers: hit points, damage dealt, coins dropped and move speed.
 */
using System;

[Serializable]
public class EnemyBaseInfor
{
    public int Hp;
    public int Damage;
    public int CoinValue;
    public float MoveSpeed;
}
