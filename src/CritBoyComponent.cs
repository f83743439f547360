/*
 * Sword passive: each enemy killed while this sword is in use, up to EnemyCount, adds the
 * passive's level value to the sword's critical chance for the rest of the level. The icon fills
 * with the kills counted.
 */
using System;
using Sydelio.Common;
using UnityEngine;

public class CritBoyComponent : PassiveComponentBase
{
    private CritBoyData _data;

    private float _value;

    private int _kills;

    public override void Init(int swordSlot, Action<float, float, float, bool> startCoolDown, Action<float> setFill)
    {
        base.Init(swordSlot, startCoolDown, setFill);
        WeaType = WeaponPassiveType.CritBoy;
        _data = DataManager.instance.UserWeaponData.CritBoyData;
        _value = _data.GetPassiveViaLevel().Value;
        setFill(0f);
        EventDispatcher.AddListener(EventKey.OnEnemyDie, OnEnemyDie);
    }

    private void OnEnemyDie(object enemy)
    {
        if (IsPause) return;

        _kills = Mathf.Min(_kills + 1, _data.EnemyCount);
        _setFill((float)_kills / _data.EnemyCount);
    }

    protected override void OnReAffect()
    {
        DoAffect(StatsCharacterManager.Affect.Crit, _kills * _value);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        EventDispatcher.RemoveListener(EventKey.OnEnemyDie, OnEnemyDie);
    }
}
