/*
 * Spawns one wave of enemies from a serialized EnemyWave. DoSpawn starts the coroutine once; after
 * StartDelay, SpawnTurn waits the wave's DelayTime and spawns the current turn's Amount of
 * enemies, pushing each away from the direction the spawner faces and waiting that turn's
 * DelayTime between spawns. RemoveEnemy counts kills down on the same Amount and moves to the next
 * turn when it reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SpawnInfo
{
    public List<SpawnTurn> Turns = new List<SpawnTurn>();
}

[System.Serializable]
public class SpawnTurn
{
    public GameObject Enemy;
    public float DelayTime;
}

public class SpawningHead : MonoBehaviour
{
    public Transform SpawnPoint;
    [Header("Spawm Setting")]
    [SerializeField]
    private float StartDelay;
    [SerializeField]
    private EnemyWave WaveSetting;
    public float TurnDelay;

    [Header("Gate")]
    [SerializeField]
    private LevelGate Gate;

    public List<SpawnTurn> Turns = new List<SpawnTurn>();

    [HideInInspector]
    public int EnemyTotal = 0;
    [HideInInspector]
    public bool ClearAllEnemy = false;
    private int currentTurn = 0;

    private bool _spawned;
    void Start()
    {
        // These counts come from the Turns list, not from WaveSetting.Turns.
        EnemyTotal = Turns == null ? 0 : Turns.Count;
        ClearAllEnemy = Turns == null;
    }

    public void DoSpawn()
    {
        // StartSpawning sets _spawned before its first wait, so a second DoSpawn returns at once.
        if (_spawned)
        {
            return;
        }

        StartCoroutine(StartSpawning());
    }

    /// <summary>
    /// Must be called no more times than the turns' total Amount; once the last turn empties,
    /// currentTurn equals the array length.
    /// </summary>
    public void RemoveEnemy()
    {
        WaveSetting.Turns[currentTurn].Amount--;
        if(WaveSetting.Turns[currentTurn].Amount <= 0)
        {
            currentTurn++;
        }
    }

    IEnumerator StartSpawning()
    {
        _spawned = true;

        yield return new WaitForSeconds(StartDelay);
        
        //Start spawning turn by turn
        while (currentTurn < WaveSetting.Turns.Length)
        {
            int turn = currentTurn;
            yield return StartCoroutine(SpawnTurn(turn));
            yield return new WaitUntil(() => currentTurn != turn);
        }
    }

    IEnumerator SpawnTurn(int turnIndex)
    {
        if(turnIndex < WaveSetting.Turns.Length)
        {
            yield return new WaitForSeconds(WaveSetting.DelayTime);
            GameObject prefabEnemy = Utilities.GetEnemyPrefab(WaveSetting.Turns[turnIndex].EnemyType);
            // The bound is read once, since RemoveEnemy lowers Amount as kills come in.
            var amount = WaveSetting.Turns[turnIndex].Amount;
            for(int i = 0; i < amount; i++)
            {
                GameObject enemy = prefabEnemy.Spawn(SpawnPoint);
                // A positive x scale pushes the enemy left and up (-100, 100); otherwise right and
                // up.
                enemy.GetComponent<Rigidbody2D>().AddForce(new Vector2(transform.localScale.x > 0 ? -100.0f : 100.0f, 100.0f));

                yield return new WaitForSeconds(WaveSetting.Turns[turnIndex].DelayTime);
            }
        }
    }
}
