/*
 * Runs a force-directed layout in three dimensions: unconnected nodes repel each other, links act
 * as springs, and each iteration moves every node by the sum of both forces. BeginArrange must run
 * first. It wraps the graph and gives each node a starting z, taken either from its stored 3D
 * position or from a sphere, cone, cylinder or random projection computed by SpringSurfaceData. It
 * also attaches per-node and per-link force records and builds the adjacency matrix. Iterate
 * repeats the force passes and writes each node's Position3D, and EndArrange translates the result
 * so its content rectangle starts where the original one did.
 */
using System;
using System.Windows;
using System.Windows.Controls;


namespace IxvoTran.Layout.Layout3D
{
    [Access(AccessType.Public)]
    internal class SpringLayoutInfo3D : SpringLayoutInfo
    {
        public SpringLayoutInfo3D()
        {
        }

        public SpringLayoutInfo3D(
            int iterationCount,
            double nodeDistance,
            bool minimizeCrossings,
            bool enableClusters)
            : base(iterationCount, nodeDistance, minimizeCrossings, enableClusters)
        {
        }

        /// <summary>
        /// Selects the surface that GetZPlane projects starting positions onto; with Unspecified,
        /// nodes that already have a 3D position keep their stored z.
        /// </summary>
        public Surface Surface3D
        {
            get { return _surface; }
            set { _surface = value; }
        }
        private Surface _surface;
    }

    [Access(AccessType.Internal)]
    internal class SpringEdgeData3D : SpringEdgeData
    {
        public SpringEdgeData3D()
            : base()
        {
        }
    }

    [Access(AccessType.Internal)]
    internal class SpringVertexData3D : SpringVertexData
    {
        public SpringVertexData3D()
            : base()
        {
        }

        /// <summary>
        /// Z counterparts of the inherited displacement fields; the edge and repulsion totals are
        /// reset every iteration and summed into DZ.
        /// </summary>
        public double EdgeDZ
        {
            get { return _edgedz; }
            set { _edgedz = value; }
        }

        public double RepulsionDZ
        {
            get { return _repulsiondz; }
            set { _repulsiondz = value; }
        }

        public double DZ
        {
            get { return _dz; }
            set { _dz = value; }
        }

        private double _edgedz;
        private double _repulsiondz;
        private double _dz;
    }

    internal class SpringSurfaceData
    {
        /// <summary>
        /// Builds a sphere over the content rectangle: the radius is half the diagonal, and the
        /// center sits over the rectangle's middle at a height equal to the radius. Example: a 300
        /// by 400 rectangle has a diagonal of 500, giving radius 250 and center z 250.
        /// </summary>
        public SpringSurfaceData(Rect _rect)
        {
            _inscribeRect = _rect;
            _radii = 0.5 * PointsDistance2D(new Point(_inscribeRect.X, _inscribeRect.Y), new Point(_inscribeRect.Right, _inscribeRect.Bottom));
            _center.X = _inscribeRect.X + _inscribeRect.Width / 2.0;
            _center.Y = _inscribeRect.Y + _inscribeRect.Height / 2.0;
            _center.Z = _radii;
        }

        public static double PointsDistance2D(Point sp, Point ep)
        {
            return (double)System.Math.Sqrt((ep.X - sp.X) * (ep.X - sp.X) + (ep.Y - sp.Y) * (ep.Y - sp.Y));
        }

        public static double PointsDistance3D(Point sp, double zSp, Point ep, double zEp)
        {
            return (double)System.Math.Sqrt((ep.X - sp.X) * (ep.X - sp.X) + (ep.Y - sp.Y) * (ep.Y - sp.Y) + (zEp - zSp) * (zEp - zSp));
        }

        //convert a point from 2D to 3D
        public double GetZPlane(Point pf, Surface _surface)
        {
            // For the sphere, z is the upper-hemisphere height sqrt(R² - d²) + Center.Z, where d
            // is the planar distance from the center; any point inside the rectangle has d ≤ R.
            // The cylinder scales the absolute y by 100 over the rectangle height (y 50 with
            // height 200 gives 25), and any other surface gets a random z in [50, 250).
            if (_surface == Surface.Sphere)
                return (System.Math.Sqrt(System.Math.Pow(Radii, 2) - (System.Math.Pow(pf.X - Center.X, 2) + System.Math.Pow(pf.Y - Center.Y, 2))) + Center.Z);
            else if (_surface == Surface.Cone)
            {
                //cone
                double newRadii = Radii / (3 * Radii);
                // Radii / (3 * Radii) is one third for any nonzero radius, so this returns three
                // times the planar distance from the center plus Center.Z. Example: a point 40
                // away gives 120 + Center.Z.
                return (System.Math.Sqrt((System.Math.Pow(pf.X - Center.X, 2) + System.Math.Pow(pf.Y - Center.Y, 2)) / (System.Math.Pow(newRadii, 2))) + Center.Z);
            }
            else if (_surface == Surface.Cylinder)
                return (100 * pf.Y / _inscribeRect.Height);//100 to have a better view on Z-axis
            else
                //random
                return (float)(200 * random.NextDouble()) + 50;
        }
        public Rect InscribedRect
        {
            get { return _inscribeRect; }
            set { _inscribeRect = value; }
        }
        public double Radii
        {
            get { return _radii; }
            set { _radii = value; }
        }
        public double Diameter
        {
            get { return 2 * _radii; }
        }
        public System.Windows.Media.Media3D.Point3D Center
        {
            get { return _center; }
            set { _center = value; }
        }

        private double _radii;
        private Rect _inscribeRect = Rect.Empty;
        private System.Windows.Media.Media3D.Point3D _center = new System.Windows.Media.Media3D.Point3D(0, 0, 0);
        /// <summary>
        /// This generator is unseeded and separate from the layout's _r, so RandomSeed does not
        /// affect heights from the random surface.
        /// </summary>
        private Random random = new Random();

    }

    [Access(AccessType.Public)]
    internal class SpringLayout3D : SpringLayout
    {
        /// <summary>
        /// Content rectangle at the start; it is the base of the sphere and the anchor that
        /// EndArrange restores.
        /// </summary>
        private Rect _rcDoc;
        /// <summary>
        /// Box that the content rectangle grows into by 50 × NodeDistance on each side; with
        /// EnableClusters, a move that would leave it is dropped.
        /// </summary>
        private double _minNodeX;
        private double _minNodeY;
        private double _maxNodeX;
        private double _maxNodeY;
        /// <summary>
        /// The z limits are ± (sphere diameter + 50 × NodeDistance).
        /// </summary>
        private double _minNodeZ;
        private double _maxNodeZ;
        private SpringSurfaceData _sphere;
        private LayoutProgress _progress;

        /// <summary>
        /// Keys of the data slots: the force record on links, the force record on nodes, and the
        /// node's approximate radius.
        /// </summary>
        const int _SpringEdge = 1;
        const int _SpringVertex = 2;
        const int _VertexRadius = 3;
        const double _ForceConstant = 0.3333333333333333;
        const double _Range = 100; // range that NodeDist can linearly vary

        IGraph _igraph;

        SpringLayoutInfo3D _info;
        Random _r;

        const double springStiffness = 0.15;
        AdjacencyMatrix adjacencyMatrix;
        /// <summary>
        /// _stretch / _Range = 0.7 is the base of the damping applied to spring forces on nodes
        /// with more than one link.
        /// </summary>
        double _stretch = 70;

        public SpringLayout3D()
        {
            _graph = null;
            _info = null;

            // Clock-based seed; BeginArrange replaces it when RandomSeed is nonzero, which makes
            // runs repeatable.
            _r = new Random(DateTime.Now.Second);
        }

        public override bool BeginArrange(
            IGraph graph,
            SpringLayoutInfo layoutInfo,
            LayoutProgress progress)
        {
            // Any other SpringLayoutInfo type makes the call return false before the graph is
            // wrapped.
            _info = layoutInfo as SpringLayoutInfo3D;
            if (_info == null)
                return false;

            _progress = progress;

            if (_info.RandomSeed != 0)
                _r = new Random(_info.RandomSeed);

            _igraph = graph;
            _graph = new Graph(graph);

            // initialize the nodes around their current positions if
            // they have been specified as 3D
            foreach (GraphNode node in _graph.Nodes)
            {
                // This first pass only moves 2D centers, so that the content rectangle below
                // reflects stored 3D positions; z is assigned in the second pass, once the sphere
                // exists.
                if (node.Node.Position3D != null)
                {
                    System.Windows.Media.Media3D.Point3D pt = (System.Windows.Media.Media3D.Point3D)node.Node.Position3D;
                    node.Center = new Point(pt.X, pt.Y);
                }
            }

            _rcDoc = CalcContentRect(_graph);
            // Example: NodeDistance 10 lets nodes move up to 500 units past each side of the
            // starting content.
            _minNodeX = _rcDoc.Left - 50 * _info.NodeDistance;
            _minNodeY = _rcDoc.Top - 50 * _info.NodeDistance;
            _maxNodeX = _rcDoc.Right + 50 * _info.NodeDistance;
            _maxNodeY = _rcDoc.Bottom + 50 * _info.NodeDistance;

            _sphere = new SpringSurfaceData(_rcDoc);
            _maxNodeZ = System.Math.Abs(_sphere.Diameter) + 50 * _info.NodeDistance;
            _minNodeZ = -System.Math.Abs(_sphere.Diameter) - 50 * _info.NodeDistance;

            // initialize the vertices and edges
            foreach (GraphNode node in _graph.Nodes)
            {

                // A stored z is kept only with Surface Unspecified; every other node goes through
                // GetZPlane with the chosen surface.
                if (node.Node.Position3D != null && _info.Surface3D == Surface.Unspecified)
                {
                    System.Windows.Media.Media3D.Point3D pt = (System.Windows.Media.Media3D.Point3D)node.Node.Position3D;
                    node.Z = pt.Z;
                }
                else
                    node.Z = _sphere.GetZPlane(node.Center, _info.Surface3D);
                node.SetData(_SpringVertex, new SpringVertexData3D());
            }
            foreach (GraphLink link in _graph.Links)
                link.SetData(_SpringEdge, new SpringEdgeData());

            foreach (GraphNode node in _graph.Nodes)
            {
                Rect rc = node.Bounds;
                // The approximate radius is the mean of half the width and half the height; for
                // example, an 80 by 40 node gives 30. It is added to the spring rest length.
                node.SetData(_VertexRadius, (double)(rc.Width + rc.Height) / 4.0);
            }

            // Iterate looks up pairs by node.Index in this matrix to skip repulsion between linked
            // nodes.
            this.adjacencyMatrix = new AdjacencyMatrix(_graph);

            return true;
        }

        public override void Iterate(
            int iterationFrom,
            int iterationTo)
        {

            double repulsionFactor = _info.RepulsionFactor;

            int iterationCount = _info.IterationCount;

            // Throttles progress to about 100 reports through integer division. For example, 1000
            // iterations give loopMove 10, a reported total of 101 and a report every tenth
            // iteration; with 199 or fewer iterations, loopMove stays 1.
            double tmp_IterationCount = iterationCount / 100;
            int loopMove = 1;
            if (tmp_IterationCount > 1)
            {
                loopMove = (int)System.Math.Floor((double)tmp_IterationCount);
                iterationCount = iterationCount / loopMove + 1;
            }
            if (_progress != null)
                _progress(0, iterationCount);


            for (int k = iterationFrom; k <= iterationTo; k++)
            {
                if (_progress != null && k % loopMove == 0)
                    _progress(k / loopMove, iterationCount);

                // repulsive forces
                foreach (GraphNode node1 in _graph.Nodes)
                {
                    SpringVertexData3D vd1 = (SpringVertexData3D)node1.GetData(_SpringVertex);
                    // Displacements are rebuilt from zero each iteration, so nodes carry no
                    // velocity between steps.
                    vd1.DX = vd1.DY = vd1.DZ = 0;
                    vd1.EdgeDX = vd1.EdgeDY = vd1.EdgeDZ = 0;
                    vd1.RepulsionDX = vd1.RepulsionDY = vd1.RepulsionDZ = 0;
                    foreach (GraphNode node2 in _graph.Nodes)
                    {
                        if (node2 != node1)
                        {
                            // Linked pairs skip repulsion; their spacing comes from the spring
                            // alone.
                            if (!adjacencyMatrix.NodesConnected[node1.Index, node2.Index])
                            {
                                // A coincident pair would give a zero distance below. Instead,
                                // node2 moves a random distance of up to NodeDistance in a random
                                // direction, with its z set to NodeDistance/2 minus that distance,
                                // and this repeats until the two differ.
                                while (node1.Center == node2.Center && node1.Z == node2.Z)
                                {
                                    // move non connected nodes on the same position
                                    double angle = _r.NextDouble() * 2 * Math.PI;
                                    double dist = _info.NodeDistance * _r.NextDouble();

                                    if (dist == 0)
                                        dist = _info.NodeDistance / 2.0;

                                    Point pt = node2.Center;
                                    pt.X += (float)(dist * Math.Cos(angle));
                                    pt.Y -= (float)(dist * Math.Sin(angle));
                                    node2.Center = pt;
                                    node2.Z = (float)(_info.NodeDistance / 2.0 - dist);
                                }
                            }
                            else
                                continue;
                        }
                        else
                            continue;

                        double x = node2.Center.X - node1.Center.X;
                        double y = node2.Center.Y - node1.Center.Y;
                        double z = node2.Z - node1.Z;

                        double dsqr = x * x + y * y + z * z;
                        double d = Math.Sqrt(dsqr);

                        // The force has magnitude repulsionFactor / d² and points from node2
                        // toward node1. Only node1's record is updated; the opposite push comes
                        // when the outer loop reaches node2.
                        double repulsiveForce = -(repulsionFactor / dsqr) * (x / d);
                        double repulsiveForceY = -(repulsionFactor / dsqr) * (y / d);
                        double repulsiveForceZ = -(repulsionFactor / dsqr) * (z / d);

                        vd1.RepulsionDX += repulsiveForce;
                        vd1.RepulsionDY += repulsiveForceY;
                        vd1.RepulsionDZ += repulsiveForceZ;
                    }
                }

                // attraction
                foreach (GraphLink link in _graph.Links)
                {
                    GraphNode node1 = link.Origin;
                    GraphNode node2 = link.Destination;
                    // Self-loops get no spring force.
                    if (node1 == node2)
                        continue;

                    while (node1.Center == node2.Center && node1.Z == node2.Z)
                    {
                        double angle = _r.NextDouble() * 2 * Math.PI;
                        double dist = _info.NodeDistance * _r.NextDouble();

                        if (dist == 0)
                            dist = _info.NodeDistance / 2.0;

                        Point pt = node2.Center;
                        pt.X += (float)(dist * Math.Cos(angle));
                        pt.Y -= (float)(dist * Math.Sin(angle));
                        node2.Center = pt;
                        node2.Z = (float)(_info.NodeDistance / 2.0 - dist);
                    }

                    Point p1 = node1.Center;
                    Point p2 = node2.Center;
                    double vecX = p2.X - p1.X;
                    double vecY = p2.Y - p1.Y;
                    double vecZ = node2.Z - node1.Z;
                    double delta = Math.Sqrt(vecX * vecX + vecY * vecY + vecZ * vecZ);
                    // The rest length is NodeDistance plus the mean of both radii, multiplied by
                    // the link weight, or by 4 when clusters are enabled and both ends have more
                    // than four links. Example: NodeDistance 50, radii 30 and 20 and weight 1 give
                    // 75.
                    double iter = _info.NodeDistance;
                    iter += ((double)node1.GetData(_VertexRadius) + (double)node2.GetData(_VertexRadius)) / 2.0;
                    var force = _info.EnableClusters && (node1.LinkCount > 4 && node2.LinkCount > 4) ? 4 : link.Link.Weight;
                    iter *= force;
                    // Hooke force along the link: when the link is stretched, node1 is pulled
                    // toward node2 and node2 back by the same amount. Example: a length of 100
                    // against a rest length of 75 gives 0.15 × 25 = 3.75.
                    double forceX = springStiffness * (delta - iter) * vecX / delta;
                    double forceY = springStiffness * (delta - iter) * vecY / delta;
                    double forceZ = springStiffness * (delta - iter) * vecZ / delta;

                    SpringVertexData3D vd1 = node1.GetData(_SpringVertex) as SpringVertexData3D;
                    vd1.EdgeDX += forceX;
                    vd1.EdgeDY += forceY;
                    vd1.EdgeDZ += forceZ;

                    SpringVertexData3D vd2 = node2.GetData(_SpringVertex) as SpringVertexData3D;
                    vd2.EdgeDX -= forceX;
                    vd2.EdgeDY -= forceY;
                    vd2.EdgeDZ -= forceZ;
                }

                // positions
                foreach (GraphNode node in _graph.Nodes)
                {
                    SpringVertexData3D vd1 = node.GetData(_SpringVertex) as SpringVertexData3D;
                    var linkCount = node.LinkCount;// we don't care if is input or output
                    // Spring forces on nodes with several links are scaled by 0.7^(links-1), for
                    // example 0.49 with three links, which shrinks how far those nodes follow
                    // their springs.
                    if (linkCount > 1)
                    {
                        var coef = Math.Pow((double)_stretch / _Range, (double)linkCount - 1);
                        vd1.EdgeDX *= coef;
                        vd1.EdgeDY *= coef;
                        vd1.EdgeDZ *= coef;
                    }

                    // Each step is simply repulsion plus spring force, with no further step-size
                    // factor.
                    vd1.DX += (double)1 * (vd1.RepulsionDX + vd1.EdgeDX);
                    vd1.DY += (double)1 * (vd1.RepulsionDY + vd1.EdgeDY);
                    vd1.DZ += (double)1 * (vd1.RepulsionDZ + vd1.EdgeDZ);
                    Point pt = node.Center;
                    pt.X += (double)vd1.DX;
                    pt.Y += (double)vd1.DY;
                    double newZ = node.Z + (double)vd1.DZ;

                    // A move that leaves the extended box is discarded rather than clamped, so the
                    // node stays where it is for this iteration.
                    if (_info.EnableClusters)
                    {
                        if (pt.X < _minNodeX || pt.Y < _minNodeY || newZ < _minNodeZ ||
                            pt.X > _maxNodeX || pt.Y > _maxNodeY || newZ > _maxNodeZ)
                        {
                            pt = node.Center;
                            newZ = node.Z;
                        }
                    }

                    // Clamps the center so the node's whole 2D bounds stay inside LayoutArea. If
                    // the node is larger than the area, the right or bottom clamp runs last and
                    // wins.
                    if (_info.LayoutArea != Rect.Empty)
                    {
                        var halfW = node.Bounds.Width / 2;
                        var halfH = node.Bounds.Height / 2;

                        if (pt.X < _info.LayoutArea.Left + halfW)
                            pt.X = _info.LayoutArea.Left + halfW;
                        if (pt.X > _info.LayoutArea.Right - halfW)
                            pt.X = _info.LayoutArea.Right - halfW;
                        if (pt.Y < _info.LayoutArea.Top + halfH)
                            pt.Y = _info.LayoutArea.Top + halfH;
                        if (pt.Y > _info.LayoutArea.Bottom - halfH)
                            pt.Y = _info.LayoutArea.Bottom - halfH;
                        //don't update Z because the diagram is 2D
                    }
                    node.Center = pt;
                    node.Z = newZ;
                }
            }

            // Positions reach the diagram nodes only after the last iteration of this call.
            foreach (GraphNode node in _graph.Nodes)
                node.Node.Position3D = new System.Windows.Media.Media3D.Point3D(node.Center.X, node.Center.Y, node.Z);

            if (_progress != null)
                _progress(iterationCount, iterationCount);
        }

        public override void EndArrange()
        {
            // Shifts 2D centers so the top-left of the content rectangle returns to where it was
            // in BeginArrange; z stays as computed.
            Rect rc2 = CalcContentRect(_graph);
            double offsetX = rc2.Left - _rcDoc.Left;
            double offsetY = rc2.Top - _rcDoc.Top;

            foreach (GraphNode node in _graph.Nodes)
            {
                Point center = node.Center;
                center.X -= offsetX;
                center.Y -= offsetY;
                node.Center = center;
            }

            foreach (GraphNode node in _graph.Nodes)
                node.Node.Position3D = new System.Windows.Media.Media3D.Point3D(node.Center.X, node.Center.Y, node.Z);
        }

        public override bool Arrange(
            IGraph graph,
            SpringLayoutInfo layoutInfo,
            LayoutProgress progress)
        {
            if (!BeginArrange(graph, layoutInfo, progress))
                return false;

            // One Iterate call covers iterations 1 through IterationCount inclusive.
            Iterate(1, _info.IterationCount);

            EndArrange();


            return true;
        }
    }
}
