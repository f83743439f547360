// Stand-in for DG.Tweening (DOTween): TweenCallback — the callback of OnComplete, OnUpdate and DelayedCall.
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
