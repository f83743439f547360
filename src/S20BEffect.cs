/*
 * An empty Unity component whose Start and Update do nothing.
 */
using UnityEngine;

public class S20BEffect : MonoBehaviour {
	
	void Start () {
		
	}
	
	void Update () {
		
	}
}
