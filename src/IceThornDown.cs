/*
 * Ice thorn trap that hangs with zero gravity until FallDown runs its animation for 0.5 s, clears
 * its rotation and sets gravity to 2. It recycles when it touches the DeadZone layer or drops
 * below y = -15.
 */
using UnityEngine;
using System.Collections;

public class IceThornDown : DamageTrap {
	Rigidbody2D rigid;
	Animator anim;

	void Awake () {
		rigid = GetComponent<Rigidbody2D> ();
		anim = GetComponent<Animator> ();
	}
	void Start () {
		rigid.gravityScale = 0;
	}
	
	void Update () {
		if (transform.position.y < -15){
			this.gameObject.Recycle ();
		}
	}

	public void FallDown(){
		StartCoroutine (StartFalling ());
	}

	IEnumerator StartFalling(){
		anim.enabled = true;
		yield return new WaitForSeconds (0.5f);
		
		anim.enabled = false;
		// Clears any tilt left by the animation so the thorn falls straight down.
		transform.eulerAngles = new Vector3 (0, 0, 0);
		rigid.gravityScale = 2;
	}

	void OnTriggerEnter2D(Collider2D coll){
		if (coll.gameObject.layer == LayerMask.NameToLayer ("DeadZone")) {
			this.gameObject.Recycle ();
			return;
		}
	}
}
