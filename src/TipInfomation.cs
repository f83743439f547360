/*
 * Shows a help tip behind an info button. Depending on showType, it either toggles an inline label
 * or opens a confirm popup that shows the stored content.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipInfomation : MonoBehaviour
{
    public enum ShowType
    {
        Label,
        Popup
    }

    [SerializeField] private ShowType showType;

    [SerializeField] private Button infoBtn;
    [SerializeField] private GameObject infoLabel;
    [SerializeField] private string content;

    // Start is called before the first frame update
    private void Start()
    {
        // If the button is missing, or the label is missing in Label mode, the button gets no listener and the tip can never open.
        if (!infoBtn || (showType == ShowType.Label && !infoLabel)) return;

        infoBtn.onClick.AddListener(OnClick_InfoBtn);
    }

    private void OnClick_InfoBtn()
    {
        if (showType == ShowType.Label)
        {
            infoLabel.SetActive(!infoLabel.activeSelf);
        }
        else if (showType == ShowType.Popup)
        {
            Popup.Instance.ShowConfirmPopup(null, content, true, "这是什么?");
        }
    }

    public void SetText(string infomation)
    {
        if (showType == ShowType.Popup)
        {
            content = infomation;
            return;
        }

        // A Unity UI Text is tried first. A TextMeshPro text is used only when the label's
        // children hold no Text.
        Text text = infoLabel.GetComponentInChildren<Text>();
        if (text)
        {
            text.text = infomation;
            return;
        }

        TMPro.TMP_Text tmpText = infoLabel.GetComponentInChildren<TMPro.TMP_Text>();
        if (tmpText) tmpText.text = infomation;
    }
}
