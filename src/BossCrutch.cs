/*
 * Moves a thrown crutch that flies horizontally until it touches a Ground or Rock layer collider,
 * then switches to an upward velocity. Once it crosses back over the boss's x position, it stops
 * and falls under gravity. Touching an Enemy layer collider stops it and recycles it. goRight
 * selects the r-prefixed velocities. The moveUp, drop and dropped flags are reset in OnEnable, so
 * a recycled instance starts in the horizontal phase again.
 */
using UnityEngine;
using DG.Tweening;

public class BossCrutch : BossWeapon
{
    public Boss owner;
    public Rigidbody2D m_Rigidbody;   //Use this for creating a reference between this and its attached rigidbody2D
    public Vector2 NormalVelocity = new Vector2(-20.0f, 0.0f);
    public Vector2 HorizontalVelocity = new Vector2(-20.0f, 0.0f);
    public Vector2 UpVelocity = new Vector2(-20.0f, 0.0f);
    public Vector2 rHorizontalVelocity= new Vector2(-20.0f, 0.0f);
    public Vector2 rUpVelocity = new Vector2(-20.0f, 0.0f);

    public DOTweenAnimation rotationAnim;
    bool moveUp;
    bool drop;
    bool dropped ;
    public bool goRight;

    void Start()
    {
        // Gravity stays off so the velocity set each frame is not bent downward before the drop
        // phase.
        m_Rigidbody.gravityScale = 0;
        NormalVelocity = goRight ? rHorizontalVelocity : HorizontalVelocity;
        rotationAnim.DOPlay();
    }

    void OnEnable()
    {
        moveUp = false;
        drop = false;
        dropped = false;
        m_Rigidbody.gravityScale = 0f;
    }

    void Update()
    {
        move();
    }

    void move()
    {
        // After it is recycled or the boss is dead, the crutch stops steering, and the rigidbody
        // keeps whatever velocity and gravity it last had.
        if (dropped || Boss.instance.State == BossState.DEAD) return;

        if (goRight)
        {
            if (moveUp)
            {
                // On the upward leg, reaching or passing the boss's x switches to the drop phase
                // once. Velocity is zeroed and gravity is set to 4, so the crutch falls from
                // there.
                if (transform.position.x <= Boss.instance.transform.position.x && !drop)
                {
                    drop = true;
                    m_Rigidbody.velocity = Vector2.zero;
                    m_Rigidbody.gravityScale = 4f;
                    return;
                }
            }
        }
        else
        {
            if (moveUp)
            {
                if (transform.position.x >= Boss.instance.transform.position.x && !drop)
                {
                    drop = true;
                    m_Rigidbody.velocity = Vector2.zero;
                    m_Rigidbody.gravityScale = 4f;
                    return;
                }
            }
        }


        // While dropping, velocity is no longer overwritten, so gravity alone moves the crutch.
        if (drop) return;

        // Before ground contact the horizontal velocity is chosen again from goRight each frame.
        // After contact, NormalVelocity keeps the up velocity set in OnTriggerEnter2D.
        if (!moveUp) NormalVelocity = goRight ? rHorizontalVelocity : HorizontalVelocity;
        m_Rigidbody.velocity = NormalVelocity;
    }


    protected virtual void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.layer == LayerMask.NameToLayer("Ground") ||  coll.gameObject.layer == LayerMask.NameToLayer("Rock"))
        {
            // Touching ground or rock starts the upward leg and enables the rotation tween.
            moveUp = true;
            NormalVelocity = goRight ? rUpVelocity : UpVelocity;
            rotationAnim.enabled = true;
        }
        else if (coll.gameObject.layer == LayerMask.NameToLayer("Enemy"))
        {
            // Hitting the Enemy layer ends the crutch. Physics is stilled and its tween killed
            // before it returns to the pool, and dropped blocks further steering.
            m_Rigidbody.gravityScale = 0f;
            m_Rigidbody.velocity = Vector2.zero;
            rotationAnim.DOKill();
            dropped = true;
            gameObject.Recycle();
        }
    }
}
