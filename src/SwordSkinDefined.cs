/// <summary>
/// Sword skin names for S1 to S19 as string constants, with S18 and S19 holding HL-prefixed names
/// instead of an S number.
/// </summary>
public class SwordSkinDefined
{
	public const string SWORD_S1 = "Sword_S1_Basic";
	public const string SWORD_S2 = "Sword_S2_Rusty";
	public const string SWORD_S3 = "Sword_S3_Rapier";
	public const string SWORD_S4 = "Sword_S4_Broad";
	public const string SWORD_S5 = "Sword_S5_Assassin";
	public const string SWORD_S6 = "Sword_S6_Bumerang";
	public const string SWORD_S7 = "Sword_S7_Fire";
	public const string SWORD_S8 = "Sword_S8_Thirsting";
	public const string SWORD_S9 = "Sword_S9_Thirsting";
	public const string SWORD_S10 = "Sword_S10_Ice";
	public const string SWORD_S11 = "Sword_S11_Lightbane";
	public const string SWORD_S12 = "Sword_S12_Draughtbane";
	public const string SWORD_S13 = "Sword_S13_Storm_Breaker";
	public const string SWORD_S14 = "Sword_S14_Katana";
	public const string SWORD_S15 = "Sword_S15_Blinkstrike";
	public const string SWORD_S16 = "Sword_S16_Dragonfang";
	public const string SWORD_S17 = "Sword_S17_Gold_Reaver";
	public const string SWORD_S18 = "Sword_HL1_Soul_Hunger";
	public const string SWORD_S19 = "Sword_HL2_Vampire_Rapier";
}

/// <summary>
/// Caps sword upgrades at level 8 as a compile-time constant, which code compiled against it
/// embeds.
/// </summary>
public class SwordLevelDefined
{
	public const int MAX_LEVEL = 8;
}
