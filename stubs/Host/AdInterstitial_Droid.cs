// Stand-in for the interstitial ad service (on a phone, the ad network's glue in the platform project): it shows no ad.
using MTGLifeScoreboard.Ads;
using Xamarin.Forms;
using static Xamarin.Essentials.Preferences;

[assembly: Dependency(typeof(MTGLifeScoreboard.Droid.AdInterstitial_Droid))]
namespace MTGLifeScoreboard.Droid
{
    public class AdInterstitial_Droid : AdInterstitial
    {
        public void ShowAd()
        {
            System.Console.WriteLine("ad: interstitial " + GetAdUnitId());
        }

        public void SaveAdUnitId(string id)
        {
            Set("interstitialAdUnitId", id);
        }

        public string GetAdUnitId()
        {
            return Get("interstitialAdUnitId", null);
        }
    }
}
