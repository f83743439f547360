/*
 * Trigger zone for a falling ice thorn. When a Character-layer collider enters, it asks the
 * IceThornDown on its parent to fall and then deactivates itself, so it fires only once.
 */
using UnityEngine;
using DG.Tweening;

public class IceThornActivator : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void ActiveIceParent(){
		IceThornDown iceThorn = transform.parent.GetComponent<IceThornDown> ();

		if (iceThorn == null)
			return;

		iceThorn.FallDown ();
		this.gameObject.SetActive (false);
	} 

	void OnTriggerEnter2D(Collider2D coll){
		if (coll.gameObject.layer != LayerMask.NameToLayer ("Character"))
			return;
		ActiveIceParent ();
	}
}
