/*
 * Declares a plain view that carries one of six banner sizes and starts with the accent color as
 * its background.
 */
using Xamarin.Forms;

namespace LottoQR
{
    public class AdBanner : View
    {
        public enum Sizes
        {
            Standardbanner,
            LargeBanner,
            MediumRectangle,
            FullBanner,
            Leaderboard,
            SmartBannerPortrait
        }

        public AdBanner.Sizes Size { get; set; }

        public AdBanner()
        {
            BackgroundColor = Color.Accent;
        }
    }
}
