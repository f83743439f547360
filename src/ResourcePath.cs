/*
 * Relative asset paths without file extensions, grouped by kind: data assets, maps, prefabs,
 * effects, sprites, textures, fonts and UI prefabs. Values ending in "/" are folder prefixes that
 * callers complete with an asset name, while the rest name a single asset. Because they are const,
 * any code compiled against them embeds the string values.
 */
using System;
public class ResourcePath
{
    public const string PrefabDataPath = "Data/References/PrefabData";
    public const string PrefabCachedPath = "Data/References/PrefabCache";

    /// <summary>
    /// Folder prefixes: each trailing slash means a file name is appended, so removing it would run
    /// the folder and file names together.
    /// </summary>
    public const string TutorialMapPath = "Maps/Tutorial/";
    public const string MiniModeMapPath = "Maps/Minimode/Level/";
    public const string HalloweenMapPath = "Maps/Halloween/Level/";
    public const string DecoPath = "Maps/Decorations/";
    public const string EnemyPath = "Prefabs/Enemies/";
    public const string ChestPath = "Prefabs/Items/Chests/";
    public const string GrassPath = "Prefabs/Grasses/Grass";
    public const string GrassPlaform = "Prefabs/Platforms/Grass";
    public const string BarrelPath = "Prefabs/Items/Barrels/";
    public const string GatesPath = "Prefabs/Items/Gates/";
    public const string ItemFinishGate = "Prefabs/Items/FinishGate";
    public const string ChangeAreaGate = "Prefabs/Items/ChangeAreaGate";
    public const string SwordEffectPath = "Effects/Prefabs/";

    public const string Achievement = "Prefabs/Achievement/Achievement";


    public const string SpriteSwords = "Sprites/SwordUI";
    public const string SpriteSwordPreviewUI = "Sprites/SwordPreviewUI";
    public const string SpritePassiveSwordUI = "Sprites/PassiveSwordUI";

    public const string SpriteShopUI = "Sprites/ShopUI";
    public const string SpriteCharacterUI = "Sprites/CharacterSkin";
    public const string SpritePassiveCharacterUI = "Sprites/PassiveCharacterUI";
    public const string SpriteEnemyIcons = "Sprites/EnemyIcons";
    public const string SpriteDropItems = "Sprites/DropItems";
    public const string SpriteDropItemsHalloween = "Sprites/DropItemsHalloween";
    /// <summary>
    /// Ends in an underscore rather than a slash, so callers append a suffix that completes the
    /// file name itself.
    /// </summary>
    public const string SpriteEnemyIconsAvatar = "Sprites/EnemyIcons/UI_selectlevel_info_avatar_";

    public const string TextureDropItems = "Textures/DropItems/";
    public const string TextureSkins = "Textures/Skins/";
    
    public const string FontClashRegularBlueType = "Fonts/Clash-Regular-Blue-Type";
    public const string FontClashRegularBlueTypeOff = "Fonts/Clash-Regular-Blue-TypeOff";

    public const string AchievementData = "Data/AchievementData";
    /// <summary>
    /// Unlike the other Data entries, MapData is a folder prefix that takes a map file name.
    /// </summary>
    public const string MapData = "Data/MapData/";
    public const string MisstionData = "Data/MissionData";
    public const string MapSelectionData = "Data/SMMapSelectionData";
    
    public const string WeaponData = "Data/WeaponData";
    public const string SkinData = "Data/SMSkinData";
    public const string CharacterData = "Data/CharacterData";
    public const string PetData = "Data/PetData";
    public const string MaterialData = "Data/MaterialData";

    //Halloween
    public const string HalloweenData = "Data/Halloween/HalloweenData";
    public const string HalloweenShopData = "Data/Halloween/HalloweenShopData";

    public const string UtilitiesPanel = "Prefabs/UI/UtilitiesPanel";
    public const string DebugLogCanvas = "Prefabs/UI/DebugLogCanvas";
    public const string LoadingIndicator = "Prefabs/UI/LoadingIndicator";
    public const string CharacterUI = "Prefabs/UI/CharacterUI/CharacterUI";
    public const string NoticePopup = "Prefabs/UI/Popups/NoticePopup";
    public const string SkinAnimShop = "Prefabs/UI/Shop/SkinAnimShop";

    public const string HLHowToPlayPopup = "Prefabs/UI/Popups/HowtoplayPopup";
    public const string HLNoticeFloor = "Prefabs/UI/Popups/NoticeFloor";
    public const string HLBuffPopup = "Prefabs/UI/Popups/HalloweenBuffPopup";
    public const string HLEndPopup = "Prefabs/UI/Popups/HalloweenEndGame";
}
