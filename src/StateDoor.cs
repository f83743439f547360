/*
 * Door driven by two Animator bools, Open and Close, which are always set to opposite values. It
 * starts in its serialized state, and DoState switches it later; the G and H keys also force it
 * open or closed.
 */
using System;
using UnityEngine;

public class StateDoor : MonoBehaviour {
	[SerializeField]
	private Animator _anim;
	[SerializeField]
	private DoorState _doorState = DoorState.Close;

	// Use this for initialization
	void Start () {
		if (_doorState == DoorState.Open) {
			OnShow ();
		} else {
			OnClose ();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.G)) {
			OnShow ();
		} else if (Input.GetKeyDown(KeyCode.H)) {
			OnClose ();
		}
	}

	public void DoState(DoorState state){
		if (state == DoorState.Close) {
			OnClose ();
		} else {
			OnShow ();
		}
	}

	private void OnShow(){
		_anim.SetBool ("Open", true);
		_anim.SetBool ("Close", false);
	}

	private void OnClose(){
		_anim.SetBool ("Open", false);
		_anim.SetBool ("Close", true);
	}
}


[Serializable]
public class StateDoorInfo {
	public StateDoor StateDoor;
	public DoorState State;
}
