/*
 * Works as the pet counterpart of the character card. Init shows the name, a Spine preview using
 * the pet's MaxSkinReach skin, and a star row. A click saves the pet as current, records its skin
 * as equipped and dispatches OnEquipPet with the card. Cards subscribe to that event only while
 * enabled.
 */
using UnityEngine;
using TMPro;
using Sydelio.Common;
using Spine.Unity;
using UnityEngine.UI;

public class EquipPetItem : MonoBehaviour
{
    [SerializeField] private Image bg;
    [SerializeField] private ButtonBase mainButton;
	[SerializeField] private Image[] starsLevel;
	[SerializeField] private TMP_Text name;
    [SerializeField] private Transform petParent;
    [SerializeField] private Color smallerDamageColor;
    [SerializeField] private Color greaterDamageColor;
    public PetInfor petInfo { get; private set; }
    private readonly StarMaterials starMaterials = new StarMaterials();

    private void OnEnable()
    {
        EventDispatcher.AddListener(EventKey.OnEquipPet, OnPetSelectedChange);
    }

    private void OnDisable()
    {
        EventDispatcher.RemoveListener(EventKey.OnEquipPet, OnPetSelectedChange);
    }

    private void OnDestroy()
    {
        starMaterials.Release();
    }

    private void OnPetSelectedChange(object characterItem)
    {
        EquipPetItem item = characterItem as EquipPetItem;
        if (item != null) UpdateSelectedState(item.petInfo);
    }

    public void Init(PetInfor petInfo)
    {        
        if (petInfo == null)
        {
            return;
        }
        gameObject.SetActive(true);
        this.petInfo = petInfo;
        name.text = petInfo.Name;
        // Clearing first stops a card that is re-initialized by a list reload from stacking click
        // handlers.
        mainButton.onClick.RemoveAllListeners();
        mainButton.onClick.AddListener(OnButtonSelectClicked);
        Global.Instance.PrefabCache.UpdatePetUI(petParent, petInfo.ID, petInfo.MaxSkinReach.ID);
        ShowStarLevel(petInfo.currentLevel);
    }

    public void SetInteractable(bool interactable)
    {
        mainButton.interactable = interactable;
    }

    public void ShowStarLevel(int currentLevel)
    {
        for (int i = 0; i < starsLevel.Length; i++)
        {
            // A fresh material per star lets _EffectAmount differ per star: an index above
            // currentLevel gets 1 and the others get 0, so level 1 with four stars gives 0, 0, 1,
            // 1. starMaterials keeps the copies until OnDestroy releases them.
            Material material = Instantiate(starsLevel[i].material);
            material.SetFloat("_EffectAmount", i > currentLevel ? 1 : 0);
            starMaterials.Keep(starsLevel, i, material);
        }
    }

    public void UpdateSelectedState(PetInfor selectedPet)
    {
        bool isCurrent = selectedPet.ID == petInfo.ID;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void OnButtonSelectClicked()
    {
        PrefData.CurrentPetID = petInfo.ID;
        // The id and skin are written before the dispatch, so OnEquipPet listeners already see the
        // new CurrentPetID.
        DataManager.instance.SetSkinWasEquiped(petInfo.ID);
        EventDispatcher.Dispatch(EventKey.OnEquipPet, this);
    }
}
