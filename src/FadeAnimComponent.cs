/*
 * Fades an Image, a SpriteRenderer, or both on the same object with DOTween, using an ease,
 * fade-out and fade-in durations, a repeat count and two direction flags. Values come from the
 * Inspector or from AssignVariable, which must run before OnFade for its values to apply. Awake
 * caches both renderers, and OnFade runs the same tween pattern on each one it finds.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FadeAnimComponent : MonoBehaviour
{
    [SerializeField]
    private Ease ease;
    [SerializeField]
    private float timeFadeOut;
    [SerializeField]
    private float timeFadeIn;
    [SerializeField]
    private int times;
    [SerializeField]
    private bool fadeOutFirst;
    [SerializeField]
    private bool fadeOutLast;

    private Image img;
    private SpriteRenderer spriteRenderer;

    private void Awake()
    {
        img = GetComponent<Image>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// Assign variable for fade effect
    /// </summary>
    /// <param name="ease">Type ease</param>
    /// <param name="timeOut">Duration time to fade out 1 time</param>
    /// <param name="timeIn">Duration time to fade in 1 time</param>
    /// <param name="times">Times</param>
    /// <param name="fadeOutFirst"> if first action is fadeout then set true, else set to false</param>
    public void AssignVariable(Ease ease, float timeOut, float timeIn, int times, bool fadeOutFirst = false, bool fadeOutLast = true)
    {
        this.ease = ease;
        this.timeFadeOut = timeOut;
        this.timeFadeIn = timeIn;
        this.times = times;
        this.fadeOutFirst = fadeOutFirst;
        this.fadeOutLast = fadeOutLast;
    }
    public void OnFade()
    {
        if (img)
        {
            Sequence imgSeq = DOTween.Sequence();
            for (int i = 0; i < times; i++)
            {
                // With fadeOutFirst, each pass fades to 0 and then back to 1, and fadeOutLast adds
                // a further fade to 0 after the last pass. The first leg always uses timeFadeOut
                // and the second uses timeFadeIn, whatever the direction.
                if (fadeOutFirst)
                {
                    imgSeq.Append(img.DOFade(0, timeFadeOut).SetEase(ease));
                    imgSeq.Append(img.DOFade(1, timeFadeIn).SetEase(ease));
                    if (fadeOutLast && i == times - 1)
                    {
                        imgSeq.Append(img.DOFade(0, timeFadeOut).SetEase(ease));
                    }

                }
                else
                {
                    // Here the order is reversed: fade to 1, then to 0, with an extra fade to 1
                    // after the last pass only when fadeOutLast is false.
                    imgSeq.Append(img.DOFade(1, timeFadeOut).SetEase(ease));
                    imgSeq.Append(img.DOFade(0, timeFadeIn).SetEase(ease));
                    if (!fadeOutLast && i == times - 1)
                    {
                        imgSeq.Append(img.DOFade(1, timeFadeOut).SetEase(ease));
                    }
                }
            }
        }
        // The SpriteRenderer branch repeats the Image logic, so both fade together when an object
        // has both.
        if (spriteRenderer)
        {
            Sequence spriteSeq = DOTween.Sequence();
            for (int i = 0; i < times; i++)
            {
                if (fadeOutFirst)
                {
                    spriteSeq.Append(spriteRenderer.DOFade(0, timeFadeOut).SetEase(ease));
                    spriteSeq.Append(spriteRenderer.DOFade(1, timeFadeIn).SetEase(ease));
                    if (fadeOutLast && i == times - 1)
                    {
                        spriteSeq.Append(spriteRenderer.DOFade(0, timeFadeOut).SetEase(ease));
                    }

                }
                else
                {
                    spriteSeq.Append(spriteRenderer.DOFade(1, timeFadeOut).SetEase(ease));
                    spriteSeq.Append(spriteRenderer.DOFade(0, timeFadeIn).SetEase(ease));
                    if (!fadeOutLast && i == times - 1)
                    {
                        spriteSeq.Append(spriteRenderer.DOFade(1, timeFadeOut).SetEase(ease));
                    }
                }
            }
        }

    }
}
