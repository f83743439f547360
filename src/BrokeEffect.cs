/*
 * Pooled shatter effect built from four rigidbody pieces. Awake records each piece's local pose,
 * body type and color. DoAction makes the pieces dynamic, flings them with their own impulses and
 * fades them out. DestroyMe then restores the recorded state before recycling, so the next spawn
 * starts intact; Barrel spawns this effect and calls DoAction right away.
 */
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

	Rigidbody2D[] _pieces;
	Vector3[] _startPos;
	Quaternion[] _startRot;
	RigidbodyType2D[] _startType;
	Color[] _startColor;

	void Awake () {
		// Piece i pairs with Force(i+1); all four serialized pieces must be assigned, because the
		// loop below dereferences every one.
		_pieces = new Rigidbody2D[] { _piece1, _piece2, _piece3, _piece4 };
		_startPos = new Vector3[_pieces.Length];
		_startRot = new Quaternion[_pieces.Length];
		_startType = new RigidbodyType2D[_pieces.Length];
		_startColor = new Color[_pieces.Length];
		for (int i = 0; i < _pieces.Length; i++) {
			_startPos [i] = _pieces [i].transform.localPosition;
			_startRot [i] = _pieces [i].transform.localRotation;
			_startType [i] = _pieces [i].bodyType;
			_startColor [i] = _pieces [i].GetComponent<SpriteRenderer> ().color;
		}
	}

	/// <summary>
	/// Zeroes motion before restoring body type, pose and color, undoing both the physics and the
	/// fade that DoAction applied.
	/// </summary>
	void ResetPieces () {
		for (int i = 0; i < _pieces.Length; i++) {
			_pieces [i].velocity = Vector2.zero;
			_pieces [i].angularVelocity = 0f;
			_pieces [i].bodyType = _startType [i];
			_pieces [i].transform.localPosition = _startPos [i];
			_pieces [i].transform.localRotation = _startRot [i];
			_pieces [i].GetComponent<SpriteRenderer> ().color = _startColor [i];
		}
	}

	void Start () {

	}

	public void DoAction () {
		// Switching to Dynamic lets physics move the piece; ResetPieces later restores the body
		// type recorded in Awake.
		_piece1.GetComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Dynamic;
		_piece1.AddForce (Force1, ForceMode2D.Impulse);

		_piece2.GetComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Dynamic;
		_piece2.AddForce (Force2, ForceMode2D.Impulse);

		_piece3.GetComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Dynamic;
		_piece3.AddForce (Force3, ForceMode2D.Impulse);

		_piece4.GetComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Dynamic;
		_piece4.AddForce (Force4, ForceMode2D.Impulse);

		// The 0.5 s X-scale tween times the next stage: the pieces then fade over 1.5 s, and
		// DestroyMe runs 1.8 s later, just after the fade ends.
		transform.DOScaleX (1f, 0.5f).OnComplete (delegate() {
			_piece1.GetComponent<SpriteRenderer> ().DOFade (0, 1.5f);
			_piece2.GetComponent<SpriteRenderer> ().DOFade (0, 1.5f);
			_piece3.GetComponent<SpriteRenderer> ().DOFade (0, 1.5f);
			_piece4.GetComponent<SpriteRenderer> ().DOFade (0, 1.5f);
			Invoke ("DestroyMe", 1.8f);
		});
	}

	/// <summary>
	/// Called by name through Invoke in DoAction, so renaming it silently stops the delayed
	/// cleanup.
	/// </summary>
	public void DestroyMe(){
		ResetPieces ();
		this.gameObject.Recycle ();
	}
}
