/*
 * Serializable gate placement: a gate type and a position.
 */
using System;
using UnityEngine;

[Serializable]
public class MapGateInfo
{
	public MapGateType Type;

	public Vector3 Position;
}
