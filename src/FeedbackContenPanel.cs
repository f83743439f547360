/*
 * Holds a feedback text field and a send button whose click handler is attached once in Awake and
 * returns early when the text is empty.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FeedbackContenPanel : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI txtFeedbackContent;
    [SerializeField] private ButtonBase btnSend;

    private void AssignEventButton()
	{
        
        btnSend.onClick.AddListener(OnSendFeebackClicked);
    }

    private void OnSendFeebackClicked()
	{
        if(txtFeedbackContent.text == string.Empty)
		{
            return;
		}
    }

    private void Awake()
    {
        AssignEventButton();
    }
}
