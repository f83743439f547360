/*
 * The hero bag's extend panel: a card for each other hero's passive that the hero in the bag can take.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterExtendPassive : ExtendPanelPassiveBase
{
    [Header("Other")]
    [SerializeField]
    private RectTransform rectBtnContainer;

    private List<CharacterPassiveItem> listPassive;

    private int currentID;

    public Action<PassiveCharacterDataBase> OnExchangeCard;

    /// <summary>
    /// Read on each use, so it follows whatever DataManager holds at that moment.
    /// </summary>
    private GCharacterData userData => DataManager.instance.UserCharData;

    private void OnEnable()
    {
        // Card visibility is worked out again each time the panel opens.
        ShowListPassive();
    }

    protected override void ShowListPassive()
    {
        base.ShowListPassive();

        var current = userData.GetCharacter(currentID);
        foreach (var item in listPassive)
        {
            var id = item.PassiveData.InitialID;
            var level = userData.GetCharacter(id).currentLevel;
            // A card shows only for another hero at level 1 or more and no higher than the bag
            // hero, whose passive is neither lost nor already taken as an extra; e.g. a bag hero
            // at level 3 shows a level-2 hero, not a level-4 one.
            item.gameObject.SetActive(current != null && id != currentID && level >= 1 && level <= current.currentLevel
                                      && !passiveM.IsCharLostPassive(id) && !passiveM.IsCharHasOtherPassive(id));
        }
    }

    public override void Show(int currentID)
    {
        base.Show(currentID);

        this.currentID = currentID;
        // Show toggles: calling it while the panel is active hides the panel.
        gameObject.SetActive(!gameObject.activeInHierarchy);
    }

    public override void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SpawnBtnExtendPassive(CharacterPassiveItem btnPrefab)
    {
        // One card per hero in the data list, built once; ShowListPassive then hides the cards
        // that may not be taken.
        listPassive = new List<CharacterPassiveItem>();

        foreach (var character in userData.ListData.Datas)
        {
            var go = btnPrefab.Spawn(rectBtnContainer);
            go.transform.localScale = Vector3.one;

            var passive = userData.GetPassiveCharacter(character.ID);

            go.isExtendPassive = true;
            go.UpdateContent(passive);
            go.AssignEventChainButton(() =>
            {
                // passive is captured per card, so each click hands that card's own passive to
                // OnExchangeCard, then closes the panel.
                OnExchangeCard(passive);
                Hide();
            }, false);

            listPassive.Add(go);
        }
    }
}
