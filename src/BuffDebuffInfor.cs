/*
 * Serializable record of one buff or debuff: its type, scope, value, tick rate and duration, all
 * set by the constructor.
 */
using System;

[Serializable]
public class BuffDebuffInfor
{
  public BuffDebuffType Type;
  public BuffDebuffScope Scope;
  public float BValue;
  //BleedingDamge
  public float Rate;
  public float Duration;

  public BuffDebuffInfor(BuffDebuffType type, BuffDebuffScope scope, float bValue, float rate, float duration)
  {
    Type = type;
    Scope = scope;
    BValue = bValue;
    Rate = rate;
    Duration = duration;
  }
}
