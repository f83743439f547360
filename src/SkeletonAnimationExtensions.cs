/*
 * Track-0 helpers on a SkeletonAnimation. SetAnimation keeps a looping clip that is already
 * playing (so calling it every frame does not restart it) unless extra asks for a fresh start;
 * a non-looping clip always starts over. getCurrentAnimDuration is the length of the clip on
 * track 0, which the callers wait for.
 */
using Spine;
using Spine.Unity;

public static class SkeletonAnimationExtensions
{
    public static TrackEntry SetAnimation(this SkeletonAnimation skeletonAnimation, string animationName, float timeScale = 1, bool loop = true, bool extra = false)
    {
        skeletonAnimation.timeScale = timeScale;
        var current = skeletonAnimation.state.GetCurrent(0);
        if (!extra && loop && current != null && current.Loop && current.Animation.Name == animationName)
        {
            return current;
        }
        return skeletonAnimation.state.SetAnimation(0, animationName, loop);
    }

    public static TrackEntry SetAnimation(this SkeletonAnimation skeletonAnimation, string animationName, bool loop)
    {
        return skeletonAnimation.SetAnimation(animationName, 1, loop);
    }

    public static float getCurrentAnimDuration(this SkeletonAnimation skeletonAnimation)
    {
        return skeletonAnimation.state.GetCurrent(0).Animation.Duration;
    }
}
