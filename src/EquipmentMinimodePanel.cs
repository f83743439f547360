/*
 * Fills in and opens a mini-mode description box. Show writes a fixed title, picks the
 * inspector-authored body text and a level label for the requested mode, scrolls the text back to
 * its top and then activates the container.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EquipmentMinimodePanel : MonoBehaviour
{
    [Header("Minimode references")]
    [SerializeField]
    private RectTransform miniModeDescription;
    [SerializeField]
    private ScrollRect miniModeScrollRect;

    [SerializeField]
    private TMP_Text txtName;
    [SerializeField]
    private TMP_Text txtLevel;
    [SerializeField]
    private TMP_Text txtMiniModeContent;

    [TextArea]
    [SerializeField]
    private string defendContent, matrixContent, jumpQuestContent;

    /// <summary>
    /// In a ScrollRect, a vertical normalized position of 1 is the top. Setting it before
    /// activation makes each opening start at the first line instead of where the last reading
    /// stopped.
    /// </summary>
    public void Show(MiniModeType type)
    {
        //Update title
        txtName.text = "Mini Mode";
        
        //Update content in Scroll View
        switch (type)
        {
            case MiniModeType.DEFEND:
                txtMiniModeContent.text = defendContent;
                txtLevel.text = "Cuisine Sprint";
                break;
            case MiniModeType.MATRIX:
                txtMiniModeContent.text = matrixContent;
                txtLevel.text = "Sky Labyrinth";
                break;
            case MiniModeType.JUMPQUEST:
                txtMiniModeContent.text = jumpQuestContent;
                txtLevel.text = "Frosty Leap";
                break;
            // A mode outside the three cases leaves the body text and level label from the
            // previous call in place, while the box still opens.
            default:
                break;
        }

        //Reset Scroll View vertical normalized position
        miniModeScrollRect.verticalNormalizedPosition = 1;

        //Show container
        miniModeDescription.gameObject.SetActive(true);
    }
}
