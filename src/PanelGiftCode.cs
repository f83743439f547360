/*
 * Redeems a gift code: a click with non-empty input shows the loading icon and posts the code plus
 * the stored token to the server. A reply mentioning "success" pushes the parsed reward as a
 * notification, any other reply shows an error, and the icon is hidden either way.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

using TMPro;

public class PanelGiftCode : MonoBehaviour
{
    [SerializeField]
    private TMP_InputField inputCode;

    [SerializeField]
    private ButtonBase btnOK;

    private void Start()
    {
        btnOK.onClick.AddListener(OnButtonClicked);
    }

    private void OnButtonClicked()
    {
        // Returning here before Show keeps the loading icon from being left on screen.
        if (string.IsNullOrEmpty(inputCode.text))
        {
            return;
        }

        LoadingIcon.Instance.Show();

        StartCoroutine(CheckGiftcode(inputCode.text));
    }

    private IEnumerator CheckGiftcode(string giftcode)
    {
        WWWForm form = new WWWForm();

        form.AddField("token", GlobalStoreService.Token);
        form.AddField("giftcode", giftcode);

        using (UnityWebRequest www = UnityWebRequest.Post(GameServerConfigs.Domain + "/check_giftcode", form))
        {
            yield return www.SendWebRequest();

            // A case-insensitive substring search for the quoted word, not a parsed status field.
            if (www.downloadHandler.text.IndexOf("\"success\"", System.StringComparison.OrdinalIgnoreCase) >= 0)
            {
                DataGiftCode dataGiftCode = www.ReadData<DataGiftCode>();

                NotificationController.Instance.PushItemImage(dataGiftCode.reward);
            }
            else
            {
                InvalidGiftCode();
            }

            LoadingIcon.Instance.Hide();
        }
    }

    private void InvalidGiftCode()
    {
        NotificationText.Instance.Show("Invalid GiftCode", NotificationText.NoticeType.Error);
    }
}
