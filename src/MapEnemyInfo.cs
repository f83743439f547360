/*
 * Serializable enemy placement: an id and a world position.
 */
using System;
using UnityEngine;

[Serializable]
public class MapEnemyInfo
{
	public int Id;

	public Vector3 Position;
}
