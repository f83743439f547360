/*
 * The sword's numbers in the sword bag's stats tab, with the next level's gain and the upgrade's cost.
 */
using DG.Tweening;
using Sydelio.Common;
using TMPro;
using UnityEngine;

public class DetailWeaponPanel : MonoFrame
{
    [SerializeField] private TextMeshProUGUI txtDamage;
    [SerializeField] private TextMeshProUGUI txtCritPercent;
    [SerializeField] private TextMeshProUGUI txtDmgCrit;
    [SerializeField] private TextMeshProUGUI txtExtraHP;
    [SerializeField] private TextMeshProUGUI txtUpgradeCost;
    [SerializeField] private MaterialPackContent materialPackContent;
    [SerializeField] private Color colorNotEnoughSpells;

    private const string nextFormat = " <color=green>+{0}</color>";

    public void UpdateContent(WeaponInfor weaponInfor, bool isUpgrade)
    {
        // Falls back to the first level's stats when the sword has no current level.
        var current = weaponInfor.GetCurrentLevelInfor() ?? weaponInfor.LevelInfors[0];
        var next = weaponInfor.GetNextLevelInfor();
        // Gains and cost appear only for an owned sword that has a further level; otherwise only
        // the current numbers are shown.
        var hasNext = next != null && weaponInfor.IsOwn;

        // Each gain is the next level's value minus the current one, shown in green. Damage 10-15
        // going to 12-18 shows '10-15 +2', counting the minimum only.
        txtDamage.text = current.DmgMin + "-" + current.DmgMax + (hasNext ? string.Format(nextFormat, next.DmgMin - current.DmgMin) : string.Empty);
        txtCritPercent.text = current.CritPercent + "%" + (hasNext ? string.Format(nextFormat, next.CritPercent - current.CritPercent) : string.Empty);
        txtDmgCrit.text = current.DmgCrit + "%" + (hasNext ? string.Format(nextFormat, next.DmgCrit - current.DmgCrit) : string.Empty);
        txtExtraHP.text = current.ExtraHP + (hasNext ? string.Format(nextFormat, next.ExtraHP - current.ExtraHP) : string.Empty);

        txtUpgradeCost.gameObject.SetActive(hasNext);
        if (hasNext)
        {
            txtUpgradeCost.text = next.Cost.ToString();
            // The cost takes the warning color only when it exceeds the sword spells held; an
            // equal amount stays white.
            txtUpgradeCost.color = next.Cost > PrefData.CurrentSpellsSword ? colorNotEnoughSpells : Color.white;
            materialPackContent.Update3Materials(weaponInfor.GetNextLevelMaterialNeed(weaponInfor.currentLevel));
        }
        else
        {
            // Hides the material list when there is no upgrade to show.
            materialPackContent.gameObject.SetActive(false);
        }

        if (isUpgrade)
        {
            // Kills any running scale tween first, so repeated upgrades restart the pop, which
            // scales from 1.1 back to 1 over 0.3 seconds.
            transform.DOKill();
            transform.localScale = Vector3.one * 1.1f;
            transform.DOScale(Vector3.one, 0.3f);
        }
    }
}
