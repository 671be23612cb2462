/*
 * Lays out diagram nodes in two ways. NodeLayoutApplier builds a graph from the document and gets
 * integer grid positions for it from a GridDrawing. It scales those positions by the grid size and
 * routes each link, adding bend points where an edge was split. SpringLayout3D runs a
 * force-directed layout in three dimensions. Initialize seeds X and Y from any stored 3D positions
 * and Z from a SurfaceGeometry built over the starting bounds, Iterate pushes unlinked nodes apart
 * and pulls linked ones together, and Recenter moves the result back to the starting corner. Run
 * calls these three in that order.
 */
using IxvoTran.Diagramming.Wpf;

internal class NodeLayoutApplier
{
    IxvoTran.Graphs.Graph graph;

    /// <summary>
    /// Filled by GraphBuilder.FromNetwork so that each grid vertex leads back to the layout node
    /// whose Center is written below; edgeMap does the same for links.
    /// </summary>
    System.Collections.Generic.Dictionary<IxvoTran.Graphs.Vertex, LayoutNode> vertexMap;

    System.Collections.Generic.Dictionary<IxvoTran.Graphs.Edge, IDiagramLink> edgeMap;

    public NodeLayoutApplier()
    {
    }

    public bool Apply(IDiagramDocument document, LayoutOptionsBase options)
    {
        return ApplyWithCallback(document, options, null);
    }

    public bool ApplyWithCallback(IDiagramDocument document, LayoutOptionsBase options, ProgressCallback progress)
    {
        // Both maps are replaced on every call, so no entries from an earlier document stay
        // behind.
        vertexMap = new System.Collections.Generic.Dictionary<IxvoTran.Graphs.Vertex, LayoutNode>();
        edgeMap = new System.Collections.Generic.Dictionary<IxvoTran.Graphs.Edge, IDiagramLink>();
        graph = GraphBuilder.FromNetwork(document, vertexMap, edgeMap);
        IxvoTran.Graphs.GridDrawing drawing = new IxvoTran.Graphs.GridDrawing (graph, options.Orientation == Orientation2.Horizontal, true);
        foreach (IxvoTran.Graphs.Vertex vertex in graph.Vertices)
        {
            LayoutNode node = vertexMap[vertex];
            IxvoTran.Graphs.Point point = drawing.VertexPoints[vertex];
            // Y is negated so that larger grid Y ends up higher on screen, where WPF Y grows
            // downward; grid (2,3) with GridSize 40 becomes (80,-120).
            node.Center = new System.Windows.Point(point.X * options.GridSize, -point.Y * options.GridSize);
        }

        foreach (IxvoTran.Graphs.Edge edge in graph.Edges)
        {
            IDiagramLink link = edgeMap[edge];
            // A route always starts at the origin centre and ends at the destination centre; bend
            // points go between them only for edges that the drawing split.
            System.Collections.ArrayList points = new System.Collections.ArrayList();
            points.Add(link.Origin.Center);
            if (drawing.NonplanarReplacement.ContainsKey(edge) && options.BendNonplanarLinks)
            {
                System.Collections.Generic.List<IxvoTran.Graphs.Edge> replacement = drawing.NonplanarReplacement[edge];
                // Only the first Count - 1 segments give a bend, at their destination vertex; the
                // route is then closed with link.Destination.Center below.
                for (int index = 0; index < (replacement.Count - 1); index++)
                {
                    IxvoTran.Graphs.Edge segment = replacement[index];
                    IxvoTran.Graphs.Vertex dummy = segment.Destination;
                    IxvoTran.Graphs.Point dummyPoint = drawing.VertexPoints[dummy];
                    // Bends through the same dummy vertex are spread across one grid cell starting
                    // 20 units to its left, by the segment's position in that vertex's edge list;
                    // with GridSize 40, index 1 of 4 edges gives an X offset of -20 + 10 = -10.
                    System.Windows.Point bend = new System.Windows.Point(((dummyPoint.X * options.GridSize) - 20) + ((options.GridSize * dummy.Edges.IndexOf(segment)) / dummy.Edges.Count), -dummyPoint.Y * options.GridSize);
                    points.Add(bend);
                }
            }

            points.Add(link.Destination.Center);
            link.SetRoutePoints(points);
        }

        return true;
    }
}

[MarkerAttribute(ItemKind.Cartesian)]
internal class DefaultLinkData : LinkDataBase
{
    public DefaultLinkData() : 
            base()
    {
    }
}

/// <summary>
/// Gives each 2D point a Z height on a sphere, cone or cylinder laid over a rectangle, or a random
/// height for any other surface.
/// </summary>
internal class SurfaceGeometry
{
    double radius = 0;

    System.Windows.Rect inscribedRect = System.Windows.Rect.Empty;

    System.Windows.Media.Media3D.Point3D center = new System.Windows.Media.Media3D.Point3D(0, 0, 0);

    System.Random random = new System.Random();

    public SurfaceGeometry(System.Windows.Rect rect)
    {
        inscribedRect = rect;
        // The radius is half the rectangle's diagonal, so every point inside the rectangle lies
        // within that radius of its centre; for a 60 by 80 rectangle at the origin the radius is
        // 50.
        radius = 0.5 * Distance2D(new System.Windows.Point(inscribedRect.X, inscribedRect.Y), new System.Windows.Point(inscribedRect.Right, inscribedRect.Bottom));
        center.X = inscribedRect.X + (inscribedRect.Width / 2);
        center.Y = inscribedRect.Y + (inscribedRect.Height / 2);
        // Lifting the centre by the radius puts sphere heights between R at the rim and 2R at the
        // middle; for the 60 by 80 example the centre is (30,40,50), the middle point gets 100 and
        // a corner gets 50.
        center.Z = radius;
    }

    /// <summary>
    /// Calculates the length of vector [v1,v2] in a 2d coordinate system.
    /// </summary>
    public static double Distance2D(System.Windows.Point v1, System.Windows.Point v2)
    {
        return System.Math.Sqrt(((v2.X - v1.X) * (v2.X - v1.X)) + ((v2.Y - v1.Y) * (v2.Y - v1.Y)));
    }

    /// <summary>
    /// Calculates the length of vector [v1, v2] in a 3d coordinate system.
    /// </summary>
    public static double Distance3D(System.Windows.Point v1, double z1, System.Windows.Point v2, double z2)
    {
        return System.Math.Sqrt(((v2.X - v1.X) * (v2.X - v1.X)) + ((v2.Y - v1.Y) * (v2.Y - v1.Y)) + ((z2 - z1) * (z2 - z1)));
    }

    public double GetSurfaceZ(System.Windows.Point point, IxvoTran.Layout.Layout3D.Surface surface)
    {
        if (surface == IxvoTran.Layout.Layout3D.Surface.Sphere)
        {
            return System.Math.Sqrt(Radii * Radii - ((point.X - Center.X) * (point.X - Center.X) + (point.Y - Center.Y) * (point.Y - Center.Y))) + Center.Z;
        }
        else if (surface == IxvoTran.Layout.Layout3D.Surface.Cone)
        {
            // The slope reduces to one third for any nonzero radius, so Z is three times the
            // horizontal distance plus Center.Z; a point 10 units from the centre gets 30 +
            // Center.Z.
            double slope = Radii / (3.0 * Radii);
            return System.Math.Sqrt((((point.X - Center.X) * (point.X - Center.X)) + (point.Y - Center.Y) * (point.Y - Center.Y)) / (slope * slope)) + Center.Z;
        }
        else if (surface == IxvoTran.Layout.Layout3D.Surface.Cylinder)
        {
            // The cylinder height ignores X and Center and grows linearly with Y; a point at half
            // the rectangle's height gets 50.
            return 100.0 * (point.Y / inscribedRect.Height);
        }
        else
            return (float)(200.0 * random.NextDouble()) + 50;
    }

    /// <summary>
    /// Setting this changes only the cylinder's divisor; radius and center are computed once in the
    /// constructor and are not updated.
    /// </summary>
    public System.Windows.Rect InscribedRect
    {
        get
        {
            return inscribedRect;
        }

        set
        {
            inscribedRect = value;
        }
    }

    public double Radii
    {
        get
        {
            return radius;
        }

        set
        {
            radius = value;
        }
    }

    /// <summary>
    /// Derived from radius on each read, so it follows any value set through Radii.
    /// </summary>
    public double Diameter
    {
        get
        {
            return 2.0 * radius;
        }
    }

    public System.Windows.Media.Media3D.Point3D Center
    {
        get
        {
            return center;
        }

        set
        {
            center = value;
        }
    }
}

/// <summary>
/// Force-directed 3D layout over a LayoutGraph2; per-node forces and sizes live in data slots on
/// the nodes and are reused across iterations.
/// </summary>
[MarkerAttribute(ItemKind.Spherical)]
internal class SpringLayout3D : LayoutAlgorithmBase
{
    /// <summary>
    /// Slot keys for SetData and GetData: link data, the per-node NodeForces, and the per-node size
    /// used in spring rest lengths.
    /// </summary>
    const int LinkDataKey = 1;

    const int ForcesKey = 2;

    const int SizeKey = 3;

    const double OneThird = 1.0 / 3.0;

    const double PercentBase = 100;

    IDiagramDocument document;

    System.Windows.Rect initialBounds;

    /// <summary>
    /// Box that moves must stay inside when clusters are enabled; Initialize sets it from the
    /// starting bounds plus a margin.
    /// </summary>
    double minX = 0;

    double minY = 0;

    double maxX = 0;

    double maxY = 0;

    double minZ = 0;

    double maxZ = 0;
    
    SurfaceGeometry geometry;

    LayoutOptions3D options;

    System.Random random;

    /// <summary>
    /// Fraction of a spring's stretch that is turned into movement each iteration.
    /// </summary>
    const double SpringFactor = 0.15;

    /// <summary>
    /// Queried by node Index so that linked pairs get no repulsion.
    /// </summary>
    IxvoTran.Layout.AdjacencyMatrix connectivity;

    ProgressCallback progressCallback;
    
    /// <summary>
    /// Percentage base for damping spring forces on busy nodes; 70 gives a factor of 0.7 for each
    /// link beyond the first.
    /// </summary>
    double degreeFactor = 70;

    public SpringLayout3D() : 
            base()
    {
        layoutGraph = null;
        options = null;
        // Seeded from the current second, so at most 60 distinct sequences; Initialize replaces it
        // when RandomSeed is nonzero.
        random = new System.Random(System.DateTime.Now.Second);
    }

    public override bool Initialize(IDiagramDocument document, LayoutParameters parameters, ProgressCallback progress)
    {
        options = parameters as LayoutOptions3D;
        // Any other parameter type fails here, and Run then stops without laying out.
        if (options == null)
        {
            return false;
        }

        progressCallback = progress;
        if (options.RandomSeed != 0)
        {
            random = new System.Random(options.RandomSeed);
        }

        this.document = document;
        layoutGraph = new LayoutGraph2(document);
        foreach (NodeLayout node in layoutGraph.Nodes)
        {
            // Nodes without a stored position keep whatever centre LayoutGraph2 gave them.
            if (node.Node.Position3D.HasValue)
            {
                System.Windows.Media.Media3D.Point3D position = node.Node.Position3D.Value;
                node.Center = new System.Windows.Point(position.X, position.Y);
            }
        }

        initialBounds = GetGraphBounds(layoutGraph);
        // The margin is 50 node distances on each side; with NodeDistance 10 the box reaches 500
        // units beyond the starting bounds.
        minX = initialBounds.Left - 50 * options.NodeDistance;
        minY = initialBounds.Top - 50 * options.NodeDistance;
        maxX = initialBounds.Right + 50 * options.NodeDistance;
        maxY = initialBounds.Bottom + 50 * options.NodeDistance;
        geometry = new SurfaceGeometry(initialBounds);
        // The Z range is symmetric about zero and spans the surface diameter plus the same margin.
        maxZ = System.Math.Abs(geometry.Diameter) + (50 * options.NodeDistance);
        minZ = -System.Math.Abs(geometry.Diameter) - (50 * options.NodeDistance);
        foreach (NodeLayout node in layoutGraph.Nodes)
        {
            // A stored Z is kept only when no surface is chosen; every other node gets its height
            // from GetSurfaceZ, whose random fallback covers surfaces other than sphere, cone and
            // cylinder.
            if (node.Node.Position3D.HasValue && options.Surface3D == IxvoTran.Layout.Layout3D.Surface.Unspecified)
            {
                System.Windows.Media.Media3D.Point3D position = node.Node.Position3D.Value;
                node.Z = position.Z;
            }
            else
            {
                node.Z = geometry.GetSurfaceZ(node.Center, options.Surface3D);
            }

            node.SetData(ForcesKey, new NodeForces());
        }

        foreach (AnnealingLink link in layoutGraph.Links)
        {
            link.SetData(LinkDataKey, new LinkDataBase());
        }

        foreach (NodeLayout node in layoutGraph.Nodes)
        {
            System.Windows.Rect bounds = node.Bounds;
            // Size is half the mean side, (w + h) / 4; a 40 by 20 node gets 15.
            node.SetData(SizeKey, (bounds.Width + bounds.Height) / 4);
        }

        connectivity = new IxvoTran.Layout.AdjacencyMatrix(layoutGraph);
        return true;
    }

    /// <summary>
    /// Runs iterations first through last inclusive; repulsion and spring forces are gathered for
    /// all nodes before any node moves in a pass.
    /// </summary>
    public override void Iterate(int first, int last)
    {
        double repulsion = options.RepulsionFactor;
        int steps = options.IterationCount;
        // steps / 100 is integer division, so progress is thinned only from 200 iterations on; 450
        // iterations give stride 4 and 113 reported steps, while 150 give stride 1.
        double ratio = steps / 100;
        int stride = 1;
        if (ratio > 1)
        {
            stride = (int)System.Math.Floor(ratio);
            steps = (steps / stride) + 1;
        }

        if (progressCallback != null)
            progressCallback(0, steps);
        
        for (int iteration = first; iteration <= last; iteration++)
        {
            if (progressCallback != null)
                if ((iteration % stride) == 0)
                    progressCallback(iteration / stride, steps);

            double totalDisplacement;
            foreach (NodeLayout node in layoutGraph.Nodes)
            {
                NodeForces forces = node.GetData(ForcesKey) as NodeForces;
                forces.DY = forces.DZ = forces.DX = 0;
                forces.EdgeDY = forces.EdgeDZ = forces.EdgeDX = 0;
                forces.RepulsionDY = forces.RepulsionDZ = forces.RepulsionDX = 0;
                foreach (NodeLayout other in layoutGraph.Nodes)
                {
                    if (other != node)
                    {
                        if (!connectivity.NodesConnected[node.Index, other.Index])
                        {
                            // Coincident unlinked nodes would divide by zero below, so the other
                            // node is jittered by a random angle and distance until the two
                            // differ.
                            while (node.Center == other.Center && node.Z == other.Z)
                            {
                                double angle = random.NextDouble() * 2 * System.Math.PI;
                                double offset = options.NodeDistance * random.NextDouble();
                                if (offset == 0)
                                {
                                    offset = options.NodeDistance / 2;
                                }

                                System.Windows.Point moved = other.Center;
                                moved.X += (float)(offset * System.Math.Cos(angle));
                                moved.Y -= (float)(offset * System.Math.Sin(angle));
                                other.Center = moved;
                                // Z is replaced rather than offset, and lies in (-NodeDistance/2,
                                // NodeDistance/2].
                                other.Z = (float)((options.NodeDistance / 2) - offset);
                            }
                        }
                        else
                        {
                            continue;
                        }

                        double dx = other.Center.X - node.Center.X;
                        double dy = other.Center.Y - node.Center.Y;
                        double dz = other.Z - node.Z;
                        double distanceSquared = (dx * dx) + (dy * dy) + (dz * dz);
                        double distance = System.Math.Sqrt(distanceSquared);
                        // Magnitude is repulsion / d², pointing away from the other node; each
                        // node adds only its own share, so each pair is counted once from each
                        // side.
                        double fx = -(repulsion / distanceSquared) * (dx / distance);
                        double fy = -(repulsion / distanceSquared) * (dy / distance);
                        double fz = -(repulsion / distanceSquared) * (dz / distance);
                        forces.RepulsionDX += fx;
                        forces.RepulsionDY += fy;
                        forces.RepulsionDZ += fz;
                    }
                }
            }

            foreach (AnnealingLink link in layoutGraph.Links)
            {
                NodeLayout origin = link.Origin;
                NodeLayout destination = link.Destination;
                // Self-loops are skipped since their length is zero.
                if (origin == destination)
                    continue;
                // Coincident endpoints are jittered the same way as above so that the division by
                // length stays finite.
                while (origin.Center == destination.Center && origin.Z == destination.Z)
                {
                    double angle = random.NextDouble() * 2 * System.Math.PI;
                    double offset = options.NodeDistance * random.NextDouble();
                    if (offset == 0)
                    {
                        offset = options.NodeDistance / 2;
                    }

                    System.Windows.Point moved = destination.Center;
                    moved.X += (float)(offset * System.Math.Cos(angle));
                    moved.Y -= (float)(offset * System.Math.Sin(angle));
                    destination.Center = moved;
                    destination.Z = (float)((options.NodeDistance / 2) - offset);
                }

                System.Windows.Point originCenter = origin.Center;
                System.Windows.Point destinationCenter = destination.Center;
                double dx = destinationCenter.X - originCenter.X;
                double dy = destinationCenter.Y - originCenter.Y;
                double dz = destination.Z - origin.Z;
                double length = System.Math.Sqrt((dx * dx) + (dy * dy) + (dz * dz));
                double restLength = options.NodeDistance;
                // Rest length is the node distance plus the mean of both sizes; NodeDistance 50
                // with sizes 10 and 20 gives 65.
                restLength += (((double)origin.GetData(SizeKey)) + ((double)destination.GetData(SizeKey))) / 2;
                bool clustered = options.EnableClusters && ((origin.LinkCount > 4) && (destination.LinkCount > 4));
                // Links between two nodes with more than four links each use factor 4 instead of
                // their weight when clusters are enabled.
                double factor = clustered ? 4 : link.Link.Weight;
                restLength *= factor;
                // A stretched spring pulls origin toward destination and the reverse; a 100-unit
                // link along X with rest length 65 moves origin +5.25 and destination -5.25.
                double fx = SpringFactor * (length - restLength) * dx / length;
                double fy = SpringFactor * (length - restLength) * dy / length;
                double fz = SpringFactor * (length - restLength) * dz / length;
                NodeForces originForces = origin.GetData(ForcesKey) as NodeForces;
                originForces.EdgeDX = originForces.EdgeDX + fx;
                originForces.EdgeDY = originForces.EdgeDY + fy;
                originForces.EdgeDZ = originForces.EdgeDZ + fz;
                NodeForces destinationForces = destination.GetData(ForcesKey) as NodeForces;
                destinationForces.EdgeDX = destinationForces.EdgeDX - fx;
                destinationForces.EdgeDY = destinationForces.EdgeDY - fy;
                destinationForces.EdgeDZ = destinationForces.EdgeDZ - fz;
            }

            totalDisplacement = 0;
            foreach (NodeLayout node in layoutGraph.Nodes)
            {
                NodeForces forces = node.GetData(ForcesKey) as NodeForces;
                int linkCount = node.LinkCount;
                // Spring forces are scaled by 0.7 for each link beyond the first, so three links
                // give 0.49; repulsion is not damped.
                if (linkCount > 1)
                {
                    double damping = System.Math.Pow(degreeFactor / 100, linkCount - 1);
                    forces.EdgeDX *= damping;
                    forces.EdgeDY *= damping;
                    forces.EdgeDZ *= damping;
                }

                // DX, DY and DZ were zeroed at the start of the pass, so they end up as this
                // pass's total force.
                forces.DX += 1.0 * (forces.RepulsionDX + forces.EdgeDX);
                forces.DY += 1.0 * (forces.RepulsionDY + forces.EdgeDY);
                forces.DZ += 1.0 * (forces.RepulsionDZ + forces.EdgeDZ);
                totalDisplacement += System.Math.Abs(forces.DX) + System.Math.Abs(forces.DY) + System.Math.Abs(forces.DZ);
                System.Windows.Point center = node.Center;
                center.X += (double)forces.DX;
                center.Y += (double)forces.DY;
                double z = node.Z + (double)forces.DZ;
                // In cluster mode a move that would leave the box is dropped on all three axes,
                // and the node stays where it was.
                if (options.EnableClusters)
                {
                    if (center.X < minX || center.Y < minY || z < minZ || center.X > maxX || center.Y > maxY || z > maxZ)
                    {
                        center = node.Center;
                        z = node.Z;
                    }
                }

                // The centre is clamped so the node's bounds stay inside LayoutArea; Z is not
                // clamped.
                if (options.LayoutArea != System.Windows.Rect.Empty)
                {
                    double halfWidth = node.Bounds.Width / 2;
                    double halfHeight = node.Bounds.Height / 2;
                    if (center.X < options.LayoutArea.Left + halfWidth)
                    {
                        center.X = options.LayoutArea.Left + halfWidth;
                    }

                    if (center.X > options.LayoutArea.Right - halfWidth)
                    {
                        center.X = options.LayoutArea.Right - halfWidth;
                    }

                    if (center.Y < options.LayoutArea.Top + halfHeight)
                    {
                        center.Y = options.LayoutArea.Top + halfHeight;
                    }

                    if (center.Y > options.LayoutArea.Bottom - halfHeight)
                    {
                        center.Y = options.LayoutArea.Bottom - halfHeight;
                    }
                }

                node.Center = center;
                node.Z = z;
            }
        }

        // Positions are written back to the diagram only after all iterations have run.
        foreach (NodeLayout node in layoutGraph.Nodes)
        {
            node.Node.Position3D = new System.Windows.Media.Media3D.Point3D(node.Center.X, node.Center.Y, node.Z);
        }

        if (progressCallback != null)
        {
            progressCallback(steps, steps);
        }
    }

    /// <summary>
    /// Shifts X and Y so that the top-left corner of the bounds returns to where it was before
    /// layout; a graph that drifted by (30,-10) is moved back by (-30,10), and Z is left as it is.
    /// </summary>
    public override void Recenter()
    {
        System.Windows.Rect bounds = GetGraphBounds(layoutGraph);
        double shiftX = bounds.Left - initialBounds.Left;
        double shiftY = bounds.Top - initialBounds.Top;
        foreach (NodeLayout node in layoutGraph.Nodes)
        {
            System.Windows.Point center = node.Center;
            center.X -= shiftX;
            center.Y -= shiftY;
            node.Center = center;
        }

        foreach (NodeLayout node in layoutGraph.Nodes)
        {
            node.Node.Position3D = new System.Windows.Media.Media3D.Point3D(node.Center.X, node.Center.Y, node.Z);
        }
    }

    /// <summary>
    /// Returns false only when Initialize rejects the parameters; otherwise it runs every
    /// configured iteration and then recenters.
    /// </summary>
    public override bool Run(IDiagramDocument document, LayoutParameters parameters, ProgressCallback progress)
    {
        if (!Initialize(document, parameters, progress))
        {
            return false;
        }

        Iterate(1, options.IterationCount);
        Recenter();
        return true;
    }
}
