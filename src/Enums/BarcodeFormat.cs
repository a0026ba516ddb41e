namespace LottoQR.Enums
{
    /// <summary>
    /// Barcode formats the scanner is asked to decode.
    /// </summary>
    public enum BarcodeFormat
    {
        QrCode,
        Itf,
    }
}
