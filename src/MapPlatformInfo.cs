/*
 * Serializable map platform with a start position, path waypoints and DOTween timing, easing and
 * loop settings.
 */
using System;
using DG.Tweening;
using UnityEngine;

[Serializable]
public class MapPlatformInfo
{
	public MapPlatformType Type;

	public Vector3 Position;

	public Vector3[] Waypoints;

	public float Duration;

	public float Delay;

	public Ease EaseType;

	public LoopType LoopType;
}
