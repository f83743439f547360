/*
 * Reveals an image by tweening its size from zero to a stored size while showing its text. The
 * object hides itself when a click or touch lands outside its rect.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using TMPro;

public class ScrollImageComponent : MonoBehaviour
{
    private Image img;
    [SerializeField]
    public TextMeshProUGUI text;

    [SerializeField]
    private Vector2 originSizeDelta;
    private bool isInit;

    private void Awake()
    {
        Init();
    }

    [ContextMenu("Set sizedelta")]
    public void SetSizedelta()
    {
        originSizeDelta = GetComponent<RectTransform>().sizeDelta;
    }

    private void Init()
    {
        isInit = true;
        text.gameObject.SetActive(false);
        img = GetComponent<Image>();
        // Init replaces any size stored by the Set sizedelta menu with the current size, then
        // collapses the image to zero.
        originSizeDelta = img.rectTransform.sizeDelta;
        img.rectTransform.sizeDelta = Vector2.zero;
    }

    public void DoScroll(float time, Action oncomplete = null)
    {
        if (!isInit)
        {
            Init();
        }
        // Resetting to zero makes each call replay the grow from nothing.
        img.rectTransform.sizeDelta = Vector2.zero;
        text.gameObject.SetActive(true);
        img.rectTransform.DOSizeDelta(originSizeDelta, time).OnComplete(() => {
            if (oncomplete != null)
            {
                oncomplete();
            }
        });
    }

    void Update()
    {
        // Checked on any press, using the main camera for the screen-to-rect test.
        if (Input.GetMouseButtonDown(0))
        {
            if (gameObject.activeInHierarchy)
            {
                if (!RectTransformUtility.RectangleContainsScreenPoint(gameObject.GetComponent<RectTransform>(), Input.mousePosition, Camera.main))
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
