/*
 * Serializable cost entry: a currency type and an amount.
 */
using System;

[Serializable]
public class SMPackShop
{
	public CoinGemType Currency;

	public int Cost;
}
