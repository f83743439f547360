/*
 * A ground enemy that runs in its facing direction every frame, switching to its faster speed and
 * run animation once it has been hit.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using System.Collections;

public class Enemy7 : Enemy
{
    protected override void Awake()
    {
        base.Awake();
        // Records the spawn position after the base setup.
        startPos = transform.position;
    }

    protected override IEnumerator Start()
    {
        yield return base.Start();
    }

    protected override void Update()
    {
        base.Update();
        DoMove();
    }
    
    protected override void DoMove()
    {
        // Movement pauses unless the game is playing and the enemy has an animation and is alive,
        // grounded and not taking damage.
        if (GameManager.Instance.gameState != GameState.Playing
            || !_animation || isDead || isTakingDamage || !isOnGround)
        {
            return;
        }
        float speed = !HighSpeedMode ? NormalSpeed : FastSpeed;
        CurrentSpeed = !_animation.skeleton.flipX
            ? speed
            : -speed;
        _animation.SetAnimation(!HighSpeedMode ? "Run_01" : "Run_02", 1, true);
        transform.localPosition += Vector3.right * Time.deltaTime * CurrentSpeed;
    }

    private IEnumerator DoStopRunning()
    {
        yield return new WaitUntil(() => !(IsFreezed));
        // Plays Run_Stop_01 once and returns after its duration, counted after any freeze ends.
        _animation.loop = false;
        _animation.AnimationName = "Run_Stop_01";
        yield return new WaitUntil(() => !(IsFreezed));
        yield return new WaitForSeconds(_animation.getCurrentAnimDuration());
    }

    protected override void BackToDefaultAnimation()
    {
        if (isDead)
        {
            return;
        }
        _animation.SetAnimation(!HighSpeedMode ? "Run_01" : "Run_02", 1, true);
    }

    protected override void TakeDamageAnimation()
    {
        // Nothing in this class clears HighSpeedMode, so after one hit DoMove uses FastSpeed and
        // Run_02.
        HighSpeedMode = true;
        base.TakeDamageAnimation();
    }
}
