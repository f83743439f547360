/*
 * Holds game tuning values in a ScriptableObject asset made from the asset menu. Only the bool
 * toggles are stored per asset; the static and const ticket, stage, resume and revive limits come
 * from code alone.
 */
using DG.Tweening;
using UnityEngine;

[CreateAssetMenu(fileName = "GameConfig", menuName = "GameData/GameConfig")]
public class GameConfig : ScriptableObject
{
    /// <summary>
    /// Static rather than const, so these two can be changed at runtime; StoryMapSpecialItem reads
    /// SpecialPurchaseTimesMax to cap gem purchases.
    /// </summary>
    public static int SpecialGiveTicket = 1;
    public static int SpecialPurchaseTimesMax = 2;          // Số lượt mua tối đa theo ngày
    public const int StoryMapLevelBoss = 10;                // max stage in a level normal /enemy Mode
    public bool SalePackEnable;
    public bool LimitedPackEnable;
    public bool Event47Enable;
    public bool Shop47Expired;
    public const int ResumeCountTime = 3;
    public const float ReviveExpiredTime = 5f;              // thời gian hồi sinh
    public const int ReviveGemCost1 = 5;                    // số kim cương phải trả
    public const int ReviveGemCost2 = 15;                   // số kim cương phải trả 
}
