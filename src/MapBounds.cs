/*
 * Serializable set of four edge coordinates for a map area: top, right, bottom and left.
 */
using UnityEngine;

[System.Serializable]
public class MapBounds {

	public float Top;
	public float Right; 
	public float Bottom;
	public float Left;
	
}
