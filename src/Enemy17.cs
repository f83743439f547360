/*
 * A stationary enemy that faces the player and attacks on a timer whenever the player is within
 * DisTileAtk. Update adds frame time to `_time`, and every TimeAtk seconds it picks an attack by
 * distance. At a distance of 5 or more it plays Attack01 and DoRangeAttack fires an E17Riu
 * projectile. Closer than that it plays Attack02. Both paths end in SetAniIdle, which picks a
 * random idle animation and resets the timer.
 */
using System.Collections;
using Spine.Unity;
using UnityEngine;

public class Enemy17 : Enemy
{
    public GameObject E17Riu;
    private float _time;
    private float _dis;
    [SpineAnimation] public string Idle01;
    [SpineAnimation] public string Idle02;
    [SpineAnimation] public string Attack01;
    [SpineAnimation] public string Attack02;
    public float TimeAtk = 2f;
    public float DisTileAtk = 10f;

    protected override void Awake()
    {
        base.Awake();
        startPos = transform.position;
    }

    protected override IEnumerator Start()
    {
        if ( this.gameObject.activeSelf)
        {
            SetAniIdle();
        }
        yield return base.Start();
    }

    protected override void Update()
    {
        // Nothing runs, including facing and the attack timer, outside Playing, without an
        // animation component, or once dead.
        if (GameManager.Instance.gameState != GameState.Playing || !_animation || isDead) return;

        _animation.skeleton.FlipX = IsFacingLeft();
        _dis = Vector2.Distance(PlayerController.Instance.transform.position, transform.position);

        // Out of range the timer stops advancing but keeps its value, so it resumes where it left
        // off when the player returns.
        if (_dis > DisTileAtk) return;
        _time += Time.deltaTime;

        if (_time >= TimeAtk)
        {
            _time = 0;
            // For example, with TimeAtk 2 and the player 7 units away, Attack01 fires after 2
            // seconds; at 3 units Attack02 plays instead.
            if (_dis >= 5)
            {
                _animation.SetAnimation(Attack01, 1, false);
                StartCoroutine(DoRangeAttack());
            }
            else
            {
                _animation.SetAnimation(Attack02, 1, false);
                StartCoroutine(EndAttack2());
            }
        }

        if (_glitching)
        {
            this.StartCoroutine(DoGlitching());
        }
    }

    protected override IEnumerator DoRangeAttack()
    {
        yield return new WaitForSeconds(0.6f);
        // The spawn offset is mirrored by facing, so the projectile appears 2.6 units ahead on
        // whichever side the skeleton faces.
        GameObject bullet = E17Riu.Spawn(transform, new Vector3(_animation.skeleton.FlipX ? -2.6f : 2.6f, 2.2f, 0));
        bullet.transform.parent = DropItemSystem.Instance.transform;
        bullet.GetComponent<E17Bullet>().Init(this,_dis,_animation.skeleton.FlipX);
        yield return new WaitForSeconds(1.3f);
        // SetAniIdle zeroes `_time` again, so the next attack interval is counted from the return
        // to idle, 1.9 seconds after the attack began.
        SetAniIdle();
    }

    IEnumerator EndAttack2()
    {
        yield return new WaitForSeconds(0.8f);
        SetAniIdle();
    }

    void SetAniIdle()
    {
        // r lies in 0..99, so values 51 to 99 (49 of 100) choose Idle02 and the rest choose
        // Idle01.
        int r = Random.Range(0,100);
        _time = 0;
        _animation.SetAnimation(r > 50 ? Idle02 : Idle01, 1, true);
    }
}
