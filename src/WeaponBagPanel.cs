/*
 * Weapon bag screen that connects the info panel's previous and next arrows to the weapon scroll
 * list. It also flashes a sign image when a weapon is crafted or upgraded. Awake registers both
 * the arrow callbacks and the dispatcher listeners, and OnDestroy removes the listeners.
 */
using DG.Tweening;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;


public class WeaponBagPanel : BagPanelBase
{
	public ScrollListWeapon scroll;
	public InventoryLeftPanelInfo infoPanel;
	public WeaponExtendContent extendContent;
	[SerializeField] Image sign;
	private void AssignVariable()
	{
		// Next scrolls by −1 and previous by +1, both with the same 0.19f argument.
		infoPanel.OnNextInventory = () => scroll.OnChangeInventoryClicked(-1, 0.19f);
		infoPanel.OnPreInventory = () => scroll.OnChangeInventoryClicked(1, 0.19f);
	}

	private void AssignEventButton()
	{
		EventDispatcher.AddListener(EventKey.OnCraftedWeapon, OnWeaponCrafted);
		EventDispatcher.AddListener(EventKey.OnUpgradeWeapon, OnWeaponUpgraded);
	}

	/// <summary>
	/// A craft flashes for 2.5 s, an upgrade for 1.8 s.
	/// </summary>
	private void OnWeaponCrafted()
	{
		DoShowAnimSign(2.5f);
	}

	private void OnWeaponUpgraded()
	{
		DoShowAnimSign(1.8f);
	}
	
	void OnDestroy()
	{
		EventDispatcher.RemoveListener(EventKey.OnCraftedWeapon, OnWeaponCrafted);
		EventDispatcher.RemoveListener(EventKey.OnUpgradeWeapon, OnWeaponUpgraded);
	}

	void Awake()
	{
		AssignVariable();
		AssignEventButton();
	}

	/// <summary>
	/// Fades the sign in over time, then out over a third of it. Example: 2.5 s in gives about 0.83
	/// s out.
	/// </summary>
	void DoShowAnimSign(float time)
	{
		sign.DOFade(1, time).SetEase(Ease.OutQuad).OnComplete(() => {
			sign.DOFade(0, time / 3).SetEase(Ease.OutQuad);
			});
	}
}
