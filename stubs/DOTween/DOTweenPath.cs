// Stand-in for DG.Tweening (DOTween Pro): DOTweenPath — plays and pauses the tweens of its object; the path's waypoints are scene data that does not ship, so no path tween is made here.
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenPath : MonoBehaviour
    {
        public void DOPlay()
        {
            TweenManager.SetPlaying(gameObject, true);
        }

        public void DOPause()
        {
            TweenManager.SetPlaying(gameObject, false);
        }
    }
}
