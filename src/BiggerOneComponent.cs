/*
 * Sword passive: with Rate percent chance a hit is a bigger one, dealing the passive's level
 * value more damage, in percent.
 */
using System;

public class BiggerOneComponent : PassiveComponentBase
{
    private BiggerOneData _data;

    private float _value;

    public override void Init(int swordSlot, Action<float, float, float, bool> startCoolDown, Action<float> setFill)
    {
        base.Init(swordSlot, startCoolDown, setFill);
        WeaType = WeaponPassiveType.BiggerOne;
        _data = DataManager.instance.UserWeaponData.BiggerOneData;
        _value = _data.GetPassiveViaLevel().Value;
        setFill(1f);
    }

    protected override void OnReAffect()
    {
        if (Utilities.GetDecision(_data.Rate))
        {
            DoAffect(StatsCharacterManager.Affect.Damage, PercentOfDamage(_value));
            _startCoolDown(0.5f, 0f, 1f, true);
        }
        else
        {
            EndAffect(StatsCharacterManager.Affect.Damage);
        }
    }
}
