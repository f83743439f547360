/*
 * One material's detail in the material bag: its picture, name, description and count, and the
 * extraction of a chosen amount into spells of the open tab (sword, hero or pet); each material
 * gives its price in spells.
 */
using Sydelio.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DetailMaterialPanel : MonoBehaviour
{
    [SerializeField] private Image imgIcon;
    [SerializeField] private TextMeshProUGUI txtName;
    [SerializeField] private TextMeshProUGUI txtDescription;
    [SerializeField] private TextMeshProUGUI txtCount;
    [SerializeField] private TextMeshProUGUI txtAmount;
    [SerializeField] private TextMeshProUGUI txtSpells;
    [SerializeField] private ButtonBase btnMinus;
    [SerializeField] private ButtonBase btnPlus;
    [SerializeField] private ButtonBase btnExtract;

    private MaterialInfor material;
    private InventoryPageType spellsType;
    private int amount;

    private void Awake()
    {
        // Minus and plus only step the amount; SetAmount clamps it, so taps past either end leave
        // it unchanged.
        btnMinus.onClick.AddListener(() => SetAmount(amount - 1));
        btnPlus.onClick.AddListener(() => SetAmount(amount + 1));
        btnExtract.onClick.AddListener(Extract);
    }

    public void Show(MaterialInfor data, InventoryPageType type)
    {
        gameObject.SetActive(true);
        material = data;
        spellsType = type;
        imgIcon.sprite = Global.Instance.SpriteCache.GetDropItemIcon(data.Id);
        txtName.text = data.Name;
        txtDescription.text = data.Description;
        // Each newly shown material starts at an amount of one.
        SetAmount(1);
    }

    public void SetValueInTutorial()
    {
        // Selects the whole stack at once.
        SetAmount(material.Count);
    }

    private void SetAmount(int value)
    {
        // Keeps the amount between 1 and the count, and a count of zero still allows 1. With a
        // count of 5, SetAmount(7) gives 5 and SetAmount(0) gives 1.
        amount = Mathf.Clamp(value, 1, Mathf.Max(1, material.Count));
        txtCount.text = "x" + material.Count;
        txtAmount.text = amount.ToString();
        // Shows what the extraction yields; an amount of 3 at a price of 20 shows 60 spells.
        txtSpells.text = (amount * material.Price).ToString();
        // After the clamp this is false only when the count is zero.
        btnExtract.SetState(material.Count >= amount);
    }

    private void Extract()
    {
        // Repeats the button's check, so a material with a count of zero extracts nothing.
        if (material.Count < amount) return;

        var spells = amount * material.Price;
        // Each tab removes the material under its own scene and credits its own spells. Only the
        // sword tab also dispatches ExtractSwordSpells with the spells gained.
        switch (spellsType)
        {
            case InventoryPageType.Sword:
                DataManager.instance.RemoveMaterial(material, amount, SMScene.Sword);
                PrefData.UpdateSpellsSword(spells, SMScene.Sword, true);
                EventDispatcher.Dispatch(EventKey.ExtractSwordSpells, spells);
                break;
            case InventoryPageType.Hero:
                DataManager.instance.RemoveMaterial(material, amount, SMScene.Hero);
                PrefData.UpdateSpellsHero(spells, SMScene.Hero, true);
                break;
            case InventoryPageType.Pet:
                DataManager.instance.RemoveMaterial(material, amount, SMScene.Pet);
                PrefData.UpdateSpellsPet(spells, SMScene.Pet, true);
                break;
        }

        NotificationText.Instance.Show(string.Format("你得到 {0} 咒符", spells), NotificationText.NoticeType.Info);
        // Broadcast after each extraction with no payload.
        EventDispatcher.Dispatch(EventKey.OnMaterialChange, null);
    }
}
