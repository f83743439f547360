/*
 * Hittable in-game chest with hit points. While the chest is live, Sword and SwordEffectSkill
 * triggers lower CurHp and shake it. At zero it swaps to the open sprite, stops being live, drops
 * its rewards and plays the chest sound. OnEnable restores full Hp, the closed sprite and the live
 * flag, so a pooled chest is reusable.
 */
using UnityEngine;
using DG.Tweening;

public class Chest : MonoBehaviour {

	//Comps
	private BoxCollider2D boxCollider;

	[HideInInspector]
	public SpriteRenderer Render;
	public Sprite CloseSprite;
	public Sprite OpenSprite;
	public int Hp = 3;
	public int CurHp;
	//Properties
	public InGameChestType Type;
	public bool IsLive;

	[Space]
	[Header("Reward Settings")]
	public RewardSetting RewardSetting;

	// Use this for initialization
	void Awake () {
		this.Render = this.GetComponent<SpriteRenderer> ();
		this.boxCollider = this.GetComponent<BoxCollider2D> ();
	}

	void OnEnable () {
		CurHp = this.Hp;
		this.Render.sprite = this.CloseSprite;
		this.IsLive = true;
	}

	public void HitDam () {
		// Once opened, the chest ignores hits and stays in place showing the open sprite instead
		// of recycling.
		if (!this.IsLive)
			return;
		EffectManager.Instance.ShowHitEffect(this.transform.position + new Vector3(0.5f, 0.5f, 0));
		this.CurHp--;
		if (this.CurHp <= 0) {
			//DO Open
			this.Render.sprite = this.OpenSprite;
			this.IsLive = false;
			DropItemSystem.Instance.DropRewards(transform.position, RewardSetting);
			SoundManager.instance.PlaySE(SoundManager.instance.ChestIngameAC);
		} else {
			// DOKill(true) completes any earlier shake, so the next one starts from the resting
			// position rather than mid-shake.
			transform.DOKill(true);
			// Shake direction follows facing: a positive X scale nudges 0.2 right, otherwise 0.2
			// left, yoyoing four times so it ends where it began.
			float xPos = transform.localScale.x > 0 ? this.transform.position.x + 0.2f : this.transform.position.x - 0.2f;
			this.transform.DOMoveX (xPos, 0.1f, false).SetLoops (4, LoopType.Yoyo);
		}
	}

	protected virtual void OnTriggerEnter2D(Collider2D coll){

		if (!this.IsLive)
			return;
		
		if (coll.gameObject.layer == LayerMask.NameToLayer("Sword") || coll.gameObject.layer == LayerMask.NameToLayer("SwordEffectSkill")){
			this.HitDam ();
		}
	}

	protected virtual void OnCollisionEnter2D(Collision2D coll)
	{
		if (!this.IsLive)
			return;
		
		if (coll.gameObject.layer != LayerMask.NameToLayer ("Ground"))
			return;

	}
}
