/*
 * Counts what the player does in the level in play; SaveStats adds it once to the lifetime totals
 * kept in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameStats : MonoBehaviour
{
    public static GameStats instance { get; private set; }

    public int playerJumpTimes;
    public int playerAirJumpTimes;
    public int playerBeHitTimes;

    private int oneHitKills;
    private bool saved;
    private readonly List<EnemyStats> enemyStats = new List<EnemyStats>();

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// An enemy killed by a single blow from full health.
    /// </summary>
    public void Add1Hit()
    {
        oneHitKills++;
    }

    public void AddEnemy(EnemyInfor enemy)
    {
        var stats = enemyStats.Find(s => s.id == enemy.SID);
        if (stats == null)
        {
            enemyStats.Add(new EnemyStats(enemy.SID, 1));
        }
        else
        {
            stats.count++;
        }
    }

    public List<EnemyStats> GetEnemyStat()
    {
        return enemyStats;
    }

    public int GetKillNumber(string id)
    {
        var stats = enemyStats.Find(s => s.id == id);
        return stats == null ? 0 : stats.count;
    }

    /// <summary>
    /// The level's counts stay readable afterwards; a second call before the next ClearStats adds
    /// nothing.
    /// </summary>
    public void SaveStats()
    {
        if (saved)
        {
            return;
        }

        saved = true;
        AddToTotal("StatsJumpTimes", playerJumpTimes);
        AddToTotal("StatsAirJumpTimes", playerAirJumpTimes);
        AddToTotal("StatsBeHitTimes", playerBeHitTimes);
        AddToTotal("StatsOneHitKills", oneHitKills);
        foreach (var stats in enemyStats)
        {
            AddToTotal("StatsKill" + stats.id, stats.count);
        }
    }

    public void ClearStats()
    {
        playerJumpTimes = 0;
        playerAirJumpTimes = 0;
        playerBeHitTimes = 0;
        oneHitKills = 0;
        enemyStats.Clear();
        saved = false;
    }

    private static void AddToTotal(string key, int amount)
    {
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + amount);
    }
}
