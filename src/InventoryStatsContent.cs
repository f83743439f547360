/*
 * Base for an inventory's passive and stats tab, holding the reset, upgrade and description
 * buttons, the built-in passive info button and a list of support-passive slots. Awake wires the
 * reset and description buttons and runs AssignVariable, which calls the SetValuesFix hook. It
 * then requests two slots, which subclasses create by overriding SpawnBtnSupportPassive. Two
 * helpers fill description templates, replacing '*' with a level value and '#' with fixed values.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class InventoryStatsContent<T> : MonoBehaviour, IPointerEnterHandler {
    [Header("Inner Single Button")]
    [SerializeField] protected ButtonBase btnReset;

    [SerializeField] protected ButtonBase btnUpgrade;

    [SerializeField] protected ButtonBase btnDesc;

    [Header("Button Inventory Info")]
    [SerializeField] protected ButtonBase btnInventoryInfo;
    [SerializeField] protected Image bgBtnInventoryInfo;
    [SerializeField] protected Image bg1BtnInventoryInfo;
    [SerializeField] protected TextMeshProUGUI txtLine;
    [SerializeField] protected TextMeshProUGUI txtNamePassive;
    [SerializeField] protected TextMeshProUGUI txtExtendPassiveInfo;


    [Header("List Support Passive")]
    [SerializeField] protected RectTransform btnPassiveContainer;
    [SerializeField] protected GameObject btnSupportPassive;

    [Header("Extend Panel")]
    protected GameObject extendPassiveGameObject;

    [SerializeField] protected ResetStatsPanel resetStatsPanel;

    protected const string desLowerLvl2 = "被动技能在2级时解锁";

    [Header("Use Cache")]
    protected GameObject btnPassiveSelecting;
    protected List<GameObject> listBtnPassive;
    protected int costResetPassive;

    protected PassiveManager pasM;

    protected virtual void SetValuesFix() { }


    /// <summary>
    /// Each '*' is replaced by valueViaLvl, and the index skips past the inserted text: "Deal *%"
    /// with 12.5 becomes "Deal 12.5%". Number formatting follows the current culture.
    /// </summary>
    protected string convertedDescription(string format, float valueViaLvl) {
        // convert description with * representing value 
        for (int i = 0; i < format.Length; i++) {
            if (format[i] == '*') {
                var valueString = valueViaLvl.ToString();
                format = format.Remove(i, 1);
                format = format.Insert(i, valueString);
                var jumpDistane = valueString.Length;
                i += jumpDistane - 1;
            }
        }
        return format;
    }

    /// <summary>
    /// Each '#' takes the next entry of valuesFix in order, so "# then #" with {3, 5} gives "3 then
    /// 5". More '#' than values throws an index error. The result is written back through ref.
    /// </summary>
    protected void SetValueFixToDes(ref string format, float[] valuesFix) {
        for (int i = 0, j = 0; i < format.Length; i++) {
            if (format[i] == '#') {
                var valueString = valuesFix[j].ToString();
                format = format.Remove(i, 1);
                format = format.Insert(i, valueString);
                var jumpDistane = valueString.Length;
                i += jumpDistane - 1;
                j++;
            }
        }
    }

    /// <summary>
    /// Called when state change for stop interacting with it
    /// </summary>
    /// <param name="state"></param>
    protected virtual void IgnoreAllButton(bool state) {
        // True disables the info button and passes the same flag to every passive item.
        // listBtnPassive must already exist, which Awake ensures.
        btnInventoryInfo.interactable = !state;
        foreach (var passive in listBtnPassive) {
            passive.GetComponent<InventoryPassiveItem>().IgnoreAllButton(state);
        }
    }

    protected void OnClicked(GameObject buttonbase, string extend, bool state) {
        // While the extend panel is open, the recorded selection stays unchanged.
        if (extendPassiveGameObject.activeInHierarchy)
            return;

        btnPassiveSelecting = buttonbase;
    }

    /// <summary>
    ///  chỉ cập nhật img name trong bag, k chạm đến cái khác
    /// </summary>
    protected void SetImgPassiveInfor(bool isChar, string imgName, int currentLevel) {
        var imgBtnInvenInfo = btnInventoryInfo.transform.GetChild(0);
        // Child 0 holds the passive icon, taken from the character or sword sprite cache. Child 1
        // is shown only below level 1.
        imgBtnInvenInfo.GetComponent<Image>().sprite = isChar ? Global.Instance.SpriteCache.GetPassiveCharacterUISprite(imgName)
            : Global.Instance.SpriteCache.GetPassiveSwordUISprite(imgName);
        imgBtnInvenInfo.GetComponent<FitSizeTool>().OnFitSize();
        btnInventoryInfo.transform.GetChild(1).gameObject.SetActive(currentLevel < 1);
    }

    protected void OnShowExtendBuildInPassive(bool isShow, string name, string extendContent) {
        bg1BtnInventoryInfo.gameObject.SetActive(isShow);
        txtLine.gameObject.SetActive(isShow);

        // Texts are assigned even when hiding, so they are ready the next time the panel is shown.
        txtNamePassive.text = name;
        txtNamePassive.gameObject.SetActive(isShow);

        txtExtendPassiveInfo.text = extendContent;
        txtExtendPassiveInfo.gameObject.SetActive(isShow);
    }

    private void OnResetPassiveClicked() {
        // Passes OnYesResetClicked as the callback, together with the cost as text.
        resetStatsPanel.UpdateAndShowResetPanel(OnYesResetClicked, costResetPassive.ToString());
    }

    protected virtual void OnYesResetClicked() { }

    public void OnPointerEnter(PointerEventData eventData) {
        // Re-records the current selection and passes whether the hovered object is the extend
        // panel or a passive chain button.
        OnClicked(btnPassiveSelecting, string.Empty, AllowShowPassiveExtend(eventData.pointerEnter.gameObject));
    }


    #region Assign Event Listener
    private void AssignEventButton() {
        btnReset.onClick.AddListener(OnResetPassiveClicked);
    }
    #endregion

    protected virtual void AssignVariable() {
        SetValuesFix();
    }

    /// <summary>
    /// init button that allow assign both room stat and upgrade content
    /// </summary>
    public virtual void Awake() {
        AssignEventButton();
        AssignVariable();
        SpawnBtnSupportPassive(2);
        btnDesc.onClick.AddListener(() =>
        {
            // Needs a child named Board that has a ScrollImageComponent. Each click flips its
            // visibility and replays the scroll.
            var scroll = btnDesc.transform.Find("Board").gameObject;
            scroll.SetActive(!scroll.activeInHierarchy);
            scroll.GetComponent<ScrollImageComponent>().DoScroll(0.15f);
        });
    }

    /// <summary>
    /// True while the extend panel is open, or when the pointer is that panel or the chain button
    /// of any passive slot.
    /// </summary>
    private bool AllowShowPassiveExtend(GameObject pointer) {
        // scenario 1: toggle passive extend info panel by pointing and clicking passive button.
        if (extendPassiveGameObject.activeInHierarchy)
            return true;

        if (pointer == extendPassiveGameObject.gameObject)
            return true;

        for (int i = 0; i < listBtnPassive.Count; i++) {
            if (pointer == listBtnPassive[i].GetComponent<InventoryPassiveItem>().btnChain.gameObject)
                return true;
        }

        return false;
    }

    protected virtual void SpawnBtnSupportPassive(int count) {
        // The base version ignores count and only creates an empty list, so any subclass that
        // shows slots must fill it.
        listBtnPassive = new List<GameObject>();
    }

    /// <summary>
    /// show the passive slot at current room
    /// </summary>
    protected virtual void ShowPassiveSlot(int currentLevel) {
        // Needs at least two slots. A chain shows when its level threshold (4, then 7) is reached
        // or hiding is disallowed, and only if the slot has no passive. For example, level 5 opens
        // the first slot only.
        var passive1 = listBtnPassive[0].GetComponent<InventoryPassiveItem>();
        var passive2 = listBtnPassive[1].GetComponent<InventoryPassiveItem>();
        passive1.btnChain.gameObject.SetActive((currentLevel >= 4 || !passive1.allowHideChain) && !passive1.hasPassive);
        passive2.btnChain.gameObject.SetActive((currentLevel >= 7 || !passive2.allowHideChain) && !passive2.hasPassive);

        passive1.SetContent(currentLevel < 4, currentLevel >= 4 ? "未解锁" : "5级解锁");
        passive2.SetContent(currentLevel < 7, currentLevel >= 7 ? "未解锁" : "8级解锁");
    }

    const string unlockAt5 = "在5级时解锁";
    const string unlockAt8 = "在8级时解锁";
    const string unlocked = "已解锁";

    /// <summary>
    /// Default is zero of SMCurreny.Coin.
    /// </summary>
    protected virtual Tuple<SMCurreny, int> ComputeCostAttach() { return new Tuple<SMCurreny, int>(SMCurreny.Coin, 0); }
}
