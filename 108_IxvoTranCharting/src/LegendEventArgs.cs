using System;
using System.Drawing.Design;

namespace IxvoTran.Charting
{
    /// <summary>
    /// The LegendEventArgs class is used to pass data about the legend.
    /// </summary>
    public class LegendEventArgs : System.EventArgs
    {
        /// <summary>
        /// Constructs an instance of the LegendEventArgs class.
        /// </summary>
        public LegendEventArgs()
        {
		}

    }
}
