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

        public int value
        {
            get { return m_Bits; }
            set { m_Bits = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Bits;
        }

        public static implicit operator LayerMask(int intVal)
        {
            return new LayerMask { m_Bits = intVal };
        }

        // -1 for a name no layer has.
        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(names, layerName);
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < 32 ? names[layer] : string.Empty;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = NameToLayer(layerName);
                if (layer != -1)
                {
                    mask |= 1 << layer;
                }
            }

            return mask;
        }
    }
}
