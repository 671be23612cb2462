using IxvoTran.Graphs;
using IxvoTran.Diagramming.Wpf.Layout;
using System.Windows;
using IxvoTran.Diagramming.Wpf;

namespace A
{
    /// <summary>
    /// Holds the options used when arranging nodes on a circle.
    /// </summary>
    [MR(CR.V)]
    class CircularLayoutSettings
    {
        /// <summary>
        /// Defaults: margins 5 x 5, radius 225, auto-radius factor 1, and zero sifting rounds.
        /// </summary>
        private System.Windows.Size margins;

        private double radius;

        private int siftingRounds;

        private double autoRadiusFactor;

        public CircularLayoutSettings()
        {
            margins = new System.Windows.Size(5, 5);
            radius = 225;
            autoRadiusFactor = 1;
        }

        public System.Windows.Size Margins
        {
            get { return margins; }
            set { margins = value; }
        }

        /// <summary>
        /// Gets or sets radius of the external circle.
        /// </summary>
        /// <remarks>
        /// Specifies radius of the external circle of the layout.
        /// </remarks>
        public double Radius
        {
            get { return radius; }
            set { radius = value; }
        }

        /// <summary>
        /// Gets or sets number of iterations to perform.
        /// </summary>
        /// <remarks>
        /// Specifies number of times the nodes ordering will be verified whether a better 
        /// solution exists. Each iteration can last a lot of time.
        /// </remarks>
        public int SiftingRounds
        {
            get { return siftingRounds; }
            set { siftingRounds = value; }
        }

        /// <summary>
        /// Gets or sets factor used when computing circle's radius automatically.
        /// </summary>
        /// <remarks>
        /// Lowering this property will cause the radius to be smaller. 
        /// This will compress the layout and make the nodes overlap.
        /// </remarks>
        public double AutoRadiusFactor
        {
            get { return autoRadiusFactor; }
            set { autoRadiusFactor = value; }
        }
    }
}
