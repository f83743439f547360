/*
 * A test harness that fills two dropdowns with the inspector-listed Spine skins and animations.
 * PlayS1 plays the chosen animation once with the chosen skin, triggers the Animator at the same
 * skin index, and then returns to a looping Idle_01.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using UnityEngine.UI;
public class TestEffect : MonoBehaviour
{
	public SkeletonAnimation _animation;

	[Header("Skins")]
	[SpineSkin("", "")]
	public string[] Skins;
	[Header("Animations")]
	[SpineAnimation("", "")]
	public string[] Animations;
	[Header("Animators")]
	public Animator[] Animators;

	[Header("UI")]
	public Dropdown DropDownSkin;
	public Dropdown DropDownAnimation;

	void Start()
	{
		//skin drop down
		List<Dropdown.OptionData> LDD = new List<Dropdown.OptionData>();

		foreach (string S in Skins)
		{
			Dropdown.OptionData DD = new Dropdown.OptionData(S);

			LDD.Add(DD);
		}

		DropDownSkin.options = LDD;

		//anim drop down
		{
			List<Dropdown.OptionData> LDD_ = new List<Dropdown.OptionData>();

			foreach (string S in Animations)
			{
				Dropdown.OptionData DD = new Dropdown.OptionData(S);

				LDD_.Add(DD);
			}

			DropDownAnimation.options = LDD_;
		}
	}

	void Update()
	{

	}

	public void PlayS1()
	{
		// Stopping earlier runs keeps a pending idle reset from overriding the new animation.
		StopAllCoroutines();
		StartCoroutine(DoSword());
	}

	IEnumerator DoSword()
	{
		string S = DropDownAnimation.options[DropDownAnimation.value].text;
		// Choosing the animation that is already playing just returns to the looping Idle_01.
		if (S == _animation.AnimationName)
		{
			_animation.SetAnimation("Idle_01", 1, true);
			yield break;
		}

		_animation.skeleton.SetSkin(DropDownSkin.options[DropDownSkin.value].text);
		_animation.SetAnimation(S, 1, false);
		// Animators is indexed by the skin dropdown position, so it needs an entry for every
		// listed skin.
		Animators[DropDownSkin.value].gameObject.SetActive(true);
		Animators[DropDownSkin.value].SetTrigger(S);
		Debug.Log("Skin: " + DropDownSkin.options[DropDownSkin.value].text);
		Debug.Log("Animation: " + S);
		Debug.Log("Animator: " + Animators[DropDownSkin.value].name);

		// Waits for the length of the current animation before looping Idle_01 again.
		yield return new WaitForSeconds(_animation.getCurrentAnimDuration());
		_animation.SetAnimation("Idle_01", 1, true);
	}
}
