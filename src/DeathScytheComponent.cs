/*
 * Sword passive: an enemy whose HP is down to the passive's level value in percent is reaped by
 * the next hit of this sword, which deals all of its remaining HP. The player and the pet then
 * stop attacking it (EndAttackEvent).
 */
using System;
using Sydelio.Common;

public class DeathScytheComponent : PassiveComponentBase
{
    private DeathScytheData _data;

    private float _value;

    private Enemy _target;

    public override void Init(int swordSlot, Action<float, float, float, bool> startCoolDown, Action<float> setFill)
    {
        base.Init(swordSlot, startCoolDown, setFill);
        WeaType = WeaponPassiveType.DeathScythe;
        _data = DataManager.instance.UserWeaponData.DeathScytheData;
        _value = _data.GetPassiveViaLevel().Value;
        setFill(1f);
    }

    protected override void OnHitEnemy(Enemy enemy)
    {
        _target = enemy;
    }

    protected override void OnReAffect()
    {
        if (_target != null && !(_data.IsExceptBoss && _target.Type == EnemyType.MINIBOSS) && _target.GetHPPercent() <= _value)
        {
            DoAffect(StatsCharacterManager.Affect.Damage, EnemyHp(_target));
            EventDispatcher.Dispatch(EventKey.EndAttackEvent, _target);
            _startCoolDown(0.5f, 0f, 1f, true);
        }
        else
        {
            EndAffect(StatsCharacterManager.Affect.Damage);
        }
        _target = null;
    }
}
