/*
 * One-time statue that raises the player's max HP. While a Character-layer collider stays in its
 * trigger and the statue is unused, it saves a used flag under uniqueId and locks player control.
 * It then flashes, swaps sprite, lights both candles and increases max HP. Start reads the saved
 * flag, so a statue that was already used shows its lit state on reload.
 */
using UnityEngine;
using System.Collections;

public class MageStatue : MonoBehaviour {
	[SerializeField]
	private GameObject _candle1;
	[SerializeField]
	private GameObject _candle2;
	[SerializeField]
	private Sprite _statue1;
	[SerializeField]
	private Sprite _statue2;
	[SerializeField]
	private Material _whiteMat;
	[SerializeField]
	private Material _defaultMat;
	[SerializeField]
	private GameObject _takeHPEF;

	private SpriteRenderer _spriteRenderer;

	private bool _isUsed;

	private float _tempCowndown;
	private bool _startCowndown;

	[HideInInspector]
	public string uniqueId = string.Empty;

	[SerializeField]
	private float _timeToGet = 2;

	// Use this for initialization
	void Awake () {
		_spriteRenderer = GetComponent<SpriteRenderer> ();
		if (_defaultMat == null) {
			// Fallback material, so the white flash can still be undone when no default material
			// is assigned.
			_defaultMat = new Material (Shader.Find ("Sprites/Default"));
		}
	}

	void Start(){
		Reset ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator DoAnimation(){
		// Set before the first yield so OnTriggerStay2D, which fires on every physics step, cannot
		// start this coroutine twice.
		_isUsed = true;
		PrefData.SetMageStatueUsed (uniqueId, true);

		PlayerController.Instance.LockControl (2f);
		_takeHPEF.gameObject.SetActive (true);

		// Timeline: the flash starts at 0.4 s, the sprite swap and candles come at 0.6 s and the
		// max HP rise at 1.2 s, all inside the 2 s control lock.
		yield return new WaitForSeconds (0.4f);

		_spriteRenderer.material = _whiteMat;

		yield return new WaitForSeconds (0.2f);

		_spriteRenderer.material = _defaultMat;
		_spriteRenderer.sprite = _statue2;

		_candle1.SetActive (true);
		_candle2.SetActive (true);

		yield return new WaitForSeconds (0.6f);

		PlayerController.Instance.IncreaseMaxHP ();

		_startCowndown = false;
	}

	private void Reset(){
		ResetTimer ();
		_isUsed = PrefData.IsMageStatueUsed (uniqueId);

		// A used statue shows the second sprite with lit candles; the HP effect object always
		// starts hidden.
		_spriteRenderer.sprite = !_isUsed ? _statue1 : _statue2;
		_candle1.SetActive (_isUsed);
		_candle2.SetActive (_isUsed);
		_takeHPEF.SetActive (false);
	}

	private void ResetTimer(){
		_startCowndown = false;
		_tempCowndown = _timeToGet;
	}

	public virtual void OnTriggerStay2D (Collider2D coll){
		if (_isUsed) {
			return;
		}

		if (coll.gameObject.layer == LayerMask.NameToLayer ("Character") && !_isUsed) {
			StartCoroutine (DoAnimation ());
		}
	}

	public virtual void OnTriggerEnter2D (Collider2D coll){
		if (_isUsed) {
			return;
		}

		if (coll.gameObject.layer == LayerMask.NameToLayer ("Character")) {
		}
	}
}
