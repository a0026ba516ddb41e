/*
 * Plain holder of three strings (NO, Rank, WinningNumber), all set after construction.
 */
namespace LottoQR.Structor
{
    public class CheckConfirmNumber
    {
        public string NO { get; set; }
        public string Rank { get; set; }
        public string WinningNumber { get; set; }

        public CheckConfirmNumber() { }
    }
}
