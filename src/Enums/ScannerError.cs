namespace LottoQR.Enums
{
    /// <summary>
    /// Represents possible errors.
    /// </summary>
    public enum ScannerError
    {
        /// <summary>
        /// Unknown error.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// No permission to use camera.
        /// </summary>
        NoCameraPermission = 1,

        /// <summary>
        /// No available camera found.
        /// </summary>
        NoCamera = 2,

        /// <summary>
        /// Scanner service not ready.
        /// </summary>
        ServiceNotReady = 3,
    }
}
