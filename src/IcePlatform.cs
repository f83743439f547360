/*
 * Moves an ice platform along its DOTweenPath and spins its gear only while a character stands on
 * it. Contact from above plays the path, and a character leaving pauses it, so the platform
 * resumes from where it stopped.
 */
using DG.Tweening;
using UnityEngine;

public class IcePlatform : MonoBehaviour {

	public bool Moving;
	private DOTweenPath tweenPath;

	[SerializeField]
	private RotationAround GearRotation;

	private void Awake () {
		tweenPath = GetComponent<DOTweenPath>();
	}
	
	private void Start () {
		
	}
	
	private void Update () {
		
	}

	private void StartMoving(){
		tweenPath.DOPlay();
		GearRotation.enabled = true;
	}
	private void StopMoving(){
		tweenPath.DOPause();
		GearRotation.enabled = false;
	}

	/// <summary>
	/// Checked on every contact frame, so the path resumes whenever a character is above the
	/// platform's origin.
	/// </summary>
	protected virtual void OnCollisionStay2D(Collision2D coll)	{
		if(coll.gameObject.tag == "Player" || coll.gameObject.layer == LayerMask.NameToLayer("Character")) {
			if(coll.transform.position.y > transform.position.y){
				StartMoving();
			}
		}
	}

	/// <summary>
	/// Any character leaving pauses the path; the height check used for starting it is not applied
	/// here.
	/// </summary>
	protected virtual void OnCollisionExit2D(Collision2D coll)	{
		if(coll.gameObject.tag == "Player" || coll.gameObject.layer == LayerMask.NameToLayer("Character")) {
			StopMoving();
		}
	}
}
