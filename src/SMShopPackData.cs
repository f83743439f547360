/*
 * Asset of limited packs that server settings update by pack id.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "SMShopPackData", menuName = "GameData/SMShopPackData")]
public class SMShopPackData : ScriptableObject
{
	public LimitedPackInfo[] limitedPacks;

	/// <summary>
	/// Settings whose PackID matches no pack are skipped. Matching packs take id, times and save
	/// percent, while price, name and the rest keep their asset values.
	/// </summary>
	public void UpdateFromServer(ServerSetting.PackSetting[] setting)
	{
		if (setting == null || setting.Length == 0)
		{
			return;
		}
		int i = 0;
		while (i < setting.Length)
		{
			ServerSetting.PackSetting packSetting = setting[i];
			LimitedPackInfo limitedPack = this.GetLimitedPack(packSetting.PackID);
			if (limitedPack != null)
			{
				limitedPack.UpdateFromServer(packSetting);
			}
			i++;
		}
	}

	public LimitedPackInfo GetLimitedPack(string id)
	{
		return Array.Find<LimitedPackInfo>(this.limitedPacks, (LimitedPackInfo i) => i.packID == id);
	}
}
