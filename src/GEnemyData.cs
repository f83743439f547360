/*
 * Stores enemy definitions in an asset and looks them up by ID. Each enemy carries three
 * per-difficulty stat blocks, and the active block is picked from the global enemy mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyData", menuName = "GameData/EnemyData", order = 2)]
public class GEnemyData : ScriptableObject
{
    public List<EnemyInfor> Datas = new List<EnemyInfor>();

    public EnemyInfor GetEnemy(string id)
    {
        if (Datas == null || Datas.Count == 0)
            return null;
        // Compares against SID, so the argument must include the "E" prefix: an enemy with ID "7"
        // is found by "E7", not by "7".
        return Datas.Find(x => x.SID == id);
    }

    public EnemyInfor GetEnemy(int id)
    {
        if (Datas == null || Datas.Count == 0)
            return null;
        // ID is stored as text, so the number is turned into its decimal string first: 7 matches
        // ID "7".
        return Datas.Find(x => x.ID == id.ToString());
    }

}
[Serializable]
public class EnemyInfor
{
    public string ID;
    public string Name;
    public EnemyInforMode[] ModeInfor;

    /// <summary>
    /// Creates three default stat entries so that GetMode can index 0 to 2 straight away.
    /// </summary>
    public EnemyInfor(string iD, string name)
    {
        ID = iD;
        Name = name;
		ModeInfor = new EnemyInforMode[3];
		for (var i = 0; i < 3; i ++)
		{
			ModeInfor[i] = new EnemyInforMode();
		}
    }
    public string SID
    {
        get
        {
            return $"E{ID}";
        }
    }

    
    public EnemyInforMode CurrentMode
    {
        get
        {
            if (ModeInfor == null || ModeInfor.Length == 0)
                return null;
            // Searches by each entry's Mode field, so the array order doesn't matter; returns null
            // when no entry matches the global mode.
            return Array.Find(ModeInfor, x => x.Mode == Global.Instance.EnemyMode);
        }
    }

    public EnemyInforMode GetMode(EnemyMode eMode)
    {
        if ((int)eMode >= ModeInfor.Length)
            return null;
        // Unlike CurrentMode, this indexes by the enum's numeric value, so entry i must hold the
        // stats for mode i.
        return ModeInfor[(int)eMode];
    }
}

[Serializable]
public class EnemyInforMode
{
    public EnemyMode Mode;
    public int Hp;
    public int Damage;
    public int CoinValue;
    public int BossHP;
    public int BossDamage;
    public int BossCoinValue; 

}
