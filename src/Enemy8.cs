/*
 * Throws a volley of seeds toward the player while the player is in sight, then loops a dance
 * animation until countSeed falls back to 0. Each thrown seed raises countSeed, and Enemy9.GoDie
 * lowers it through its EnemyParent link, so the next volley waits until every linked grown enemy
 * has died. Each volley stamps its seeds with a turn number that later decides loot drops.
 */
using System.Collections;
using UnityEngine;

public class Enemy8 : Enemy
{

    [SpaceAttribute]
    public GameObject seedbPrefab;
    [HideInInspector]
    public int countSeed = 0;
    public int SeedAmountEachTurn = 4;
    /// <summary>
    /// Volley number handed to each seed as Turn: the first volley is 1, the next 2, and so on.
    /// </summary>
    private int _turn = 1;

    protected override IEnumerator Start()
    {
        yield return base.Start();
    }

    protected override void Update()
    {
        base.Update();
        if (GameManager.Instance.gameState != GameState.Playing) return;
        if (IsTargetInSight)
        {
            // The isAttacking check keeps a second coroutine from starting while a volley is still
            // running.
            if (!isAttacking && countSeed == 0)
            {
                StartCoroutine(DoRangeAttack());
            }
            else
            {
                if (!isTakingDamage && !isAttacking)
                {
                    DoDance();
                }
            }
        }
        else
        {
            if (!isAttacking && !isTakingDamage)
            {
                DoIdle();
            }
        }
    }

    protected override IEnumerator DoRangeAttack()
    {
        yield return new WaitUntil(() => !IsFreezed);

        isAttacking = true;
        // Faces the player: flipX is true when the player is to the left, and the seeds are thrown
        // that way.
        _animation.skeleton.flipX = PlayerController.Instance.transform.position.x < transform.position.x;

        var posToSponer = new Vector3(!_animation.skeleton.flipX ? transform.localPosition.x + 2f : transform.localPosition.x - 2f, transform.localPosition.y + 2f, 0);

        if (countSeed == 0)
        {
            _animation.SetAnimation("Action_01", 1f, false);

            yield return new WaitUntil(() => !IsFreezed);

            yield return new WaitForSeconds(0.7f);

            for (int i = 0; i < SeedAmountEachTurn; i++)
            {
                // The check runs before each spawn, so one volley makes at most 6 seeds: with
                // SeedAmountEachTurn 8 and countSeed 0, seeds 1 to 6 spawn and the loop stops.
                if (countSeed > 5)
                {
                    break;
                }

                var seed = seedbPrefab.Spawn(transform.parent, posToSponer);
                var controler = seed.GetComponent<SummonSeedController>();

                controler.Left = _animation.skeleton.flipX;
                controler.EnemyParent = this;
                controler.Turn = _turn;

                countSeed += 1;
            }

            // Only first-volley seeds carry Turn 1, which Enemy9.GoDie requires for material and
            // coin drops.
            _turn++;
        }

        yield return new WaitUntil(() => !IsFreezed);

        yield return new WaitForSeconds(0.7f);

        isAttacking = false;
    }

    void DoIdle()
    {
        _animation.SetAnimation("Idle_01", 1f, true);
    }

    void DoDance()
    {
        _animation.SetAnimation("Run_01", 1f, true);
    }

    protected override void TakeHitEffect(bool changeVelo = true)
    {
        // Always asks the base hit effect not to change velocity, whatever the caller passed.
        base.TakeHitEffect(false);
    }

    protected override void BackToDefaultAnimation()
    {
        base.BackToDefaultAnimation();

        // Re-faces the player after the base reset; at equal x, flipX ends up true.
        if (transform.position.x < PlayerController.Instance.transform.position.x && _animation.skeleton.flipX == true)
            _animation.skeleton.flipX = false;
        else if (transform.position.x >= PlayerController.Instance.transform.position.x && _animation.skeleton.flipX == false)
            _animation.skeleton.flipX = true;
    }
}
