/*
 * A HUD singleton that hosts popups; the first instance registers itself and is kept across scene
 * loads. ShowPopup clones a prefab, keeps it only if it carries the requested MonoFrame type, and
 * shows it. ShowConfirmPopup reuses the scene's ConfirmPopup unless that one is already among the
 * shown frames; in that case it clones a copy so dialogs can stack. Every frame, Escape with no
 * Menu instance and no current frame leads to LongClass's on_app_exit.
 */
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Sydelio;
using DG.Tweening;
using System;
public class Popup : HUD
{
    [Header("Popup")]
    [SerializeField]
    private ConfirmPopup ConfirmPopup;

    public RatePopup RatePopup;

    public static Popup Instance { get; private set; }

    protected override void OnAwake()
    {
        // Only the first Popup to wake becomes Instance and is kept across scene loads.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
    }

    protected override void OnUpdate()
    {
        // CreateInstance runs every frame, before on_app_exit is reached through mInstance.
        LongClass.CreateInstance();
        if (Input.GetKeyUp(KeyCode.Escape) && Menu.Instance == null && CurrentFrame == null)
        {
             LongClass.mInstance.on_app_exit();
        }
    }

    public void ShowPopup<T>(GameObject popupPrefab, object data = null, Transform parent = null, bool dissmissCurrent = true) where T : MonoFrame
    {
        var popup = Clone<T>(popupPrefab, parent);
        if (popup != null)
        {
            Show(popup, data, dissmissCurrent, false, true);
        }
        GetComponent<Canvas>().worldCamera = Camera.main;
    }

    private MonoFrame Clone<T>(GameObject prefab, Transform parent = null) where T : MonoFrame
    {
        // The clone goes under the given parent or under Popup itself. It is then moved last so it
        // draws on top and stretched to fill.
        GameObject go = prefab.Spawn(parent != null ? parent : transform);
        go.transform.SetAsLastSibling();
        go.transform.localScale = Vector3.one;
        (go.transform as RectTransform).SetFullStretchOffset();
        T frame = go.GetComponent<T>();
        // A clone that has the requested T is flagged IsInstance. Otherwise the spawned object is
        // destroyed and null is returned, which ShowPopup skips.
        if (frame != null)
        {
            frame.IsInstance = true;
        }
        else
        {
            Destroy(go);
        }
        return frame;
    }

    public void ShowConfirmPopup(Action yesAction,Action noAction,string content,string title = "",bool tapToHide = true,string leftBtnTitle = "Yes", string rightBtnTitle = "No")
    {
        ConfirmPopup cp = null;
        // If the ConfirmPopup is already shown, a copy is cloned under the same parent so the open
        // dialog keeps its callbacks.
        if (Contains<ConfirmPopup>(this.ConfirmPopup))
        {
            cp = (ConfirmPopup)(this.Clone<ConfirmPopup>(this.ConfirmPopup.gameObject, this.ConfirmPopup.transform.parent));
        }
        else
        {
            cp = ConfirmPopup;
        }
        cp.transform.SetAsLastSibling();
        // No hide flags are passed, so both buttons hide on click. tapToHide is sent as Show data,
        // which ConfirmPopup reads as a boxed bool.
        cp.Init(yesAction, noAction, content,title,leftBtnTitle,rightBtnTitle);
        Show(cp, tapToHide);
    }
    public void ShowConfirmPopup(Action yesAction, string content, bool useOnlyOKButton = true, string title = "", bool hideWhenButton = true)
    {
        ConfirmPopup cp = null;
        if (Contains<ConfirmPopup>(this.ConfirmPopup))
        {
            cp = (ConfirmPopup)(this.Clone<ConfirmPopup>(this.ConfirmPopup.gameObject, this.ConfirmPopup.transform.parent));
        }
        else
        {
            cp = ConfirmPopup;
        }
        cp.transform.SetAsLastSibling();
        cp.Init(yesAction, content, useOnlyOKButton, title, hideWhenButton);
        // Data true is passed here, so tapping outside always hides this single-button variant.
        Show(cp,true,true,true);
    }
    public void ShowQuitGamePopup()
    {
        ShowConfirmPopup(Global.Instance.QuitGame, null, "你确定?","离开", true, "是的", "取消");
    }
    public bool AnyFrameActive()
    {
        return CurrentFrame !=null;
    }
}
