/*
 * Makes a cloud platform vanish after a character lands on it from above, then return. A collision
 * from above starts setInvisableLoop, and _isProgressing allows only one run at a time. After
 * _timeToHide the sprite blinks three times, the hide particles play, the collider is disabled and
 * the sprite fades out over _timeToSwitchStatus. It stays hidden for _timeToShow, fades back in,
 * and only then re-enables the collider and clears the flag.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class AutoHideCloud : MonoBehaviour {
	private Collider2D _collider;
	private RaycastHit2D[] _hits;
	private readonly bool _isInVisableLoop = false;
	private SpriteRenderer _spriteRenderer;

	public bool IsPlayerOnGround = false;
	private bool _isProgressing = false;

	[SerializeField]
	private ParticleSystem _hideParticle;
	[SerializeField]
	private ParticleSystem _showParticle;

	[SerializeField]
	private float _timeToHide = 1.5f;
	[SerializeField]
	private float _timeToShow = 2f;
	[SerializeField]
	private float _timeToSwitchStatus = 0.2f;

	private void Awake () {
		_spriteRenderer = GetComponent<SpriteRenderer>();
		_collider = GetComponent<Collider2D>();
	}

	private void Start () {

	}

	private void Update () {

	}

	public IEnumerator setInvisableLoop(){
		if(_isProgressing){
			yield break;
		}

		_isProgressing = true;

		// With the defaults a full cycle takes 4.5 s: 1.5 s wait, 0.6 s of blinking, 0.2 s
		// fade-out, 2 s hidden and 0.2 s fade-in.
		yield return new WaitForSeconds(_timeToHide);

		float interval = 0.1f;

		for(int i =0 ; i < 3 ; ++i){
			_spriteRenderer.DOFade (0, 0);
			
			yield return new WaitForSeconds(interval);

			_spriteRenderer.DOFade (1, 0);

			yield return new WaitForSeconds(interval);
		}

		_hideParticle.Play();
		_collider.enabled = false;
		
		_spriteRenderer.DOFade (0, _timeToSwitchStatus).OnComplete(() => {
			// A fade from 0 to 0 works only as a timer that keeps the cloud hidden for
			// _timeToShow.
			_spriteRenderer.DOFade (0, _timeToShow).OnComplete(() => {
				_spriteRenderer.DOFade (1, _timeToSwitchStatus).OnComplete(() =>{
					_collider.enabled = true;
					_isProgressing = false;
				});
			});
		});
	}

	protected virtual void OnCollisionEnter2D(Collision2D coll)	{
		if(coll.gameObject.tag == "Player" || coll.gameObject.layer == LayerMask.NameToLayer("Character")) {
			if(coll.transform.position.y > transform.position.y && !_isProgressing){
				StartCoroutine(setInvisableLoop());
			}
		}
	}

	/// <summary>
	/// Runs every frame of contact, and each call starts the coroutine, which ends at once while a
	/// run is in progress.
	/// </summary>
	protected virtual void OnCollisionStay2D(Collision2D coll)	{
		if(coll.gameObject.layer == LayerMask.NameToLayer("Character")) {
			if(coll.transform.position.y > transform.position.y){
				StartCoroutine(setInvisableLoop());
			}
		}
	}
}
