/*
 * Sword passive: every third hit of the sword deals BonusDmgPercent more damage, plus the
 * passive's level bonus. The icon fills with the hits counted.
 */
using System;

public class TrinityPowerComponent : PassiveComponentBase
{
    private TrinityPowerData _data;

    private float _value;

    private int _hits;

    public override void Init(int swordSlot, Action<float, float, float, bool> startCoolDown, Action<float> setFill)
    {
        base.Init(swordSlot, startCoolDown, setFill);
        WeaType = WeaponPassiveType.TrinityPower;
        _data = DataManager.instance.UserWeaponData.TrinityPowerData;
        _value = _data.GetPassiveViaLevel().Value;
        setFill(0f);
    }

    protected override void OnReAffect()
    {
        _hits = (_hits + 1) % 3;
        if (_hits == 0)
        {
            DoAffect(StatsCharacterManager.Affect.Damage, PercentOfDamage(_data.BonusDmgPercent + _value));
        }
        else
        {
            EndAffect(StatsCharacterManager.Affect.Damage);
        }
        _setFill(_hits / 3f);
    }
}
