/*
 * Shared base for passive slots. It holds the icon, the text, the lock and add sprites, a
 * more-info button whose first child is a scrolling description, and a chain button. Awake wires
 * the more-info button to toggle that description. SetContent draws the empty-slot look only while
 * hasPassive is false; subclasses set that flag in their PassiveData setters.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class InventoryPassiveItem : MonoBehaviour
{
    [SerializeField]
    protected TextMeshProUGUI txtContent;

    public Image icon;

    public bool isExtendPassive;
    public bool hasPassive;
    public bool allowHideChain;

    [SerializeField]
    protected Sprite lockIcon;

    [SerializeField]
    protected Sprite addIcon;

    [SerializeField]
    protected ButtonBase btnMoreInfo;

    private ScrollImageComponent scrollDesc;

    public ButtonBase btnChain;

    private void Awake()
    {
        // The description view must stay the first child of btnMoreInfo.
        scrollDesc = btnMoreInfo.transform.GetChild(0).GetComponent<ScrollImageComponent>();

        btnMoreInfo.onClick.AddListener(() =>
        {
            // Each click flips the description's visibility and restarts its scroll with 0.2.
            scrollDesc.gameObject.SetActive(!scrollDesc.gameObject.activeInHierarchy);

            scrollDesc.DoScroll(0.2f);
        });
    }

    public void IgnoreAllButton(bool state)
    {
        btnChain.interactable = !state;
    }

    public void SetContent(bool isLock, string content)
    {
        if (!hasPassive)
        {
            icon.sprite = isLock ? lockIcon : addIcon;

            txtContent.text = content;

            icon.GetComponent<FitSizeTool>().OnFitSize();
        }

        // Runs whether or not a passive exists, so the more-info button always follows hasPassive
        // after this call.
        btnMoreInfo.gameObject.SetActive(hasPassive);
    }

    public void SetDescription(string desValue)
    {
        // SetDescription can run before Awake, so the lookup is repeated here when needed.
        if (scrollDesc == null)
        {
            scrollDesc = btnMoreInfo.transform.GetChild(0).GetComponent<ScrollImageComponent>();
        }

        scrollDesc.text.text = desValue;
    }
}
