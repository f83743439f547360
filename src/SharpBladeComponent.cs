/*
 * Sword passive: a hit may cut off a share (1 / DivisorHP) of the enemy's remaining HP on top of
 * its damage; the passive's level value is the chance.
 */
using System;

public class SharpBladeComponent : PassiveComponentBase
{
    private SharpBladeData _data;

    private float _value;

    private Enemy _target;

    public override void Init(int swordSlot, Action<float, float, float, bool> startCoolDown, Action<float> setFill)
    {
        base.Init(swordSlot, startCoolDown, setFill);
        WeaType = WeaponPassiveType.SharpBlade;
        _data = DataManager.instance.UserWeaponData.SharpBladeData;
        _value = _data.GetPassiveViaLevel().Value;
        setFill(1f);
    }

    protected override void OnHitEnemy(Enemy enemy)
    {
        _target = enemy;
    }

    protected override void OnReAffect()
    {
        if (_target != null && !(_data.IsExceptBoss && _target.Type == EnemyType.MINIBOSS) && Utilities.GetDecision(_value))
        {
            DoAffect(StatsCharacterManager.Affect.Damage, EnemyHp(_target) / _data.DivisorHP);
            _startCoolDown(0.5f, 0f, 1f, true);
        }
        else
        {
            EndAffect(StatsCharacterManager.Affect.Damage);
        }
        _target = null;
    }
}
