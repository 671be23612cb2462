namespace IxvoTran.Charting
{
    using System;
#if !MAUI && !XAMARIN
    using System.Drawing;
#endif
    using IxvoTran.Drawing;
#if !MAUI && !XAMARIN
    using Brush = IxvoTran.Drawing.Brush;
    using SolidBrush = IxvoTran.Drawing.SolidBrush;
#endif

    /// <summary>
    /// Represent class aggregating information for x-, y- and y2-axis.
    /// </summary>
    internal sealed class AxisData : ICloneable
    {
        /// <summary>
        /// The number of the axis point that show where the coordinate origin will lie.
        /// </summary>
        public double Number = 0;

        /// <summary>
        /// The axis representation.
        /// </summary>
        public PointF Coordinate = new PointF(0, 0);

        /// <summary>
        /// The axis label.
        /// </summary>
        public string Text = "";

        /// <summary>
        /// Brush for coloring axis.
        /// </summary>
        public Brush AxisDataBrush = new SolidBrush(Color.Black);

        /// <summary>
        /// This method returns an instance of every subclass of this class cast to a Object.
        /// </summary>
        /// <returns> returned type is a copy of type Object</returns>
        public object Clone()
        {
            // Shallow copy: the clone shares the same AxisDataBrush instance as the source, so
            // changing that brush's state through either object affects both. Text is an immutable
            // string and Coordinate is a struct, so those copies are independent.
            AxisData cln = new AxisData();
            cln.Number = this.Number;
            cln.Text = this.Text;
            cln.Coordinate = this.Coordinate;
            cln.AxisDataBrush = this.AxisDataBrush;
            return cln;
        }
    }
}
