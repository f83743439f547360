using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class InventorySkinsContent : MonoBehaviour {
    [Header("Single Button")]
    [SerializeField] protected ButtonBase btnUnlockCoin;

    [SerializeField] protected ButtonBase btnUnlockGem; // unlock skin button

    [SerializeField] protected ButtonBase btnSkinItem; // hide and instantiate

    [Header("Other")]
    [SerializeField] protected RectTransform imgSelectedCard;
    [SerializeField] RectTransform skinItemContainer; // contain skin buttons

    protected List<ButtonBase> listBtnSkinItem; // list skin buttons
    private int currentCardSelect = -1;

    protected void SpawnBtnSkinItem(int count) {
        if (listBtnSkinItem == null) listBtnSkinItem = new List<ButtonBase>();
        for (int i = 0; i < count; i++) {
            var newBtnSkin = Instantiate(btnSkinItem, skinItemContainer);
            newBtnSkin.onClick.AddListener(() =>
            {
                SelectCard(newBtnSkin);
            });

            listBtnSkinItem.Add(newBtnSkin); // add new button to list
        }
    }

    /// <summary>
    /// if u wan to update this method, because it so specific, create a new method in the tree of inheritance.
    /// </summary>
    /// <param name="btnSkin"></param>
    protected virtual void SelectCard(ButtonBase btnSkin) {
        currentCardSelect = listBtnSkinItem.IndexOf(btnSkin);
    }

    public virtual void AssignVariable() { }

    /// <summary>
    /// add lisst to the each button
    /// </summary>
    public virtual void AssignEventToButton() { }

    public virtual void Awake() {
        this.AssignVariable();
        this.AssignEventToButton();
        SpawnBtnSkinItem(5);
    }
}
