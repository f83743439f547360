/*
 * Sword passive: each step of a running combo adds the passive's level value to the sword's
 * damage, in percent.
 */
using System;

public class AttackingComponent : PassiveComponentBase
{
    private float _value;

    public override void Init(int swordSlot, Action<float, float, float, bool> startCoolDown, Action<float> setFill)
    {
        base.Init(swordSlot, startCoolDown, setFill);
        WeaType = WeaponPassiveType.Attacking;
        _value = DataManager.instance.UserWeaponData.AttackingData.GetPassiveViaLevel().Value;
        setFill(1f);
    }

    protected override void OnReAffect()
    {
        var combo = Math.Max(PlayerController.Instance.CurrentComboState - 1, 0);
        DoAffect(StatsCharacterManager.Affect.Damage, PercentOfDamage(_value * combo));
    }
}
