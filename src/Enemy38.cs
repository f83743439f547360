/*
 * A walker that, when it dies, plays a random death animation and bursts into several child
 * enemies. The children are spawned midway through that animation and launched with velocities
 * spread left and right around the player's offset. Each child must carry Enemy39, whose AddForce
 * receives the launch velocity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;

public class Enemy38 : Enemy
{
    [Header("Animation"), SerializeField, SpineAnimation] protected string[] _animDead;

    [Header("Child"), SerializeField] private GameObject _child;

    [Header("Modified child"), SerializeField] private float _highVeloMin = 12f;
    [SerializeField] private float _highVeloMax = 16f;
    [SerializeField] private float _rangeTileMin = 1f;
    [SerializeField] private float _rangeTileMax = 3f;
    [SerializeField] private float _tileToPlayer = 3f;

    [SerializeField] private int _minNumberChild = 3;
    [SerializeField] private int _maxNumberChild = 5;

    protected override void GoDie(bool immediately = false, bool dropMaterial = true, bool dropCoin = true, WeaponInfor weaponInfo = null)
    {
        base.GoDie(immediately, dropMaterial, dropCoin, weaponInfo);
        // Integer Random.Range excludes the max, so any entry of _animDead can be picked.
        _animation.SetAnimation(_animDead[Random.Range(0, _animDead.Length)], 1f, false);
        if (_child != null) StartCoroutine(SpawnChild());
    }

    protected override void Update()
    {
        base.Update();
        // Calls DoMove every frame; this class has no attack of its own.
        DoMove();
    }

    private IEnumerator SpawnChild()
    {
        yield return new WaitForSeconds(_animation.getCurrentAnimDuration() / 2f);
        // The +1 makes the integer maximum inclusive, so the defaults give 3, 4 or 5 children.
        int numberChild = Random.Range(_minNumberChild, _maxNumberChild+1);
        var childObjs = new GameObject[numberChild];
        var bodyPos = transform.localPosition;
        // Children appear a quarter unit above the body, under the same parent so local positions
        // match.
        bodyPos.y += 0.25f;
        for(int i = 0; i < numberChild; i++)
        {
            childObjs[i] = _child.Spawn(transform.parent.transform, bodyPos);
        }
        Jump(childObjs);
        yield return null;
    }

    private void Jump(GameObject[] enemy)
    {
        float disToPlayer;
        disToPlayer = PlayerController.Instance.transform.position.x - transform.position.x;
        // The player offset counts only within _tileToPlayer tiles (3 × 1.28 = 3.84 units by
        // default); beyond that the spread is centred on the body.
        disToPlayer = -_tileToPlayer * 1.28f < disToPlayer && disToPlayer < _tileToPlayer * 1.28f ? disToPlayer : 0;
        for (int i = 0; i < enemy.Length; i++)
        {
            float velMoveX = disToPlayer;
            float rangeMoveX = Random.Range(_rangeTileMin * 1.28f, _rangeTileMax * 1.28f);
            float velMoveY = Random.Range(_highVeloMin, _highVeloMax);
            // Flight time until the child falls back to launch height under a downward
            // acceleration of 19.6: 2·vy/19.6.
            float timeMove = 2f * velMoveY / 19.6f;
            // The first half of the array goes left and the rest right. With 5 children, 5/2 is 2,
            // so indices 0 and 1 go left and 2 to 4 go right.
            velMoveX += i >= enemy.Length / 2 ? rangeMoveX : -rangeMoveX;
            // Turns the horizontal distance into a velocity. For example, offset 2 plus 2.56 with
            // vy 14 gives a time of about 1.43 and vx of about 3.19.
            velMoveX /= timeMove;
            var enemyInfor = enemy[i].GetComponent<Enemy39>();
            enemyInfor.AddForce(new Vector2(velMoveX, velMoveY));
        }
    }
}
