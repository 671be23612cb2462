/*
 * Holds the result of a surface chart hit test: the point where the click landed and the nearest
 * peak, stored as freely settable properties.
 */
using System.Windows.Media.Media3D;

namespace IxvoTran.Charting.Wpf
{
	public class SurfaceChartHitTestResult
	{
        /// <summary>
        /// Point3D is a value type, so both points read as the origin until they are assigned.
        /// </summary>
        private Point3D closestPeak;
        private Point3D clickPoint;

        public SurfaceChartHitTestResult() { }

        public Point3D ClosestPeak
        {
            get { return closestPeak; }
            set { closestPeak = value; }
        }

        public Point3D ClickPoint
        {
            get { return clickPoint; }
            set { clickPoint = value; }
        }
	}
}
