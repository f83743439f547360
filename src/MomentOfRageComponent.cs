/*
 * Hero passive: the lower the hero's HP, the more damage the sword deals, up to the max bonus at
 * no HP. The icon fills as HP drops.
 */
using System;
using Sydelio.Common;
using UnityEngine;

public class MomentOfRageComponent : PassiveComponentBase
{
    [SerializeField]
    private float _maxBonusPercent = 50f;

    private float _hpPercent = 1f;

    public override void Init(Action<float, float, float, bool> startCoolDown, Action<float> setFill)
    {
        base.Init(startCoolDown, setFill);
        CharType = CharacterPassiveType.MomentOfRage;
        setFill(0f);
        EventDispatcher.AddListener(EventKey.OnHPChange, OnHPChange);
    }

    private void OnHPChange(object hpPercent)
    {
        _hpPercent = (float)hpPercent;
        _setFill(1f - _hpPercent);
    }

    protected override void OnReAffect()
    {
        DoAffect(StatsCharacterManager.Affect.Damage, PercentOfDamage((1f - _hpPercent) * _maxBonusPercent));
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        EventDispatcher.RemoveListener(EventKey.OnHPChange, OnHPChange);
    }
}
