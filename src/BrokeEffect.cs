using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class BrokeEffect : MonoBehaviour {
	[SerializeField]
	Rigidbody2D _piece1;
	[SerializeField]
	Rigidbody2D _piece2;
	[SerializeField]
	Rigidbody2D _piece3;
	[SerializeField]
	Rigidbody2D _piece4;

	public Vector2 Force1;
	public Vector2 Force2;
	public Vector2 Force3;
	public Vector2 Force4;

	void Start () {

	}

	public void DoAction () {
		_piece1.GetComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Dynamic;
		_piece1.AddForce (Force1, ForceMode2D.Impulse);

		_piece2.GetComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Dynamic;
		_piece2.AddForce (Force2, ForceMode2D.Impulse);

		_piece3.GetComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Dynamic;
		_piece3.AddForce (Force3, ForceMode2D.Impulse);

		_piece4.GetComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Dynamic;
		_piece4.AddForce (Force4, ForceMode2D.Impulse);

		transform.DOScaleX (1f, 0.5f).OnComplete (delegate() {
			_piece1.GetComponent<SpriteRenderer> ().DOFade (0, 1.5f);
			_piece2.GetComponent<SpriteRenderer> ().DOFade (0, 1.5f);
			_piece3.GetComponent<SpriteRenderer> ().DOFade (0, 1.5f);
			_piece4.GetComponent<SpriteRenderer> ().DOFade (0, 1.5f);
			Invoke ("DestroyMe", 1.8f);
		});
	}

	public void DestroyMe(){
		this.gameObject.Recycle ();
	}
}
