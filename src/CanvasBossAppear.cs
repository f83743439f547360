/*
 * The dialog canvas of a story conversation (and of a boss's entrance).
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CanvasBossAppear : MonoBehaviour
{
    [SerializeField] private Image imgLeft;
    [SerializeField] private Image imgRight;
    [SerializeField] private TextMeshProUGUI txtLine;
    [SerializeField] private Color colorSilent = Color.gray;

    public bool isBoss;

    public void SetUpDialog(string leftImg, string rightImg, string line, bool otherSpeaks)
    {
        gameObject.SetActive(true);

        imgLeft.sprite = Global.Instance.SpriteCache.GetBossUISprite(leftImg);
        // The right portrait is hidden, and its sprite not loaded, when rightImg is null or empty.
        imgRight.gameObject.SetActive(!string.IsNullOrEmpty(rightImg));
        if (imgRight.gameObject.activeSelf)
        {
            imgRight.sprite = Global.Instance.SpriteCache.GetBossUISprite(rightImg);
        }

        // otherSpeaks greys the left portrait and lights the right; false does the reverse.
        imgLeft.color = otherSpeaks ? colorSilent : Color.white;
        imgRight.color = otherSpeaks ? Color.white : colorSilent;
        txtLine.text = line;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
