/*
 * Hero passive: when HP falls below 10% the hero heals part of the hero's HP at once, then the
 * passive cools down.
 */
using System;
using System.Collections;
using Sydelio.Common;
using UnityEngine;

public class SparkleComponent : PassiveComponentBase
{
    /// <summary>
    /// Heal size as a percent of the level's HP; 30 with 101 HP gives ceil(30.3) = 31.
    /// </summary>
    [SerializeField]
    private float _healPercent = 30f;

    [SerializeField]
    private float _coolDown = 30f;

    public override void Init(Action<float, float, float, bool> startCoolDown, Action<float> setFill)
    {
        base.Init(startCoolDown, setFill);
        CharType = CharacterPassiveType.Sparkle;
        setFill(1f);
        EventDispatcher.AddListener(EventKey.OnHPBelow10, PrepareDoPassive);
    }

    protected override void DoPassive()
    {
        var player = PlayerController.Instance;
        // A dead hero is not healed and no cooldown starts.
        if (player.CurrentHP <= 0) return;

        // _isAffecting stays true until the cooldown coroutine ends, 30 seconds by default.
        _isAffecting = true;
        player.DoHealHP(Mathf.CeilToInt(player.charInfor.CurrentLevelInfor.HP * _healPercent / 100f));
        StartCoroutine(CoolDown());
    }

    private IEnumerator CoolDown()
    {
        // The UI cooldown runs over the same span that the coroutine waits.
        _startCoolDown(_coolDown, 0f, 1f, false);
        yield return new WaitForSeconds(_coolDown);
        _isAffecting = false;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Removing the listener keeps a destroyed component from getting any more HP events.
        EventDispatcher.RemoveListener(EventKey.OnHPBelow10, PrepareDoPassive);
    }
}
