using System.Collections.Generic;

namespace LottoQR.Structor
{
    /// <summary>
    /// The body of a results-service reply: one draw's numbers, date, sales and rank results.
    /// </summary>
    public class Body
    {
        public int drawNo { get; set; }
        public int num1 { get; set; }
        public int num2 { get; set; }
        public int num3 { get; set; }
        public int num4 { get; set; }
        public int num5 { get; set; }
        public int num6 { get; set; }
        public int bonusNum { get; set; }
        public long totalSellingPrice { get; set; }
        public string drawDate { get; set; }
        public List<LottoResult> lottoResult { get; set; }
    }
}
