/*
 * Sword passive: the sword deals the passive's level value more damage, in percent, to the big
 * enemies (mini bosses).
 */
using System;

public class BigHammerComponent : PassiveComponentBase
{
    private float _value;

    private Enemy _target;

    public override void Init(int swordSlot, Action<float, float, float, bool> startCoolDown, Action<float> setFill)
    {
        base.Init(swordSlot, startCoolDown, setFill);
        WeaType = WeaponPassiveType.BigHammer;
        _value = DataManager.instance.UserWeaponData.BigHammerData.GetPassiveViaLevel().Value;
        setFill(1f);
    }

    protected override void OnHitEnemy(Enemy enemy)
    {
        _target = enemy;
    }

    protected override void OnReAffect()
    {
        if (_target != null && _target.Type == EnemyType.MINIBOSS)
        {
            DoAffect(StatsCharacterManager.Affect.Damage, PercentOfDamage(_value));
        }
        else
        {
            EndAffect(StatsCharacterManager.Affect.Damage);
        }
        _target = null;
    }
}
