/*
 * Breakable barrel or chest object that counts hits from the Sword and SwordEffectSkill layers.
 * Each hit that leaves at least one remaining plays hit feedback. The last hit spawns a break
 * effect, triggers it, drops the configured rewards, plays a sound chosen by Type and recycles the
 * object.
 */
using UnityEngine;
using DG.Tweening;

public class Barrel : MonoBehaviour {

	public BarrelType Type;

	public GameObject BrokeEffect;
	public int NumberOfHits = 3;

	[Space(10)]
	public RewardSetting RewardSetting;

	private void TakeDamage() {
		// With the default of 3, the first two hits leave 2 and 1 and only animate; the third
		// reaches 0 and breaks the object.
		NumberOfHits--;
		if (NumberOfHits >= 1)
			TakeDamageAnimation();
		else {
			GameObject effect = BrokeEffect.Spawn(transform.position);
			effect.GetComponent<BrokeEffect>().DoAction();
			DropItemSystem.Instance.DropRewards(transform.position, RewardSetting);
			SoundManager.instance.PlaySE(Type == BarrelType.ChestObj ? SoundManager.instance.ChestIngameAC : SoundManager.instance.BarrelIngameAC);
			gameObject.Recycle();
		}
	}

	private void TakeDamageAnimation() {
		EffectManager.Instance.ShowHitEffect(this.transform.position);
		if (Type == BarrelType.ChestObj) {
			// Chest-type objects only stop running tweens and get no shake.
			transform.DOKill();
		} else {
			transform.DOKill();
			// Snaps to -10 degrees at once, then yoyos toward +10 three times before snapping back
			// upright; the DOKill above keeps a new shake from stacking on an unfinished one.
			transform.DORotate(new Vector3(0, 0, -10), 0);
			transform.DORotate(new Vector3(0, 0, 10), 0.1f).SetLoops(3, LoopType.Yoyo).OnComplete(() => {
				transform.DORotate(new Vector3(0, 0, 0), 0);
			});
		}
	}

	protected virtual void OnTriggerEnter2D(Collider2D coll) {
		if (coll.gameObject.CompareLayer("Sword") || coll.gameObject.CompareLayer("SwordEffectSkill"))
			TakeDamage();
	}
}
