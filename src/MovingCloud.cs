using UnityEngine;

public class MovingCloud : MonoBehaviour {

	[SerializeField]
	private float _speed;
	[SerializeField]
	private float _startTransX;
	[SerializeField]
	private float _restartTransX;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 cloudGroupPos = transform.position;
		if (cloudGroupPos.x <= _restartTransX) {
			transform.position = new Vector3 (_startTransX, transform.position.y, 0);
		}
		transform.Translate (Vector3.left * Time.deltaTime * _speed);
	}
}
