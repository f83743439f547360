/*
 * Sword passive: an enemy this sword hits drops more coins when it dies, the passive's level
 * value in percent of its coin value (Enemy.UpdateBonusCoin).
 */
using System;
using UnityEngine;

public class GoldenBoomnerangComponent : PassiveComponentBase
{
    private float _value;

    public override void Init(int swordSlot, Action<float, float, float, bool> startCoolDown, Action<float> setFill)
    {
        base.Init(swordSlot, startCoolDown, setFill);
        WeaType = WeaponPassiveType.GoldenBoomerang;
        _value = DataManager.instance.UserWeaponData.GoldenBoomerangData.GetPassiveViaLevel().Value;
        setFill(1f);
    }

    protected override void OnHitEnemy(Enemy enemy)
    {
        if (enemy.enemyInfo == null) return;

        var coinValue = enemy.UseNewCoinValue ? enemy.NewCoinValue : enemy.enemyInfo.CurrentMode.CoinValue;
        enemy.UpdateBonusCoin(WeaType, Mathf.CeilToInt(coinValue * _value / 100f));
    }
}
