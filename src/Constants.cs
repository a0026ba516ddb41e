using System.Threading;

namespace LottoQR
{
    public static class Constants
    {
        public static string DBFileName = "LottoG.db";
        public static bool isFree = true;

        /// <summary>
        /// Highest known draw number, as text. The sync fetches up to it.
        /// </summary>
        public static string LastNo { get; set; }
        public static Thread LottoHistoryThread { get; set; }
    }
}
