/// -- CascadeLayoutInfo.cs
using IxvoTran.Graphs;

namespace IxvoTran.Layout
{
    /// <summary>
    /// Settings read by CascadeLayout. LayoutOrientation picks the ordering and routing pass,
    /// NodeSpacing is the grid gap in both directions, and LinkSpacing is the step between parallel
    /// link segments.
    /// </summary>
    internal class CascadeLayoutInfo
    {
        private Orientation layoutOrientation;
        private double nodeSpacing;
        private double linkSpacing;

        public CascadeLayoutInfo()
        {
            layoutOrientation = Orientation.Left2Right;
            // Defaults are Left2Right, a node gap of 55 and a link step of 3.78.
            nodeSpacing = 55.0;
            linkSpacing = 3.78;
        }

        public Orientation LayoutOrientation
        {
            get { return layoutOrientation; }
            set { layoutOrientation = value; }
        }

        public double NodeSpacing
        {
            get { return nodeSpacing; }
            set { nodeSpacing = value; }
        }

        public double LinkSpacing
        {
            get { return linkSpacing; }
            set { linkSpacing = value; }
        }
    }
}
