/*
 * Moves an enemy that hops back and forth while no target is in sight. Update calls DoJump, which
 * starts one jump at a time and turns around every stepToChangeDirection jumps. Jump plays the
 * looping Action_01 animation, and EndJump re-arms _canJump once that animation's duration has
 * passed. Spine events on the animation move the body: Jump_Action launches the rigidbody,
 * Jump_Max stops the rise and raises gravity, and Jump_Out restores normal gravity. The sign of
 * jumpWidth holds the facing and is kept in step with the skeleton's flipX.
 */
using TMPro;
using UnityEngine;
using Spine;
using System.Collections;

public class Enemy2 : Enemy {
  /// <summary>
  /// Counts the jumps started since the last turn; DoJump compares it with stepToChangeDirection
  /// before each jump.
  /// </summary>
  private int _countJump = 0;

  [Space(10)]
  [SerializeField]
  [Range(0, 20)]
  protected float jumpHeight;
  [Space(10)]
  [SerializeField]
  [Range(0, 20)]
  protected float jumpWidth;
  [SerializeField]
  [Range(0, 20)]
  protected float attackJumpHeight;
  [SerializeField]
  [Range(0, 20)]
  protected float attackJumpWidth;
  [SerializeField]
  protected int stepToChangeDirection;
  private bool _isJumping = false;
  private bool _isAttacking = false;
  /// <summary>
  /// Cleared while a jump runs, so DoJump starts only one Jump coroutine until EndJump sets it
  /// back.
  /// </summary>
  private bool _canJump = true;

  protected override void OnEnable () {
    base.OnEnable();
    UpdateAnimationDirection();
  }

  protected override void Awake () {
    base.Awake();
  }

  protected override IEnumerator Start () {
    StartCoroutine(base.Start());
    _animation.state.Event += HandleAnimationEvent;
    UpdateAnimationDirection();
    _canJump = true;
    yield return null;
  }

  protected override void Update () {
    base.Update();
    if (IsTargetInSight) {

    } 
    else {
      DoJump();
    }
    
  }

  protected override void DoMove() {
    
  }

  void DoJump() {
    if(isDead || isTakingDamage || !isOnGround || !_canJump) return;
    _canJump = false;
    // Example with stepToChangeDirection 3: jumps raise the count to 1, 2 and 3, so the fourth
    // call flips and resets it, giving three jumps per direction. A value of 0 flips before every
    // jump.
    if (_countJump >= stepToChangeDirection) {
      ChangeFaceDirection();
      _countJump = 0;
    }
    
    StartCoroutine( Jump() );
  }

  IEnumerator Jump() {
    yield return new WaitUntil(() =>  isOnGround && !IsFreezed);
    _isJumping = true;
    _countJump++;
    _animation.timeScale = 0.8f;
    _animation.loop = true;
    _animation.AnimationName = "Action_01";
    // The duration is read after switching to Action_01, so the next jump waits one full cycle of
    // that animation.
    yield return StartCoroutine( EndJump(_animation.getCurrentAnimDuration()) );
  }

  IEnumerator EndJump (float time) {
    yield return new WaitUntil(() => !IsFreezed);
    yield return new WaitForSeconds(time);
    _canJump = true;
    _isJumping = false;
  }

  protected override void ChangeFaceDirection() {
    base.ChangeFaceDirection();
    // Ties the sign of jumpWidth to flipX: an unflipped skeleton gets a positive, rightward launch
    // velocity.
    jumpWidth = !_animation.skeleton.flipX ? Mathf.Abs(jumpWidth)
                                           : -Mathf.Abs(jumpWidth);
  }

  public override void SetFaceDirection (bool left) {
    _animation.skeleton.flipX = left;
    jumpWidth = !left ? Mathf.Abs(jumpWidth)
                      : -Mathf.Abs(jumpWidth);
    isTaunting = false;
  }

  protected void UpdateAnimationDirection() {
    if (_animation && _animation.skeleton != null) {
      // Reverses the mapping used in ChangeFaceDirection by deriving flipX from the stored sign of
      // jumpWidth. It is skipped until the animation and skeleton exist.
      _animation.skeleton.flipX = jumpWidth < 0;
    }
  }

  protected override void BackToDefaultAnimation() {
    if(isDead) return;
    _animation.timeScale = 1f;
    _animation.AnimationName = "Action_01";
  }

  protected override void TakeDamageAnimation() {
    _animation.loop = true;
    _animation.timeScale = 1;
    _animation.AnimationName = "Hit_01";
    _glitching = true;
  }

  void HandleAnimationEvent(TrackEntry entry, Spine.Event e) {
    switch (e.Data.Name) {
      case "Jump_Action": 
        HandleJumpAction();
        break;
      case "Jump_Max": 
        HandleJumpMax();
        break;
      case "Jump_Out": 
        HandleJumpOut();
        break;
    }
  }

  protected void HandleJumpAction () {
    _rigidbody.velocity = new Vector2 (jumpWidth, jumpHeight);
  }

  protected void HandleJumpMax () {
    // Zeroes the rise at the apex and raises gravity to 3.2, so the fall is quicker than the climb
    // until Jump_Out resets it.
    _rigidbody.velocity = new Vector2(_rigidbody.velocity.x, 0);
    _rigidbody.gravityScale = 3.2f;
  }

  protected void HandleJumpOut () {
    _rigidbody.gravityScale = 1f;
  }

  protected override bool CheckFaceAir () {
    return false;
  }
}
