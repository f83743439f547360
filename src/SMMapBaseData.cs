/*
 * Serializable pair of a map number and its name.
 */
using System;

[Serializable]
public class SMMapBaseData
{
	public int Map;

	public string Name;
}
