// Placeholder for the Facebook SDK: it only makes the namespace Facebook.Unity exist, for the game's
// "using Facebook.Unity;" lines (nothing from it is used yet).
namespace Facebook.Unity
{
    public static class FacebookPlaceholder { }
}
