/*
 * Weapon counterpart of the character passive slot. The PassiveData setter updates hasPassive and
 * toggles the chain and more-info buttons, UpdateContent then loads the sword sprite and name, and
 * ClearData resets the icon to the lock sprite. AssignEventChainButton stores allowHideChain for
 * later PassiveData assignments and adds a listener.
 */
#region Namespace

using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

#endregion

public class WeaponPassiveItem : InventoryPassiveItem
{
    #region Public propertis

    public PassiveWeaponDataBase PassiveData
    {
        get => passiveData;
        set
        {
            passiveData = value;
            // hasPassive drives the base SetContent, which only draws the empty-slot look while it
            // is false.
            hasPassive  = !(value == null);

            if (allowHideChain)
            {
                btnChain.gameObject.SetActive(!hasPassive);
            }

            if (!isExtendPassive)
            {
                btnMoreInfo.gameObject.SetActive(hasPassive);
            }
        }
    }

    #endregion

    #region Public variables

    #endregion

    #region Private variables

    private PassiveWeaponDataBase passiveData;

    #endregion

    #region Public functions

    public void UpdateContent(PassiveWeaponDataBase infor)
    {
        PassiveData = infor;

        AssignNewInformation();
    }

    public void ClearData()
    {
        PassiveData = null;

        // Unlike the character slot, clearing shows the lock sprite and leaves txtContent
        // unchanged.
        icon.sprite = lockIcon;
        icon.GetComponent<FitSizeTool>().OnFitSize();
    }

    public void AssignEventChainButton(Action action, bool allowHideChain)
    {
        this.allowHideChain = allowHideChain;

        // Listeners accumulate; each call adds one more.
        btnChain.onClick.AddListener(() => { action.Invoke(); });
    }

    #endregion

    #region Private functions

    private void AssignNewInformation()
    {
        // passiveData must be non-null here; UpdateContent(null) would throw.
        icon.sprite = Global.Instance.SpriteCache.GetPassiveSwordUISprite(passiveData.ImgName);

        icon.GetComponent<FitSizeTool>().OnFitSize();
        txtContent.text = passiveData.Name;
    }

    #endregion
}
