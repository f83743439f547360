// Stand-in for GoogleMobileAds.Api.Reward (Google Mobile Ads v3): the reward of a watched video.
using System;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
    }
}
