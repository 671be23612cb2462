namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Defines values describing temporal placement.
    /// </summary>
    public enum Occurrence
    {
        /// <summary>
        /// First.
        /// </summary>
        First,
        /// <summary>
        /// Second.
        /// </summary>
        Second,
        /// <summary>
        /// Third.
        /// </summary>
        Third,
        /// <summary>
        /// Fourth.
        /// </summary>
        Fourth,
        /// <summary>
        /// Last.
        /// </summary>
        Last
    }
}
