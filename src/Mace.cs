using UnityEngine;

public class Mace : MonoBehaviour {

	[SerializeField]
	private Transform _mainMace;
	[SerializeField]
	[Range(-360,360)]
	private float _rotateSpeed = 20;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void FixedUpdate(){
		_mainMace.RotateAround (transform.position, Vector3.forward, _rotateSpeed*Time.deltaTime);
	}
}
