/*
 * Holds four layout settings, each a plain get/set property over its own private field, with
 * starting values set in the constructor.
 */
using Windows.Foundation;

namespace IxvoTran.Layout
{
    [Access(AccessType.Package)]
    internal class OneWayLayoutInfo
    {
        private Size cellsize;
        private bool allowskip;
        private Orientation dock;
        private double distance;

        /// <summary>
        /// Starting values: a 5 by 5 GridSize, NodesAlign false, Horizontal as DefaultOrientation
        /// and a SpacingLimit of 20.
        /// </summary>
        public OneWayLayoutInfo()
        {
            cellsize = new Size(5, 5);
            allowskip = false;
            dock = Orientation.Horizontal;
            distance = 20;
        }

        public Size GridSize
        {
            get { return cellsize; }
            set { cellsize = value; }
        }

        public bool NodesAlign
        {
            get { return allowskip; }
            set { allowskip = value; }
        }

        public Orientation DefaultOrientation
        {
            get { return dock; }
            set { dock = value; }
        }

        public double SpacingLimit
        {
            get { return distance; }
            set { distance = value; }
        }
    }
}
