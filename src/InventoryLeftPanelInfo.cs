/*
 * Drives the bag's detail view: the name text, the star row, and the portrait under imgInventory.
 * For weapons the portrait is a sprite; for characters and pets it is one of many pre-spawned
 * hidden skeletons, picked by child name. Arrow buttons only forward to actions the owning bag
 * panel assigns. Effect methods play a particle and, on pet panels, run a drop-and-return tween on
 * the portrait.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using DG.Tweening;

public class InventoryLeftPanelInfo : MonoBehaviour {
    [Header("Particle")]
    [SerializeField] protected ParticleSystem parUpgrade;
    [SerializeField] protected ParticleSystem parEvolution;

    [Header("Direction Button")]
    [SerializeField] private ButtonBase btnPreInventory;
    [SerializeField] private ButtonBase btnnextInventory;

    [Header("Info Weapon")]
    [SerializeField] private TextMeshProUGUI inventoryName;
    [SerializeField] public Transform imgInventory;
    [SerializeField] private List<GameObject> listStar;

    #region other param
    public Action OnPreInventory;
    public Action OnNextInventory;
    GameObject preSkeletonActive;
    #endregion

    Vector2 anchorCached;
    [SerializeField] private bool isPetPanel;

    Sequence sequence;

    private void Awake() {
        // The starting anchored position is cached so the effect tween can return the portrait to
        // it.
        anchorCached = imgInventory.rectTransform().anchoredPosition;
        btnPreInventory.onClick.AddListener(() =>
        {
            // Invoked without a null check, so the owner must assign both actions before an arrow
            // is clicked.
            OnPreInventory.Invoke();
        });

        btnnextInventory.onClick.AddListener(() =>
        {
            OnNextInventory.Invoke();
        });
    }

    #region Character
    public void SpawnSkeletonCharacter() {
        var characterData = DataManager.instance.UserCharData;
        var datas = characterData.ListData.Datas; // get all data
        var parentPattern = imgInventory;
        // Every skin of every character gets its own hidden child under imgInventory, and
        // ActiveSkeleton later picks one by name.
        for (int i = 0; i < datas.Count; i++) {
            var currentData = datas[i];
            var skins = currentData.ListSkin;
            for (int j = 0; j < skins.Count; j++) {
                var currentSkin = skins[j];
                var skeleton = Global.Instance.PrefabCache.SpawnCharacterUI(parentPattern, currentData.ID, currentSkin.Id, currentSkin.ImageName);
                skeleton.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// update star, name, avata skeleton
    /// </summary>
    /// <param name="starCount"></param>
    /// <param name="inventoryName"></param>
    /// <param name="imgNameSkin"></param>
    public void UpdateCharacterInfo(int starCount, string inventoryName, string imgNameSkin) {
        this.UpdateStars(starCount);
        this.ActiveSkeleton(imgNameSkin);
        this.inventoryName.text = inventoryName;
    }
    #endregion


    #region Pet
    public void SpawnSkeletonPet() {
        var petDatas = DataManager.instance.UserPetData;
        var datas = petDatas.ListData.Datas; // get all data
        var parentPattern = imgInventory;
        for (int i = 0; i < datas.Count; i++) {
            var currentData = datas[i];
            var skins = currentData.ListSkin;
            for (int j = 0; j < skins.Count; j++) {
                var currentSkin = skins[j];
                var skeleton = Global.Instance.PrefabCache.SpawnPetUI(parentPattern, currentData.ID, currentSkin.ID, currentSkin.ImageName);
                // Pet skeletons are doubled in size; character skeletons are not rescaled here.
                skeleton.transform.localScale = Vector3.one * 2;
                skeleton.gameObject.SetActive(false);
            }
        }
    }

    public void UpdateStars(int starCount) {
        // Zero stars is shown as one. Child 0 of each star is active for indices at or beyond the
        // count: with 5 stars and starCount 3, indices 3 and 4 have it on.
        if (starCount == 0)
            starCount = 1;
        for (int i = 0; i < listStar.Count; i++) {
            listStar[i].transform.GetChild(0).gameObject.SetActive(i >= starCount);
        }
    }

    public void UpdatePetInfo(string inventoryName, string imgNameSkin) {
        this.ActiveSkeleton(imgNameSkin);
        this.inventoryName.text = inventoryName;
    }
    #endregion

    #region Weapon
    /// <summary>
    /// similar character 
    /// </summary>
    /// <param name="starCount"></param>
    /// <param name="inventoryName"></param>
    /// <param name="img"></param>
    public void UpdateWeaponInfo(int starCount, string inventoryName, Sprite img) {
        this.UpdateStars(starCount);
        this.inventoryName.text = inventoryName;
        // For weapons the portrait is a plain Image, resized to the sprite and tilted 30 degrees
        // on z.
        imgInventory.GetComponent<Image>().sprite = img;
        imgInventory.GetComponent<Image>().SetNativeSize();
        imgInventory.transform.eulerAngles = new Vector3(0f, 0f, 30f);
    }

    /// <summary>
    /// chỉ đổi tên và sprite, k động chạm đến cái khác
    /// </summary>
    /// <param name="name"></param>
    /// <param name="icon"></param>
    public void ChangeSkinWeapon(string name, Sprite icon) {
        inventoryName.text = name;
        // Unlike UpdateWeaponInfo, this leaves the stars and the 30-degree tilt as they are.
        imgInventory.GetComponent<Image>().sprite = icon;
        imgInventory.GetComponent<Image>().SetNativeSize();
    }
    #endregion


    #region Skin
    /// <summary>
    /// change name and skeleton
    /// </summary>
    /// <param name="name"></param>
    /// <param name="imgNameSkin"></param>
    public void ChangeSkinInventory(string name, string imgNameSkin) {
        inventoryName.text = name;
        this.ActiveSkeleton(imgNameSkin);
    }

    /// <summary>
    /// set active pattern, deactive old pattern
    /// chỉ đổi skeleton
    /// </summary>
    /// <param name="imgNameSkin"></param>
    private void ActiveSkeleton(string imgNameSkin) {
        // Only the previously shown skeleton is hidden; the others are still hidden from when they
        // were spawned.
        if (preSkeletonActive != null) {
            preSkeletonActive.SetActive(false);
        }

        // Transform.Find with a plain name searches direct children only. An unknown name returns
        // null, and the next line then throws.
        var imgSkeletonTranform = imgInventory.Find(imgNameSkin);
        var skeleton = imgSkeletonTranform.gameObject;
        skeleton.SetActive(true);
        preSkeletonActive = skeleton;
    }
    #endregion


    #region PlayEffect
    public void PlayUpgradeEffect(Action onShowPet = null) {
        PlayEf(parUpgrade, onShowPet);
    }

    public void PlayEvolutionEffect(Action onShowPet) {
        PlayEf(parEvolution, onShowPet);
    }

    void PlayEf(ParticleSystem par, Action onShowPet) {
        // Kill(true) completes the previous sequence first, so its OnComplete snaps the portrait
        // back to the cached y before a new run starts.
        if (sequence != null)
            sequence.Kill(true);
        RectTransform imgRect = imgInventory.rectTransform();
        if (isPetPanel) {
            sequence = DOTween.Sequence();
            // Timeline: the portrait drops to y -45 over 0.5s and the particle plays at 0.5s. At
            // 2.8s onShowPet is invoked and the portrait tweens back over 0.5s.
            sequence.Append(imgRect.DOAnchorPosY(-45f, 0.5f));
            sequence.AppendCallback(delegate
            {
                if (par != null)
                    par.Play();
            });
            sequence.InsertCallback(2.8f, delegate
            {
                onShowPet?.Invoke();
                imgRect.DOAnchorPosY(anchorCached.y, 0.5f);
            });
            sequence.OnComplete(delegate
            {
                // Final snap to the cached y, so a sequence completed early through Kill(true)
                // still leaves the portrait at its start position.
                imgRect.DOAnchorPosY(anchorCached.y, 0.01f);
            });
        } else {
            // Non-pet panels only play the particle; onShowPet is never invoked on this path.
            if (par != null)
                par.Play();
        }
    }
    #endregion
}
