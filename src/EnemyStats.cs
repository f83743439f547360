/*
 * How many enemies of one kind (id "E1", "E2", ...) the player killed in the level in play.
 */
using System;

[Serializable]
public class EnemyStats
{
    public string id;
    public int count;

    public EnemyStats(string id, int count)
    {
        this.id = id;
        this.count = count;
    }
}
