/*
 * Connects the shared info panel's previous and next arrows to the character scroll list once the
 * panel wakes.
 */
using UnityEngine;

public class CharacterBagPanel : BagPanelBase
{
    public ScrollListCharacter scroll;
    public InventoryLeftPanelInfo inforPanel;
    public CharacterExtendContent extendContent;
    private void AssignVariable()
    {
        // Next steps the scroll by -1, previous by +1.
        inforPanel.OnNextInventory = () =>
        {
            scroll.OnChangeInventoryClicked(-1, 0.19f);
        };
        inforPanel.OnPreInventory = () =>
        {
            scroll.OnChangeInventoryClicked(1, 0.19f);
        };
    }

    private void AssignEventButton()
    {

    }

    private void Awake()
    {
        AssignVariable();
    }

}
