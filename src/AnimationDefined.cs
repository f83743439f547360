/*
 * Gathers the names that animation code refers to by field instead of by literal: player animation
 * names as string constants, static slot-attack names that stay null until other code assigns
 * them, integer tracking ids, and event names, ten of which carry the SpineEvent attribute from
 * Spine.Unity. Only the values and attributes live here; choosing and playing animations happens
 * elsewhere.
 */
using Spine.Unity;

public class AnimationDefined {
	public const string IDLE = "Idle_01";
	public const string IDLESTYLE = "Idle_02";
	public const string RUN = "Run_01";
	public const string WALK = "Walk";
	public const string JUMP1 = "Jump_01";
	public const string JUMP11 = "Jump_11";
	public const string JUMP2 = "Jump_02";
	public const string JUMP12 = "Jump_12";
	public const string Dead01 = "Dead_01";
	public const string HIT = "Hit";
	
	/// <summary>
	/// Field names and values do not follow one pattern (the S1 values end in _1 and _2, most
	/// others in _01), so refer to the field instead of building a name by concatenating a suffix.
	/// </summary>
	public const string ACTION_S1_01 = "Action_S1_1";
	public const string ACTION_S1_02 = "Action_S1_2";
	
	public const string ACTION_S2_01 = "Action_S2_01";
	public const string ACTION_S2_02 = "Action_S2_02";
	public const string ACTION_S2_03 = "Action_S2_03";

	public const string ACTION_S3_01 = "Action_S3_02";
	public const string ACTION_S3_02 = "Action_S3_02";

	public const string ACTION_S4_01 = "Action_S4_01";
	public const string ACTION_S4_02 = "Action_S4_02";
	
	public const string ACTION_S5_01 = "Action_S5_01";
	
	public const string ACTION_S6_01 = "Action_S6_01";
	public const string ACTION_S6_02 = "Action_S6_02";
	
	public const string ACTION_S7_01 = "Action_S7_01";
	
	public const string ACTION_S9_01 = "Action_S9_01";
	
	public const string ACTION_S10_01 = "Action_S10_01";
	
	public const string ACTION_S14_01 = "Action_S14_02"; 
	
	public const string ACTION_S18_01 = "Action_S18_01";
	
	public const string ACTION_S20_01 = "Action_S20_01";
	public const string ACTION_S20_02 = "Action_S20_02";

	public const string ACTION_S21_01 = "Action_S21_01";
	public const string ACTION_S21_02 = "Action_S21_02";

	public const string ACTION_S22_01 = "Action_S22_01";
	public const string ACTION_S22_02 = "Action_S22_02";
	
	public const string ACTION11 = "Action_11";
	public const string ACTION12 = "Action_12";
	public const string ACTION13 = "Action_13";
	
	public const string ACTION05_01 = "Action_05_01";
	public const string ACTION06_01 = "Action_06_01";
	
	/// <summary>
	/// Its value shares the Action_Out prefix with AnimationEventDefined.ACTION_OUT, but this field
	/// holds an animation name, not an event name.
	/// </summary>
	public const string GO_GATE = "Action_Out_02";

	/// <summary>
	/// These are static and not const, unlike the names above: each starts as null and holds
	/// whatever value other code last assigned, shared by every user of the class.
	/// </summary>
	public static string SLOT2ATTACK1;
	public static string SLOT2ATTACK1CRIT;
	public static string SLOT2ATTACK2;
	public static string SLOT2ATTACK3;
	public static string SLOT2ATTACK3BONUS;
	public static string SLOT2ATTACK4;

	public static string SLOT1ATTACK1;
	public static string SLOT1ATTACK1CRIT;
	public static string SLOT1ATTACK2;
	public static string SLOT1ATTACK3;
	public static string SLOT1ATTACK3BONUS;
	public static string SLOT1ATTACK4;

}

/// <summary>
/// Integer ids, not names, and not contiguous (0, 1, 3, 4, 5, 6, 7, then 20 to 23, plus 41 and 52),
/// so treat them as labels and not as an index range.
/// </summary>
public class AnimationTrackingDefined {
	public const int IDLE = 0;
	public const int RUN = 1;
	public const int WALK = 3;
	public const int JUMP1 = 4;
	public const int JUMP11 = 41;
	public const int JUMP2 = 5;
	public const int JUMP12 = 52;
	public const int ACTION1 = 6;
	public const int ACTION2 = 7;
	
	public const int ACTION_S2 = 20;
	/// <summary>
	/// Derived from ACTION_S2, so ACTION_S2_01 is 20 + 1 = 21; changing the base moves all three
	/// derived values with it.
	/// </summary>
	public const int ACTION_S2_01 = ACTION_S2 + 1;
	public const int ACTION_S2_02 = ACTION_S2 + 2;
	public const int ACTION_S2_03 = ACTION_S2 + 3;
}

/// <summary>
/// Event name strings; the first ten fields are marked with SpineEvent from Spine.Unity, while the
/// six action out/go fields at the end carry no attribute.
/// </summary>
public class AnimationEventDefined
{
	[SpineEvent]
	public const string ACTION_DAMAGE = "Action_Dame";

	[SpineEvent]
	public const string ACTION_OUT = "Action_Out";

	[SpineEvent]
	public const string SWORD_OUT = "Sword_Ef_Out";

	[SpineEvent]
	public const string ACTION_BLINK = "Action_Blink";

	[SpineEvent]
	public const string BOX_SHOT_ACTION = "Box_Shot_Action";

	[SpineEvent]
	public const string BOX_SHOT_OUT = "Box_Shot_Out";

	[SpineEvent]
	public const string JUMP_ACTION = "Jump_Action";

	[SpineEvent]
	public const string JUMP_MAX = "Jump_Max";

	[SpineEvent]
	public const string JUMP_OUT = "Jump_Out";

	[SpineEvent]
	public const string DASH_BEGIN = "Dash_Begin";

	public const string ACTION_S6_01_OUT = "Action_S6_Out";

	/// <summary>
	/// The S9 values use a zero-padded "S09" although the field names do not.
	/// </summary>
	public const string ACTION_S9_OUT = "Action_S09_Out";

	public const string ACTION_S9_GO = "Action_S09_Action";

	public const string ACTION_S13_OUT = "Action_S13_Out";

	public const string ACTION_S14_OUT = "Action_S14_Out";

	public const string ACTION_S16_OUT = "Action_S16_Out";
}
