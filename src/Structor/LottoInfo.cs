/*
 * Draw data with the main numbers as a string list and a separate bonus; nums stays null until
 * assigned.
 */
using System.Collections.Generic;

namespace LottoQR.Structor
{
    // 회차별 추첨일, 추첨번호, 추첨결과
    public class LottoInfo
    {

        public string gdate { get; set; }
        public string gno { get; set; }
        public List<string> nums { get; set; }
        public string bnum { get; set; }
    }
}
