/*
 * Shows one owned weapon in the equip list and lets the player put it into the slot being edited.
 * The panel calls Init, then ShowSwordImage to set slot, rotation and stars, then
 * UpdateSelectedState to colour the damage text. A click rewrites both saved slot ids, reloads the
 * current swords and broadcasts OnEquipWeapon with this item. Every enabled item then recolours
 * its damage against the clicked weapon.
 */
using DG.Tweening;
using Sydelio.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EquipWeaponItem : MonoBehaviour
{
    [SerializeField] private Image bg;
    [SerializeField] private Image[] starsLevel;
    [SerializeField] private TMP_Text name;
    [SerializeField] private TMP_Text damageText;
    [SerializeField] private Image imgSword;
    [SerializeField] private ButtonBase mainButton;
    [SerializeField] private Color smallerDamageColor;
    [SerializeField] private Color greaterDamageColor;
    [Header("Slot 1 or 2 ?")]
    [SerializeField] private int slot1SwordRotation = 110;
    [SerializeField] private int slot2SwordRotation = 70;
    public WeaponInfor swordInfo { private set; get; }
    public bool isSlot1 { private set; get; }
    private readonly StarMaterials starMaterials = new StarMaterials();

    /// <summary>
    /// Listening only while enabled means items turned off by Hide ignore equip broadcasts.
    /// </summary>
    private void OnEnable()
    {
        EventDispatcher.AddListener(EventKey.OnEquipWeapon, OnWeaponSelectedChange);
    }

    private void OnDisable()
    {
        EventDispatcher.RemoveListener(EventKey.OnEquipWeapon, OnWeaponSelectedChange);
    }

    private void OnDestroy()
    {
        starMaterials.Release();
    }

    private void OnWeaponSelectedChange(object weaponItem)
    {
        EquipWeaponItem item = weaponItem as EquipWeaponItem;
        UpdateSelectedState(item.swordInfo);
    }

    public void Init(WeaponInfor swordInfo)
    {
        gameObject.SetActive(true);
        this.swordInfo = swordInfo;
        if (swordInfo.n_Id == 0)
        {
            name.text = "待人";
        }
        else 
        {
            name.text = swordInfo.Name;
        }
        damageText.text = swordInfo.GetDamageMax().ToString();

        // Clearing first keeps exactly one click handler when Init runs again on the same object.
        mainButton.onClick.RemoveAllListeners();
        mainButton.onClick.AddListener(OnButtonSelectClicked);
        
        // The sprite depends on both weapon id and current skin, and FitSizeTool adjusts it after
        // native sizing.
        imgSword.sprite = Global.Instance.SpriteCache.GetSwordSprite(swordInfo.n_Id, swordInfo.CurrentSkinId);
        imgSword.SetNativeSize();
        imgSword.GetComponent<FitSizeTool>().OnFitSize();
    }

    public void SetInteractable(bool interactable)
    {
        mainButton.interactable = interactable;
    }

    /// <summary>
    /// Needs Init first, since it reads swordInfo for the stars. Rotation is reset to identity
    /// because Rotate is relative, so without the reset a second call would add 70 onto an earlier
    /// 110 degrees. The stored slot decides how DoSelectSword edits the ids.
    /// </summary>
    public void ShowSwordImage(bool isSlot1)
    {
        this.isSlot1 = isSlot1;
        imgSword.transform.rotation = Quaternion.identity;
        imgSword.transform.Rotate(Vector3.forward, isSlot1 == true ? slot1SwordRotation : slot2SwordRotation);
        ShowStarLevel(swordInfo.currentLevel);
    }

    private void ShowStarLevel(int currentLevel)
    {
        // A star gets material 0 when its index is at most currentLevel and 1 otherwise, so with
        // five stars and level 2, stars 0 to 2 get 0 and stars 3 and 4 get 1.
        for (int i = 0; i < starsLevel.Length; i++)
        {
            starMaterials.Keep(starsLevel, i, Global.Instance.PrefabCache.GetMaterialColor(i > currentLevel ? 1 : 0));
        }
    }

    public void UpdateSelectedState(WeaponInfor selectedWeapon)
    {
        bool isSelectedItem = selectedWeapon.n_Id == swordInfo.n_Id;
        // A matching id turns the text white. Otherwise, with selected damage 100, this weapon at
        // 80 or 100 gets smallerDamageColor and at 120 gets greaterDamageColor.
        damageText.color = isSelectedItem == true ? Color.white :
                            selectedWeapon.GetDamageMax() >= swordInfo.GetDamageMax() ?
                            smallerDamageColor : greaterDamageColor;
    }

    public void Hide() 
    {
        gameObject.SetActive(false);
    }

    private void OnButtonSelectClicked()
    {
        OnButtonSelectWeapon();
    }

    private void OnButtonSelectWeapon()
    {
        // Both ids are read and written back because picking a weapon can swap the two slots. The
        // current swords are reloaded before the broadcast so listeners see the new pair.
        int s1 = PrefData.CurrentSword1;
        int s2 = PrefData.CurrentSword2;
        DoSelectSword(ref s1,ref s2);
        PrefData.CurrentSword1 = s1;
        PrefData.CurrentSword2 = s2;
        DataManager.instance.LoadCurrentSwords();
        EventDispatcher.Dispatch(EventKey.OnEquipWeapon, this);
    }

    private void DoSelectSword(ref int s1, ref int s2)
    {
        if (isSlot1)
        {
            // Khi slot vũ khí 1 đang chọn vũ khí trùng với vũ khí slot 2
            // thì tráo đổi 2 giá trị 
            // VD: 
            // s1 = 1
            // s2 = 2
            // khi chọn vũ khi 2 thì s1 = 2 và s2 = 1
            if (swordInfo.n_Id == s2)
            {
                Utilities.Swap(ref s1, ref s2);
            }
            else
            {
                s1 = swordInfo.n_Id;
            }
        }
        else
        {
            // This mirrors the slot 1 case. With s1 = 1 and s2 = 2, picking weapon 1 for slot 2
            // gives s1 = 2 and s2 = 1, and picking 3 gives s2 = 3, so two distinct slots stay
            // distinct.
            if (swordInfo.n_Id == s1)
            {
                Utilities.Swap(ref s1, ref s2);
            }
            else
            {
                s2 = swordInfo.n_Id;
            }
        }
    }

    public void SetHighlightCharCard(bool state)
    {
        if (state)
        {
            setHighlightCharCard(Color.white,state);
        }
        else
        {
            setHighlightCharCard(Color.gray, state);
        }
        
    }

    private void setHighlightCharCard(Color color, bool state)
    {
        bg.color = color;
        imgSword.color = color;

        for (int i = 0; i< starsLevel.Length; i++)
        {
            // Each star gets its own material copy so setting _EffectAmount leaves the shared
            // original alone. Stars past currentLevel get 1 and the rest get 0.
            var materialC = Instantiate(starsLevel[i].material);
            materialC.SetFloat("_EffectAmount", i > swordInfo.currentLevel ? 1 : 0);
            starMaterials.Keep(starsLevel, i, materialC);
        }
    }
}
