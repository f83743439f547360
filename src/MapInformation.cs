/*
 * ScriptableObject asset for one level: its type, start and finish points, main ground height,
 * boss, defend target and list of area sections.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu (fileName = "Level", menuName = "MapData/MapInfo", order = 0)]
public class MapInformation : ScriptableObject {

	public string Name;

	public MapType Type = default(MapType);

	public Vector3 StartPoint;

	public Vector3 FinishGatePoint;

	public float MainGroundYPos;

	public GameObject Boss;


	public Transform DefendTarget;

	public List<AreaInfo> Sections = new List<AreaInfo>();

	/// <summary>
	/// Resets only the type, start point and sections; every other field keeps its value.
	/// </summary>
	public void Clear () {
		Type = MapType.NORMAL;
		StartPoint = Vector3.zero;
		Sections = new List<AreaInfo>();
	}
}
