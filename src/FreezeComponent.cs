/*
 * Sword passive: a hit may freeze the enemy for Duration seconds; the passive's level value is the
 * chance.
 */
using System;

public class FreezeComponent : PassiveComponentBase
{
    private FreezeData _data;

    private float _value;

    public override void Init(int swordSlot, Action<float, float, float, bool> startCoolDown, Action<float> setFill)
    {
        base.Init(swordSlot, startCoolDown, setFill);
        WeaType = WeaponPassiveType.Freeze;
        _data = DataManager.instance.UserWeaponData.FreezeData;
        _value = _data.GetPassiveViaLevel().Value;
        setFill(1f);
    }

    protected override void OnHitEnemy(Enemy enemy)
    {
        if (_data.IsExceptBoss && enemy.Type == EnemyType.MINIBOSS) return;
        if (!Utilities.GetDecision(_value)) return;

        enemy.TakeDebuff(new BuffDebuffInfor(BuffDebuffType.FREEZE, default(BuffDebuffScope), 0f, 0f, _data.Duration));
        _startCoolDown(_data.Duration, 1f, 0f, true);
    }
}
