// Stand-in for DG.Tweening (DOTween UI module): the RectTransform, CanvasGroup, Image and Graphic (Image, Text, TMP_Text) tweens that the game uses.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        /// <summary>
        /// DOTween's DOAnchorPos, DOAnchorPosX, DOAnchorPosY and DOSizeDelta also take an optional
        /// snapping flag; these stubs have none.
        /// </summary>
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return ShortcutExtensions.Target(DOTween.To(() => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration), target);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return ShortcutExtensions.Target(DOTween.To(() => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, duration), target);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return ShortcutExtensions.Target(DOTween.To(() => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration), target);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return ShortcutExtensions.Target(DOTween.To(() => target.sizeDelta, v => target.sizeDelta = v, endValue, duration), target);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return ShortcutExtensions.Target(DOTween.To(() => target.alpha, a => target.alpha = a, endValue, duration), target);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            // DOTween clamps endValue to the 0 to 1 range first; this stub passes it on as given.
            return ShortcutExtensions.Target(DOTween.To(() => target.fillAmount, f => target.fillAmount = f, endValue, duration), target);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return ShortcutExtensions.Target(DOTween.To(() => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration), target);
        }
    }
}
