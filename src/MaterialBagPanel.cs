/*
 * The material bag: the owned materials, and a tab for each kind of spells (sword, hero, pet) that
 * a material can be extracted into. Show opens the tab that its data names.
 */
using Sydelio.Optimization;
using UnityEngine;

public class MaterialBagPanel : BagPanelBase
{
    public MaterialShowUpPanel showUpPanel;

    [SerializeField] private ButtonBase btnSwordTab;
    [SerializeField] private ButtonBase btnHeroTab;
    [SerializeField] private ButtonBase btnPetTab;

    private ButtonBase[] btnTabs;

    private void Awake()
    {
        btnTabs = new[] { btnSwordTab, btnHeroTab, btnPetTab };
        for (var i = 0; i < btnTabs.Length; i++)
        {
            var tab = (InventoryPageType)i;
            btnTabs[i].onClick.AddListener(() => ShowTab(tab));
        }
    }

    public override void Show(object data = null, bool animated = true)
    {
        base.Show(data, animated);
        ShowTab(data is InventoryPageType ? (InventoryPageType)data : InventoryPageType);
    }

    public void ShowTab(InventoryPageType tab)
    {
        InventoryPageType = tab;
        for (var i = 0; i < btnTabs.Length; i++)
        {
            btnTabs[i].SetFocus(i == (int)tab, false, false);
        }

        showUpPanel.ShowMaterials(tab);
    }
}
