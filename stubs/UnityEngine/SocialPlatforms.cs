// Stand-in for the engine's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms.ILocalUser),
// which the game's Google sign-in goes through. No Google Play here: Authenticate signs in a local
// user whose id is the setting SIGNIN_USER_ID and reports success; without it the sign-in fails.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        string id { get; }
    }

    class LocalUser : ILocalUser
    {
        public string id { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            string setting = Environment.GetEnvironmentVariable("SIGNIN_USER_ID");
            if (!string.IsNullOrEmpty(setting)) id = setting;
            callback?.Invoke(!string.IsNullOrEmpty(setting));
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static SocialPlatforms.ILocalUser localUser { get; } = new SocialPlatforms.LocalUser();
    }
}
