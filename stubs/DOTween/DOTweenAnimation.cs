// Stand-in for DG.Tweening (DOTween Pro): DOTweenAnimation — plays, pauses and kills the tweens of its object; the tween itself is scene data that does not ship, so none is made here.
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public void DOPlay()
        {
            TweenManager.SetPlaying(gameObject, true);
        }

        public void DOKill()
        {
            DOTween.Kill(gameObject);
        }
    }
}
