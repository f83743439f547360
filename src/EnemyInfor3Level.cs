/*
 * An enemy kind's id, name, zone flags and avatar, with one EnemyBaseInfor per difficulty: easy,
 * hard and hell.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyInfor3Level
{
    public string SID;
    public string Name;
    public KindZone KindZone;
    public Sprite Avatar;
    public EnemyBaseInfor EasyMode;
    public EnemyBaseInfor HardMode;
    public EnemyBaseInfor HellMode;
}
