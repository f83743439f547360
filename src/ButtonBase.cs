/*
 * The game's button: a Button with a title (TextMeshPro or legacy Text), a notification dot with an
 * optional count, a focus mark for tabs, and state setters that switch interactability and look.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ButtonBase : Button
{
    public enum TitleType
    {
        TMP,
        Text
    }

    [SerializeField] private TMP_Text titleTMP;
    [SerializeField] private Text titleText;
    [SerializeField] private GameObject notification;
    [SerializeField] private TMP_Text notificationText;
    [SerializeField] private GameObject focus;
    [SerializeField] private Color disableColor = Color.gray;

    public void SetTitle(string title, TitleType type = TitleType.TMP)
    {
        if (type == TitleType.TMP && titleTMP != null)
        {
            titleTMP.text = title;
        }
        else if (type == TitleType.Text && titleText != null)
        {
            titleText.text = title;
        }
    }

    /// <summary>On: interactable with its own colour; off: not interactable and greyed.</summary>
    public void SetState(bool active)
    {
        interactable = active;
        SetImageColor(active ? Color.white : disableColor);
    }

    public void SetInteract(bool active, int alpha)
    {
        interactable = active;
        if (image != null)
        {
            var color = image.color;
            color.a = active ? 1f : alpha / 255f;
            image.color = color;
        }
    }

    public void SetInteract2(bool active)
    {
        interactable = active;
    }

    public void SetSprite(Sprite sprite)
    {
        if (image != null)
        {
            image.sprite = sprite;
        }
    }

    public void SetImageColor(Color color)
    {
        if (image != null)
        {
            image.color = color;
        }
    }

    public void SetNotification(bool show, string count = null)
    {
        if (notification != null)
        {
            notification.SetActive(show);
        }

        if (notificationText != null && count != null)
        {
            notificationText.text = count;
        }
    }

    /// <summary>Marks a tab as chosen; every caller passes false for the other two flags.</summary>
    public void SetFocus(bool focused, bool animated, bool exclusive)
    {
        if (focus != null)
        {
            focus.SetActive(focused);
        }
    }
}
