using LottoQR.Enums;

namespace LottoQR.Structor
{
    /// <summary>
    /// Structure, that represents data, decoded from barcode.
    /// </summary>
    public class BarcodeData
    {
        /// <summary>
        /// Decoded barcode format.
        /// </summary>
        public BarcodeFormat Format { get; set; }

        /// <summary>
        /// Content of barcode.
        /// </summary>
        public string Data { get; set; }

        /// <summary>
        /// Creates new instance of <see cref="BarcodeData"/>.
        /// </summary>
        /// <param name="format">Decoded barcode format.</param>
        /// <param name="data">Barcode content.</param>
        public BarcodeData(BarcodeFormat format, string data)
        {
            // Both values are stored as given, with no null or format check.
            Format = format;
            Data = data;
        }
    }
}
