/*
 * Moves a Spine-animated companion toward a target each LateUpdate, either easing each axis with
 * SmoothDamp or copying the target's position directly, while locked axes keep their current
 * value. If the companion is not already close to that position, it plays the move clip and moves
 * there; otherwise it goes back to the first idle. SetAnimation changes the skeleton only
 * when the clip name differs, so calling it every frame does not restart the clip.
 */
using Spine.Unity;
using UnityEngine;

namespace Sydelio.SwordMan.Pet
{
public class Pet : MonoBehaviour {
	public SkeletonAnimation _animation;
	public bool LockX;
	public bool LockY;
	public bool LockZ;
	public bool useSmoothing;
	public Transform target;

	[Header("Animations")]
	[SpineAnimation]
	[SerializeField]
	private string _idle1;
	[SpineAnimation]
	[SerializeField]
	private string _idle2;
	[SpineAnimation]
	[SerializeField]
	private string _move;

	private Transform thisTransform;

	/// <summary>
	/// Per-axis velocity that SmoothDamp reads and writes through ref; it has to persist between
	/// frames for the easing to stay continuous.
	/// </summary>
	private Vector3 velocity;

	[Header("Moving Settings")]
	public float SmoothTime = 0.7f;

	private void Awake () {
		thisTransform = transform;
		velocity = new Vector3 (0.5f, 0.5f, 0.5f);
	}

	private void Start () {

	}

	private void Update () {
		if (target == null) {
			return;
		}
	}

	/// <summary>
	/// LateUpdate runs after every Update, so the target's movement for this frame is already
	/// applied when the companion follows it.
	/// </summary>
	private void LateUpdate () {
		if (target == null) {
			return;
		}
		Vector3 goToPos = Vector3.zero;

		// SmoothDamp current to target position
		if (useSmoothing) {
			goToPos.x = Mathf.SmoothDamp (thisTransform.position.x, target.position.x, ref velocity.x, SmoothTime);
			goToPos.y = Mathf.SmoothDamp (thisTransform.position.y, target.position.y, ref velocity.y, SmoothTime);
			goToPos.z = Mathf.SmoothDamp (thisTransform.position.z, target.position.z, ref velocity.z, SmoothTime);

		}
		// set to target position directly
		else {
			goToPos.x = target.position.x;
			goToPos.y = target.position.y;
			goToPos.z = target.position.z;
		}

		// lock axis to current position when axis is locked
		if (LockX) {
			goToPos.x = thisTransform.position.x;
		}
		if (LockY) {
			goToPos.y = thisTransform.position.y;
		}
		if (LockZ) {
			goToPos.z = thisTransform.position.z;
		}
		// Closeness decides the animation: not close plays _move, close drops back to idle.
		bool isClosest = Utilities.IsClosest (transform.position, goToPos);

		// Move
		if (!isClosest) {
			SetAnimation(_move);
			transform.position = Vector3.Slerp(transform.position, goToPos, Time.time);
		}
		// Idle
		else {
			// When close, the move clip or the second idle gives way to _idle1.
			if(_animation.AnimationName != _idle1){
				SetAnimation(_idle1);
			}
		}
	}

	private void SetAnimation(string aniName, bool loop = true, float timeScale = 1f) {
		if(_animation.AnimationName == aniName){
			return;
		}
		_animation.timeScale = timeScale;
		_animation.loop = loop;
		_animation.AnimationName = aniName;
	}
}
}
