/*
 * Runs a guided tutorial over the menu UI. A dark mask covers the screen, and the current target
 * button's Canvas overrides sorting so it draws above the mask, with an animated arrow reparented
 * onto it. Clicks on tutorial buttons arrive as a Canvas through the OnButtonStepClicked event. A
 * coroutine compares that Canvas with each known target to pick the next one to highlight, and
 * some branches also check currentStep. Between steps a character with a speech panel can slide
 * in; while it talks, Update advances lines from ConversationTut on taps and the arrow is hidden.
 * Start must run before SetStep or any click, because it builds the step list and caches the mask
 * colour and the arrow references.
 */
using DG.Tweening;
using Sydelio.Common;
using Sydelio.Optimization;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TutorialControlUI:Singleton<TutorialControlUI> {
    /// <summary>
    /// Selects which runtime canvas SetOtherCanvas registers; none matches no branch there, so
    /// nothing is done.
    /// </summary>
    public enum otherCanvas {none, craftSuccess, claimGiftcode}
    /// <summary>
    /// The alpha is 1/255, so the mask stays active but is almost invisible while the character
    /// slides in.
    /// </summary>
    private Color white = new Color(1, 1, 1, 1f/255);
    /// <summary>
    /// Captured in Start from the mask's inspector colour and restored whenever a target is
    /// highlighted or a talk ends.
    /// </summary>
    private Color black;
    [SerializeField] private ConversationTut convers;
    /// <summary>
    /// Base sorting order for tutorial layers: targets use 17, btnLevel11 child canvases 16, the
    /// mask 17 during talk and 15 otherwise, and the arrow and talk panel 18.
    /// </summary>
    private const int layerVisible = 18;
    [SerializeField] public ParticleSystem confetti;

    [Header("Cat guide")]
    [SerializeField] private Image blackMask;
    [SerializeField] SkeletonAnimation catGuide; //no used
    [SerializeField] private RectTransform arrowDirect;
    [SerializeField] private GameObject mrMeo;
    [SerializeField] Canvas talkPanel;
    [SerializeField] TextMeshProUGUI textTalk;

    [Header("Shop")]
    [SerializeField] Canvas ShopIcon;
    /// <summary>
    /// Assigned at runtime from the shop panel's newbie buy button after the shop icon is clicked.
    /// </summary>
    Canvas claimNewBie;
    [SerializeField] Canvas closeShop;

    [Header("MaterialExtract")]
    [SerializeField] Canvas bagIcon;
    [SerializeField] Canvas extractDetail;
    [SerializeField] Canvas btnWeaponSpells;
    [SerializeField] Canvas extractField;
    [SerializeField] Canvas closeRefund;
    [SerializeField] Canvas closeMaterialBag;
    /// <summary>
    /// Assigned at runtime from the material bag button looked up by "m2-2".
    /// </summary>
    Canvas material22;

    [Header("SelectWeapon")]
    [SerializeField] Canvas weaponBagIcon;
    [SerializeField] Canvas craftWeapon;
    public Canvas craftSuccess;
    public Canvas claimGiftcode;
    [SerializeField] Canvas closeWeaponBag;
    /// <summary>
    /// Shown above the mask with their ButtonBase disabled from shortly after the first weapon bag
    /// visit until play is pressed.
    /// </summary>
    [SerializeField] Canvas[] packMaterial;

    [Header("SelectLevel")]
    [SerializeField] Canvas btnLevel11;
    [SerializeField] Canvas slotW1;
    [SerializeField] Canvas btnCloseWeaBag;
    [SerializeField] Canvas btnplay;
    [SerializeField] Canvas characterPosition;


    /// <summary>
    /// Assigned at runtime from the equip panel's trinity button after slotW1 is clicked.
    /// </summary>
    Canvas btnSelectTrinity;
    /// <summary>
    /// Canvases whose override sorting HideAllSteps switches off; built in Start.
    /// </summary>
    List<Canvas> steps;
    /// <summary>
    /// Editor context-menu action that prepares every serialized step button with a ButtonTutorial,
    /// its own Canvas and a raycaster at sorting order 15.
    /// </summary>
    [ContextMenu("Add button tutorial")]
    void AddButtonTutorialInStepButton() {
        AddButtonTutorial(ShopIcon.gameObject, 15);
        AddButtonTutorial(closeShop.gameObject, 15);

        AddButtonTutorial(bagIcon.gameObject, 15);
        AddButtonTutorial(extractDetail.gameObject, 15);
        AddButtonTutorial(btnWeaponSpells.gameObject, 15);
        AddButtonTutorial(extractField.gameObject, 15);
        AddButtonTutorial(closeRefund.gameObject, 15);
        AddButtonTutorial(closeMaterialBag.gameObject, 15);

        AddButtonTutorial(weaponBagIcon.gameObject, 15);
        AddButtonTutorial(craftWeapon.gameObject, 15);
        AddButtonTutorial(closeWeaponBag.gameObject, 15);

        AddButtonTutorial(btnLevel11.gameObject, 15);
        AddButtonTutorial(slotW1.gameObject, 15);
        AddButtonTutorial(btnCloseWeaBag.gameObject, 15);
        AddButtonTutorial(btnplay.gameObject, 15);
    }

    /// <summary>
    /// Adds only missing components, so repeated calls on the same object add nothing twice. The
    /// GraphicRaycaster lets a nested Canvas still receive clicks. It finally forces override
    /// sorting on the "UI" layer at the given order.
    /// </summary>
    private void AddButtonTutorial(GameObject b, int order = 15) {
        if (b.GetComponent<ButtonTutorial>() == null) {
            b.AddComponent<ButtonTutorial>();
        }
        if (b.GetComponent<Canvas>() == null) {
            b.AddComponent<Canvas>();
        }
        Canvas c = b.GetComponent<Canvas>();
        if (b.GetComponent<GraphicRaycaster>() == null) {
            b.AddComponent<GraphicRaycaster>();
        }

        c.overrideSorting = true;
        c.sortingLayerName = "UI";
        c.sortingOrder = order;
    }

    /// <summary>
    /// Last highlighted target; on the next click it is redrawn with override sorting off so it
    /// drops back under the mask.
    /// </summary>
    Canvas preIconShow;

    void Start() {
        EventDispatcher.AddListener(EventKey.OnButtonStepClicked, OnButtonStepBeClicked);
        black = blackMask.color;
        // The bobbing tween moves this child, so the parent arrow can be placed on targets
        // independently.
        arrowAnim = arrowDirect.transform.GetChild(0).GetComponent<RectTransform>();
        arrowDirect.GetComponent<Canvas>().sortingOrder = layerVisible;
        DoArrowAnim(true);

        steps = new List<Canvas>() {
            ShopIcon,
            closeShop,

            bagIcon,
            extractDetail,
            btnWeaponSpells,
            extractField,
            closeRefund,
            closeMaterialBag,

            weaponBagIcon,
            craftWeapon,
            closeWeaponBag,
            
            btnLevel11,
            slotW1,
            closeWeaponBag,
            btnplay
        };

        meoAnim = mrMeo.GetComponent<SkeletonAnimation>();
        // Stored before any offset, because ShowMrMeo shifts the rect by 1080 and then tweens back
        // to this x.
        orMeoPos = mrMeo.GetComponent<RectTransform>().anchoredPosition;

        HideAllSteps();
        HideMrMeo();
    }

    RectTransform arrowAnim;

    /// <summary>
    /// Endless ping-pong: it moves to x -20 over 0.5 s easing out, then to -60 easing in, and each
    /// completion starts the opposite leg.
    /// </summary>
    void DoArrowAnim(bool isUp) {
        arrowAnim.DOAnchorPosX(isUp ? -20 : -60, 0.5f)
            .SetEase(isUp ?Ease.OutCubic : Ease.InCubic  ).OnComplete(() => {
                DoArrowAnim(!isUp);
            });
    }

    void HideAllSteps() {
        foreach (var c in steps) {
            c.overrideSorting = false;
        }
    }

    /// <summary>
    /// With state true the canvases draw above the mask but their ButtonBase is disabled, so they
    /// are visible yet not pressable; false reverses both.
    /// </summary>
    void SetEnablePackMaterial(bool state, params Canvas[] cs) {
        foreach (var item in cs) {
            item.overrideSorting = state;
            if (item.GetComponent<ButtonBase>() != null) {
                item.GetComponent<ButtonBase>().enabled = !state;
            }
        }
    }

    void OnDestroy() {
        EventDispatcher.RemoveListener(EventKey.OnButtonStepClicked, OnButtonStepBeClicked);
    }

    /// <summary>
    /// craftSuccess gets a Canvas sorted one above the Popup canvas. claimGiftcode goes through
    /// AddButtonTutorial with order layerVisible - -1, which is 19.
    /// </summary>
    public void SetOtherCanvas(GameObject canvas, otherCanvas other) {
        if(other == otherCanvas.craftSuccess) {
            craftSuccess = canvas.AddComponent<Canvas>();
            craftSuccess.sortingOrder = Popup.Instance.GetComponent<Canvas>().sortingOrder + 1;
        } else if(other == otherCanvas.claimGiftcode) {
            claimGiftcode = canvas.AddComponent<Canvas>();
            AddButtonTutorial(claimGiftcode.gameObject, (int)(layerVisible - -1));
        }
    }

    /// <summary>
    /// Logs the step and stores it so the click branches can check it. Only ClaimNewBie triggers
    /// visuals here: the character after 1.8 s, the mask, and the shop icon lifted with the arrow
    /// above it.
    /// </summary>
    public void SetStep(TutorialStep step) {
        Tracking.LogTutorial(step);
        currentStep = step;
        if (!arrowDirect.gameObject.activeInHierarchy)
            arrowDirect.gameObject.SetActive(true);
        if (currentStep == TutorialStep.ClaimNewBie) {
            ShowMrMeo(0, 1.8f);

            blackMask.gameObject.SetActive(true);
            ShopIcon.overrideSorting = true;
            SetArrowDirect(3, ShopIcon.rectTransform());
        }
    }

   /// <summary>
   /// A layer of -1 means the default 17. A dirArrow of 0 leaves the arrow where it is, which is
   /// how the previous target is lowered without moving the arrow. For btnLevel11, its nested
   /// canvases sort independently, so they are set too, to 16.
   /// </summary>
   void ShowMaskAttachIconTarget(Canvas icon, int dirArrow, bool activeIcon = true, int layer = -1) {
        blackMask.color = black;
        blackMask.gameObject.SetActive(true);
        icon.overrideSorting = activeIcon;
        icon.sortingOrder = layer != -1? layer: layerVisible - 1;

        if (icon == btnLevel11) {
            Canvas[] childCanvas = icon.GetComponentsInChildren<Canvas>();
            foreach (var item in childCanvas) {
                item.overrideSorting = activeIcon;
                item.sortingOrder = layerVisible - 2; //16
            }
        }
        preIconShow = icon;
        if (dirArrow != 0) {
            SetArrowDirect(dirArrow, icon.rectTransform());
        }
    }

    /// <summary>
    /// Resets all step overrides and the clicked canvas, lowers the previous target, then finds the
    /// next target by identity. Branch order matters: weaponBagIcon and closeWeaponBag each appear
    /// twice, and currentStep decides which branch matches.
    /// </summary>
    IEnumerator OnButtonStepBeClickedDelay(object obj) {
        HideAllSteps();
        Canvas c = obj as Canvas;
        c.overrideSorting = false;
        if (preIconShow) {
            ShowMaskAttachIconTarget(preIconShow, 0, false, -1);
        }

        if (c == ShopIcon) {
            arrowDirect.SetParent(null);
            ButtonBase b = Menu.Instance.ShopPanel.btnBuyNewBie;
            AddButtonTutorial(b.gameObject, layerVisible - 1);
            claimNewBie = b.GetComponent<Canvas>();
            ShowMaskAttachIconTarget(claimNewBie, 3);
        
        }else if (c == claimNewBie) {
            // Waits one frame before reading claimGiftcode and the Popup canvas order.
            yield return null;
            ShowMaskAttachIconTarget(claimGiftcode, 3, true,Popup.Instance.GetComponent<Canvas>().sortingOrder + 1);
        }else if (c == claimGiftcode) {
            ShowMaskAttachIconTarget(closeShop, 4);

            ShowMrMeo(1);
        } else if (c == closeShop) {
            ShowMaskAttachIconTarget(weaponBagIcon, 3);
        } else if (c == weaponBagIcon && currentStep == TutorialStep.ClaimNewBie) {
            ShowMaskAttachIconTarget(closeWeaponBag, 4);

            SetStep(TutorialStep.LookatSowrdBag);
            ShowMrMeoReverse(2, 0.8f);
            yield return Yielder.Get(1);
            SetEnablePackMaterial(true, packMaterial);

        } else if(c == closeWeaponBag && currentStep == TutorialStep.LookatSowrdBag) {
            ShowMaskAttachIconTarget(bagIcon, 3);
        }else if (c == bagIcon) {
            extractDetail.overrideSorting = true;
            blackMask.color = black;
            MaterialShowUpPanel materialBag = Menu.Instance.MaterialBagPanel.showUpPanel;
            // The arrow image is hidden during the 0.5 s wait before the material button is looked
            // up.
            arrowDirect.transform.GetChild(0).GetComponent<Image>().enabled = false;
            yield return Yielder.Get(0.5f);
            arrowDirect.transform.GetChild(0).GetComponent<Image>().enabled = true;
            GameObject material = materialBag.GetMaterialButtonTutorial("m2-2");
            if(material == null) {
                Debug.LogError("Null material button");
                // With no material button the coroutine stops here and no next target is set.
                yield break;
            }
            AddButtonTutorial(material, layerVisible - 1);
            material22 = material.GetComponent<Canvas>();
            AddButtonTutorial(material22.gameObject, layerVisible - 1);

            ShowMaskAttachIconTarget(material22, 4);

            // Moving to ExtractMa means the later weaponBagIcon click falls past the
            // ClaimNewBie-gated branch to the crafting branch.
            SetStep(TutorialStep.ExtractMa);

            ShowMrMeo(3);
        }else if (c == material22) {
            // Fills the detail panel with tutorial values before pointing at extractDetail.
            Menu.Instance.MaterialBagPanel.showUpPanel.detailMaterialPanel.SetValueInTutorial();
            ShowMaskAttachIconTarget(extractDetail, 1);
        }else if(c == extractDetail) {
            ShowMaskAttachIconTarget(btnWeaponSpells, 2);
        }else if (c == btnWeaponSpells) {
            ShowMaskAttachIconTarget(extractField, 3);
        }else if(c == extractField) {
            ShowMaskAttachIconTarget(closeRefund, 1);
        }else if (c == closeRefund) {
            // Waits 2 s before pointing at the material bag's close button.
            yield return Yielder.Get(2);
            ShowMaskAttachIconTarget(closeMaterialBag, 4);
            ShowMrMeo(4);
        }else if (c == closeMaterialBag) {
            ShowMaskAttachIconTarget(weaponBagIcon, 3);
        }else if (c == weaponBagIcon) {
            // Hides the bobbing child for 0.5 s. Setting CraftTrinity then makes the next
            // closeWeaponBag click select the level branch.
            arrowAnim.gameObject.SetActive(false);
            yield return Yielder.Get(0.5f);
            arrowAnim.gameObject.SetActive(true);
            ShowMaskAttachIconTarget(craftWeapon, 3);
            SetStep(TutorialStep.CraftTrinity);
        }else if (c == craftWeapon) {
        }else if (c == craftSuccess) {
            ShowMaskAttachIconTarget(closeWeaponBag, 4);
            yield return null;
            ShowMrMeo(5);
        }else if (c == closeWeaponBag && currentStep == TutorialStep.CraftTrinity) {
            ShowMaskAttachIconTarget(btnLevel11, 3);

            // The character is raised to 17 and btnLevel11 is set back to 16, after the highlight
            // call had put it at 17.
            characterPosition.sortingOrder = layerVisible - 1;
            btnLevel11.sortingOrder = layerVisible - 2;
        }else if (c == btnLevel11) {
            ShowMaskAttachIconTarget(slotW1, 3);
            SetStep(TutorialStep.DirectLv11);
            ShowMrMeo(6);
        }
        else if (c == slotW1) {
            ButtonBase b = Menu.Instance.EquipWeaponPanel.btnTrinity;
            if (b == null) {
                Debug.LogError("Null trinity");
                // With no trinity button the coroutine stops and no next target is set.
                yield break;
            }
            AddButtonTutorial(b.gameObject, layerVisible - 1);
            btnSelectTrinity = b.GetComponent<Canvas>();
            ShowMaskAttachIconTarget(btnSelectTrinity, 3);
        }
        else if (c == btnSelectTrinity) {
            ShowMaskAttachIconTarget(btnCloseWeaBag, 4);
        }
        else if (c == btnCloseWeaBag) {
            ShowMaskAttachIconTarget(btnplay, 4);
        }
        else if(c == btnplay) {
            // Final step: it removes the mask and the arrow, turns override sorting back on for
            // btnLevel11's canvases, records the tutorial as played, saves to cloud, releases the
            // pack materials and logs Play and then Done.
            blackMask.gameObject.SetActive(false);
            Destroy(arrowDirect.gameObject);
            foreach (var item in btnLevel11.GetComponentsInChildren<Canvas>()) {
                item.overrideSorting = true;
            }
            PrefData.PlayedTutorial = true;
            Sydelio.CloudData.CloudManager.Instance.SaveDataToCloud(false, false);
            SetEnablePackMaterial(false, packMaterial);
            SetStep(TutorialStep.Play);
            SetStep(TutorialStep.Done);
        }
        yield return null;
    }
    /// <summary>
    /// Runs the handler as a coroutine so branches can wait frames or seconds.
    /// </summary>
    void OnButtonStepBeClicked(object obj) {
        StartCoroutine(OnButtonStepBeClickedDelay(obj));
    }

    /// <summary>
    /// dir 1 is left, 2 right, 3 top and 4 down. The arrow is parented to the target at zero
    /// anchored position, then offset by half the target size plus 50. Example: a 200x100 button
    /// with dir 3 gets rotation 90 and position (0, 100), since 100/2+50 is 100. Any other dir
    /// leaves the previous rotation and no offset.
    /// </summary>
    void SetArrowDirect(int dir, RectTransform rect) {
        Vector2 sizeButton = rect.rect.size;
        arrowDirect.SetParent(rect);
        arrowDirect.transform.localScale = Vector3.one;
        arrowDirect.anchoredPosition = Vector2.zero;
        switch (dir) {
            case 1:
                arrowDirect.eulerAngles = new Vector3(0, 0, 180);//left
                arrowDirect.anchoredPosition += Vector2.left * (sizeButton.x / 2 + 50);
                break;
            case 2:
                arrowDirect.eulerAngles = new Vector3(0, 0, 0);//right
                arrowDirect.anchoredPosition += Vector2.right * (sizeButton.x / 2 + 50);
                break;
            case 3:
                arrowDirect.eulerAngles = new Vector3(0, 0, 90);//top
                arrowDirect.anchoredPosition += Vector2.up * (sizeButton.y / 2 + 50);
                break;
            case 4://down
                arrowDirect.eulerAngles = new Vector3(0, 0, -90);
                arrowDirect.anchoredPosition += Vector2.down * (sizeButton.y / 2 + 50);
                break;
        }

    }

    /// <summary>
    /// iConver indexes convers.Convers; iTalk is the next line to show.
    /// </summary>
    int iConver = 0;
    int iTalk = 0;
    /// <summary>
    /// Pushes the character 1080 right, makes the mask nearly clear at order 17 and puts the panel
    /// on the right, unmirrored. The first line is set at once but its text stays hidden. The
    /// timeline is: delay, play "in" while sliding back over twice that animation's duration, wait
    /// 0.6 s, idle plus panel fade and scale, then show the text, darken the mask and unlock touch.
    /// </summary>
    void ShowMrMeo(int iConv, float timeDelay = 0) {
        iConver = iConv;
        iTalk = 0;
        RectTransform meoRect = mrMeo.GetComponent<RectTransform>();
        meoRect.anchoredPosition += Vector2.right * 1080;

        blackMask.color = white;
        blackMask.GetComponent<Canvas>().sortingOrder = layerVisible - 1;
        mrMeo.SetActive(true);
        talkPanel.gameObject.SetActive(true);
        RectTransform talkRect = talkPanel.rectTransform();
        talkRect.anchoredPosition = new Vector2(Mathf.Abs(talkRect.anchoredPosition.x), talkRect.anchoredPosition.y);

        talkPanel.transform.localScale = new Vector3(1, 1, 1);

        RectTransform textRect = textTalk.rectTransform;
        textRect.anchoredPosition = new Vector2(Mathf.Abs(textRect.anchoredPosition.x), textRect.anchoredPosition.y);

       
        inConver = true;
        arrowAnim.gameObject.SetActive(false);
        ShowTalk();
        isLockTouch = true;

        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(timeDelay);
        sequence.AppendCallback(() => {
            if (meoAnim) {
                meoAnim.SetAnimation("in", 0.5f);
                float time = meoAnim.skeleton.Data.Animations.Find(x => x.Name == "in").Duration;
                meoAnim.skeleton.flipX = false;
                meoRect.DOAnchorPosX(orMeoPos.x, time * 2).SetEase(Ease.OutCubic);
            }
        });
        sequence.AppendInterval(0.6f);
        sequence.AppendCallback(() => {
            meoAnim.SetAnimation("idle_1", 1, true);

            talkPanel.GetComponent<Image>().DOFade(1, 0.2f);
            talkPanel.transform.DOScale(1, 0.4f).SetEase(Ease.OutCubic);
        });
        sequence.AppendCallback(() => {
            textTalk.gameObject.SetActive(true);

            blackMask.color = black;
            isLockTouch = false;
        });
    }

    /// <summary>
    /// Mirror of ShowMrMeo: x is negated and pushed 1080 further left, so 300 becomes -1380 and
    /// slides to -300. The skeleton is flipped and the panel uses x scale -1.
    /// </summary>
    void ShowMrMeoReverse(int iConv, float timeDelay = 0) {
        iConver = iConv;
        iTalk = 0;
        RectTransform meoRect = mrMeo.GetComponent<RectTransform>();
        meoRect.anchoredPosition = new Vector2(-meoRect.anchoredPosition.x - 1080, meoRect.anchoredPosition.y);

        blackMask.color = white;
        blackMask.GetComponent<Canvas>().sortingOrder = layerVisible - 1;
        mrMeo.SetActive(true);
        talkPanel.gameObject.SetActive(true);
        RectTransform talkRect = talkPanel.rectTransform();
        talkRect.anchoredPosition = new Vector2(-Mathf.Abs(talkRect.anchoredPosition.x), talkRect.anchoredPosition.y);
        talkPanel.transform.localScale = new Vector3(-1, 1, 1);

        RectTransform textRect = textTalk.rectTransform;
        textRect.anchoredPosition = new Vector2(-Mathf.Abs(textRect.anchoredPosition.x), textRect.anchoredPosition.y);

        inConver = true;
        arrowAnim.gameObject.SetActive(false);
        ShowTalk();
        isLockTouch = true;

        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(timeDelay);
        sequence.AppendCallback(() => {
            if (meoAnim) {
                meoAnim.SetAnimation("in", 0.5f);
                float time = meoAnim.skeleton.Data.Animations.Find(x => x.Name == "in").Duration;
                meoAnim.skeleton.flipX = true;
                meoRect.DOAnchorPosX(-orMeoPos.x, time * 2).SetEase(Ease.OutCubic);
            }
        });
        sequence.AppendInterval(0.6f);
        sequence.AppendCallback(() => {
            meoAnim.SetAnimation("idle_1", 1, true);

            talkPanel.GetComponent<Image>().DOFade(1, 0.2f);
            talkPanel.transform.DOScale(new Vector3(-1, 1, 1), 0.4f).SetEase(Ease.OutCubic);
        });
        sequence.AppendCallback(() => {
            textTalk.gameObject.SetActive(true);

            blackMask.color = black;
            isLockTouch = false;
        });
    }

    void ShowTalk() {
        if (iTalk >= convers.Convers[iConver].Content.Count) {
            inConver = false;
            HideMrMeo();
            arrowAnim.gameObject.SetActive(true);
            return;
        }
        textTalk.text = convers.Convers[iConver].Content[iTalk];
        iTalk++;
    }

    bool inConver;

    /// <summary>
    /// Any press anywhere counts, but only once the entry sequence has unlocked touch and a talk is
    /// running.
    /// </summary>
    void Update() {
        if (!isLockTouch && inConver && Input.GetMouseButtonDown(0)) {
            ShowTalk();
        }
    }

    /// <summary>
    /// The mask returns to black at 15, so targets at 17 draw over it. The panel is reset to zero
    /// scale and transparent, so the next fade and scale start from nothing.
    /// </summary>
    void HideMrMeo() {
        blackMask.color = black;
        blackMask.GetComponent<Canvas>().sortingOrder = layerVisible - 3;
        mrMeo.SetActive(false);
        textTalk.gameObject.SetActive(false);
        talkPanel.transform.localScale = Vector3.zero;
        talkPanel.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        talkPanel.sortingOrder = layerVisible;
        talkPanel.gameObject.SetActive(false);
    }


    /// <summary>
    /// Serialized; the click branches compare against it, and it starts at ClaimNewBie.
    /// </summary>
    [SerializeField] TutorialStep currentStep = TutorialStep.ClaimNewBie;
    #region meo
    
    
    Vector2 orMeoPos;
    SkeletonAnimation meoAnim;
    /// <summary>
    /// True while the character's entry sequence runs, so taps cannot skip lines early.
    /// </summary>
    bool isLockTouch = false;
    #endregion
}
