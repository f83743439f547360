/*
 * ScriptableObject asset that holds sprite arrays assigned in the inspector, grouped by category,
 * and hands them out by name or by position. Name lookups use Array.Find with case-sensitive
 * string.Equals and return the first match, or null if none matches. Each getter logs an error and
 * returns null when its array is null or empty. Integer overloads build a sprite name from ids and
 * then call the string overload. The achievement, boss-index and stage getters read array slots
 * directly, so the inspector order of those arrays matters.
 */
using System;

using Sydelio;
using Sydelio.Common;

using UnityEngine;

[CreateAssetMenu(fileName = "SpriteCache", menuName = "GameCache/SpriteCache")]
public class SpriteCache : ScriptableObject
{
    //Sword Asset
    [Header("Swords Pack")]
    [SerializeField]
    private Sprite[] swordSprites;
    [SerializeField]
    private Sprite[] passiveWeaponUISprites;
    /// <summary>
    /// Lookups append "ig" to the requested name, so these assets need that suffix.
    /// </summary>
    [SerializeField]
    private Sprite[] passiveWeaponIngameSprites;

    //Hero Asset
    [Header("Character UI Pack")]
    [SerializeField]
    private Sprite[] characterIconSprites;
    [SerializeField]
    private Sprite[] passiveCharacterUISprites;
    /// <summary>
    /// Names carry the same "ig" suffix as the in-game weapon sprites.
    /// </summary>
    [SerializeField]
    private Sprite[] passiveCharacterInGameSprites;

    
    //Pet Asset
    [Header("Pet UI Pack")]						
    [SerializeField]
    private Sprite[] petUISprites;

    /// <summary>
    /// Read both by exact name and by raw array index.
    /// </summary>
    [Header("Boss")]
    [SerializeField]
    private Sprite[] bossSprites;

    //Shop Asset
    [Header("Shop UI Pack")]					
    [SerializeField]
    private Sprite[] shopUISprites;

    //Other Assets
    [Header("Icons Pack")]
    [SerializeField]
    private Sprite[] achievementIcons;
    /// <summary>
    /// Matched by the name "avatar_" followed by the lowercased id.
    /// </summary>
    [SerializeField]
    private Sprite[] cacheEnemyIcons;
    /// <summary>
    /// Matched by the lowercased id, so asset names must be lowercase.
    /// </summary>
    [SerializeField]
    private Sprite[] cacheDropItemIcons;

    [Header("Common UI Pack")]
    [SerializeField]
    private Sprite[] commonUISprites;

    /// <summary>
    /// These two arrays are indexed by the EnemyMode value and must follow its declaration order.
    /// </summary>
    [Header("Stage EnemyMode")]
    [SerializeField]
    private Sprite[] enemyModeStageSprites;
    [SerializeField]
    private Sprite[] bossModeStageSprites;

    //Hero Methods
    public Sprite GetCharacterIconSprite(int cid, int sid = 1)
    {
        // For example, cid 3 and sid 2 give "c3_2", and the default sid gives "c3_1".
        return GetCharacterIconSprite(string.Format("c{0}_{1}", cid, sid));
    }

    private Sprite GetCharacterIconSprite(string spriteName)
    {
        if (characterIconSprites == null || characterIconSprites.Length == 0)
        {
            Logs.LogError("CharacterIconSprites is null or empty!");
            return null;
        }

        // Returns null when no name matches exactly, including on a case difference.
        return Array.Find(characterIconSprites, s => s.name.Equals(spriteName)); ;
    }

    public  Sprite GetPassiveCharacterUISprite(string spriteName)
    {
        if (passiveCharacterUISprites == null || passiveCharacterUISprites.Length == 0)
        {
            Logs.LogError("PassiveCharacterUISprites is null or empty!");
            return null;
        }

        return Array.Find(passiveCharacterUISprites, s => s.name.Equals(spriteName)); ;
    }

    public Sprite GetPassiveCharacterInGameSprite(string spriteName)
    {
        if (passiveCharacterInGameSprites == null || passiveCharacterInGameSprites.Length == 0)
        {
            Logs.LogError("PassiveCharacterUISprites is null or empty!");
            return null;
        }

        // The in-game variant is found by suffix: spriteName "p1" matches an asset named "p1ig".
        return Array.Find(passiveCharacterInGameSprites, s => s.name.Equals(spriteName + "ig")); ;
    }

    //Sword Methods
    public Sprite GetSwordSprite(int swordId, int swordSkinID = 1)
    {
        // For example, swordId 4 with the default skin gives "S4_1".
        return GetSwordSprite(string.Format("S{0}_{1}", swordId, swordSkinID));
    }

    public Sprite GetSwordSprite(string swordId)
    {
        if (swordSprites == null || swordSprites.Length == 0)
        {
            Logs.LogError("SwordSprites is null or empty!");
            return null;
        }

        return Array.Find(swordSprites, s => s.name.Equals(swordId));
    }

    public Sprite GetPassiveSwordUISprite(string spriteName)
    {
        if (passiveWeaponUISprites == null || passiveWeaponUISprites.Length == 0)
        {
            Logs.LogError("PassiveWeaponUISprites is null or empty!");
            return null;
        }

        return Array.Find(passiveWeaponUISprites, s => s.name.Equals(spriteName)); ;
    }

    public Sprite GetPassiveSwordIngameSprite(string spriteName)
    {
        if (passiveWeaponIngameSprites == null || passiveWeaponIngameSprites.Length == 0)
        {
            Logs.LogError("PassiveWeaponUISprites is null or empty!");
            return null;
        }

        // As with characters, the "ig" suffix selects the in-game art: "w2" matches "w2ig".
        return Array.Find(passiveWeaponIngameSprites, s => s.name.Equals(spriteName + "ig")); ;
    }

    //Pet Methods
    public Sprite GetPetSprite(string imgPet)
    {
        if (petUISprites == null || petUISprites.Length == 0)
        {
            Logs.LogError("SwordSprites is null or empty!");
            return null;
        }

        return Array.Find(petUISprites, s => s.name.Equals(imgPet));
    }

    //Boss Methods
    public Sprite GetBossUISprite(string spriteName)
    {
        if (bossSprites == null || bossSprites.Length == 0)
        {
            Logs.LogError("CharacterUISprites is null or empty!");
            return null;
        }

        return Array.Find(bossSprites, s => s.name.Equals(spriteName));
    }
    public Sprite GetBossUISprite(int index)
    {
        // The slot is only read after the emptiness checks have passed, because || short-circuits.
        // index must lie within the array bounds, and a null slot logs and returns null.
        if (bossSprites == null || bossSprites.Length == 0 || bossSprites[index] == null)
        {
            Logs.LogError("CharacterUISprites is null or empty!");
            return null;
        }

        return bossSprites[index];
    }


    //Other Methods
    public Sprite GetEnemyIcon(string id)
    {
        if (cacheEnemyIcons == null || cacheEnemyIcons.Length == 0)
        {
            Logs.LogError("_cacheEnemyIcons is null or empty!");
            return null;
        }

        // id is lowercased and prefixed, so "Goblin" looks for "avatar_goblin". id must not be
        // null.
        return Array.Find(cacheEnemyIcons, s => s.name.Equals(string.Format("avatar_{0}", id.ToLower())));
    }
    public Sprite GetDropItemIcon(string id)
    {
        if (cacheDropItemIcons == null || cacheDropItemIcons.Length == 0)
        {
            Logs.LogError("_cacheDropItemIcons is null or empty!");
            return null;
        }

        // Only lowercasing is applied here: "Gem_Red" looks for "gem_red".
        return Array.Find(cacheDropItemIcons, s => s.name.Equals(id.ToLower()));
    }

    public Sprite GetAchievementIcon(int id)
    {
        if (achievementIcons == null || achievementIcons.Length == 0)
        {
            Logs.LogError("achievementIcons is null or empty!");
            return null;
        }

        // id is 1-based and clamped to the array. With 10 icons, 0 gives the first icon, 3 gives
        // index 2 and 12 gives the last one.
        if (id < 1)
            id = 1;
        else if (id > achievementIcons.Length)
            id = achievementIcons.Length;

        return achievementIcons[id - 1];
    }

    //Shop Methods
    public Sprite GetShopUISprite(string spriteName)
    {
        if (shopUISprites == null || shopUISprites.Length == 0)
        {
            Logs.LogError("ShopUISprites is null or empty!");
            return null;
        }

        return Array.Find(shopUISprites, s => s.name.Equals(spriteName));
    }

    //Common Methods
    public Sprite GetCommonSprite(string spriteName)
    {
        if (commonUISprites == null || commonUISprites.Length == 0)
        {
            Logs.LogError("commonUISprites is null or empty!");
            return null;
        }

        return Array.Find(commonUISprites, s => s.name.Equals(spriteName));
    }

    public Sprite GetEnemyModeStage(EnemyMode eMode)
    {
        if (enemyModeStageSprites == null || enemyModeStageSprites.Length == 0)
        {
            Logs.LogError("enemyModeStageSprites is null or empty!");
            return null;
        }

        // The enum value is used as the index directly. It must be below the array length.
        return enemyModeStageSprites[(int)eMode];
    }

    public Sprite GetBossModeStage(EnemyMode eMode)
    {
        if (bossModeStageSprites == null || bossModeStageSprites.Length == 0)
        {
            Logs.LogError("bossModeStageSprites is null or empty!");
            return null;
        }

        // The same enum indexing as the enemy-mode stages, but over a separate array.
        return bossModeStageSprites[(int)eMode];
    }

    /// <summary>
    /// Sprite names held as constants for use with the name-based getters, which compare names
    /// exactly.
    /// </summary>
    public class CommonSprite
    {
        public const string Coin = "icon_coin";
        public const string Gem = "icon_gem";
        public const string WSpells = "spell_sword";
        public const string CSpells = "spell_hero";
        public const string PSpells = "spell_pet";
        public const string StarActive = "star_active";
        public const string StarInActive = "star_inactive";
        public const string Coin1 = "coin1";
    }
}
