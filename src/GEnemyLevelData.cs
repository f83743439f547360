/*
 * Asset holding each enemy kind's info with its three difficulty stat sets.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyLevelData", menuName = "GameData/EnemyLevelData", order = 2)]
public class GEnemyLevelData : ScriptableObject
{
    public List<EnemyInfor3Level> ListEnemyDatas = new List<EnemyInfor3Level>();
}
