/*
 * An empty Unity component: its Start and Update run but do nothing.
 */
using UnityEngine;

public class GrowingGround : MonoBehaviour {
	void Start () {
		
	}
	
	void Update () {
		
	}
}
