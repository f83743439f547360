/*
 * Hero passive: the sword in use has a higher critical chance.
 */
using System;
using UnityEngine;

public class EyeOnThePrizeComponent : PassiveComponentBase
{
    [SerializeField]
    private float _critPercent = 10f;

    public override void Init(Action<float, float, float, bool> startCoolDown, Action<float> setFill)
    {
        base.Init(startCoolDown, setFill);
        CharType = CharacterPassiveType.EyeOnThePrize;
        setFill(1f);
    }

    protected override void OnReAffect()
    {
        DoAffect(StatsCharacterManager.Affect.Crit, _critPercent);
    }
}
