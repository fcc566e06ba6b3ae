// Placeholder for Unity Ads: it only makes the namespace UnityEngine.Advertisements exist, for the game's
// "using UnityEngine.Advertisements;" lines (nothing from it is used yet).
namespace UnityEngine.Advertisements
{
    public static class AdvertisementsPlaceholder { }
}
