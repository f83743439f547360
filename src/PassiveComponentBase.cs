/*
 * Base of the hero and sword passives that PassiveManager adds in battle. A sword passive keeps its
 * sword slot (1 or 2) and is paused while the other sword is in use; a hero passive works on the sword in use.
 */
using System;
using Sydelio.Common;
using UnityEngine;

public abstract class PassiveComponentBase : MonoBehaviour
{
    /// <summary>
    /// The backing field of IsPause. Set it through the property so that OnPauseChanged runs.
    /// </summary>
    private bool _isPause;

    public bool IsPause
    {
        get { return _isPause; }
        set
        {
            _isPause = value;
            // Runs on every set, even when the value does not change.
            OnPauseChanged();
        }
    }

    public CharacterPassiveType CharType { get; set; }

    public WeaponPassiveType WeaType { get; set; }

    /// <summary>
    /// While this is true, PrepareDoPassive skips DoPassive. Subclasses set it.
    /// </summary>
    protected bool _isAffecting;

    /// <summary>
    /// Slot 1 or 2 for a sword passive. It stays 0 for a hero passive, which then follows the sword
    /// in use.
    /// </summary>
    protected int _swordSlot;

    protected Action<float, float, float, bool> _startCoolDown;

    protected Action<float> _setFill;

    public virtual void Init(Action<float, float, float, bool> startCoolDown, Action<float> setFill)
    {
        _startCoolDown = startCoolDown;
        _setFill = setFill;
        // Both listeners are removed in OnDestroy, so a subclass that overrides OnDestroy must
        // call the base.
        EventDispatcher.AddListener(EventKey.OnReAffectPassive, OnReAffectPassive);
        EventDispatcher.AddListener(EventID.ON_ENEMY_TAKE_DAMAGE_PLAYER, OnEnemyTakeDamage);
    }

    /// <summary>
    /// The slot is stored before the base Init runs, so it is already set when the listeners are
    /// added.
    /// </summary>
    public virtual void Init(int swordSlot, Action<float, float, float, bool> startCoolDown, Action<float> setFill)
    {
        _swordSlot = swordSlot;
        Init(startCoolDown, setFill);
    }

    protected void PrepareDoPassive()
    {
        // DoPassive is skipped while paused or while an effect is running.
        if (IsPause || _isAffecting) return;
        DoPassive();
    }

    protected virtual void DoPassive()
    {
    }

    protected virtual void OnReAffect()
    {
    }

    protected virtual void OnHitEnemy(Enemy enemy)
    {
    }

    protected virtual void OnPauseChanged()
    {
    }

    private void OnReAffectPassive()
    {
        if (IsPause) return;
        OnReAffect();
    }

    private void OnEnemyTakeDamage(object data)
    {
        if (IsPause) return;
        // The payload must be an object array whose first element is the Enemy.
        OnHitEnemy((Enemy)((object[])data)[0]);
    }

    protected int Sword
    {
        // A fixed slot wins. Otherwise the slot in use is read at each call, so a hero passive
        // follows the sword being switched.
        get { return _swordSlot != 0 ? _swordSlot : (PlayerController.Instance.UsingSwordSlot1 ? 1 : 2); }
    }

    protected Enum PassiveType
    {
        // The key under which StatsCharacterManager records the effect: WeaType for a sword
        // passive, CharType for a hero passive.
        get { return _swordSlot != 0 ? (Enum)WeaType : CharType; }
    }

    protected float PercentOfDamage(float percent)
    {
        // For example, a sword with DmgBase 200 and a percent of 25 returns 50.
        return Singleton<StatsCharacterManager>.Instance.GetSword(Sword).DmgBase * percent / 100f;
    }

    protected void DoAffect(StatsCharacterManager.Affect kind, float value)
    {
        Singleton<StatsCharacterManager>.Instance.DoAffect(PassiveType, kind, value, Sword, null);
    }

    protected void EndAffect(StatsCharacterManager.Affect kind)
    {
        Singleton<StatsCharacterManager>.Instance.DoEndEffect(PassiveType, kind, Sword, null);
    }

    protected static float EnemyHp(Enemy enemy)
    {
        // GetHPPercent is on a 0 to 100 scale. For example, 40 percent of a 500 max gives 200 HP.
        return enemy.GetHPPercent() * enemy._maxHP / 100f;
    }

    public virtual void OnDestroy()
    {
        EventDispatcher.RemoveListener(EventKey.OnReAffectPassive, OnReAffectPassive);
        EventDispatcher.RemoveListener(EventID.ON_ENEMY_TAKE_DAMAGE_PLAYER, OnEnemyTakeDamage);
    }
}
