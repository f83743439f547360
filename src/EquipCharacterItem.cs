/*
 * Shows one owned character as a selectable card. Init fills in the name, damage, Spine preview
 * and star row. A click stores the character as current and dispatches OnEquipCharacter with the
 * card itself. Every enabled card listens for that event and recolors its damage text against the
 * chosen character, so the list compares itself to the selection without a parent coordinating it.
 * Materials handed to starMaterials are released when the card is destroyed.
 */
using UnityEngine;
using TMPro;
using Sydelio.Common;
using Spine.Unity;
using UnityEngine.UI;

public class EquipCharacterItem : MonoBehaviour
{
    [SerializeField] private Image bg;
    [SerializeField] private ButtonBase mainButton;
	[SerializeField] private Image[] starsLevel;
	[SerializeField] private TMP_Text name;
    [SerializeField] private TMP_Text damageText;
    [SerializeField] private Transform characterParent;
    [SerializeField] private Color smallerDamageColor;
    [SerializeField] private Color greaterDamageColor;
    public CharacterInfor characterInfo { get; private set; }
    private readonly StarMaterials starMaterials = new StarMaterials();

    /// <summary>
    /// Subscribing only while enabled keeps hidden cards from reacting to selections.
    /// </summary>
    private void OnEnable()
    {
        EventDispatcher.AddListener(EventKey.OnEquipCharacter, OnCharacterSelectedChange);
    }

    private void OnDisable()
    {
        EventDispatcher.RemoveListener(EventKey.OnEquipCharacter, OnCharacterSelectedChange);
    }

    private void OnDestroy()
    {
        starMaterials.Release();
    }

    private void OnCharacterSelectedChange(object characterItem)
    {
        EquipCharacterItem item = characterItem as EquipCharacterItem;
        UpdateSelectedState(item.characterInfo);
    }

    public void Init(CharacterInfor characterInfo)
    {        
        if (characterInfo == null)
        {
            return;
        }
        gameObject.SetActive(true);
        this.characterInfo = characterInfo;
        name.text = characterInfo.Name;
        damageText.text = characterInfo.CurrentLevelInfor.Dmg.ToString();
        // Clearing first keeps a reused card from firing its click handler more than once.
        mainButton.onClick.RemoveAllListeners();
        mainButton.onClick.AddListener(OnButtonSelectClicked);
        Global.Instance.PrefabCache.UpdateCharacterUI(characterParent, characterInfo.ID, characterInfo.CurrentSkinId);
        ShowStarLevel(characterInfo.currentLevel);
    }

    public void SetInteractable(bool interactable)
    {
        mainButton.interactable = interactable;
    }

    public void ShowStarLevel(int currentLevel)
    {
        for (int i = 0; i < starsLevel.Length; i++)
        {
            // Stars with an index above currentLevel get material variant 1 and the rest get
            // variant 0; with currentLevel 2 and five stars, indices 0–2 get 0 and indices 3–4 get
            // 1.
            starMaterials.Keep(starsLevel, i, Global.Instance.PrefabCache.GetMaterialColor(i > currentLevel ? 1 : 0));
        }
    }

    public void UpdateSelectedState(CharacterInfor selectedCharacter)
    {
        bool isCurrent = selectedCharacter.ID == characterInfo.ID;
        // The card of the selected character itself shows white. Otherwise greaterDamageColor
        // marks a card that out-damages the selection, and smallerDamageColor covers lower or
        // equal damage, so a selected 50 against this card's 80 gives greaterDamageColor.
        damageText.color = isCurrent ? Color.white : ((selectedCharacter.CurrentLevelInfor.Dmg < characterInfo.CurrentLevelInfor.Dmg) ? greaterDamageColor : smallerDamageColor);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void OnButtonSelectClicked()
    {
        PrefData.CurrentCharacter = characterInfo.ID;
        EventDispatcher.Dispatch(EventKey.OnEquipCharacter, this);
    }

    public void SetHighlightCharCard(bool state)
    {
        if (state)
        {
            setHighlightCharCard(Color.white, state);
        }
        else
        {
            setHighlightCharCard(Color.gray, state);
        }
    }

    private void setHighlightCharCard(Color color, bool state)
    {
        bg.color = color;
        characterParent.GetComponentInChildren<SkeletonGraphic>().color = color;
        for (int i = 0; i < starsLevel.Length; i++)
        {
            // Each star gets its own material copy, so setting _EffectAmount does not change other
            // images sharing the source material.
            Material material = Instantiate(starsLevel[i].material);
            material.SetFloat("_EffectAmount", i > characterInfo.currentLevel ? 1 : 0);
            starMaterials.Keep(starsLevel, i, material);
        }
    }
}
