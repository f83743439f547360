/*
 * Gold pile that pays out on Sword-layer hits while totalHit is above zero. Each hit decrements
 * totalHit and passes dropRate to Utilities.GetDecision to decide whether a small gold piece
 * spawns; the pile recycles once totalHit reaches zero.
 */
using UnityEngine;

public class BigGold : MonoBehaviour {


	[Range(0, 100)]
	public float dropRate;
	public GameObject smallGoldPrefab;

	[Range(0, 20)]
	public int totalHit;

	private void DropSmallGold() {
		Vector3 v = this.transform.position;
		Vector3 v1;
		// Spawns within 2 units left or right and 1 unit above the pile, then parents the piece
		// under the shared drop-items transform.
		v1 = new Vector3(v.x + UnityEngine.Random.Range(-2f, 2f), this.transform.position.y + 1f, this.transform.position.z);

		GameObject ins = Instantiate(smallGoldPrefab, v1, Quaternion.identity) as GameObject;
		ins.transform.parent = GameManager.Instance.DropItemsTran;
	}

	protected virtual void OnTriggerEnter2D(Collider2D coll){
		if (coll.gameObject.layer == LayerMask.NameToLayer ("Sword") && totalHit > 0) {
			totalHit--;
			if (Utilities.GetDecision (dropRate)) {
				DropSmallGold ();
			}
			if(totalHit <= 0){
				this.gameObject.Recycle ();
			}
		} 
	}
}
