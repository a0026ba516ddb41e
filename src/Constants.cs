using System.Threading;

namespace LottoQR
{
    public static class Constants
    {
        public static string DBFileName = "LottoG.db";
        public static bool isFree = true;
        /// <summary>
        /// Address of the results service; "?drawNo=N" asks for one draw, none for the newest.
        /// </summary>
        public static string LottoApiUrl = "https://www.geniecontents.com/api/v1/lotto";

        /// <summary>
        /// Highest known draw number, as text. The sync fetches up to it.
        /// </summary>
        public static string LastNo { get; set; }
        public static Thread LottoHistoryThread { get; set; }
    }
}
