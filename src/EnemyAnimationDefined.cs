/// <summary>
/// Animation name strings for regular enemies and, in the second class, for bosses, so code can
/// refer to a field instead of a literal. Several fields share a value and some values are spelled
/// unlike their field names, so always go through the field.
/// </summary>
public class EnemyAnimationDefined {
	public const string IDLE = "Idle_01";
	public const string IDLE11 = "Idle_11";
	public const string IN = "In";
	public const string UP = "Up";
	public const string DOWN = "Dow";
	public const string PREPARE_RUN = "Prepare_Run_02";
	public const string RUN = "Run_01";
	/// <summary>
	/// RUN and RUN1 both hold "Run_01"; either field yields the same string.
	/// </summary>
	public const string RUN1 = "Run_01";
	public const string RUN2 = "Run_02";
	public const string RUN_STOP = "Run_Stop_01";
	public const string MOVE1 = "Move_01";
	public const string WALK = "Walk_01";
	public const string JUMP1 = "Jump_01";
	public const string JUMP11 = "Jump_11";
	public const string JUMP2 = "Jump_02";
	public const string JUMP12 = "Jump_12";
	public const string STUN = "Stun";

	/// <summary>
	/// HIT0 is the bare "Hit", while HIT holds "Hit_01".
	/// </summary>
	public const string HIT0 = "Hit";
	public const string HIT = "Hit_01";
	public const string HIT2 = "Hit_02";
	
	public const string ACTION = "Action_01";
	public const string ATTACK_01 = "Attack_01";
	public const string ATTACK_11 = "Attack_11";
	/// <summary>
	/// The prepare fields use two different prefixes, "Prepare_" and "Pre_", which never match each
	/// other in an exact string comparison.
	/// </summary>
	public const string PREPARE_ACTION_1 = "Prepare_Action_01";
	public const string PREPARE_ATTACK_RUN_1 = "Prepare_Attack_Run_01";
	public const string PREPARE_ATTACK = "Pre_Attack";
	public const string PREPARE_ATTACK_01 = "Pre_Attack_01";
	public const string PREPARE_ATTACK_1 = "Prepare_Attack_01";
	public const string PREPARE_ATTACK_2 = "Prepare_Attack_02";
	public const string TEMP_ATTACK_01 = "Temp_Attack_01";
	public const string ACTION2 = "Action_02";
	public const string ACTION3 = "Action_03";
	public const string ACTION4 = "Action_04";
	public const string ACTION_01_S3 = "Action_01_S3";
	public const string ACTION_02_S3 = "Action_02_S3";
	
	public const string DEAD = "Dead";
	public const string DEAD1 = "Dead_01";
}

/// <summary>
/// Boss names overlap with the enemy ones in places: HIT is "Hit_01" in both classes, and ACTION1
/// and ACTION2 here equal EnemyAnimationDefined.ACTION and ACTION2.
/// </summary>
public class BossAnimationDefined {
	public const string IDLE0 = "Idle_00";
	public const string IDLE1 = "Idle_01";
	public const string IDLE2 = "Idle_02";
	public const string IDLE_ACTION_AFTER_HIT = "Idle_Action_01";
	/// <summary>
	/// IDLE_ACTION1 to IDLE_ACTION3 put "Idle" last in the string, while IDLE_ACTION_AFTER_HIT puts
	/// it first.
	/// </summary>
	public const string IDLE_ACTION1 = "Action_01_Idle";
	public const string IDLE_ACTION2 = "Action_02_Idle";
	public const string IDLE_ACTION3 = "Action_03_Idle";

	public const string HIT = "Hit_01";
	public const string HIT_ACTION1 = "Hit_Action_01";
	public const string HIT_ACTION2 = "Hit_Action_02";

	public const string ACTION1 = "Action_01";
	public const string ACTION2 = "Action_02";
	public const string ACTION3 = "Action_03";
	public const string ACTION4 = "Action_04";

	public const string DEAD_01 = "Dead_01";
	public const string DEAD_02 = "Dead_02";
}
