/*
 * Sword passive: with StealPercent percent chance a hit steals coins from the enemy, the
 * passive's level value of them, dropped where the enemy stands.
 */
using System;
using UnityEngine;

public class GreedSwordComponent : PassiveComponentBase
{
    private GreedSwordData _data;

    private float _value;

    public override void Init(int swordSlot, Action<float, float, float, bool> startCoolDown, Action<float> setFill)
    {
        base.Init(swordSlot, startCoolDown, setFill);
        WeaType = WeaponPassiveType.GreedSword;
        _data = DataManager.instance.UserWeaponData.GreedSwordData;
        _value = _data.GetPassiveViaLevel().Value;
        setFill(1f);
    }

    protected override void OnHitEnemy(Enemy enemy)
    {
        if (!Utilities.GetDecision(_data.StealPercent)) return;

        DropItemSystem.Instance.SpawnCoin(enemy.transform.position + Vector3.up, Mathf.CeilToInt(_value));
        _startCoolDown(0.5f, 0f, 1f, true);
    }
}
