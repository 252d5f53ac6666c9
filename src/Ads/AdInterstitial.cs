/*
 * Contract for showing an ad and for saving and reading its unit id.
 */
using static Xamarin.Essentials.Preferences;

namespace MTGLifeScoreboard.Ads
{
    public interface AdInterstitial
    {
        void ShowAd();
        void SaveAdUnitId(string id);
        string GetAdUnitId();
    }
}
