using System.Windows;

namespace IxvoTran.RealTimeCharting.Wpf
{
    /// <summary>
    /// The data point nearest the mouse found by PlotArea.HitTest. Distance starts at the largest
    /// value, so the first point within the threshold is taken.
    /// </summary>
    public class HitTestResult
    {
        public HitTestResult()
        {
            Distance = double.MaxValue;
        }

        public double Distance { get; set; }

        public Series Series { get; set; }

        public int Index { get; set; }

        public Point Value { get; set; }
    }
}
