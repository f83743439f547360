/*
 * Serializable shop pack description, priced as IAP by default. UpdateFromServer ignores a null
 * setting and otherwise overwrites only the id, the open and end times and the save percent.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

[Serializable]
public class BasePackInfo
{
	public string packID;

	public string name;

	public ProductType packType;

	public string openTime;

	public string endTime;

	public float price;

	public int savePercent;

	public SMCurreny currency = SMCurreny.IAP;

	public void UpdateFromServer(ServerSetting.PackSetting setting)
	{
		if (setting == null)
		{
			return;
		}
		this.packID = setting.PackID;
		this.openTime = setting.OpenTime;
		this.endTime = setting.EndTime;
		this.savePercent = setting.SavePercent;
	}
}
