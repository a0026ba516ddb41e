/*
 * LottoResult holds per-rank winner count and amounts, with amounts as long so large sums fit.
 * LottoAPIInfo wraps two status codes and a body.
 */
namespace LottoQR.Structor
{
    public class LottoResult
    {
        public string rank { get; set; }
        public int winningCnt { get; set; }
        public long sellingPriceByRank { get; set; }
        public long winningPriceByRank { get; set; }
    }

    // 회차별 추첨일, 추첨번호, 추첨결과
    public class LottoAPIInfo
    {
        public string resultCode { get; set; }
        public string statusCode { get; set; }
        public Body body { get; set; }
    }
}
