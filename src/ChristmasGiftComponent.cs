/*
 * Sword passive: with Rate percent chance a hit opens a gift that also strikes every other enemy
 * of that group within Radius tiles, for ConstDmg raised by the passive's level value in percent.
 */
using System;
using UnityEngine;

public class ChristmasGiftComponent : PassiveComponentBase
{
    private ChristmasGiftData _data;

    private float _value;

    public override void Init(int swordSlot, Action<float, float, float, bool> startCoolDown, Action<float> setFill)
    {
        base.Init(swordSlot, startCoolDown, setFill);
        WeaType = WeaponPassiveType.ChristmasGift;
        _data = DataManager.instance.UserWeaponData.ChristmasGiftData;
        _value = _data.GetPassiveViaLevel().Value;
        setFill(1f);
    }

    protected override void OnHitEnemy(Enemy enemy)
    {
        if (enemy.transform.parent == null || !Utilities.GetDecision(_data.Rate)) return;

        var damage = _data.ConstDmg * (1f + _value / 100f);
        foreach (var other in enemy.transform.parent.GetComponentsInChildren<Enemy>())
        {
            if (other != enemy && !other.IsDead()
                && Vector2.Distance(other.transform.position, enemy.transform.position) <= _data.Radius * 1.28f)
            {
                other.TakeDamage(damage, DamageTextType.Passive, true);
            }
        }
        _startCoolDown(0.5f, 0f, 1f, true);
    }
}
