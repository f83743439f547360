/*
 * Shows the count of one spell type (sword, hero or pet), reading it from PrefData and choosing
 * the matching KeyEvent for the CurrencyInfo base. ReloadSpells switches the type at runtime. It
 * unhooks the old listener, sets the new key, listens again and dispatches the current count so
 * the display refreshes at once. A click opens the material bag page for the type that was set
 * when Start ran.
 */
using Sydelio.Common;
using UnityEngine;
using UnityEngine.Events;

public class SpellInfo : CurrencyInfo
{
    [SerializeField] private SpellType spellType;

    protected override int CurrentValue
    {
        get
        {
            switch (spellType)
            {
                case SpellType.Sword:
                    return PrefData.CurrentSpellsSword;
                case SpellType.Hero:
                    return PrefData.CurrentSpellsHero;
                case SpellType.Pet:
                    return PrefData.CurrentSpellsPet;
            }

            // Only a value outside the three enum members reaches this line, and it shows zero.
            return 0;
        }
    }

    protected override void SetUpKeyEvent()
    {
        switch (spellType)
        {
            case SpellType.Sword:
                KeyEvent = 4;
                break;
            case SpellType.Hero:
                KeyEvent = 5;
                break;
            case SpellType.Pet:
                KeyEvent = 6;
                break;
            default:
                // None of the enum's members maps to -1. Only an out-of-range value lands here.
                KeyEvent = -1;
                break;
        }
    }

    public void ReloadSpells(SpellType type)
    {
        // RemoveEvent runs before spellType changes, so it still sees the old type's KeyEvent.
        RemoveEvent();
        spellType = type;
        SetUpKeyEvent();
        ListenEvent();

        if (spellType == SpellType.Sword)
        {
            EventDispatcher.Dispatch(EventKey.OnSpellsSwordChange, PrefData.CurrentSpellsSword);
        }
        else if (spellType == SpellType.Hero)
        {
            EventDispatcher.Dispatch(EventKey.OnSpellsHeroChange, PrefData.CurrentSpellsHero);
        }
        else if (spellType == SpellType.Pet)
        {
            EventDispatcher.Dispatch(EventKey.OnSpellsPetChange, PrefData.CurrentSpellsPet);
        }
    }

    /// <summary>
    /// The click target is fixed here. A later ReloadSpells changes the count shown but not the bag
    /// page that opens.
    /// </summary>
    private void Start()
    {
        var btn = GetComponent<ButtonBase>();
        if (spellType == SpellType.Sword)
        {
            btn.onClick.AddListener(delegate { Menu.Instance.ShowMaterialBagPanel(InventoryPageType.Sword); });
        }
        else if (spellType == SpellType.Hero)
        {
            btn.onClick.AddListener(delegate { Menu.Instance.ShowMaterialBagPanel(InventoryPageType.Hero); });
        }
        else if (spellType == SpellType.Pet)
        {
            btn.onClick.AddListener(delegate { Menu.Instance.ShowMaterialBagPanel(InventoryPageType.Pet); });
        }
    }

    public enum SpellType
    {
        Sword,
        Hero,
        Pet
    }
}
