/*
 * Sword passive: when the hero's HP falls below HpRemain percent while this sword is in use, the
 * hero turns immortal for the passive's level value in seconds, at most ImmortalTimes a level.
 */
using System;
using Sydelio.Common;

public class WarmogComponent : PassiveComponentBase
{
    private WarmogData _data;

    private float _value;

    private int _times;

    public override void Init(int swordSlot, Action<float, float, float, bool> startCoolDown, Action<float> setFill)
    {
        base.Init(swordSlot, startCoolDown, setFill);
        WeaType = WeaponPassiveType.Warmog;
        _data = DataManager.instance.UserWeaponData.WarmogData;
        _value = _data.GetPassiveViaLevel().Value;
        setFill(1f);
        EventDispatcher.AddListener(EventKey.OnHPChange, OnHPChange);
    }

    private void OnHPChange(object hpPercent)
    {
        var percent = (float)hpPercent * 100f;
        if (IsPause || percent <= 0f || percent >= _data.HpRemain || _times >= _data.ImmortalTimes) return;

        _times++;
        PlayerController.Instance.SetImmortal(_value, true);
        _startCoolDown(_value, 1f, 0f, true);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        EventDispatcher.RemoveListener(EventKey.OnHPChange, OnHPChange);
    }
}
