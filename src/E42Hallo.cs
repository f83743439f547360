/*
 * Runs a two-phase boss fight driven by Spine animations and DOTween moves. Update starts one
 * scripted attack coroutine at a time, and the isBusy flag blocks new ones until the current
 * sequence clears it. Below 50% HP the boss jumps once and switches to phase 2. In phase 2 it
 * fades out, reappears where the player stood when the fade began, and dashes faster. Every dash
 * target comes from TargetX, which is clamped to the wall limits computed in SetWall, and a Spine
 * "Action" event during attack1 fires a bullet.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;

public class E42Hallo : Boss
{
    #region Private Editor
    
    [Header("Animation Name")]
    [SerializeField] [SpineAnimation] private string preAttack;
    [SerializeField] [SpineAnimation] private string attack1;
    [SerializeField] [SpineAnimation] private string attack2;
    [SerializeField] [SpineAnimation] private string attack3;
    [SerializeField] [SpineAnimation] private string attack4;
    [SerializeField] [SpineAnimation] private string idle0;
    [SerializeField] [SpineAnimation] private string idle1;
    
    [Header("Ingame Variables")]
    [SerializeField] private Transform bulletPoint;
    /// <summary>
    /// Enabled only while the attack2 dash animation plays, and disabled again when each dash ends.
    /// </summary>
    [SerializeField] private GameObject atk2Box;
    /// <summary>
    /// Enabled only during the attack3 and attack4 strikes that follow a preAttack windup.
    /// </summary>
    [SerializeField] private GameObject atk3Box;
    [SerializeField] private GameObject bulletPrefab;
    [SerializeField] private GameObject particleEffect;
    
    /// <summary>
    /// The jump in IEChangePhase lasts jumpHeight / jumpSpeed seconds, which is 3 / 20 = 0.15 s
    /// with these defaults.
    /// </summary>
    [SerializeField] private float jumpHeight = 3f;
    [SerializeField] private float jumpDistance = 10f;
    [SerializeField] private float jumpSpeed = 20f;
    [SerializeField] private float attackScreenDuration = 1f;
    [SerializeField] private float fadeDuration = 0.5f;
    
    #endregion

    #region Private Value
    
    private Transform target;
    /// <summary>
    /// Set on the first step of every sequence coroutine. Update and Attack start nothing new while
    /// it is true.
    /// </summary>
    private bool isBusy;
    /// <summary>
    /// Starts true in Start and is flipped once by ChangePhase. Nothing in this class sets it back
    /// to true.
    /// </summary>
    private bool phase1;
    /// <summary>
    /// Extra pause added after some idles in phase 1, and the time spent invisible in IEFading.
    /// </summary>
    private float relaxDuration = 3f;
    /// <summary>
    /// World-space size of the rendered skeleton. SetWall insets each wall by its width.
    /// </summary>
    private Vector2 size;
    /// <summary>
    /// Base dash length. TargetX multiplies it by a width factor before clamping to the walls.
    /// </summary>
    private float screenHalfWidth;
    /// <summary>
    /// Stores the Inspector value, so phase 2 can scale from it on every run without compounding: 1
    /// → 0.7 each time, never 0.49.
    /// </summary>
    private float baseAttackScreenDuration;
    
    /// <summary>
    /// HP percentages that trigger a stun. BeStun removes each one it matches, so each triggers at
    /// most once.
    /// </summary>
    [SerializeField] private List<int> hpStunPercent = new List<int> {85, 70, 55};

    private float leftWall;
    private float rightWall;
    #endregion

    #region Unity Function

    /// <summary>
    /// Sets up the boss, then deactivates it until DoPrepare turns it back on.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        
        if (PlayerController.Instance != null)
            target = PlayerController.Instance.transform;
        
        _animation.state.Event += HandleAnimationEvent;
        
        phase1 = true;
        baseAttackScreenDuration = attackScreenDuration;
        // This value is only temporary, because SetWall at the end of Start overwrites it with a
        // third of the wall span.
        screenHalfWidth = Camera.main.orthographicSize * 1.5f;
        // Must run before SetWall, which reads size.x to inset the walls.
        size = _animation.GetComponent<Renderer>().bounds.size;
        
        FaceFollowPlayer();
        SetAnimation(idle1, true);
        
        if (particleEffect)
            particleEffect.SetActive(false);
        
        atk2Box.SetActive(false);
        atk3Box.SetActive(false);
        
        SetWall();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Computes the horizontal limits for dashes and the dash length. Without a map manager it
    /// falls back to -8 and 8, giving screenHalfWidth = 16 / 3 ≈ 5.33. If a wall transform is
    /// absent, that field keeps its previous value, which is 0 on the first call.
    /// </summary>
    public void SetWall()
    {
        if (!GameManager.Instance || !GameManager.Instance.CurrentMapManager)
        {
            leftWall = -8;
            rightWall = 8;
        }
        else
        {
            var currentMapManager = GameManager.Instance.CurrentMapManager;

            if (currentMapManager.leftWall)
            {
                // The boss's width is added here, so its pivot stays that far inside the wall.
                leftWall = currentMapManager.leftWall.position.x + size.x;
            }

            if (currentMapManager.rightWall)
            {
                rightWall = currentMapManager.rightWall.position.x - size.x;
            }
        }
        
        // Example: walls at -6 and 6 give a dash length of 4.
        screenHalfWidth = (rightWall - leftWall) / 3;
    }
    
    /// <summary>
    /// Reactivates the object deactivated in Start. The attack loop only begins once IEPrepare sets
    /// _startAction after the delay.
    /// </summary>
    public override void DoPrepare(float delay)
    {
        gameObject.SetActive(true);
        FaceFollowPlayer();
        
        StartCoroutine(IEPrepare(delay));

        base.DoPrepare(delay);
    }
    
    private IEnumerator IEPrepare(float delay)
    {
        yield return new WaitForSeconds(delay);
        
        _startAction = true;
    }

    /// <summary>
    /// A game over can stop a sequence coroutine before it clears isBusy, so this resets both flags
    /// for the loop to resume.
    /// </summary>
    public override void OnRevivalSuccess()
    {
        _startAction = true;
        isBusy = false;
    }

    protected override void Update()
    {
        if (isDead)
        {
            return;
        }
        // Runs once per game over, since it clears _startAction. It stops any sequence mid-way and
        // hides both attack objects, so neither is left active.
        if (GameManager.Instance.gameState == GameState.GameOver && _startAction)
        {
            StopAllCoroutines();
            atk2Box.SetActive(false);
            atk3Box.SetActive(false);
            FaceFollowPlayer();
            SetAnimation(idle1, true);
            _startAction = false;
        }
        
        // Sequence coroutines set isBusy before their first yield, so the same frame's
        // StartCoroutine already blocks the next Update.
        if (!_startAction || isBusy || PlayerController.Instance.IsImortal)
        {
            return;
        }

        if(!target)
        {
            return;
        }

        FaceFollowPlayer();
        
        // phase1 becomes false right away, so this branch can run only once.
        if (phase1 && GetHPPercent < 50)
        {
            Roar();
            ChangePhase();
        }
        else
        {
            Attack();
        }
    }

    private bool BeHitting => PlayerController.Instance.playerState == PlayerActionState.ATTACKING;

    private bool TargetInGround => PlayerController.Instance._isGrounded;

    private void ChangePhase()
    {
        phase1 = !phase1;
        StartCoroutine(IEChangePhase());
        
        Debug.Log("CHANGE PHASE");
    }

    /// <summary>
    /// The match needs an exact integer equality with GetHPPercent. A hit stops every coroutine,
    /// including a running attack, and starts IEStun.
    /// </summary>
    private bool BeStun()
    {
        bool inList = false;
        
        int curPercent = GetHPPercent;
        
        for (int i = 0; i < hpStunPercent.Count; i++)
        {
            if (hpStunPercent[i] == curPercent)
            {
                inList = true;
                hpStunPercent.RemoveAt(i);
                break;
            }
        }
        
        if (inList)
        {
            StopAllCoroutines();
            StartCoroutine(IEStun());
            return true;
        }

        return false;
    }

    private void Attack()
    {
        if (isBusy)
        {
            return;
        }
        
        StartCoroutine(phase1 ? IEDoAttackPhase1() : IEDoAttackPhase2());
    }
    
    private void Roar()
    {
        
    }
    
    #endregion
    
    #region Support Coroutine

    /// <summary>
    /// Flickers the skeleton alpha 0/1 on alternate frames, so count = 3 takes six frames. It then
    /// restores the collider, gravity and particles that IEFading turned off.
    /// </summary>
    private IEnumerator IEBlink(int count = 3)
    {
        FaceFollowPlayer();
        for (int i = 0; i < count; i++)
        {
            _animation.skeleton.a = 0;
            yield return null;

            _animation.skeleton.a = 1;
            yield return null;
        }

        _collider.enabled = true;
        _rigidbody.gravityScale = 1;
        particleEffect.SetActive(true);
    }

    /// <summary>
    /// Captures the player's position before fading. After the fade and relaxDuration the boss
    /// teleports to that earlier spot, not to where the player is now.
    /// </summary>
    private IEnumerator IEFading()
    {
        SetAnimation(idle0, true);
        Vector3 lastPosition = PlayerController.Instance.transform.position;
        
        var duration = fadeDuration;
        
        _rigidbody.gravityScale = 0f;
        _collider.enabled = false;
        particleEffect.SetActive(false);
        
        while (duration > 0f)
        {
            duration -= Time.deltaTime;
            // Alpha falls linearly. With fadeDuration 0.5, after 0.25 s it is 0.5. The last frame
            // may dip below 0, hence the explicit 0 after the loop.
            var a = duration / fadeDuration;
            _animation.skeleton.a = a;
            yield return null;
        }
        
        _animation.skeleton.a = 0;
        yield return new WaitForSeconds(relaxDuration);
        
        transform.position = lastPosition;
    }

    /// <summary>
    /// Subscribed in Start. Only the "Action" event of the attack1 animation spawns a bullet.
    /// </summary>
    private void HandleAnimationEvent(TrackEntry entry, Spine.Event e) {
        if (entry.animation.Name.Equals(attack1) && e.Data.Name.Equals("Action"))
        {
            ShowBullet();
        }
    }

    private void ShowBullet()
    {
        if (!bulletPrefab)
        {
            return;
        }
        
        var bullet = bulletPrefab.Spawn().GetComponent<S9Effect>();
        // A positive difference means the player is to the right. That result is passed to Init as
        // a bool.
        var bulletDirection = target.position.x - transform.position.x;
        
        bullet.Init(bulletPoint.position, 5f, transform.parent, bulletDirection > 0f, true);
        var collider = bullet.GetComponent<Collider2D>();
        
        if (collider)
        {
            collider.tag = "Boss";
        }
    }

    /// <summary>
    /// Strictly greater. If the player's x equals the boss's x, this is false and TargetX dashes
    /// left.
    /// </summary>
    bool rightFace
    {
        get
        {
            return target.position.x > transform.position.x;
        }
    }
    #endregion

    /// <summary>
    /// The phase 1 script has these steps: a dash, a windup with a longer dash and an attack4
    /// strike, a rest, attack1 shots, then two more dashes, the second followed by a windup strike.
    /// Each dash waits exactly as long as its tween, so the attack object covers the whole move.
    /// </summary>
    IEnumerator IEDoAttackPhase1()
    {
        isBusy = true;
            
        var trackEntry = SetAnimation(idle0, true);
        
        yield return new WaitForSeconds(trackEntry.animation.duration);
            
        trackEntry = SetAnimation(idle1, true);
        
        yield return new WaitForSeconds(trackEntry.animation.duration);
        
        trackEntry = SetAnimation(attack2, true);
        
        atk2Box.SetActive(true);
        
        transform.DOMoveX(TargetX(1), attackScreenDuration);
        
        yield return new WaitForSeconds(attackScreenDuration);
        
        atk2Box.SetActive(false);
        FaceFollowPlayer();
        
        trackEntry = SetAnimation(preAttack, false);
        float animationDuration = trackEntry.animation.duration;
        
        // The windup splits preAttack into thirds. The dash starts after the first third, and the
        // strike begins after the remaining two thirds.
        yield return new WaitForSeconds(animationDuration / 3);
        
        // Width 2 asks for twice the dash length, which the walls may still clamp.
        transform.DOMoveX(TargetX(2), attackScreenDuration);
        
        yield return new WaitForSeconds(animationDuration * 2 / 3);
        
        trackEntry = SetAnimation(attack4, false);
        
        atk3Box.SetActive(true);
        
        yield return new WaitForSeconds(trackEntry.animation.duration);
    
        atk3Box.SetActive(false);
        FaceFollowPlayer();
        
        trackEntry = SetAnimation(idle1, true);
    
        yield return new WaitForSeconds(trackEntry.animation.duration + relaxDuration);
        
        trackEntry = SetAnimation(idle0, false);
        
        yield return new WaitForSeconds(trackEntry.animation.duration);
        
        FaceFollowPlayer();
        
        trackEntry = SetAnimation(attack1, false);
        
        // attack1 plays once, but the wait lasts twice its length.
        yield return new WaitForSeconds(trackEntry.animation.duration * 2);
        
        trackEntry = SetAnimation(idle1, false);
        
        yield return new WaitForSeconds(trackEntry.animation.duration);
        
        FaceFollowPlayer();
        trackEntry = SetAnimation(attack2, true);
        atk2Box.SetActive(true);
        
        transform.DOMoveX(TargetX(1), attackScreenDuration);
        yield return new WaitForSeconds(attackScreenDuration);
        
        atk2Box.SetActive(false);
        FaceFollowPlayer();
        
        trackEntry = SetAnimation(idle1, true);
        
        yield return new WaitForSeconds(trackEntry.animation.duration + relaxDuration);
        
        trackEntry = SetAnimation(idle0, false);
        
        yield return new WaitForSeconds(trackEntry.animation.duration);
        
        FaceFollowPlayer();
        trackEntry = SetAnimation(attack2, true);
        
        atk2Box.SetActive(true);
        
        transform.DOMoveX(TargetX(1), attackScreenDuration);
        
        yield return new WaitForSeconds(attackScreenDuration);
        
        atk2Box.SetActive(false);
        FaceFollowPlayer();
        
        trackEntry = SetAnimation(preAttack, false);
        animationDuration = trackEntry.animation.duration;
        
        yield return new WaitForSeconds(animationDuration / 3);
        
        transform.DOMoveX(TargetX(1), attackScreenDuration);
        
        yield return new WaitForSeconds(animationDuration * 2 / 3);
        
        trackEntry = SetAnimation(attack4, false);
        
        atk3Box.SetActive(true);
        
        yield return new WaitForSeconds(trackEntry.animation.duration);
    
        atk3Box.SetActive(false);
        trackEntry = SetAnimation(idle0, true);
        isBusy = false;
    }
    
    /// <summary>
    /// Phase 2 shortens every dash to 70% of the base duration. Each fade and blink pair moves the
    /// boss to the player's earlier position before the next attack.
    /// </summary>
    IEnumerator IEDoAttackPhase2()
    {
        isBusy = true;
            
        attackScreenDuration = baseAttackScreenDuration * 0.7f;
        
        yield return IEFading();
        
        yield return IEBlink(3);
        
        TrackEntry trackEntry;
        FaceFollowPlayer();
        trackEntry = SetAnimation(idle0, true);
        
        yield return new WaitForSeconds(trackEntry.animation.duration);

        trackEntry = SetAnimation(attack2, true);
        atk2Box.SetActive(true);

        transform.DOMoveX(TargetX(1), attackScreenDuration);

        yield return new WaitForSeconds(attackScreenDuration);

        atk2Box.SetActive(false);
        
        yield return IEFading();
        
        yield return IEBlink(3);

        FaceFollowPlayer();
        trackEntry = SetAnimation(idle0, true);

        yield return new WaitForSeconds(trackEntry.animation.duration);
        
        trackEntry = SetAnimation(preAttack, false);
        float animationDuration = trackEntry.animation.duration;

        yield return new WaitForSeconds(animationDuration / 3);

        transform.DOMoveX(TargetX(1), attackScreenDuration);

        yield return new WaitForSeconds(animationDuration * 2 / 3);

        trackEntry = SetAnimation(attack3, false);

        atk3Box.SetActive(true);

        yield return new WaitForSeconds(trackEntry.animation.duration);

        atk3Box.SetActive(false);

        yield return IEFading();
        
        yield return IEBlink(3);

        FaceFollowPlayer();
        trackEntry = SetAnimation(idle0, true);
        
        yield return new WaitForSeconds(trackEntry.animation.duration);

        trackEntry = SetAnimation(attack1, false);
        
        yield return new WaitForSeconds(trackEntry.animation.duration);
        
        FaceFollowPlayer();
        trackEntry = SetAnimation(attack2, true);
        atk2Box.SetActive(true);

        transform.DOMoveX(TargetX(1), attackScreenDuration);

        yield return new WaitForSeconds(attackScreenDuration);

        atk2Box.SetActive(false);
        
        yield return IEFading();
        
        // Runs after IEFading's own teleport and overrides its x, so the boss reappears at the
        // right wall limit.
        Vector3 v3 = transform.position;
        v3.x = rightWall;
        transform.position = v3;
        FaceFollowPlayer();
        
        yield return IEBlink(1);
        
        trackEntry = SetAnimation(idle0, false);

        yield return new WaitForSeconds(trackEntry.animation.duration);
        
        FaceFollowPlayer();
        trackEntry = SetAnimation(attack2, true);
        
        atk2Box.SetActive(true);
        
        // Two thirds of the distance over two thirds of the time keeps the dash speed unchanged.
        // With attackScreenDuration 0.7, the dash lasts about 0.47 s.
        transform.DOMoveX(TargetX(2f / 3), attackScreenDuration * 2 / 3);
        
        yield return new WaitForSeconds(attackScreenDuration * 2 / 3);
        
        atk2Box.SetActive(false);
        FaceFollowPlayer();
        
        trackEntry = SetAnimation(preAttack, false);
        animationDuration = trackEntry.animation.duration;
        
        yield return new WaitForSeconds(animationDuration / 3);
        
        transform.DOMoveX(TargetX(2f / 3), attackScreenDuration * 2 / 3);
        
        yield return new WaitForSeconds(animationDuration * 2 / 3);
        
        trackEntry = SetAnimation(attack4, false);
        
        atk3Box.SetActive(true);
        
        yield return new WaitForSeconds(trackEntry.animation.duration);

        atk3Box.SetActive(false);
        
        FaceFollowPlayer();
        trackEntry = SetAnimation(preAttack, false);
        animationDuration = trackEntry.animation.duration;
        
        yield return new WaitForSeconds(animationDuration / 3);
        
        transform.DOMoveX(TargetX(2f / 3), attackScreenDuration * 2 / 3);
        
        yield return new WaitForSeconds(animationDuration * 2 / 3);
        
        trackEntry = SetAnimation(attack3, false);
        
        atk3Box.SetActive(true);
        
        yield return new WaitForSeconds(trackEntry.animation.duration);

        atk3Box.SetActive(false);
        
        SetAnimation(idle0, true);
        isBusy = false;
    }

    /// <summary>
    /// Returns the dash end x toward the player, clamped to the walls. Example: at x 0 with
    /// screenHalfWidth 4 and rightWall 6, width 1 gives 4 and width 2 gives min(6, 8) = 6.
    /// </summary>
    private float TargetX(float width = 1f)
    {
        if (rightFace)
        {
            return Mathf.Min(rightWall, transform.position.x + screenHalfWidth * width);
        }
        
        return Mathf.Max(leftWall, transform.position.x - screenHalfWidth * width);
    }
    
    /// <summary>
    /// Does a single jump in place, then turns the particles on and holds isBusy through one idle0
    /// cycle.
    /// </summary>
    IEnumerator IEChangePhase()
    {
        isBusy = true;
            
        var trackEntry = SetAnimation(idle1, false);
        var duration = jumpHeight / jumpSpeed;
        // The target is the current position, so the boss lands where it started.
        transform.DOJump(transform.position, jumpHeight, 1, duration);
        
        yield return new WaitForSeconds(duration);

        trackEntry = SetAnimation(idle0, true);
        
        if (particleEffect)
            particleEffect.SetActive(true);
        
        yield return new WaitForSeconds(trackEntry.animation.duration);
        
        isBusy = false;
    }

    /// <summary>
    /// Plays idle1 once and holds isBusy for its length, then loops idle1 and releases the attack
    /// loop.
    /// </summary>
    IEnumerator IEStun()
    {
        isBusy = true;
            
        var trackEntry = SetAnimation(idle1, false);
        
        yield return new WaitForSeconds(trackEntry.animation.duration);

        trackEntry = SetAnimation(idle1, true);
        
        isBusy = false;
    }
}
