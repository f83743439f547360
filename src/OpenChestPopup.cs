/*
 * Plays a chest-opening reveal. Start hooks the gray button and runs Reset, which waits out an
 * intro particle, styles the title, rolls the chest's materials into listMat, credits them to
 * owned materials and fills a scrolling strip of icons. Each press of the button, or Back, calls
 * ShowNextMat, which shows one material with art for its type, scrolls the strip to that type and
 * advances _currentMatIndex when a bounce tween ends. _isAnimating blocks presses during a reveal,
 * and the press after the last reveal hides the popup. Reset reads chestInfo, so Show must supply
 * an SMChest before Start runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class OpenChestPopup : Sydelio.Common.MonoFrame
{
    [SerializeField] private Image imgMatType;
    [SerializeField] private Image imgChest;
    [SerializeField] private Image imgMaterial;
    [SerializeField] private Image imgMatBg;
    [SerializeField] private Image imgMatEF;

    [SerializeField] private Image imgSMatEF;
    [SerializeField] private Button btnGray;
    [SerializeField] private Sprite[] matTypeSprite;
    [SerializeField] private Sprite[] matBGSprite;
    [SerializeField] private Sprite[] matBGEFSprite;

    State state;

    [SerializeField] private Sprite[] bgMaterialReceive;

    [SerializeField] private RectTransform receivedContent;
    [SerializeField] private GameObject itemReceive;

    [SerializeField] private Animator animtorShowingEF;

    /// <summary>
    /// Position in listMat of the next material to reveal; it equals listMat.Count once every
    /// material has been shown.
    /// </summary>
    int _currentMatIndex = 0;

    /// <summary>
    /// True from the start of a reveal until its bounce tween completes; ShowNextMat ignores calls
    /// while it is set.
    /// </summary>
    bool _isAnimating = false;
    [SerializeField] private Animator showingParticle;

    [SerializeField] Color[] colorCloudEffect;
    [SerializeField] ParticleSystem cloudEffect;
    [SerializeField] private GameObject mainContent;
    [SerializeField] private TextMeshProUGUI txtChestTitle;
    [SerializeField] private TextMeshProUGUI txtMaterialName;
    [SerializeField] private TextMeshProUGUI txtMaterialAmount;

    SMChest chestInfo;

    /// <summary>
    /// Materials revealed one at a time, in the dictionary's enumeration order, by ShowNextMat
    /// through ElementAt.
    /// </summary>
    private Dictionary<MaterialInfor, int> listMat = new Dictionary<MaterialInfor, int>();

    /// <summary>
    /// Strip item for each material; ScrollToMaterial and showOneByOne find items here by type or
    /// by the names given in AddAllMaterialReceieved.
    /// </summary>
    private Dictionary<MaterialInfor, GameObject> listIcon = new Dictionary<MaterialInfor, GameObject>();

    ScrollRect scroll;
    protected override void Start()
    {
        base.Start();
        btnGray.onClick.AddListener(ShowNextMat);
        StartCoroutine(Reset());
    }

    public override void Show(object arrayData = null, bool animated = false)
    {
        chestInfo = arrayData as SMChest;
        base.Show(arrayData, animated);
    }

    /// <summary>
    /// Does not call the base Back, so back input only advances the reveal while the button is
    /// interactable and never closes the popup by itself.
    /// </summary>
    public override void Back(bool animate = true)
    {
        if (btnGray.interactable)
        {
            ShowNextMat();
        }
    }

    IEnumerator Reset()
    {
        SoundManager.instance.PlaySE(SoundManager.instance.OpenRewardAC);
        mainContent.SetActive(false);

        // Toggling enabled resets the Animator before Play restarts the intro animation.
        showingParticle.enabled = false;
        showingParticle.enabled = true;
        showingParticle.Play(0);
        // Main content stays hidden for these 1.5 seconds while the intro plays.
        yield return new WaitForSeconds(1.5f);

        mainContent.SetActive(true);
        ChangeColorCloude(chestInfo);
        imgChest.sprite = Global.Instance.SpriteCache.GetShopUISprite(chestInfo.ImageName);
        imgChest.SetNativeSize();
        state = State.ShowChest;
        txtMaterialName.text = string.Empty;
        imgMatType.enabled = false;
        imgMatBg.gameObject.SetActive(false);
        btnGray.gameObject.SetActive(false);
        animtorShowingEF.gameObject.SetActive(false);
        txtChestTitle.text = chestInfo.Name;
        switch (chestInfo.Type)
        {
            case SMChestType.Rare:
                txtChestTitle.color = Utilities.hexToColor("00ABFFFF");
                break;
            case SMChestType.Epic:
                txtChestTitle.color = Utilities.hexToColor("FFCA15FF");
                break;
            case SMChestType.Free:
                txtChestTitle.color = Utilities.hexToColor("FFFFFFFF");
                break;
            case SMChestType.Normal:
                txtChestTitle.color = Utilities.hexToColor("65DD2CFF");
                break;
            default:
                txtChestTitle.color = Utilities.hexToColor("FFFFFFFF");
                break;
        }
        // Each tier passes the ids already rolled in that tier as exclusions, so no id repeats
        // within a tier. ids is cleared between tiers, so the same id may appear in two tiers.
        // Turn i reads entry i of the tier's amount list; for example, BMatTurns of 2 reads
        // ListBMatAmount[0] and [1].
        if (!chestInfo.SpecialChest)
        {
            List<string> ids = new List<string>();
            for (int i = 0; i < chestInfo.BMatTurns; i++)
            {
                MaterialInfor mat = DataManager.instance.GetRandomBMaterial(chestInfo.ListBMatAmount[i], -1, true, ids.ToArray());
                ids.Add(mat.Id);
                listMat.Add(mat, mat.count);
            }
            ids.Clear();
            for (int i = 0; i < chestInfo.AMatTurns; i++)
            {
                MaterialInfor mat = DataManager.instance.GetRandomAMaterial(chestInfo.ListAMatAmount[i], -1, true, ids.ToArray());
                ids.Add(mat.Id);
                listMat.Add(mat, mat.count);
            }
            ids.Clear();
            for (int i = 0; i < chestInfo.SMatTurns; i++)
            {
                MaterialInfor mat = DataManager.instance.GetRandomSMaterial(chestInfo.ListSMatAmount[i], -1, true, ids.ToArray());
                ids.Add(mat.Id);
                listMat.Add(mat, mat.count);
            }
            AddAllMaterialReceieved(listMat);
        }
        else
        {
            // Only Id 3 and Id 4 map to a kind. Any other special chest adds nothing to listMat
            // and builds no strip, so ShowNextMat returns at once.
            DropSpecialMaterialChest.KindChest kind = chestInfo.Id == 3 ? DropSpecialMaterialChest.KindChest.third : chestInfo.Id == 4 ? DropSpecialMaterialChest.KindChest.fourth : DropSpecialMaterialChest.KindChest.none;
            if (kind != DropSpecialMaterialChest.KindChest.none)
            {
                DropSpecialMaterialChest drop = gameObject.AddComponent<DropSpecialMaterialChest>();
                drop.kind = kind;
                // Enumerable.First throws InvalidOperationException if no B, A or S entry exists.
                // listMat gets only the first entry of each type, in B, A, S, P order, while the
                // strip shows every entry of sortDic.
                var sortDic = drop.OnOpenChest(kind).OrderByDescending(ma => ma.Key.MatType).ToDictionary(x => x.Key, x => x.Value);
                var SPPair = sortDic.First(x => x.Key.MatType == MaterialType.B);
                var SPair = sortDic.First(x => x.Key.MatType == MaterialType.A);
                var SMat = sortDic.First(x => x.Key.MatType == MaterialType.S);
                listMat.Add(SPPair.Key, SPPair.Value);
                listMat.Add(SPair.Key, SPair.Value);
                listMat.Add(SMat.Key, SMat.Value);
                if (HasPKey(sortDic))
                {
                    var PMat = sortDic.First(x => x.Key.MatType == MaterialType.P);
                    listMat.Add(PMat.Key, PMat.Value);
                }
                AddAllMaterialReceieved(sortDic);
            }
        }
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(StartProcess());
    }

    /// <summary>
    /// Linear scan over the entries; true as soon as one P material is found.
    /// </summary>
    private bool HasPKey(Dictionary<MaterialInfor, int> dic)
    {
        foreach (var item in dic)
        {
            if (item.Key.MatType == MaterialType.P) return true;
        }
        return false;
    }

    /// <summary>
    /// Epic uses colorCloudEffect[0], Rare uses [1], and every other type uses [2], so the array
    /// needs at least three entries. MainModule setters write straight to the particle system, so
    /// main is never assigned back.
    /// </summary>
    private void ChangeColorCloude(SMChest chest)
    {
#pragma warning disable
        var main = cloudEffect.main;

        if (chest.Type == SMChestType.Epic)
        {
            main.startColor = colorCloudEffect[0];
        }
        else if (chest.Type == SMChestType.Rare)
        {
            main.startColor = colorCloudEffect[1];
        }
        else
        {
            main.startColor = colorCloudEffect[2];
        }
#pragma warning restore
    }

    /// <summary>
    /// Clears the strip and rebuilds it from list. It also credits every entry to OwnedMaterials
    /// right away, so rewards are granted before the reveal sequence runs.
    /// </summary>
    private void AddAllMaterialReceieved(Dictionary<MaterialInfor, int> list)
    {
        receivedContent.transform.ClearChilds();
        // The ScrollRect is looked up two parents above the content; showListIcon and
        // ScrollToMaterial read its normalized position.
        scroll = receivedContent.parent.parent.GetComponent<ScrollRect>();
        listIcon.Clear();
        int index = 1;
        foreach (KeyValuePair<MaterialInfor, int> item in list)
        {
            GameObject mat = itemReceive.Spawn(receivedContent);
            mat.transform.localScale = Vector3.one;
            var type = item.Key.MatType;
            // B, A and S get entries 0, 1 and 2; P shares entry 2 with S, and any other type falls
            // back to entry 0.
            mat.GetComponent<Image>().sprite = type == MaterialType.B ? bgMaterialReceive[0] : type == MaterialType.A ? bgMaterialReceive[1] : type == MaterialType.S ? bgMaterialReceive[2] : type == MaterialType.P ? bgMaterialReceive[2] : bgMaterialReceive[0];
            var img = mat.transform.GetChild(0).GetComponent<Image>();
            img.sprite = Global.Instance.SpriteCache.GetDropItemIcon(item.Key.Id);
            // These names are the lookup keys: child 0 carries the type name and the item carries
            // its 1-based position, both read back by ScrollToMaterial.
            img.name = $"{item.Key.MatType}";
            mat.name = $"{index}";
            listIcon.Add(item.Key, mat.gameObject);
            var txtAm = mat.transform.GetChild(1).GetComponent<TextMeshProUGUI>();
            txtAm.text = "x" + item.Value;
            DataManager.instance.OwnedMaterials.AddItem(item.Key, item.Value, SMScene.Shop);
            index++;
        }

        StartCoroutine(ShowListIcon(listIcon.Values.ToList()));
    }

    /// <summary>
    /// Fits every icon, then slides the content left by its full width over 0.25 seconds per icon;
    /// with 8 icons the slide takes 2 seconds.
    /// </summary>
    IEnumerator ShowListIcon(List<GameObject> listIcon)
    {
        foreach (GameObject item in listIcon)
        {
            item.GetComponentInChildren<FitSizeTool>().OnFitSize();
        }
        receivedContent.DOAnchorPos(new Vector2(-receivedContent.sizeDelta.x, receivedContent.anchoredPosition.y), listIcon.Count * .25f).OnUpdate(() =>
        {
            var normalize = scroll.horizontalNormalizedPosition;
            // Stops the slide once the scroll view reports either end.
            if (normalize >= 1 || normalize <= 0)
            {
                receivedContent.DOKill();
            }
        }).OnComplete(() => btnGray.gameObject.SetActive(true));
        yield return Yielder.Get(.1f);
    }

    /// <summary>
    /// Finds the first strip item whose icon is named after type; First throws if no such item
    /// exists.
    /// </summary>
    private void ScrollToMaterial(MaterialType type)
    {
        var mat = listIcon.First(x => x.Value.transform.GetChild(0).name == $"{type}");
        // Integer division of the zero-based position by two. For example, item "5" gives (5-1)/2
        // = 2, so nextPos.x = -(2 * cellSize.x + 1 * spacing.x).
        int index = (int.Parse(mat.Value.transform.name) - 1) / 2;
        var gridLayOut = receivedContent.GetComponent<GridLayoutGroup>();
        Vector2 nextPos = new Vector2(-(index * gridLayOut.cellSize.x + ((index - 1) * gridLayOut.spacing.x)), receivedContent.anchoredPosition.y);
        receivedContent.DOAnchorPos(nextPos, .3f).OnUpdate(() =>
        {
            var normalize = scroll.horizontalNormalizedPosition;
            if (normalize >= 1 || normalize <= 0)
            {
                receivedContent.DOKill();
            }
        });
        StartCoroutine(showOneByOne(type));
    }

    /// <summary>
    /// Icons of one type pulse in turn. Each starts at scale 1 and grows 20 steps of 0.05, ending
    /// at scale 2. Flipping preserveAspect and back changes the property twice, which marks the
    /// Image for re-layout at each step.
    /// </summary>
    IEnumerator showOneByOne(MaterialType type)
    {
        foreach (var go in listIcon.Where(x => x.Key.MatType == type).Select(x => x.Value))
        {
            var img = go.transform.GetChild(0).GetComponent<Image>();
            go.transform.localScale = Vector3.one;
            for (int i = 0; i < 20; i++)
            {
                go.transform.localScale += Vector3.one * .05f;
                var before = img.preserveAspect;
                img.preserveAspect = !before;
                img.preserveAspect = before;
                yield return Yielder.Get(.005f);
            }
        }
    }

    /// <summary>
    /// Shakes the chest one second after the strip is built.
    /// </summary>
    IEnumerator StartProcess()
    {
        yield return new WaitForSeconds(1);
        imgChest.GetComponent<Animator>().SetTrigger("Shake");
    }
    public void ShowNextMat()
    {
        // An empty listMat means nothing was rolled, so presses do nothing.
        if (listMat.Count == 0 || _isAnimating)
        {
            return;
        }

        // Reached on the press after the last reveal: slides the popup to y 0, then dispatches
        // ShowingMainCurrency and hides.
        if (_currentMatIndex >= listMat.Count)
        {
            imgMatBg.gameObject.SetActive(false);
            this.rectTransform().DOAnchorPosY(0, 0.2f).OnComplete(() =>
            {
                Sydelio.Common.EventDispatcher.Dispatch(GameEventType.ShowingMainCurrency);
                Hide();
            });
        }
        else
        {
            state = State.ShowMaterial;
            _isAnimating = true;
            btnGray.gameObject.SetActive(true);

            // ElementAt walks the dictionary on each call, so the reveal order follows listMat's
            // enumeration order.
            MaterialInfor mat = listMat.Keys.ElementAt(_currentMatIndex);
            int amount = listMat[mat];

            // Snaps the background back toward its rest height 230 before the bounce below.
            imgMatBg.rectTransform.DOAnchorPosY(230f, 0.2f);
            if (mat != null)
            {
                txtMaterialAmount.enabled = false;
                // B shows the plain background and no effects. A adds the full-size effect. S and
                // P hide the background and show both effects, with the main one at half scale.
                if (mat.MatType == MaterialType.B)
                {
                    imgMatType.sprite = matTypeSprite[0];
                    imgMatBg.sprite = matBGSprite[0];
                    imgMatBg.enabled = true;
                    imgMatEF.gameObject.SetActive(false);
                    imgMatEF.transform.localScale = Vector2.one;
                    imgSMatEF.gameObject.SetActive(false);
                }
                else if (mat.MatType == MaterialType.A)
                {
                    imgMatType.sprite = matTypeSprite[1];
                    imgMatBg.sprite = matBGSprite[1];
                    imgMatBg.enabled = true;
                    imgMatEF.sprite = matBGEFSprite[0];
                    imgMatEF.gameObject.SetActive(true);
                    imgMatEF.transform.localScale = Vector2.one;
                    imgSMatEF.gameObject.SetActive(false);
                }
                else if (mat.MatType == MaterialType.S)
                {
                    imgMatType.sprite = matTypeSprite[2];
                    imgMatBg.enabled = false;
                    imgMatEF.sprite = matBGEFSprite[1];
                    imgMatEF.gameObject.SetActive(true);
                    imgMatEF.transform.localScale = Vector2.one * 0.5f;
                    imgSMatEF.gameObject.SetActive(true);
                }
                else if (mat.MatType == MaterialType.P)
                {
                    imgMatType.sprite = matTypeSprite[3];
                    imgMatBg.enabled = false;
                    imgMatEF.sprite = matBGEFSprite[1];
                    imgMatEF.gameObject.SetActive(true);
                    imgMatEF.transform.localScale = Vector2.one * 0.5f;
                    imgSMatEF.gameObject.SetActive(true);
                }

                SoundManager.instance.PlaySE(SoundManager.instance.ShowMaterialAC);
                txtMaterialName.text = mat.Name;
                txtMaterialAmount.text = "x" + amount;
                imgMaterial.sprite = Global.Instance.SpriteCache.GetDropItemIcon(mat.Id);
                imgMatType.enabled = true;
                imgMatBg.gameObject.SetActive(true);
                imgMatEF.SetNativeSize();
                imgMatBg.SetNativeSize();
                imgChest.SetNativeSize();
                imgMatType.SetNativeSize();
                imgMaterial.SetNativeSize();

                // The shake runs on every reveal as well as at the start in StartProcess.
                imgChest.GetComponent<Animator>().SetTrigger("Shake");

                ScrollToMaterial(mat.MatType);

                animtorShowingEF.gameObject.SetActive(true);

                // Bounces 230 → 280 → 230. The index only advances, and input only reopens, once
                // the second tween completes.
                imgMatBg.rectTransform.DOAnchorPosY(280f, 0.2f).OnComplete(() =>
                {
                    imgMatBg.rectTransform.DOAnchorPosY(230f, 0.2f).OnComplete(() =>
                    {
                        txtMaterialAmount.enabled = true;
                        _currentMatIndex++;
                        animtorShowingEF.gameObject.SetActive(false);

                        _isAnimating = false;

                        // After the final reveal, four coroutines run in parallel, so every type's
                        // icons pulse together, one icon at a time within each type.
                        if (_currentMatIndex == listMat.Count)
                        {
                            StartCoroutine(showOneByOne(MaterialType.P));

                            StartCoroutine(showOneByOne(MaterialType.S));

                            StartCoroutine(showOneByOne(MaterialType.A));

                            StartCoroutine(showOneByOne(MaterialType.B));
                        }
                    });
                });
            }
            else
            {
                // A null key skips the reveal and hides the popup without dispatching
                // ShowingMainCurrency.
                imgMatBg.gameObject.SetActive(false);
                this.rectTransform().DOAnchorPosY(0, 0.2f).OnComplete(() => Hide());
            }
        }
    }

    private enum State
    {
        ShowChest,
        ShowMaterial,
        Ended
    }
}
