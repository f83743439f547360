using UnityEngine;

public class MovableBox : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void push(Transform trans){
		Rigidbody2D rigid = GetComponent<Rigidbody2D> ();
		rigid.velocity = new Vector2 (trans.position.x <= transform.position.x ? 5f : -5f, 2f);
	}
	private void OnTriggerEnter2D(Collider2D coll){
		if (coll.gameObject.layer == LayerMask.NameToLayer ("Sword")) {
			push (coll.transform);
		}
	}
}
