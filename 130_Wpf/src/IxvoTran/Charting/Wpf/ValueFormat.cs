using System;

namespace IxvoTran.Charting.Wpf
{
    /// <summary>
    /// The ways to format the values of an axis.
    /// </summary>
    public enum ValueFormat
    {
        /// <summary>
        /// Show values as date and time.
        /// </summary>
        DateTime,

        /// <summary>
        /// Show values as numbers.
        /// </summary>
        Number
    }
}
