/*
 * Serializable spawn records that a map section stores for its contents. Enemies carry a type, a
 * transform and optional drop and coin overrides. Plain decorative objects carry a type and a
 * size, and barrels and chests carry their reward settings. Each constructor copies its arguments
 * directly into the public fields.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EnemyMapInfo {
	public EnemyTypeID Id;
	public Vector3 Position;
	public Vector3 Scale;
	public Quaternion Rotation;

	/// <summary>
	/// Left null by the shorter constructor; only the full constructor sets drop info and the coin
	/// override.
	/// </summary>
	public List<MaterialDropInfo> DropInfo;
	/// <summary>
	/// Paired with NewCoinValue; the shorter constructor leaves them at false and 0.
	/// </summary>
	public bool UseNewCoinValue = false;
	public int NewCoinValue = 0;
	public EnemyMapInfo(EnemyTypeID id, Vector3 position, Vector3 scale, Quaternion rotation) {
		Id = id;
		Position = position;
		Scale = scale;
		Rotation = rotation;
	}

	public EnemyMapInfo(EnemyTypeID id, Vector3 position, Vector3 scale, Quaternion rotation, List<MaterialDropInfo> dropInfo, bool useNewCoinValue, int newCoinValue) {
		Id = id;
		Position = position;
		Scale = scale;
		Rotation = rotation;
		DropInfo = dropInfo;
		UseNewCoinValue = useNewCoinValue;
		NewCoinValue = newCoinValue;
	}
}

[System.Serializable]
public class MapBasicObjectInfo {
	public string Name;
	public MapDecoType Type;
	public Vector2 Size;
	public Vector3 Position;
	public Vector3 Scale;
	public Quaternion Rotation;

	/// <summary>
	/// Parameters come in the order name, transform, type, size, which differs from the field
	/// order, so callers must follow the parameter list.
	/// </summary>
	public MapBasicObjectInfo (string name, Vector3 position, Vector3 scale, Quaternion rotation, MapDecoType type, Vector2 size) {
		Name = name;
		Position = position;
		Scale = scale;
		Rotation = rotation;
		Type = type;
		Size = size;
	}
}

/// <summary>
/// Spawn record for a barrel; Type uses the same BarrelType that Barrel checks to choose chest or
/// barrel behaviour.
/// </summary>
[System.Serializable]
public class BarrelInfo {
	public string Name;
	public BarrelType Type;
	public RewardSetting Setting;
	public Vector3 Position;
	public Vector3 Scale;
	public Quaternion Rotation;

	public BarrelInfo (string name, BarrelType type, RewardSetting setting, Vector3 position, Vector3 scale, Quaternion rotation) {
		Name = name;
		Type = type;
		Position = position;
		Scale = scale;
		Rotation = rotation;
		Setting = setting;
	}
}

/// <summary>
/// Spawn record for an in-game chest, typed by the same InGameChestType as the Chest component.
/// </summary>
[System.Serializable]
public class ChestInfo {
	public string Name;
	public InGameChestType Type;
	public RewardSetting Setting;
	public Vector3 Position;
	public Vector3 Scale;
	public Quaternion Rotation;

	public ChestInfo (string name, InGameChestType type, RewardSetting setting, Vector3 position, Vector3 scale, Quaternion rotation) {
		Name = name;
		Type = type;
		Setting = setting;
		Position = position;
		Scale = scale;
		Rotation = rotation;
	}
}
