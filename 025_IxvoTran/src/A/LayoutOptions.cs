/*
 * Holds the settings for a graph layout: grid size, margins, bend distance, layer and node
 * distances, orientation and direction values, a random seed, and start and end orientations. The
 * class only stores values. It checks no ranges, so zero or negative distances pass through
 * unchanged to whatever reads them. The parameterless constructor fills in a full default set,
 * while the five-argument one sets only the spacing values and the seed.
 */
namespace A
{
    using IxvoTran.Diagramming.Wpf;
    using System.Windows;

    [JW(CW.J)]
    internal class LayoutOptions
    {
        private double bendDistance;
        private double gridSize;
        private Size margins;
        private QD graphOrientation;
        private double layerDistance;
        private double nodeDistance;
        private KV graphDirection;
        private int randomSeed;
        private Orientation startOrientation;
        private Orientation endOrientation;

        // Methods
        public LayoutOptions()
        {
            // Defaults are a 25-unit grid, 10 by 10 margins, bend distance 0.5, layers 10 apart
            // and nodes 25 apart. Start and end orientation are not assigned here and keep their
            // enum's default value.
            gridSize = 25.0;
            margins = new Size(10.0, 10.0);
            bendDistance = 0.5;
            layerDistance = 10.0;
            nodeDistance = 25.0;
            graphOrientation = QD.J;
            graphDirection = KV.J;
            randomSeed = 0;
        }

        public LayoutOptions(double gridSize, Size margins, double bendDistance, double layerDistance, double nodeDistance)
        {
            // Only the five spacing values and the seed are set here. graphOrientation,
            // graphDirection, startOrientation and endOrientation keep their types' default
            // values, whereas the parameterless constructor sets the first two to QD.J and KV.J.
            this.bendDistance = bendDistance;
            this.gridSize = gridSize;
            this.margins = margins;
            this.layerDistance = layerDistance;
            this.nodeDistance = nodeDistance;
            randomSeed = 0;
        }

        // Properties
        public double BendDistance
        {
            get
            {
                return bendDistance;
            }
            set
            {
                bendDistance = value;
            }
        }

        public double GridSize
        {
            get
            {
                return gridSize;
            }
            set
            {
                gridSize = value;
            }
        }

        public Size Margins
        {
            get
            {
                return margins;
            }
            set
            {
                margins = value;
            }
        }

        public double NodeDistance
        {
            get
            {
                return nodeDistance;
            }
            set
            {
                nodeDistance = value;
            }
        }

        public double LayerDistance
        {
            get
            {
                return layerDistance;
            }
            set
            {
                layerDistance = value;
            }
        }

        public KV GraphDirection
        {
            get
            {
                return graphDirection;
            }
            set
            {
                graphDirection = value;
            }
        }

        public QD GraphOrientation
        {
            get
            {
                return graphOrientation;
            }
            set
            {
                graphOrientation = value;
            }
        }

        /// <summary>
        /// Both constructors start the seed at 0, so option objects built without changing it all
        /// carry the same seed.
        /// </summary>
        public int RandomSeed
        {
            get
            {
                return randomSeed;
            }
            set
            {
                randomSeed = value;
            }
        }

        public Orientation StartOrientation
        {
            get
            {
                return startOrientation;
            }
            set
            {
                startOrientation = value;
            }
        }

        public Orientation EndOrientation
        {
            get
            {
                return endOrientation;
            }
            set
            {
                endOrientation = value;
            }
        }
    }
}
