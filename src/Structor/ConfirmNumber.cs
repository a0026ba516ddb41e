using SQLite;

namespace LottoQR.Structor
{
    /// <summary>
    /// One stored ticket line: the draw number and its numbers as comma-separated text.
    /// </summary>
    public class ConfirmNumber
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string NO { get; set; }
        public string NUMBER_LIST { get; set; }
    }
}
