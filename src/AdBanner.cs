/*
 * A view carrying an ad unit id and a size picked from fixed banner sizes.
 */
using Xamarin.Forms;

namespace MTGLifeScoreboard
{
	public class AdBanner : View
	{
		public string AdUnitId
        {
			get;
			set;
		}

		public Sizes Size { get; set; }

		public enum Sizes
        {
			Standardbanner,
			LargeBanner,
			MediumRectangle,
			FullBanner,
			Leaderboard,
			SmartBannerPortrait

        }

	}
}
