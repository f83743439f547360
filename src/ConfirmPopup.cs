/*
 * A reusable yes/no dialog frame. Start wires both buttons once, and before each display one of
 * the two Init overloads sets the button layout, the texts, the callbacks and the hide flags. A
 * click runs the stored callback first and then hides the frame if that button's flag allows, so
 * the callback runs while the popup is still open. Show turns its data argument into the
 * tap-outside flag, and Back reads that flag to choose between a plain hide and the same path as
 * pressing No.
 */
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;
using Sydelio;
using DG.Tweening;
public class ConfirmPopup : MonoFrame
{
    /// <summary>
    /// Both callbacks are replaced on every Init. When one is null, its button only hides the
    /// popup, or does nothing if its hide flag is false.
    /// </summary>
    protected Action yesAction;
    protected Action noAction;
    [SerializeField]
    private ButtonBase yesBtn;
    [SerializeField]
    private ButtonBase noBtn;
    [SerializeField]
    private TextMeshProUGUI titleText;
    [SerializeField]
    private TextMeshProUGUI contentText;
    /// <summary>
    /// Both flags start as true and are overwritten by the Init overloads.
    /// </summary>
    private bool hideOnClickYes = true;
    private bool hideOnClickNo = true;
    protected override void Start()
    {
        base.Start();
        yesBtn.onClick.AddListener(OnButtonYesClicked);
        noBtn.onClick.AddListener(OnButtonNoClicked);
    }
    public void ReShow()
    {
    }
    public override void Show(object data = null, bool animated = false)
    {
        base.Show(data, animated);
        // Data is read as a boxed bool, and null counts as true. Tapping the background therefore
        // hides the popup unless false is passed.
        var tapToHide = (data == null || (bool)data);
        tapGroundToHide = tapToHide;
    }

    public void Init(Action yesAction, Action noAction, string content,string title = "",string leftBtnTitle = "Yes",string rightBtnTitle = "No", bool hideOnYes = true, bool hideOnNo = true)
    {
        // This restores the two-button layout at x = -210 and +210 and keeps each button's current
        // y. The single-button overload may have centred one button at x = 0 and hidden the other.
        yesBtn.rectTransform().anchoredPosition = new Vector2(-210f, yesBtn.rectTransform().anchoredPosition.y);
        noBtn.rectTransform().anchoredPosition = new Vector2(210f, noBtn.rectTransform().anchoredPosition.y);
        yesBtn.SetTitle(leftBtnTitle);
        noBtn.SetTitle(rightBtnTitle);
        yesBtn.gameObject.SetActive(true);
        noBtn.gameObject.SetActive(true);
        contentText.text = content;
        // An empty title hides the title object, but its text is still assigned.
        titleText.gameObject.SetActive(title != string.Empty);
        titleText.text = title;
        hideOnClickYes = hideOnYes;
        hideOnClickNo = hideOnNo;
      
        this.yesAction = yesAction;
        this.noAction = noAction;
    }

    public void Init(Action yesAction, string content, bool useOnlyOKButton = true, string title = "", bool hideWhenClick = true ) 
    {
        if (useOnlyOKButton)
        {
            noBtn.gameObject.SetActive(false);
            yesBtn.rectTransform().anchoredPosition = new Vector2(0f, yesBtn.rectTransform().anchoredPosition.y);
            yesBtn.SetTitle("确定");
            yesBtn.gameObject.SetActive(true);
        }
        else
        {
            // When useOnlyOKButton is false, the No button stands alone and yesAction is also
            // stored as noAction. The single button and the Back fallback then run the same
            // callback.
            yesBtn.gameObject.SetActive(false);
            noBtn.rectTransform().anchoredPosition = new Vector2(0f, noBtn.rectTransform().anchoredPosition.y);
            noBtn.SetTitle("确定");
            noBtn.gameObject.SetActive(true);
            this.noAction = yesAction;
            hideOnClickNo = hideWhenClick;
        }
        // hideOnClickNo changes only in the else branch. In the OK-button case it keeps whatever
        // the previous Init left.
        hideOnClickYes = hideWhenClick;
        titleText.gameObject.SetActive(title != string.Empty);
        titleText.text = title;
        contentText.text = content;
        
        this.yesAction = yesAction;
    }

    void OnButtonYesClicked()
    {
        if (yesAction != null)
        {
            yesAction();
        }
        if (hideOnClickYes)
        {
            Hide(true);
        }
    }

    void OnButtonNoClicked()
    {
        if (noAction != null)
        {
            noAction();
        }
        if (hideOnClickNo)
        {
            Hide(true);
        }
    }

    public override void Back(bool animate = true)
    {
        // With tap-outside hiding off, Back behaves like pressing No. It runs noAction and hides
        // only when hideOnClickNo is set.
        if (tapGroundToHide)
            Hide();
        else
            OnButtonNoClicked();
    }

}
