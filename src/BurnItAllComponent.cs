/*
 * Sword passive: with BurnChance percent chance a hit sets the enemy on fire for Duration seconds,
 * burning the passive's level value of HP each second.
 */
using System;

public class BurnItAllComponent : PassiveComponentBase
{
    private BurnItAllData _data;

    private float _value;

    public override void Init(int swordSlot, Action<float, float, float, bool> startCoolDown, Action<float> setFill)
    {
        base.Init(swordSlot, startCoolDown, setFill);
        WeaType = WeaponPassiveType.BurnItAll;
        _data = DataManager.instance.UserWeaponData.BurnItAllData;
        _value = _data.GetPassiveViaLevel().Value;
        setFill(1f);
    }

    protected override void OnHitEnemy(Enemy enemy)
    {
        if (!Utilities.GetDecision(_data.BurnChance)) return;

        enemy.TakeDebuff(new BuffDebuffInfor(BuffDebuffType.BURN, default(BuffDebuffScope), _value, 1f, _data.Duration));
        _startCoolDown(_data.Duration, 1f, 0f, true);
    }
}
