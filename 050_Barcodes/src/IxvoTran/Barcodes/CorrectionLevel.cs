namespace IxvoTran.Barcodes
{
    /// <summary>
    /// The QR error correction levels, from the least to the most redundant.
    /// </summary>
    public enum CorrectionLevel
    {
        /// <summary>
        /// About 7% of the codewords can be restored.
        /// </summary>
        L,
        /// <summary>
        /// About 15% of the codewords can be restored.
        /// </summary>
        M,
        /// <summary>
        /// About 25% of the codewords can be restored.
        /// </summary>
        Q,
        /// <summary>
        /// About 30% of the codewords can be restored.
        /// </summary>
        H
    }
}
