/*
 * Door that slides down 4 units over 1.5 s when openDoor is called, either by a button or with the
 * L key.
 */
using UnityEngine;
using DG.Tweening;

public class StoneDoor : MonoBehaviour {
	private Rigidbody2D _rigid;
	private BoxCollider2D _boxCollider;

	void Awake(){
		_rigid = GetComponent<Rigidbody2D>();
		_boxCollider = GetComponent<BoxCollider2D> ();
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.L))
			openDoor ();
	}

	public void openDoor(){
		// Going kinematic and making the collider a trigger keeps physics from working against the
		// tween and lets other colliders pass through.
		_rigid.isKinematic = true;
		_boxCollider.isTrigger = true;

		float moveY = this.transform.position.y - 4;
			this.transform.DOMoveY (moveY, 1.5f, false);
	}

}
