/*
 * Runs one ticket through save, update, duplicate lookup and delete on a database in a fresh
 * temporary file, so no earlier rows exist.
 */
using System.IO;
using LottoQR.Structor;
using Xunit;

namespace LottoQR.Tests
{
    public class LottoDatabaseTests
    {
        [Fact]
        public void StoresTicketsAndFindsDuplicates()
        {
            var database = new LottoDatabase(Path.GetTempFileName());
            var ticket = new ConfirmNumber { NO = "0012", NUMBER_LIST = "1,2,3,4,5,6" };

            Assert.Equal(1, database.SaveConfirmNumber(ticket));
            // The first save inserts the row and writes its key back to ticket.ID. A later save
            // with that ID updates the same row.
            Assert.NotEqual(0, ticket.ID);
            ticket.NUMBER_LIST = "6,5,4,3,2,10";
            Assert.Equal(1, database.SaveConfirmNumber(ticket));
            Assert.Single(database.GetConfirmNumbers());
            Assert.Equal("6,5,4,3,2,10", database.GetConfirmNumber(ticket.ID).NUMBER_LIST);

            // Stored draw 0012 matches 12, and the reordered list still matches. The list from
            // before the update no longer matches.
            Assert.True(database.CheckDuplicateByConfirm("12", "10,2,3,4,5,6"));
            Assert.False(database.CheckDuplicateByConfirm("13", "10,2,3,4,5,6"));
            Assert.False(database.CheckDuplicateByConfirm("12", "1,2,3,4,5,6"));

            var other = new ConfirmNumber { NO = "13", NUMBER_LIST = "7,8,9,10,11,12" };
            database.SaveConfirmNumber(other);
            Assert.Equal(1, database.DeleteConfirmNumber(ticket));
            Assert.Equal(1, database.DeleteConfirmNumber(other.ID));
            Assert.Empty(database.GetConfirmNumbers());
        }
    }
}
