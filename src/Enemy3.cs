/*
 * Runs a ranged enemy that turns to face the player and fires on a timer. DoRangeAttack is a
 * coroutine that restarts itself: after fireRate seconds it plays the one-shot Action_01
 * animation, waits for it, returns to idle and starts again. Shoot spawns the bullet when that
 * animation fires its Attack event. The bullet is placed at the BulletSpawnPoint child, whose
 * local x is mirrored whenever the facing flips.
 */
using UnityEngine;
using System.Collections;
using Spine;

public class Enemy3 : Enemy {
  protected Transform _bulletSpawnPoint;
  [SerializeField]
  protected float fireRate = 2.5f;


  protected override void OnEnable () {
    // The loop is started here each time the object is enabled; every later cycle is started by
    // the previous one.
    StartCoroutine(DoRangeAttack());
  }

  protected override void Awake () {
    base.Awake();
    // Requires a child named BulletSpawnPoint; without it the GetComponent call throws.
    _bulletSpawnPoint = transform.Find("BulletSpawnPoint").GetComponent<Transform>();
  }

  protected override IEnumerator Start () {
    StartCoroutine(base.Start());
    UpdateHeathBarState();
    _animation.state.Event += HandleAnimationEvent;

    yield return null;
  }

  protected override void Update () {
    base.Update();
    // Facing is held during an attack, so the shot direction taken from flipX cannot change
    // partway through the animation.
    if (!isAttacking) {
      faceDirectionByPlayer();
    }
  }

  protected override IEnumerator DoRangeAttack () {
    if (isTakingDamage || isDead) {
      // Waits out a hit and ends the loop for good if the enemy dies in the meantime.
      yield return new WaitUntil(() => !isTakingDamage || isDead);
      if (isDead) yield break;
    }

    yield return new WaitUntil(() => !IsFreezed);
    // Example: with fireRate 2.5 and a 1 s attack animation, shots come about every 3.5 s, plus
    // any time spent frozen.
    yield return new WaitForSeconds(fireRate);

    isAttacking = true;
    _animation.loop = false;
    _animation.timeScale = 1f;
    _animation.AnimationName = "Action_01";

    yield return new WaitUntil(() => !IsFreezed);
    yield return new WaitForSeconds(_animation.getCurrentAnimDuration());

    yield return new WaitUntil(() => !IsFreezed);
    BackToDefaultAnimation();
    StartCoroutine(DoRangeAttack());
  }

  void Shoot () {
    if(isTakingDamage || IsFreezed) return;
    // Bullets come from a pool under this enemy's parent, so a reused one may arrive inactive or
    // disabled and is switched back on.
    GameObject bulletGO = ObjectPoolExtensions.Spawn(Global.Instance.PrefabCache.EnemyBullet, transform.parent);
    if (!bulletGO.activeSelf) {
      bulletGO.SetActive(true);
    }

    bulletGO.transform.position = _bulletSpawnPoint.position;
    Bullet bullet = bulletGO.GetComponent<Bullet>();
    if (!bullet.enabled) {
      bullet.enabled = true;
    }

    bullet.ownerEnemy = this;
    // An unflipped skeleton faces right, so the bullet travels right.
    bullet.goRight = !_animation.skeleton.flipX;

    isAttacking = true;
  }

  protected override void BackToDefaultAnimation() {
    if(isDead || IsFreezed) return;
    StopCoroutine(DoRangeAttack());

    isAttacking = false;

    _animation.loop = true;
    _animation.timeScale = 1f;
    _animation.AnimationName = "Idle_01";
  }


  void faceDirectionByPlayer () {
    if(!PlayerController.Instance || IsFreezed) return;

    Vector3 targetPos = PlayerController.Instance.transform.position;
    
    // A player at exactly the same x counts as being on the left.
    if (targetPos.x <= transform.position.x
        && !_animation.skeleton.flipX) 
    {
      _animation.skeleton.flipX = true;
      _bulletSpawnPoint.localPosition = new Vector3(-Mathf.Abs(_bulletSpawnPoint.localPosition.x),
                                                   _bulletSpawnPoint.localPosition.y, 
                                                   _bulletSpawnPoint.localPosition.z);
    } else if (PlayerController.Instance.transform.position.x > transform.position.x 
        && _animation.skeleton.flipX ) 
    {
      _animation.skeleton.flipX = false;
      _bulletSpawnPoint.localPosition = new Vector3(Mathf.Abs(_bulletSpawnPoint.localPosition.x),
                                                 _bulletSpawnPoint.localPosition.y, 
                                                 _bulletSpawnPoint.localPosition.z);
    }
  }

  /// <summary>
  /// Left empty, so facing changes only through faceDirectionByPlayer.
  /// </summary>
  protected override void ChangeFaceDirection () {
  }

  void HandleAnimationEvent(TrackEntry entry, Spine.Event e) {
    switch (e.Data.Name) {
      case "Attack": 
        Shoot();
        break;
    }
  }

  public override void UnfreezeMotion() {
    base.UnfreezeMotion();
    isTakingDamage = false;
    BackToDefaultAnimation();
  }
}
