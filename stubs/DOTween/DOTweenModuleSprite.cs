// Stand-in for DG.Tweening (DOTween sprite module): the SpriteRenderer tweens that the game uses.
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenModuleSprite
    {
        /// <summary>
        /// DOTween returns a TweenerCore&lt;Color, Color, ColorOptions&gt; here; this stub returns
        /// a plain Tweener.
        /// </summary>
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return ShortcutExtensions.Target(DOTween.To(() => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration), target);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return ShortcutExtensions.Target(DOTween.To(() => target.color, c => target.color = c, endValue, duration), target);
        }
    }
}
