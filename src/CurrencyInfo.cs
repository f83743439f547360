/*
 * Shows one currency's amount. A subclass names the value and the int event key that announces its
 * changes; the text refreshes from the value when enabled and whenever that event is sent.
 */
using Sydelio.Common;
using TMPro;
using UnityEngine;

public abstract class CurrencyInfo : MonoBehaviour
{
    [SerializeField] private TMP_Text amountText;

    protected int KeyEvent;

    protected abstract int CurrentValue { get; }

    protected virtual void SetUpKeyEvent()
    {
    }

    private void Awake()
    {
        SetUpKeyEvent();
    }

    private void OnEnable()
    {
        ListenEvent();
        Refresh(null);
    }

    private void OnDisable()
    {
        RemoveEvent();
    }

    protected void ListenEvent()
    {
        EventDispatcher.AddListener(KeyEvent, Refresh);
    }

    protected void RemoveEvent()
    {
        EventDispatcher.RemoveListener(KeyEvent, Refresh);
    }

    private void Refresh(object value)
    {
        if (amountText != null)
        {
            amountText.text = CurrentValue.ToString();
        }
    }
}
