/*
 * Fixed palette of Xamarin.Forms colours for lotto balls, one static property per band, each named
 * by the band's starting number.
 */
using Xamarin.Forms;

namespace LottoQR.Structor
{
    public class LottoBallColor
    {
        /// <summary>
        /// Each property has only a getter, so the palette cannot be reassigned at runtime. Color
        /// is a struct, so callers receive a copy.
        /// </summary>
        public static Color Number1Color
        {
            get { return Color.Orange; }
        }
        public static Color Number11Color
        {
            get { return Color.RoyalBlue; }
        }

        public static Color Number21Color
        {
            get { return Color.Red; }
        }

        public static Color Number31Color
        {
            get { return Color.Gray; }
        }

        public static Color Number41Color
        {
            get { return Color.Green; }
        }
    }
}
