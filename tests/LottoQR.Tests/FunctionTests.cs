/*
 * Tests the Function helpers: grading tickets against a draw kept in AppStore, ball colour bands,
 * turning a results-service reply into a stored history row, and fixed-width string splitting.
 * Only the grading test uses shared storage, so only its class joins the App collection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LottoQR.Structor;
using Xamarin.Forms;
using Xunit;

namespace LottoQR.Tests
{
    [Collection("App")]
    public class GradingTests
    {
        [Fact]
        public void GradesTicketsAgainstAStoredDraw()
        {
            AppStore.Clear();
            // Draw 900 is 1,5,12,23,34,45 with bonus 7. The six tickets below are built to reach
            // rank 1 (six matches), 2 (five plus the bonus), 3 (five), 4 (four), 5 (three) and 0
            // (two).
            AppStore.Store("900", "1,5,12,23,34,45", "7");

            var results = Function.CheckConfirmLottoNumberByDB("900", new List<string>
            {
                "1,5,12,23,34,45",
                "1,5,12,23,34,7",
                "1,5,12,23,34,8",
                "1,5,12,23,9,8",
                "45,12,1,9,8,6",
                "1,5,2,3,4,6",
            });

            Assert.Equal(new[] { "1", "2", "3", "4", "5", "0" }, results.Select(c => c.Rank));
            Assert.Equal("1,5,12,23,34,7", results[1].WinningNumber);
            // The fifth ticket, 45,12,1,9,8,6, reports its three matches as 1,12,45, which is not
            // the ticket's order.
            Assert.Equal("1,12,45", results[4].WinningNumber);
            Assert.Equal("4", Function.CheckConfirmLottoNumberByDB("900", "1,5,12,23,9,8").Rank);
            // A draw with no stored row gives null, not a rank.
            Assert.Null(Function.CheckConfirmLottoNumberByDB("901", "1,5,12,23,34,45"));
        }
    }

    public class FunctionTests
    {
        [Fact]
        public void BallColoursChangeAtTheBandEdges()
        {
            // The numbers 10 and 40 are at the top of their bands, and 11 and 41 are the first of
            // the next bands.
            Assert.Equal(LottoBallColor.Number1Color, Function.GetLottoBallEndColor("10"));
            Assert.Equal(LottoBallColor.Number11Color, Function.GetLottoBallEndColor("11"));
            Assert.Equal(LottoBallColor.Number31Color, Function.GetLottoBallEndColor("40"));
            Assert.Equal(LottoBallColor.Number41Color, Function.GetLottoBallEndColor("41"));
        }

        /// <summary>
        /// Rank rows follow the order of the arguments. Row i has winningCnt 1234*(i+1),
        /// sellingPriceByRank 5,000,000*(i+1) and winningPriceByRank 2,500,000,000/(i+1).
        /// </summary>
        static LottoAPIInfo Reply(params string[] ranks)
        {
            return new LottoAPIInfo
            {
                resultCode = "200",
                body = new Body
                {
                    drawNo = 901, num1 = 3, num2 = 11, num3 = 20, num4 = 28, num5 = 39, num6 = 44, bonusNum = 17,
                    totalSellingPrice = 98765432100, drawDate = "2020-02-29",
                    lottoResult = ranks.Select((rank, i) => new LottoResult { rank = rank, winningCnt = 1234 * (i + 1), sellingPriceByRank = 5000000L * (i + 1), winningPriceByRank = 2500000000L / (i + 1) }).ToList(),
                }
            };
        }

        [Fact]
        public void ConvertsAReplyIntoAStoredRow()
        {
            // The invariant culture makes the thousands separator a comma, which the expected
            // strings use.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var row = Function.ConvertLottoHistory(Reply("FIFTH", "FOURTH", "THIRD", "SECOND", "FIRST"));

            Assert.Equal("901", row.NO);
            Assert.Equal("3,11,20,28,39,44", row.NUMBER_LIST);
            Assert.Equal("17", row.NUMBER_BONUS);
            Assert.Equal("2020-02-29", row.DATE);
            Assert.Equal("98,765,432,100", row.TOTAL_SELLING);
            // FIRST is at i=4, so its count is 1234*5 = 6170 and its prize is 2,500,000,000/5 =
            // 500,000,000. Rows are therefore matched by rank name, not by position.
            Assert.Equal("6,170", row.RESULT1_WINCNT);
            Assert.Equal("500,000,000", row.RESULT1_WINPRICE);
            Assert.Equal("5,000,000", row.RESULT5_TOTAL_SELLING);
            Assert.Equal("2,500,000,000", row.RESULT5_WINPRICE);

            // A reply without a FOURTH row makes the conversion throw.
            Assert.ThrowsAny<Exception>(() => Function.ConvertLottoHistory(Reply("FIRST", "SECOND", "THIRD", "FIFTH")));
        }

        [Fact]
        public void SplitDropsARemainder()
        {
            // Thirteen characters cut into sixes give two pieces, and the trailing 1 is dropped.
            Assert.Equal(new[] { "031217", "222845" }, Function.Split("0312172228451", 6));
        }
    }
}
