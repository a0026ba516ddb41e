/*
 * Three quality levels, numbered 1 to 3 with High first.
 */
namespace LottoQR.Enums
{
    public enum Resolution
    {
        High = 1,
        Medium = 2,
        Low = 3,
    }
}
