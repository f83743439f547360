// Stand-in for UnityEngine (Unity engine): Social and UnityEngine.SocialPlatforms — the local platform, whose sign-in fails at once.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new Local();

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    public interface IUserProfile
    {
        string userName { get; }

        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }

    // Unity's default platform, without a sign-in service behind it.
    public class Local : ISocialPlatform
    {
        private readonly LocalUser user = new LocalUser();

        public ILocalUser localUser
        {
            get { return user; }
        }

        private class LocalUser : ILocalUser
        {
            public string userName
            {
                get { return "Lerpz"; }
            }

            public string id
            {
                get { return "1000"; }
            }

            public bool authenticated
            {
                get { return false; }
            }

            public void Authenticate(Action<bool> callback)
            {
                // Reports failure at once, and authenticated stays false; Unity's Local platform
                // instead marks the user authenticated and calls back with true.
                callback(false);
            }
        }
    }
}
