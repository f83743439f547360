/*
 * Serializable coin or gem shop entry with display texts, cost, pack costs and an on flag
 * defaulting to true.
 */
using System;

[Serializable]
public class SMShopCoinGem
{
	public string Id;

	public string Name;

	public string Title;

	public string Image;

	public SMCoinGemPackEventType EventType;

	public CoinGemType type;

	public float cost;

	public SMPackShop[] PackShop;

	public int IntValue1;

	public int IntValue2;

	public float yPos;

	public bool isOn = true;
}
