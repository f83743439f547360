/*
 * Moves a ground enemy that walks at NormalSpeed. Once a target is in sight, it pauses on
 * Prepare_Run_02 and then charges at FastSpeed for _highSpeedModeTimeOut seconds. Update calls
 * DoMove every frame, and _isPreparing blocks movement while the wind-up coroutine runs.
 */
using TMPro;
using System.Collections;
using UnityEngine;
using Spine;

public class Enemy4 : Enemy {
  [Space(10)]
  [SerializeField]
  private float _highSpeedModeTimeOut = 3f;
  private bool _isPreparing = false;

  protected override void Awake () {
    base.Awake();
    startPos = transform.position;
  }

  protected override IEnumerator Start () {
    yield return base.Start();
    // Set after the base Start has finished, so it replaces any FastSpeed value left by that
    // method.
    FastSpeed = 7f;
  }

  protected override void Update () {
    base.Update();
    DoMove();
  }

  protected override void DoMove () {
    if (GameManager.Instance.gameState != GameState.Playing 
       || !_animation 
       || isDead 
       || isTakingDamage
       || !isOnGround) 
    {
      return;
    }
    if (IsTargetInSight && !_isPreparing && !HighSpeedMode) {
      StartCoroutine(prepareForRunnning());
    }

    if (_isPreparing) return;

    if (isTaunting) {
      _animation.skeleton.flipX = !(transform.position.x < PlayerController.Instance.transform.position.x);
    }
    float speed = !HighSpeedMode ? NormalSpeed : FastSpeed;
    // An unflipped skeleton moves right. Example: with FastSpeed 7 and flipX true, CurrentSpeed is
    // -7, which moves it 7 units per second leftward in local space.
    CurrentSpeed = !_animation.skeleton.flipX ? speed : -speed;

    _animation.SetAnimation(!HighSpeedMode ? "Run_01" : "Run_02", 1f, true);
    transform.localPosition += Vector3.right * Time.deltaTime * CurrentSpeed;
  }


  protected virtual IEnumerator prepareForRunnning () {
    yield return new WaitUntil(() => !IsFreezed);
    _isPreparing = true;
    
    _animation.SetAnimation("Prepare_Run_02", 1f, false); 

    yield return new WaitUntil(() => !IsFreezed);
    yield return new WaitForSeconds(1.1f);
    _isPreparing = false;

    HighSpeedMode = true;
    // HighSpeedMode blocks new wind-ups in DoMove, so no second charge begins until
    // ResetHighSpeedMode clears it.
    Invoke("ResetHighSpeedMode", _highSpeedModeTimeOut);
    
  }

  void ResetHighSpeedMode () {
    HighSpeedMode = false;
  }

  protected override void BackToDefaultAnimation() {
    if(isDead) return;
    _animation.SetAnimation("Run_01", 1f, true);
  }
}
