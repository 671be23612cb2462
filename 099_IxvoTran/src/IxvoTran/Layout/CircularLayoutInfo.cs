/// -- CircularLayoutInfo.cs

namespace IxvoTran.Layout
{
    /// <summary>
    /// Settings for CircularLayout. Spacing is the circle radius, and a value of 0 makes it derived
    /// from node sizes scaled by Compactness. VertexOrder is passed to CircularDrawing.
    /// </summary>
    internal class CircularLayoutInfo
    {
        private Windows.Foundation.Size minNodeSpacing;
        private double spacing;
        private int vertexOrder;
        private double compactness;

        /// <summary>
        /// vertexOrder is not set here, so it keeps the int default of 0.
        /// </summary>
        public CircularLayoutInfo()
        {
            minNodeSpacing = new Windows.Foundation.Size(5d, 5d);
            spacing = 225.0;
            compactness = 1.0;
        }

        public Windows.Foundation.Size MinNodeSpacing
        {
            get { return minNodeSpacing; }
            set { minNodeSpacing = value; }
        }

        public double Spacing
        {
            get { return spacing; }
            set { spacing = value; }
        }

        public int VertexOrder
        {
            get { return vertexOrder; }
            set { vertexOrder = value; }
        }

        public double Compactness
        {
            get { return compactness; }
            set { compactness = value; }
        }
    }
}
