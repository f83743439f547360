/*
 * Drops an ice platform shortly after a character lands on it from above. Half a second later the
 * body turns dynamic with gravity scale 2.5, and once it falls below y = -15 the object is passed
 * to Recycle.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class IceDropPlatform : MonoBehaviour {

	private Rigidbody2D rigid;

	private void Awake () {
		rigid = GetComponent<Rigidbody2D>();
	}
	
	private void Start () {
		
	}
	
	private void Update () {
		if(transform.position.y < -15){
			gameObject.Recycle();
		}
	}

	private IEnumerator SetDrop()
	{
			yield return new WaitForSeconds(0.5f);
			rigid.bodyType = RigidbodyType2D.Dynamic;
			rigid.gravityScale = 2.5f;
	}

	protected virtual void OnCollisionEnter2D(Collision2D coll)	{
		if(coll.gameObject.tag == "Player" || coll.gameObject.layer == LayerMask.NameToLayer("Character")) {
			if(coll.transform.position.y > transform.position.y){
				StartCoroutine(SetDrop());
			}
		}
	}
}
