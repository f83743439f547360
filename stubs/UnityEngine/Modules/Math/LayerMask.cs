// Stand-in for UnityEngine (Unity engine): LayerMask — a bit mask of layers, with the game's layer names (Ground is 8, as S16EffectSword sets it).
namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] names = new string[32]
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Ground", "Character", "Sword", "SwordEffectSkill", "SkillItems", "GroundDamage", "Enemy", "DeadZone",
            "EnemyBullet", "Rock", "DropItem", "Trap", "Gate", "Boss", "EnemyWeapon", "",
            "", "", "", "", "", "", "", "",
        };

        [SerializeField] private int m_Bits;

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Bits;
        }

        // -1 for a name no layer has.
        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(names, layerName);
        }
    }
}
