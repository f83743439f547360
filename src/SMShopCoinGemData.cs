/*
 * Editor-creatable asset holding the list of coin and gem shop entries.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SMShopCoinGemData", menuName = "GameData/SMShopCoinGemData", order = 2)]
public class SMShopCoinGemData : ScriptableObject
{
	public List<SMShopCoinGem> ListGemCoin = new List<SMShopCoinGem>();
}
