/*
 * Tests GetAllLottoHistory, which stores the draws after the newest stored one up to
 * Constants.LastNo, and GetLastLottoInfo, which returns the service's newest draw. These tests
 * share AppStore and the service URL, so they run in the App collection and reset the URL in
 * finally blocks.
 */
using System.Globalization;
using System.Linq;
using Xunit;

namespace LottoQR.Tests
{
    [Collection("App")]
    public class SyncTests
    {
        [Fact]
        public void SyncFillsAnEmptyStoreFromDrawOne()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            AppStore.Clear();
            // The target is LastNo 5, but the service is set to leave out draw 3.
            Constants.LastNo = "5";

            Constants.LottoApiUrl = AppStore.ServiceUrlWithout(3);
            try
            {
                Function.GetAllLottoHistory();
            }
            finally
            {
                Constants.LottoApiUrl = AppStore.ServiceUrl;
            }
            // The sync stopped at the first draw the service lacks, so only draws 1 and 2 are
            // stored.
            Assert.Equal(new[] { "1", "2" }, App.Database.GetLottoHistorys().Select(c => c.NO).OrderBy(c => c));

            // With the full service, the next run resumes at draw 3 and reaches 5.
            Function.GetAllLottoHistory();

            var rows = App.Database.GetLottoHistorys().OrderBy(c => int.Parse(c.NO)).ToList();
            Assert.Equal(new[] { "1", "2", "3", "4", "5" }, rows.Select(c => c.NO));
            Assert.Equal("4,11,19,27,33,42", rows[0].NUMBER_LIST);
            Assert.Equal("8", rows[0].NUMBER_BONUS);
            Assert.Equal("2020-02-01", rows[4].DATE);
            Assert.Equal("80,555,432,000", rows[4].TOTAL_SELLING);
            Assert.Equal("2,100,000,000", rows[4].RESULT1_WINPRICE);
        }

        [Fact]
        public void SyncFetchesOnlyDrawsAboveTheNewestStoredAndStopsAtAMissingOne()
        {
            AppStore.Clear();
            AppStore.Store("3", "1,2,3,4,5,6", "7");
            // Draw 3 is already stored and LastNo is 7, so only draws 4 and 5 are fetched. Draw 6
            // is not on the service, so the sync ends there, and draw 3 keeps its stored numbers.
            Constants.LastNo = "7";

            Function.GetAllLottoHistory();

            var rows = App.Database.GetLottoHistorys().OrderBy(c => int.Parse(c.NO)).ToList();
            Assert.Equal(new[] { "3", "4", "5" }, rows.Select(c => c.NO));
            Assert.Equal("1,2,3,4,5,6", rows[0].NUMBER_LIST);
            Assert.Equal("1,9,15,22,40,44", rows[1].NUMBER_LIST);
        }

        [Fact]
        public void LastDrawIsTheServicesNewestOrNullOffline()
        {
            var newest = Function.GetLastLottoInfo();
            Assert.Equal("5", newest.gno);
            Assert.Equal(new[] { "6", "12", "18", "25", "36", "43" }, newest.nums);
            Assert.Equal("3", newest.bnum);

            Constants.LottoApiUrl = AppStore.UnreachableUrl;
            try
            {
                // An unreachable service gives null instead of an exception.
                Assert.Null(Function.GetLastLottoInfo());
            }
            finally
            {
                Constants.LottoApiUrl = AppStore.ServiceUrl;
            }
        }
    }
}
