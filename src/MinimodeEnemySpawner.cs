/*
 * Spawns enemy waves for mini mode from WaveSetting, starting after StartDelay. Each turn spawns
 * its Amount of enemies, alternating between the two spawn points, and pushes them inward. After a
 * turn's last spawn, a LimitTime countdown starts. The next turn begins either when Update's
 * countdown runs out or when RemoveEnemy empties the live list, so both paths share currentTurn.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class MinimodeEnemySpawner : MonoBehaviour
{
    [SerializeField]
    private Transform _parentTranform;
    
    [SerializeField]
    private System.Collections.Generic.List<GameObject> _listGameObject;

    [Header("Spawn Setting")] [SerializeField]
    private Transform[] _spawnPoints;

    [SerializeField] private float StartDelay;
    [SerializeField] private MinimodeEnemyWave WaveSetting;

    #region Generic fields

    /// <summary>
    /// Index into WaveSetting.Turns; both the countdown and the clearing of all enemies advance it.
    /// </summary>
    private int currentTurn = 0;

    private float _tempLimitTime = 0;

    private bool _startCountDown = false;

    private bool _isSpawning = false;

    #endregion


    // Start is called before the first frame update
    private void Start()
    {
        StartCoroutine(StartSpawning());
    }

    // Update is called once per frame
    private void Update()
    {
        if (_startCountDown == false)
        {
            return;
        }

        _tempLimitTime -= Time.deltaTime;
        if (_tempLimitTime <= 0)
        {
            // The flag is cleared before the next turn starts, so each expiry starts exactly one
            // spawn coroutine.
            _startCountDown = false;
            currentTurn += 1;
            StartCoroutine(SpawnNextTurn());
        }
    }

    public void RemoveEnemy(Enemy enemy)
    {
        _listGameObject.Remove(enemy.gameObject);
        if (_listGameObject.Count == 0 && !_isSpawning)
        {
            _startCountDown = false;
            currentTurn += 1;
            if (currentTurn > WaveSetting.Turns.Length - 1)
            {
                // Clearing the last turn steps back three turns and keeps the waves cycling: with
                // 5 turns, finishing turn 4 makes currentTurn 5, which becomes 2, and turns 2 to 4
                // repeat.
                currentTurn = Math.Max(0, currentTurn - 3);
                StartCoroutine(SpawnNextTurn());
            }
            else
            {
                StartCoroutine(SpawnNextTurn());
            }
        }
    }

    IEnumerator StartSpawning()
    {
        // The live list is recreated before the first wave, replacing any serialized contents.
        _listGameObject = new System.Collections.Generic.List<GameObject>();
        yield return new WaitForSeconds(StartDelay);
        yield return StartCoroutine(SpawnNextTurn());
    }

    IEnumerator SpawnNextTurn()
    {
        // A turn index past the end spawns nothing.
        if (currentTurn >= WaveSetting.Turns.Length)
        {
            yield break;
        }
        _isSpawning = true;
        yield return new WaitForSeconds(WaveSetting.DelayTime);
        for (int i = 0; i < WaveSetting.Turns[currentTurn].Amount; i++)
        {
            //左右
            bool invertFace = i % 2 != 0;
            var go = WaveSetting.Turns[currentTurn].Enemies[UnityEngine.Random.Range(0, WaveSetting.Turns[currentTurn].Enemies.Length)];
            var obj = ObjectPoolExtensions.Spawn(go,
                invertFace ? _spawnPoints[1] : _spawnPoints[0]);

            _listGameObject.Add(obj);
            obj.transform.parent = _parentTranform;

            // Each enemy gets a random horizontal speed from 2 to 5 toward the inside, plus a
            // small upward push of 0.5.
            float range = UnityEngine.Random.Range(2f, 5f);
            obj.GetComponent<Rigidbody2D>().velocity = new Vector2(invertFace ? -range : range, 0.5f);
            //指定Mini模式
            var enemy = obj.GetComponent<Enemy>();

            if (enemy)
            {
                enemy.SetFaceDirection(invertFace);
                enemy.MiniSpawnerOwner = this;
            }
            // The per-turn delay falls after every odd i, so enemies arrive in pairs.
            if (i % 2 != 0)
                yield return new WaitForSeconds(WaveSetting.Turns[currentTurn].DelayTime);
            // The countdown starts only once the last enemy of the turn has spawned.
            if (i == WaveSetting.Turns[currentTurn].Amount - 1)
            {
                _tempLimitTime = WaveSetting.Turns[currentTurn].LimitTime;
                _startCountDown = true;
            }
        }
        _isSpawning = false;
    }

    private void EndWavesCondition()
    {
    }
}
