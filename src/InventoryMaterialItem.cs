/*
 * Displays one material entry. UpdateInfo stores the MaterialInfor in Data, writes the given
 * label, progress text and sprite, refits the icon if it has a FitSizeTool, and hides both texts
 * when allowShowDetail is false.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class InventoryMaterialItem : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI kind;

    [SerializeField]
    private TextMeshProUGUI progress;

    [SerializeField]
    private Image icon;

    public MaterialInfor Data;

    public void UpdateInfo(MaterialInfor data, string kind, string progress, Sprite icon, bool allowShowDetail = true)
    {
        Data = data;

        this.kind.text = kind;
        this.progress.text = progress;
        this.icon.sprite = icon;

        var fitSize = this.icon.GetComponent<FitSizeTool>();

        // Unlike the passive items, an icon without a FitSizeTool is tolerated here.
        if (fitSize)
        {
            fitSize.OnFitSize();
        }

        this.kind.gameObject.SetActive(allowShowDetail);
        this.progress.gameObject.SetActive(allowShowDetail);
    }
}
