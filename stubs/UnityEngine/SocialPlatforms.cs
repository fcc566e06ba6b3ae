// Placeholder for the engine's social platforms API: it only makes the namespace UnityEngine.SocialPlatforms exist, for the game's
// "using UnityEngine.SocialPlatforms;" lines (nothing from it is used yet).
namespace UnityEngine.SocialPlatforms
{
    public static class SocialPlatformsPlaceholder { }
}
