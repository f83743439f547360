using UnityEngine;

public class DeadZone : MonoBehaviour {
	public Camera _mainCamera;

	// Use this for initialization
	void Start () {
	}
	

}
