// Stand-in for Unity's Social API as the Play Games plugin backs it: Social.localUser is one local
// user ("local-user") that is signed out until Authenticate, which always succeeds. Signed out again
// on Engine.OnReset.
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser => LocalUser.Current;
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class LocalUser : ILocalUser
    {
        static LocalUser _current;

        static LocalUser() { Engine.OnReset += () => _current = null; }

        internal static LocalUser Current => _current ??= new LocalUser();

        public string id => "local-user";
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            StandIn.Log("GooglePlayGames", "Authenticate " + id);
            callback?.Invoke(true);
        }
    }
}
