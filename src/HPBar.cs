/*
 * A health bar: setCurrentHP shows current over max on its fill image, FillHP refills it from empty
 * over the given seconds (a boss's entrance), and Hide turns it off.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HPBar : MonoBehaviour
{
    [SerializeField] protected Image fillImage;

    public void setCurrentHP(float current, float max)
    {
        if (fillImage != null)
        {
            fillImage.DOKill();
            fillImage.fillAmount = max > 0f ? Mathf.Clamp01(current / max) : 0f;
        }
    }

    public void FillHP(float seconds)
    {
        gameObject.SetActive(true);
        if (fillImage != null)
        {
            fillImage.fillAmount = 0f;
            fillImage.DOFillAmount(1f, seconds);
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
