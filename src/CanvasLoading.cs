/*
 * The loading curtain between home and battle. LoadingIn covers the screen and then runs the
 * action once covered; LoadingOut uncovers it and turns the canvas off. nextUI tells what comes
 * after the curtain.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class CanvasLoading : MonoBehaviour
{
    public enum LoadingNext
    {
        Home
    }

    [SerializeField] private CanvasGroup canvasGroup;
    [SerializeField] private float fadeTime = 0.3f;

    public static CanvasLoading Instance { get; private set; }

    public LoadingNext nextUI;

    private void Awake()
    {
        Instance = this;
    }

    public void LoadingIn(Action onCovered)
    {
        gameObject.SetActive(true);
        canvasGroup.alpha = 0f;
        canvasGroup.DOFade(1f, fadeTime).SetUpdate(true).OnComplete(() =>
        {
            if (onCovered != null)
            {
                onCovered();
            }
        });
    }

    public void LoadingOut()
    {
        canvasGroup.DOFade(0f, fadeTime).SetUpdate(true).OnComplete(() => gameObject.SetActive(false));
    }
}
