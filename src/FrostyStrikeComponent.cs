/*
 * Hero passive: every few sword hits freeze the enemy hit for a while. The icon fills with the
 * hits counted.
 */
using System;
using UnityEngine;

public class FrostyStrikeComponent : PassiveComponentBase
{
    [SerializeField]
    private int _hitCount = 5;

    [SerializeField]
    private float _duration = 2f;

    private int _hits;

    public override void Init(Action<float, float, float, bool> startCoolDown, Action<float> setFill)
    {
        base.Init(startCoolDown, setFill);
        CharType = CharacterPassiveType.FrostyStrike;
        setFill(0f);
    }

    protected override void OnHitEnemy(Enemy enemy)
    {
        _hits++;
        if (_hits >= _hitCount)
        {
            _hits = 0;
            enemy.TakeDebuff(new BuffDebuffInfor(BuffDebuffType.FREEZE, default(BuffDebuffScope), 0f, 0f, _duration));
        }
        _setFill((float)_hits / _hitCount);
    }
}
