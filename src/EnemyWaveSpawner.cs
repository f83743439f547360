/*
 * Runs one wave of enemies for a trigger zone. When an object on the Character layer enters, the
 * start doors close, the gates stay hidden, the collider switches off and, after StartDelay, the
 * turns in WaveSetting spawn one after another, alternating between two spawn points. Normal
 * enemies are kept in _listGameObject and given this spawner as owner. RemoveEnemy drops them, and
 * an empty list either starts the next turn or, after the last turn, shows the gates and sets the
 * end doors to their configured states. E9 turns spawn summon seeds that get this spawner but are
 * never added to the list.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UniRx;

public class EnemyWaveSpawner : MonoBehaviour
{
    /// <summary>
    /// Every spawned instance is re-parented here right after spawning.
    /// </summary>
    [SerializeField]
    private Transform _parentTranform;
    /// <summary>
    /// Index 0 takes the even-numbered spawns of a turn and index 1 the odd ones, so at least two
    /// points are needed.
    /// </summary>
    [SerializeField]
    private Transform[] _spawnPoints; // spawn 2 bên
    /// <summary>
    /// StartSpawning replaces this with a new empty list, and it holds only non-E9 spawns;
    /// RemoveEnemy emptying it is what moves currentTurn forward.
    /// </summary>
    [SerializeField]
    private List<GameObject> _listGameObject; // List enemy đã spawn
    [SerializeField, Header("Spawn Setting")]
    private float StartDelay; // Thời gian chờ trước khi khởi động lượt spawn kẻ thù
    /// <summary>
    /// Only this single wave is played, and its DelayTime is waited before every turn, not just
    /// once.
    /// </summary>
    [SerializeField]
    private EnemyWave WaveSetting; // Setting Turn và Wave

    [SerializeField, Header("Target Setting")]
    private LevelGate[] _gates;

    /// <summary>
    /// Every entry is forced to DoorState.Close at start, whatever its own State says.
    /// </summary>
    [SerializeField, Header("Active Objects Setting")]
    private StateDoorInfo[] _stateDoorsOnStart;

    /// <summary>
    /// Each entry is set to its own State once the last turn is cleared.
    /// </summary>
    [SerializeField]
    private StateDoorInfo[] _stateDoorsOnEnd;

    /// <summary>
    /// Switched off on the first Character entry so the wave is triggered only once.
    /// </summary>
    private Collider2D _collider;

    public List<GameObject> ListEnemy = new List<GameObject>();

    /// <summary>
    /// Index into WaveSetting.Turns; it starts at 0, only RemoveEnemy increases it, and nothing
    /// resets it.
    /// </summary>
    private int currentTurn;
    bool _spanwedAllEnemy;
    bool _isSpawning;
    private void Awake()
    {
        _collider = GetComponent<Collider2D>();
    }

    private void Start()
    {
        // Gates start hidden, so the Show in EndWavesCondition is what makes them appear.
        if (_gates != null && _gates.Length > 0)
        {
            foreach (var gate in _gates)
            {
                gate.Hide();
            }
        }
    }

    /// <summary>
    ///  Spawn kẻ thù
    /// </summary>
    public void DoSpawn()
    {
        // Starts the same delayed spawn sequence as the trigger, but without closing doors, hiding
        // gates or switching off the collider.
        StartCoroutine(StartSpawning());
    }

    // Spawn thông qua setting
    private System.Collections.IEnumerator StartSpawning()
    {
        _listGameObject = new List<GameObject>();

        // The first turn then also waits WaveSetting.DelayTime, so the full delay before the first
        // spawn is StartDelay plus that value.
        yield return new WaitForSeconds(StartDelay);

        // Spawn từng lượt
        yield return StartCoroutine(SpawnNextTurn());
    }

    // Bắt đầu spawn lượt tiếp theo
    System.Collections.IEnumerator SpawnNextTurn()
    {
        // Nếu vượt quá số lượt của Wave hiện tại thì kết thúc
        if (currentTurn >= WaveSetting.Turns.Length)
        {
            _spanwedAllEnemy = false;
            yield break;
        }
        _isSpawning = true;
        yield return new WaitForSeconds(WaveSetting.DelayTime);
        // E9 turns fetch the prefab with true as the second argument, give the instances no
        // velocity, skip the per-pair waits and do not add them to _listGameObject.
        if(WaveSetting.Turns[currentTurn].EnemyType == EnemyTypeID.E9)
        {
            var prefab = Utilities.GetEnemyPrefab(WaveSetting.Turns[currentTurn].EnemyType, true);
            for (int i = 0; i < WaveSetting.Turns[currentTurn].Amount; i++)
            {
                // i = 0, 2, 4 use _spawnPoints[0] and i = 1, 3 use _spawnPoints[1], so Amount 5
                // puts three at index 0 and two at index 1.
                bool left = i % 2 == 0;
                GameObject instance = prefab.Spawn(left ? _spawnPoints[0] : _spawnPoints[1]);
                var seed = instance.GetComponent<SummonSeedController>();
                // Left is set to the opposite of the spawn side, just as SetFaceDirection(!left)
                // is used for normal enemies.
                seed.Left = !left;
                seed.Spawner = this;
                instance.transform.parent = _parentTranform;
            }
        }
        else
        {
            var prefab = Utilities.GetEnemyPrefab(WaveSetting.Turns[currentTurn].EnemyType, false);
            // Spawn đủ số lượng trong 1 turn
            for (int i = 0; i < WaveSetting.Turns[currentTurn].Amount; i++)
            {
                // Tạo 2 bên xen kẽ
                bool left = i % 2 == 0;

                GameObject instance = prefab.Spawn(left ? _spawnPoints[0] : _spawnPoints[1]);
                // Tracked so RemoveEnemy can tell when this turn has been cleared.
                _listGameObject.Add(instance);

                // Gán object parent
                instance.transform.parent = _parentTranform;

                // A random speed in [2, 5] pushes the enemy toward the other side, +x from index 0
                // and −x from index 1, with a 0.5 upward push.
                float velo = UnityEngine.Random.Range(2f, 5f);
                instance.GetComponent<Rigidbody2D>().velocity = new Vector2(left ? velo : -velo, 0.5f);

                Enemy enemy = instance.GetComponent<Enemy>();
                // Unity's implicit bool check skips instances that have no Enemy component.
                if (enemy)
                {
                    enemy.SetFaceDirection(!left);
                    enemy.SpawnerOwner = this;
                }

                // Nếu là số lẻ thì đợi, số chẵn không đợi
                if (i % 2 != 0 && i < WaveSetting.Turns[currentTurn].Amount - 1)
                {
                    // Waits follow each odd index, so enemies arrive in pairs: Amount 4 gives i0
                    // and i1, a wait, then i2 and i3.
                    yield return new WaitForSeconds(WaveSetting.Turns[currentTurn].DelayTime);
                }
            }
        }
        _isSpawning = false;
    }

    // Remove enemy
    public void RemoveEnemy(Enemy enemy)
    {
        // The lookup is by gameObject, so only instances this spawner added are actually removed.
        _listGameObject.Remove(enemy.gameObject);
        // Nếu danh sách ko còn enemy thì bắt đầu turn mới
        if (_listGameObject.Count == 0 && !_isSpawning)
        {
            // With 3 turns, clearing turn 0 sets currentTurn to 1 and spawns turn 1; clearing turn
            // 2 sets it to 3, which is past index 2, so EndWavesCondition runs instead.
            currentTurn++;
            // nếu vượt quá số turn của wave hiện tại thì đánh dấu hoàn tất wave hiện tại
            if (currentTurn > WaveSetting.Turns.Length - 1)
            {
                // Check điều kiện kết thúc wave
                EndWavesCondition();
            }
            else
            {
                // Nếu ko thì tiếp tục spawn
                StartCoroutine(SpawnNextTurn());
            }
        }
    }

    // Điều kiện để bắt đầu wave
    private void StartWavesCondition()
    {
        // Nếu có cổng thì ẩn hoáy
        if (_gates != null && _gates.Length > 0)
        {
            foreach (var gate in _gates)
            {
                gate.Hide();
            }
        }

        // Thay đổi state của cửa, hiện tại là đóng lại
        if (_stateDoorsOnStart != null && _stateDoorsOnStart.Length > 0)
        {
            foreach (var door in _stateDoorsOnStart)
            {
                // Closes every listed door no matter what State that entry holds.
                door.StateDoor.DoState(DoorState.Close);
            }
        }
    }

    // Điều kiện kết thúc wave
    private void EndWavesCondition()
    {
        // khi st hoàn tất thi mo cửa
        if (_gates != null && _gates.Length > 0)
        {
            foreach (var gate in _gates)
            {
                gate.Show();
            }
        }

        // Thay đổi state của cửa theo setting
        if (_stateDoorsOnEnd != null && _stateDoorsOnEnd.Length > 0)
        {
            foreach (var door in _stateDoorsOnEnd)
            {
                // Unlike the start doors, each end door goes to its own configured State.
                door.StateDoor.DoState(door.State);
            }
        }
    }

    /// <summary>
    /// Called only from OnTriggerEnter2D, after StartWavesCondition has closed the doors.
    /// </summary>
    private void DoAction()
    {
        // Tắt collider, nếu collider hoạt động sẽ trigger spawn Enemies
        _collider.enabled = false;
        StartCoroutine(StartSpawning());
    }

    // Trigger khi va chạm 
    public virtual void OnTriggerEnter2D(Collider2D coll)
    {
        // Nếu là character thì mới enter
        if (coll.gameObject.layer == LayerMask.NameToLayer("Character"))
        {
            // Doors close before spawning begins, so the player is already shut in during
            // StartDelay.
            StartWavesCondition();
            DoAction();
        }
    }
    
}

/// <summary>
/// One turn: Amount copies of EnemyType, with DelayTime as the pause after each odd-indexed spawn;
/// E9 turns do not use that pause.
/// </summary>
[Serializable]
public class EnemyTurn
{
    // Danh sách các kẻ thù trong từng Turn 
    [Tooltip("Which enemy of this turn?")]
    public EnemyTypeID EnemyType;

    [Tooltip("Total amount")]
    public int Amount;
    public float DelayTime;
}


[Serializable]
public class EnemyWave
{
    public EnemyTurn[] Turns;
    public float DelayTime; // Thời gian chờ trước khi khởi động Wave mới tính bằng giây
}


// Class ver. Minimode
[Serializable]
public class MinimodeEnemyTurn
{
    // Danh sách các kẻ thù trong từng Turn 
    [Tooltip("Which enemy of this turn?")]
    public GameObject[] Enemies;

    [Tooltip("Total amount")]
    public int Amount;
    public float DelayTime;
    public float LimitTime;
}

[Serializable]
public class MinimodeEnemyWave
{
    public MinimodeEnemyTurn[] Turns;
    public float DelayTime; // Thời gian chờ trước khi khởi động Wave mới tính bằng giây
}
