/*
 * A short message over the screen: information in white, errors in red. It shows for a moment and
 * hides itself; a new message replaces the one showing and starts the time again.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class NotificationText : MonoBehaviour
{
    public enum NoticeType
    {
        Info,
        Error
    }

    public static NotificationText Instance { get; private set; }

    [SerializeField] private TMP_Text txtMessage;
    [SerializeField] private float showDuration = 2f;
    [SerializeField] private Color infoColor = Color.white;
    [SerializeField] private Color errorColor = Color.red;

    private Tween hideTween;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void Show(string message, NoticeType type)
    {
        txtMessage.text = message;
        txtMessage.color = type == NoticeType.Error ? errorColor : infoColor;
        gameObject.SetActive(true);

        if (hideTween != null)
        {
            hideTween.Kill();
        }

        hideTween = DOVirtual.DelayedCall(showDuration, () => gameObject.SetActive(false), true);
    }
}
