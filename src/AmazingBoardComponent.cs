/*
 * Sword passive: while this sword is in use, each blow the hero takes has Chance percent chance
 * to be blocked by the passive's level value in percent (PlayerController.UpdateBlockDmg with a
 * chance and a percent).
 */
using System;

public class AmazingBoardComponent : PassiveComponentBase
{
    private AmazingBoardData _data;

    private float _value;

    public override void Init(int swordSlot, Action<float, float, float, bool> startCoolDown, Action<float> setFill)
    {
        base.Init(swordSlot, startCoolDown, setFill);
        WeaType = WeaponPassiveType.AmazingBoard;
        _data = DataManager.instance.UserWeaponData.AmazingBoardData;
        _value = _data.GetPassiveViaLevel().Value;
        setFill(1f);
    }

    protected override void OnPauseChanged()
    {
        PlayerController.Instance.UpdateBlockDmg(WeaType, IsPause ? 0 : _data.Chance, (int)_value);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (PlayerController.Instance != null)
        {
            PlayerController.Instance.UpdateBlockDmg(WeaType, 0, 0);
        }
    }
}
