/*
 * Hero passive: the first death of a level brings the hero back (PlayerController sends Reborn
 * with its rise counter while the counter is 0). The hero revives with part of the HP, without
 * using up a paid revive; ReviveSucces is sent and the counter then marks the rise as used, so the
 * next death ends the game as usual.
 */
using System;
using Sydelio.Common;
using UnityEngine;

public class RiseComponent : PassiveComponentBase
{
    [SerializeField]
    private int _hpPercent = 50;

    public override void Init(Action<float, float, float, bool> startCoolDown, Action<float> setFill)
    {
        base.Init(startCoolDown, setFill);
        CharType = CharacterPassiveType.Rise;
        setFill(1f);
        EventDispatcher.AddListener(EventKey.Reborn, OnReborn);
    }

    private void OnReborn(object riseUpCount)
    {
        GameManager.Instance.Revive(_hpPercent, false);
        EventDispatcher.Dispatch(EventKey.ReviveSucces, riseUpCount);
        ((PlayerController.RiseUpCount)riseUpCount).count++;
        _setFill(0f);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        EventDispatcher.RemoveListener(EventKey.Reborn, OnReborn);
    }
}
