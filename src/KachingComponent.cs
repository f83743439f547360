/*
 * Hero passive: a coin the hero picks up may ring twice, dropping another coin of its value beside
 * the hero.
 */
using System;
using Sydelio.Common;
using UnityEngine;

public class KachingComponent : PassiveComponentBase
{
    [SerializeField]
    private float _chance = 20f;

    public override void Init(Action<float, float, float, bool> startCoolDown, Action<float> setFill)
    {
        base.Init(startCoolDown, setFill);
        CharType = CharacterPassiveType.Kaching;
        setFill(1f);
        EventDispatcher.AddListener(EventKey.OnPickCoinUp, OnPickCoinUp);
    }

    private void OnPickCoinUp(object data)
    {
        if (!Utilities.GetDecision(_chance)) return;

        var coinType = (CoinType)((object[])data)[0];
        DropItemSystem.Instance.SpawnCoin(PlayerController.Instance.transform.position + Vector3.up,
            CoinGemSystem.CoinValues[(int)coinType]);
        _startCoolDown(0.5f, 0f, 1f, true);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        EventDispatcher.RemoveListener(EventKey.OnPickCoinUp, OnPickCoinUp);
    }
}
