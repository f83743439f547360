/// <summary>
/// Unity tag strings for tag checks; DropItem and its subclasses test GROUND and ROCK against
/// colliding objects.
/// </summary>
public class TagDefined {

	public const string UITag = "UI";
	public const string IngameTag = "Ingame";
	public const string ENEMY = "Enemy";
	public const string GROUND = "Ground";
	public const string ROCK = "Rock";
	public const string MOVING_GROUND = "MovingGround";
	public const string MOVABLEBOX = "MovableBox";
	public const string TRAP = "Trap";
	public const string DAMAGE_TRAP = "DamageTrap";
	public const string FIRE_SKILL = "FireSkill";
	public const string SELECT_PANEL = "SelectPanel";
	
	//Drop Item
	public const string COIN = "Coin";
	public const string HP_ITEM = "HPItem";
	/// <summary>
	/// Unlike the other tag values, this one is spelled in upper case with underscores, and a tag
	/// check must use it exactly.
	/// </summary>
	public const string MAX_HP_ITEM = "MAX_HP_ITEM";
}

/// <summary>
/// Layer names, a separate Unity namespace from tags: GROUND, ENEMY and ROCK reuse the tag strings
/// but must match entries in the project's layer list, not its tag list.
/// </summary>
public class LayerDefined {
	public const string CHARACTER = "Character";
	public const string SWORD = "Sword";
	public const string SWORD_EFFECT_SKILL = "SwordEffectSkill";
	public const string SKILL_ITEMS = "SkillItems";
	public const string GROUND_DAMAGE = "GroundDamage";
	public const string ENEMY = "Enemy";
	public const string GROUND = "Ground";
	public const string DEAD_ZONE = "DeadZone";
	public const string ENEMY_BULLET = "EnemyBullet";
	public const string ROCK = "Rock";
	public const string DROP_ITEM = "DropItem";
	public const string TRAP = "Trap";
	public const string GATE = "Gate";
	public const string BOSS = "Boss";
}
