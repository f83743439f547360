/*
 * The sword bag's right side: the stats and skins tabs of an owned sword, and the craft content
 * of a sword not owned yet, which opens without tabs (index BtnTabs.Length).
 */
using UnityEngine;

public class WeaponExtendContent : InventoryExtendBase
{
    [Header("List Content")]
    public WeaponStatsContent StatsContent;
    public WeaponSkinsContent SkinsContent;
    public WeaponCraftContent CraftContent;

    public override void AssignVariable()
    {
        base.AssignVariable();
        contents = new RectTransform[] { StatsContent.GetComponent<RectTransform>(), SkinsContent.GetComponent<RectTransform>(),
        CraftContent.GetComponent<RectTransform>()
        };
    }

    public override void Awake()
    {
        base.Awake();
        OnTheBtnTabSelected(0);
    }
}
