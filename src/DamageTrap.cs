/*
 * Base component for traps that holds a damage amount, 20 by default.
 */
using UnityEngine;

public class DamageTrap : MonoBehaviour {

	// Properties
	public int Damage = 20;

}
