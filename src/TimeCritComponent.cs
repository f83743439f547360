/*
 * Hero passive: the longer the hero goes without a sword hit, the higher the critical chance of
 * the next one, up to the max after the charge time. A hit spends the charge.
 */
using System;
using UnityEngine;

public class TimeCritComponent : PassiveComponentBase
{
    [SerializeField]
    private float _maxCritPercent = 30f;

    [SerializeField]
    private float _chargeTime = 5f;

    private float _time;

    public override void Init(Action<float, float, float, bool> startCoolDown, Action<float> setFill)
    {
        base.Init(startCoolDown, setFill);
        CharType = CharacterPassiveType.TimeCrit;
    }

    private void Update()
    {
        _time += Time.deltaTime;
        _setFill(Mathf.Min(_time / _chargeTime, 1f));
    }

    protected override void OnReAffect()
    {
        DoAffect(StatsCharacterManager.Affect.Crit, Mathf.Min(_time / _chargeTime, 1f) * _maxCritPercent);
        _time = 0f;
    }
}
