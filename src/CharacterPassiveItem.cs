/*
 * Shows one character passive slot. Setting PassiveData updates hasPassive and the visibility of
 * the chain and more-info buttons, then UpdateContent loads the icon and name. Awake stores the
 * starting icon sprite so that ClearData can put it back and empty the text.
 * AssignEventChainButton records allowHideChain and adds a listener; because the setter reads
 * allowHideChain, the flag only affects PassiveData assignments made afterwards.
 */
#region Namespace

using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

#endregion

public class CharacterPassiveItem : InventoryPassiveItem
{
    #region Public propertis

    public PassiveCharacterDataBase PassiveData
    {
        get => passiveData;
        set
        {
            passiveData = value;
            // hasPassive is read by the base SetContent, which only swaps in the lock or add icon
            // while it is false.
            hasPassive  = !(value == null);

            if (allowHideChain)
            {
                // With allowHideChain set, the chain button is visible only for an empty slot.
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

    private PassiveCharacterDataBase passiveData;
    private Sprite                   initialICon;

    #endregion

    #region MonoBehaviour functions

    private void Awake()
    {
        // Kept so ClearData can restore the sprite the icon had when Awake ran.
        initialICon = icon.sprite;
    }

    #endregion

    #region Public functions

    public void UpdateContent(PassiveCharacterDataBase infor)
    {
        PassiveData = infor;

        AssignNewInformation();
    }

    public void ClearData()
    {
        PassiveData = null;

        icon.sprite     = initialICon;
        txtContent.text = string.Empty;
    }

    public void AssignEventChainButton(Action action, bool allowHideChain)
    {
        this.allowHideChain = allowHideChain;

        // Listeners accumulate, so calling this twice makes each click run the action twice.
        btnChain.onClick.AddListener(() => { action.Invoke(); });
    }

    #endregion

    #region Private functions

    private void AssignNewInformation()
    {
        // passiveData must be non-null here; UpdateContent(null) would throw at this line.
        icon.sprite = Global.Instance.SpriteCache.GetPassiveCharacterUISprite(passiveData.ImgName);

        icon.GetComponent<FitSizeTool>().OnFitSize();

        txtContent.text = passiveData.Name;
    }

    #endregion
}
