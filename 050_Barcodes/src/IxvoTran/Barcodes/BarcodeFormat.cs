namespace IxvoTran.Barcodes
{
    /// <summary>
    /// The symbologies a barcode can be drawn in: the linear ones are drawn by Barcode1D, QR by
    /// BarcodeQR.
    /// </summary>
    public enum BarcodeFormat
    {
        /// <summary>
        /// UPC-A: 11 digits and a check digit.
        /// </summary>
        UPCA,
        /// <summary>
        /// EAN-13: 12 digits and a check digit.
        /// </summary>
        EAN13,
        /// <summary>
        /// UPC-E: 7 digits and a check digit.
        /// </summary>
        UPCE,
        /// <summary>
        /// EAN-8: 7 digits and a check digit.
        /// </summary>
        EAN8,
        /// <summary>
        /// Code 128: any ASCII text.
        /// </summary>
        Code128,
        /// <summary>
        /// QR Code.
        /// </summary>
        QR
    }
}
