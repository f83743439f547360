/*
 * Hero passive: when HP falls below 60% the hero blocks part of all damage for a while, then the
 * passive cools down.
 */
using System;
using System.Collections;
using Sydelio.Common;
using UnityEngine;

public class GuardiansRageComponent : PassiveComponentBase
{
    [SerializeField]
    private int _blockPercent = 30;

    [SerializeField]
    private float _duration = 5f;

    [SerializeField]
    private float _coolDown = 20f;

    public override void Init(Action<float, float, float, bool> startCoolDown, Action<float> setFill)
    {
        base.Init(startCoolDown, setFill);
        CharType = CharacterPassiveType.GuardiansRage;
        setFill(1f);
        EventDispatcher.AddListener(EventKey.OnHPBelow60, PrepareDoPassive);
    }

    protected override void DoPassive()
    {
        StartCoroutine(DoGuard());
    }

    private IEnumerator DoGuard()
    {
        // _isAffecting stays true through both the guard and the cooldown, 25 seconds with the
        // defaults.
        _isAffecting = true;
        PlayerController.Instance.UpdateBlockDmg(CharType, _blockPercent);
        // The icon drains from 1 to 0 over the guard, then refills from 0 to 1 over the cooldown.
        _startCoolDown(_duration, 1f, 0f, true);
        yield return new WaitForSeconds(_duration);
        PlayerController.Instance.UpdateBlockDmg(CharType, 0);
        _startCoolDown(_coolDown, 0f, 1f, false);
        yield return new WaitForSeconds(_coolDown);
        _isAffecting = false;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // This matches the listener added in Init. The block is cleared while the player exists,
        // so the 30% does not outlive a component destroyed mid-guard.
        EventDispatcher.RemoveListener(EventKey.OnHPBelow60, PrepareDoPassive);
        if (PlayerController.Instance != null)
        {
            PlayerController.Instance.UpdateBlockDmg(CharType, 0);
        }
    }
}
