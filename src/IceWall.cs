/*
 * An ice wall that sword and sword-skill colliders can break.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IceWall : MonoBehaviour {

	public Material WhiteMat;
	public Material DefaultMat;
	
	public int DestroyStack = 3;

	private void Start () {
		
	}
	
	private void Update () {
		
	}

	/// <summary>
	/// Each sword hit removes one stack and flashes WhiteMat for 0.1 s. With the default of 3, the
	/// third hit recycles the wall after its flash.
	/// </summary>
	private IEnumerator TakeDamage() {
		DestroyStack -= 1;
		EffectManager.Instance.ShowHitEffect(transform.position);

		GetComponent<Renderer>().material = WhiteMat;
		yield return new WaitForSeconds(0.1f);
		GetComponent<Renderer>().material = DefaultMat;
		
		if(DestroyStack <= 0) {
			gameObject.Recycle();
		}		
	}

	/// <summary>
	/// A skill effect's parent must carry SwordEFBase. Only type S7 recycles the wall at once;
	/// other skill effects return without dealing damage.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D coll) {
		if(coll.gameObject.layer == LayerMask.NameToLayer("SwordEffectSkill")) {
			SwordEFBase sw = coll.transform.parent.GetComponent<SwordEFBase>();
			if(sw == null) {
				return;
			}
			if(sw.type == SwordEffectType.S7) {
				gameObject.Recycle();
			}
			
            return;
		} else if(coll.gameObject.layer == LayerMask.NameToLayer("Sword")) {
			StartCoroutine(TakeDamage());
		}
	}
}
