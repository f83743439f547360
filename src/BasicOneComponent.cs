/*
 * Sword passive: after each cooldown (TimeCoolDown, in milliseconds) the sword deals more damage
 * for Duration seconds.
 */
using System;
using System.Collections;
using UnityEngine;

public class BasicOneComponent : PassiveComponentBase
{
    private BasicOneData _data;

    private float _value;

    public override void Init(int swordSlot, Action<float, float, float, bool> startCoolDown, Action<float> setFill)
    {
        base.Init(swordSlot, startCoolDown, setFill);
        WeaType = WeaponPassiveType.BasicOne;
        _data = DataManager.instance.UserWeaponData.BasicOneData;
        _value = _data.GetPassiveViaLevel().Value;
        StartCoroutine(DoBasicOne());
    }

    private IEnumerator DoBasicOne()
    {
        while (true)
        {
            // The wait and the cooldown display both use TimeCoolDown / 1000, e.g. 5000 ms gives 5
            // seconds; the active phase below passes the 0 and 1 arguments reversed.
            _startCoolDown(_data.TimeCoolDown / 1000f, 0f, 1f, false);
            yield return new WaitForSeconds(_data.TimeCoolDown / 1000f);
            // _isAffecting changes only in this loop; OnReAffect reads it to apply or remove the
            // damage boost.
            _isAffecting = true;
            _startCoolDown(_data.Duration, 1f, 0f, true);
            yield return new WaitForSeconds(_data.Duration);
            _isAffecting = false;
        }
    }

    /// <summary>
    /// Applies the boost only inside the Duration window and removes it the rest of the time.
    /// </summary>
    protected override void OnReAffect()
    {
        if (_isAffecting)
        {
            DoAffect(StatsCharacterManager.Affect.Damage, PercentOfDamage(_value));
        }
        else
        {
            EndAffect(StatsCharacterManager.Affect.Damage);
        }
    }
}
