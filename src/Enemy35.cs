/*
 * A grounded melee enemy that raises a shield whenever its target is in sight. Each grounded,
 * non-attacking frame either starts a melee attack, when the target is in attack range, or walks.
 * While the target is in sight it walks at FastSpeed with shield animations and divides each
 * incoming hit by _damageDecreaseTime. Death and hit animations are layered on top of the base
 * Enemy handling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;

public class Enemy35 : Enemy
{
    [Header("Anim enemy"), SerializeField, SpineAnimation] protected string _animAttack;
    [SerializeField, SpineAnimation] protected string _animMoveShield;
    [SerializeField, SpineAnimation] protected string _animStandShield;
    [SerializeField, SpineAnimation] protected string _animTakeDamageShield;
    [SerializeField, SpineAnimation] protected string _animDead;

    [Header("Tile modified"), SerializeField] private float _tileAttack = 2f;
    [SerializeField] private float _speedWhenShield = 1f;
    [SerializeField] private float _timeAfterAttack = 1f;

    [Header("Enemy modified"), SerializeField] protected float _damageDecreaseTime = 2f;

    private Coroutine _gettingDamageRoutine;

    protected override void Update()
    {
        base.Update();
        if (isOnGround && !isAttacking)
        {
            // DoMeleeAttack sets isAttacking on its first step, so the check above keeps a second
            // attack from starting while one runs.
            if (IsTargetInAttackSight) StartCoroutine(DoMeleeAttack());
            else DoMove();
        }
    }

    protected override void DoMove()
    {
        if (GameManager.Instance.gameState == GameState.Pausing || GameManager.Instance.gameState == GameState.GameOver || GameManager.Instance.gameState == GameState.Starting ||
            !_animation || isDead || isTakingDamage || !isOnGround)
        {
            return;
        }
        if (isTaunting && !isAttacking)
        {
            // Taunting makes the enemy face the player: flipX is true when the player is to its
            // left.
            _animation.skeleton.flipX = !(transform.position.x < PlayerController.Instance.transform.position.x);
        }
        _animation.SetAnimation(IsTargetInSight ? _animMoveShield : "Run_01");
        // flipX means facing left, so speed is made negative. The magnitude is FastSpeed with the
        // target in sight, otherwise NormalSpeed.
        CurrentSpeed = _animation.skeleton.flipX ? -(IsTargetInSight ? FastSpeed : NormalSpeed) : (IsTargetInSight ? FastSpeed : NormalSpeed);
        isMoving = true;
        transform.localPosition += Vector3.right * Time.deltaTime * CurrentSpeed;
    }

    protected override IEnumerator DoMeleeAttack()
    {
        isAttacking = true;
        _animation.SetAnimation("Attack_01", 1f, false);
        // Waits the full length of Attack_01, then holds the shield stance for _timeAfterAttack
        // before another attack is allowed.
        yield return new WaitForSeconds(_animation.getCurrentAnimDuration());
        _animation.SetAnimation(_animStandShield);
        yield return new WaitForSeconds(_timeAfterAttack);
        isAttacking = false;
    }

    protected override void TakeDamage(WeaponInfor weapon, bool hasDebuff, float dmgPercent = 1f)
    {
        if (HasTauntingState)
        {
            isTaunting = true;
            Invoke(nameof(ResetTauntingState), tauntingTimeOut);
        }

        float dmg = Singleton<StatsCharacterManager>.Instance.GetDmgWeapon(weapon, true);
        float decreaseDmg = 0f;
        // The per-hit values drive the floating damage text and are reduced below, so the shown
        // numbers match the shielded damage.
        var dmgListAndCritState = Singleton<StatsCharacterManager>.Instance.GetArrayDmgAndCritWeapon(weapon);
        float[] damageText = dmgListAndCritState.Item1;
        DamageTextType[] isCrit = dmgListAndCritState.Item2;
        if (IsTargetInSight)
        {
            // Each hit is divided, and the amount removed is summed. With hits 10 and 6 and
            // _damageDecreaseTime 2, they become 5 and 3, and 8 is subtracted from dmg.
            for (int i = 0; i < damageText.Length; i++)
            {
                float oldDmg = damageText[i];
                damageText[i] /= _damageDecreaseTime;
                decreaseDmg += oldDmg - damageText[i];
            }
        }
        dmg -= decreaseDmg;

        // Being hit cancels the attack flag. Any running GettingDamage is stopped, so only one
        // instance restarts below.
        isAttacking = false;
        isTakingDamage = true;
        if (_gettingDamageRoutine != null) StopCoroutine(_gettingDamageRoutine);

        _currentHp -= dmg;
        UpdateHeathBarState();
        _hpBar.setCurrentHP(_currentHp, _maxHP);
        TextDamageController.instance.ShowDamage(damageText, isCrit, transform,
             Type != EnemyType.MINIBOSS ? new Vector3(2f, 2f, 1f) : new Vector3(2.4f, 2.4f, 1f));
        _gettingDamageRoutine = StartCoroutine(GettingDamage());

        // At zero or below, hp is clamped to 0, the camera gets the stronger shake, and the enemy
        // dies.
        if (_currentHp <= 0f)
        {
            GameManager.Instance.ShakeCamera(1);
            _currentHp = 0f;
            GoDie(false, true, true, weapon);
        }
        else GameManager.Instance.ShakeCamera(0);
    }

    protected override void GoDie(bool immediately = false, bool dropMaterial = true, bool dropCoin = true, WeaponInfor weaponInfo = null)
    {
        base.GoDie(immediately, dropMaterial, dropCoin, weaponInfo);
        // The death animation is set after base.GoDie, so it replaces whatever animation the base
        // left.
        _animation.SetAnimation(_animDead, 1f, false);
    }

    protected override void TakeDamageAnimation()
    {
        base.TakeDamageAnimation();
        // Plays the shielded hit animation when the target is in sight, otherwise Hit_01, once.
        _animation.SetAnimation(IsTargetInSight ? _animTakeDamageShield : "Hit_01", 1f, false);
    }
}
