using UnityEngine;
using DG.Tweening;

public class Shukuren : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnTweenComplete() {
		Utilities.Log ("Test");
	}
}
