/*
 * Lays out diagram graphs by turning an IGraph of ILayoutNode and ILayoutLink items into an
 * internal graph, running a layout computation on it, and writing the resulting centers or bounds
 * back onto the diagram nodes. GraphLayoutRunner and HierarchicalLayout2 both call GraphBuilder
 * first and keep vertex-to-node and edge-to-link dictionaries so that results can be mapped back.
 * GridLayout3 instead places LayoutModel vertices on a square grid and improves the placement with
 * random local swaps, keeping a change only when the cost drops. ComponentSplitter groups nodes
 * joined by links in either direction, and the comparers order LayoutVertex items for a layered
 * solver.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using IxvoTran.Graphs;
using PointF = System.Drawing.PointF;

/// <summary>
/// Runs FractalDrawing over a diagram, then centers each node on its computed point and redraws
/// each link as a straight two-point segment between its endpoints' new centers.
/// </summary>
internal class GraphLayoutRunner
{
    /// <summary>
    /// Keys under which each vertex's node width and height are stored in its Traits before
    /// FractalDrawing is built.
    /// </summary>
    private const LayoutTraits NodeWidthTrait = (LayoutTraits)0;
    private const LayoutTraits NodeHeightTrait = (LayoutTraits)1;

    private Graph graph;
    private Dictionary<Vertex, ILayoutNode> vertexToNode;
    private Dictionary<Edge, ILayoutLink> edgeToLink;
    /// <summary>
    /// Node whose vertex is passed to FractalDrawing as the root; set through Root before calling
    /// Layout.
    /// </summary>
    private ILayoutNode root;

    public GraphLayoutRunner()
    {
    }

    public bool Layout(IGraph diagram)
    {
        return LayoutWithProgress(diagram, null);
    }

    /// <summary>
    /// Steps must stay in this order: vertex traits and the root vertex are filled in before
    /// FractalDrawing is built, and node centers are assigned before links read Origin.Center and
    /// Destination.Center. The method returns true in every case that does not throw.
    /// </summary>
    public bool LayoutWithProgress(IGraph diagram, ProgressCallback progress)
    {
        // Stays null if Root is unset or matches none of the diagram's nodes, because the
        // reference check below never succeeds.
        Vertex rootVertex = null;
        // Fresh dictionaries on every call, so mappings from an earlier layout are never reused.
        vertexToNode = new Dictionary<Vertex, ILayoutNode>();
        edgeToLink = new Dictionary<Edge, ILayoutLink>();
        graph = GraphBuilder.BuildGraph(diagram, vertexToNode, edgeToLink);
        FractalDrawing drawing;
        foreach (Vertex vertex in graph.Vertices)
        {
            ILayoutNode node = vertexToNode[vertex];
            vertex.Traits[NodeWidthTrait] = (double)node.Bounds.Width;
            vertex.Traits[NodeHeightTrait] = (double)node.Bounds.Height;
            if (ReferenceEquals(node, root))
            {
                rootVertex = vertex;
            }
        }
        drawing = new FractalDrawing(graph, rootVertex);
        foreach (Vertex vertex in graph.Vertices)
        {
            ILayoutNode node = vertexToNode[vertex];
            PointD point = drawing.VertexPoints[vertex];
            node.Center = new PointF((float)point.X, (float)point.Y);
        }
        foreach (Edge edge in graph.Edges)
        {
            ILayoutLink link = edgeToLink[edge];
            // The two-point list replaces whatever route the link had with a straight segment from
            // origin center to destination center.
            ArrayList points = new ArrayList();
            points.Add(link.Origin.Center);
            points.Add(link.Destination.Center);
            link.SetPoints(points);
        }
        return true;
    }

    public ILayoutNode Root
    {
        get
        {
            return root;
        }
        set
        {
            root = value;
        }
    }
}
/// <summary>
/// Creates one Vertex per node and one Edge per link. It fills the caller's dictionaries and also
/// stores each vertex or edge in the item's RuntimeData so that links can find their endpoint
/// vertices.
/// </summary>
internal static class GraphBuilder
{
    public static Graph BuildGraph(IGraph diagram, Dictionary<Vertex, ILayoutNode> vertexToNode, Dictionary<Edge, ILayoutLink> edgeToLink)
    {
        Graph graph = new Graph();
        foreach (ILayoutNode node in diagram.Nodes)
        {
            Vertex vertex = new Vertex();
            graph.Vertices.Add(vertex);
            vertexToNode[vertex] = node;
            // Links are processed only after every node has its vertex stored here, because each
            // edge's endpoints are looked up through this RuntimeData entry.
            node.RuntimeData["_ABA9GBD"] = vertex;
        }
        foreach (ILayoutLink link in diagram.Links)
        {
            Edge edge = graph.AddEdge(link.Origin.RuntimeData["_ABA9GBD"] as Vertex, link.Destination.RuntimeData["_ABA9GBD"] as Vertex);
            edgeToLink[edge] = link;
            link.RuntimeData["_ABA9GBD"] = edge;
            // Weight is copied so the layout can take link weights into account.
            edge.Weight = link.Weight;
        }
        return graph;
    }
}
/// <summary>
/// Splits a graph into groups of nodes connected by links in either direction, each group built in
/// a graph obtained from the holder.
/// </summary>
internal sealed class ComponentSplitter
{
    /// <summary>
    /// Example: with links A→B and B→C plus an isolated node D, the result is two graphs, {A,B,C}
    /// with both links and {D} with no links. Every node ends up in exactly one component.
    /// </summary>
    public static IGraph[] SplitIntoComponents(IGraph graph, IGraphHolder holder)
    {
        // Nodes are removed from the collection returned by Clone, not from graph.Nodes, while
        // they are being assigned to components.
        LayoutNodeCollection remaining = graph.Nodes.Clone() as LayoutNodeCollection;
        IGraph component = null;
        ArrayList components = new ArrayList();
        IGraph[] result;
        while (remaining.Count > 0)
        {
            ILayoutNode node = remaining[0];
            remaining.RemoveAt(0);
            component = holder.GetGraph();
            component.Nodes.AddNode(node);
            // Count is read again on every pass, so nodes appended during the loop are visited
            // too. This grows the component outward until no new neighbour appears.
            for (int i = 0; i < component.Nodes.Count; i++)
            {
                node = component.Nodes[i];
                // Both in-links and out-links are followed, so link direction does not affect
                // which nodes end up together.
                foreach (ILayoutLink link in node.InLinks)
                {
                    if (!component.Nodes.ContainsNode(link.Origin))
                    {
                        component.Nodes.AddNode(link.Origin);
                        remaining.RemoveNode(link.Origin);
                    }
                    // A link between two nodes of the component is met once from each end, and
                    // this check keeps it from being added twice.
                    if (!component.Links.ContainsLink(link))
                    {
                        component.Links.AddLink(link);
                    }
                }
                foreach (ILayoutLink link in node.OutLinks)
                {
                    if (!component.Nodes.ContainsNode(link.Destination))
                    {
                        component.Nodes.AddNode(link.Destination);
                        remaining.RemoveNode(link.Destination);
                    }
                    if (!component.Links.ContainsLink(link))
                    {
                        component.Links.AddLink(link);
                    }
                }
            }
            components.Add(component);
        }
        result = new IGraph[components.Count];
        for (int i = 0; i < components.Count; i++)
        {
            result[i] = components[i] as IGraph;
        }
        return result;
    }

    public ComponentSplitter()
    {
    }
}
/// <summary>
/// Parameters for GridLayout3. The defaults are 3000 iterations, 25-unit cells, 10-unit margins, a
/// time limit of 10000, seed 0 and path placement turned on.
/// </summary>
internal class GridLayoutSettings
{
    private int iterations;
    private float gridSize;
    private SizeF margins;
    private ILayoutNode startNode;
    private ILayoutNode endNode;
    /// <summary>
    /// Zero leaves GridLayout3 using the unseeded Random created in its constructor. Any other
    /// value gives a repeatable run.
    /// </summary>
    private int randomSeed;
    private long timeLimit;
    /// <summary>
    /// The initializer also applies to the three-argument constructor, so both constructors start
    /// with this true.
    /// </summary>
    private bool useLongestPath = true;

    public GridLayoutSettings()
    {
        iterations = 3000;
        gridSize = 25f;
        margins = new SizeF(10f, 10f);
        timeLimit = 10000L;
    }

    /// <summary>
    /// Sets only the three given values plus the time limit. RandomSeed stays 0 and StartNode and
    /// EndNode stay null.
    /// </summary>
    public GridLayoutSettings(int iterations, float gridSize, SizeF margins)
    {
        this.iterations = iterations;
        this.gridSize = gridSize;
        this.margins = margins;
        timeLimit = 10000L;
    }

    public int Iterations
    {
        get
        {
            return iterations;
        }
        set
        {
            iterations = value;
        }
    }

    public float GridSize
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

    public SizeF Margins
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

    public ILayoutNode StartNode
    {
        get
        {
            return startNode;
        }
        set
        {
            startNode = value;
        }
    }

    public ILayoutNode EndNode
    {
        get
        {
            return endNode;
        }
        set
        {
            endNode = value;
        }
    }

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

    public bool UseLongestPath
    {
        get
        {
            return useLongestPath;
        }
        set
        {
            useLongestPath = value;
        }
    }

    public long TimeLimit
    {
        get
        {
            return timeLimit;
        }
        set
        {
            timeLimit = value;
        }
    }
}
/// <summary>
/// Places nodes on a square grid and then anneals the placement. The search radius shrinks from at
/// least 4 down to 1, and each round proposes mutated grids that replace the current one only when
/// Evaluate returns a lower cost.
/// </summary>
internal class GridLayout3
{
    private Random random;
    private LayoutModel model;
    private GridLayoutSettings settings;
    /// <summary>
    /// Ordered LayoutVertex sequence laid out first. Its first element goes to the top-left cell
    /// and its last to the bottom-right cell.
    /// </summary>
    private ArrayList path;
    /// <summary>
    /// Usable grid width and height, always equal. The array has one extra cell on each side, so a
    /// logical (x, y) is stored at [x + 1, y + 1].
    /// </summary>
    private int columns;
    private int rows;
    private GraphAdjacency graphAdjacency;

    public GridLayout3()
    {
        random = new Random();
    }

    public bool Arrange(IGraph graph, GridLayoutSettings layoutSettings)
    {
        return ArrangeWithProgress(graph, layoutSettings, null);
    }

    /// <summary>
    /// Returns false when path mode finds no path or the path is empty. Otherwise the grid
    /// positions are turned into node Bounds and the method returns true.
    /// </summary>
    public bool ArrangeWithProgress(IGraph graph, GridLayoutSettings layoutSettings, ProgressCallback progress)
    {
        model = new LayoutModel(graph);
        settings = layoutSettings;
        graphAdjacency = new GraphAdjacency(model);
        if (settings.RandomSeed != 0)
        {
            random = new Random(settings.RandomSeed);
        }
        LayoutVertex[,] grid;
        float bestCost;
        int radius, step, totalSteps;
        float ratio;
        int stepsPerReport;
        Graph2 longestPath;
        if (layoutSettings.UseLongestPath)
        {
            longestPath = null;
            if (settings.StartNode != null && settings.EndNode != null)
            {
                // Path nodes are matched to model vertices by reference. A node with no matching
                // vertex is left out of path.
                longestPath = GraphCycles.FindLastPath(graph, settings.StartNode, settings.EndNode);
            }
            else
            {
                longestPath = GraphCycles.FindCycleWithin(graph, layoutSettings.TimeLimit);
            }
            if (longestPath == null)
            {
                return false;
            }
            path = new ArrayList();
            foreach (ILayoutNode node in longestPath.Nodes)
            {
                foreach (LayoutVertex vertex in model.Nodes)
                {
                    if (ReferenceEquals(vertex.Node, node))
                    {
                        path.Add(vertex);
                        break;
                    }
                }
            }
        }
        else
        {
            path = new ArrayList(model.Nodes);
        }
        if (path.Count == 0)
        {
            return false;
        }
        grid = CreateInitialGrid();
        bestCost = float.MaxValue;
        // Example: with 30 columns, 30 / 10 = 3 is below 4, so the radius starts at 4.
        radius = Math.Max(4, columns / 10);
        step = 0;
        // Uses the same per-radius iteration formula as the loop below, so the two must be changed
        // together or the progress total will not match the work done.
        totalSteps = CountSteps(radius);
        ratio = totalSteps / 100;
        stepsPerReport = 1;
        if (ratio > 1f)
        {
            stepsPerReport = (int)Math.Floor((double)ratio);
            // Steps are reported in batches: with ratio 25, a callback fires on every 25th step
            // and the total shrinks to about one twenty-fifth of the raw count.
            totalSteps = totalSteps / stepsPerReport + 1;
        }
        if (progress != null)
        {
            progress.Invoke(step, totalSteps);
        }
        while (radius > 0)
        {
            int iteration = 0;
            // Large radii run a fixed Iterations count. Radii 2 and 1 scale it by the radius and
            // the node count. Example: with 3000 iterations and 10 nodes, radius 2 runs 600·2·10 =
            // 12000 steps.
            while (iteration < (radius > 2 ? settings.Iterations : settings.Iterations / 5 * radius * model.Nodes.Count))
            {
                if (progress != null)
                {
                    if (step % stepsPerReport == 0)
                    {
                        progress.Invoke(step / stepsPerReport, totalSteps);
                    }
                    step++;
                }
                // Mutate works on a clone of the array but rewrites the vertices' shared Tag
                // positions, and Evaluate syncs the Tags to the candidate.
                LayoutVertex[,] candidate = Mutate(grid, radius, iteration);
                float cost = Evaluate(candidate, radius);
                if (cost < bestCost)
                {
                    bestCost = cost;
                    grid = candidate;
                }
                else
                {
                    // A rejected candidate has left Tags describing its own layout, so they are
                    // reset from the kept grid. Later moves read positions from Tag.
                    SyncPositions(grid);
                }
                iteration++;
            }
            radius--;
        }
        ApplyPositions(grid);
        if (progress != null)
        {
            progress.Invoke(totalSteps, totalSteps);
        }
        return true;
    }

    private int CountSteps(int radius)
    {
        int total = 0;
        while (radius > 0)
        {
            total += radius > 2 ? settings.Iterations : settings.Iterations / 5 * radius * model.Nodes.Count;
            radius--;
        }
        return total;
    }

    private LayoutVertex[,] CreateInitialGrid()
    {
        int count = model.Nodes.Count;
        // The side is the square root of the node count rounded up, plus two. Example: 10 nodes
        // give ceil(3.16) + 2 = 6 columns and rows in an 8×8 array.
        columns = rows = (int)Math.Ceiling(Math.Sqrt((double)count)) + 2;
        LayoutVertex[,] grid = new LayoutVertex[columns + 2, rows + 2];
        LayoutVertex first = path[0] as LayoutVertex;
        first.Tag = new PointF(0f, 0f);
        grid[1, 1] = first;
        // Nodes per row for the path. Example: a path of 14 with 6 rows gives 14 / 6 + 1 = 3.
        int perRow = Math.Max(1, path.Count / rows + 1);
        int row = 0;
        float offset = 0f;
        int index = 0;
        LayoutVertex last;
        // Stops before the last path element, which is pinned to the far corner below. Each new
        // row is shifted right by (columns − perRow) / rows, so the path runs diagonally across
        // the grid.
        for (int i = 0; i < path.Count - 1; i++)
        {
            int x = (int)offset + index;
            int y = row;
            LayoutVertex vertex = path[i] as LayoutVertex;
            vertex.Tag = new PointF((float)x, (float)y);
            grid[1 + x, 1 + y] = vertex;
            index++;
            if (index == perRow)
            {
                index = 0;
                offset += ((float)columns - (float)perRow) / rows;
                row++;
            }
        }
        index = 0;
        // Fills empty cells row by row (x = cell % rows) with model nodes that are not on the
        // path, skipping path members through index.
        for (int cell = 0; cell < count; cell++)
        {
            int x = cell % rows;
            int y = cell / rows;
            if (grid[1 + x, 1 + y] != null)
            {
                continue;
            }
            while (index < count && path.Contains(model.Nodes[index]))
            {
                index++;
            }
            if (index == count)
            {
                break;
            }
            LayoutVertex vertex = model.Nodes[index];
            vertex.Tag = new PointF((float)x, (float)y);
            grid[1 + x, 1 + y] = vertex;
            if (index == count - 1)
            {
                break;
            }
            index++;
        }
        // Placed last, so the end of the path always takes the bottom-right usable cell.
        last = path[path.Count - 1] as LayoutVertex;
        last.Tag = new PointF((float)(columns - 1), (float)(rows - 1));
        grid[1 + columns - 1, 1 + rows - 1] = last;
        return grid;
    }

    /// <summary>
    /// With radius above 2, every occupied cell gets a move attempt in one pass, and a vertex moved
    /// to a later cell can be moved again. With a smaller radius, only one vertex is tried, chosen
    /// in turn as iteration modulo the node count.
    /// </summary>
    private LayoutVertex[,] Mutate(LayoutVertex[,] grid, int radius, int iteration)
    {
        LayoutVertex[,] result = (LayoutVertex[,])grid.Clone();
        if (radius > 2)
        {
            for (int x = 0; x < columns; x++)
            {
                for (int y = 0; y < rows; y++)
                {
                    TryMove(result, radius, iteration, x, y);
                }
            }
        }
        else
        {
            int index = iteration % model.Nodes.Count;
            // Relies on Tag matching the grid, which SyncPositions restores after every rejected
            // candidate.
            PointF position = (PointF)model.Nodes[index].Tag;
            TryMove(result, radius, iteration, (int)position.X, (int)position.Y);
        }
        return result;
    }

    /// <summary>
    /// Adds up the offsets from the vertex to every neighbour along both in- and out-links, then
    /// keeps only the sign of each axis. Example: neighbours 3 to the right and 1 to the left give
    /// dx = 2, which becomes 1.
    /// </summary>
    private SizeF GetPullDirection(LayoutVertex vertex)
    {
        int dx = 0;
        int dy = 0;
        PointF position = (PointF)vertex.Tag;
        foreach (LayoutEdge edge in vertex.OutLinks)
        {
            PointF target = (PointF)edge.Destination.Tag;
            dx += (int)target.X - (int)position.X;
            dy += (int)target.Y - (int)position.Y;
        }
        foreach (LayoutEdge edge in vertex.InLinks)
        {
            PointF source = (PointF)edge.Origin.Tag;
            dx += (int)source.X - (int)position.X;
            dy += (int)source.Y - (int)position.Y;
        }
        if (dx > 0)
        {
            dx = 1;
        }
        if (dx < 0)
        {
            dx = -1;
        }
        if (dy > 0)
        {
            dy = 1;
        }
        if (dy < 0)
        {
            dy = -1;
        }
        return new SizeF((float)dx, (float)dy);
    }

    private void TryMove(LayoutVertex[,] grid, int radius, int iteration, int x, int y)
    {
        LayoutVertex vertex = grid[1 + x, 1 + y];
        if (vertex == null)
        {
            return;
        }
        int oldX = x;
        int oldY = y;
        SizeF direction = GetPullDirection(vertex);
        // For radius above 1 the step is the pull direction times a random 0..radius, plus a
        // jitter of −1, 0 or 1. At radius 1 the vertex moves one cell toward its neighbours or
        // stays put, and a zero direction means no move.
        int newX = radius > 1 ? oldX + (int)direction.Width * random.Next(0, radius + 1) + random.Next(-1, 2) : oldX + (int)direction.Width * random.Next(0, 2);
        int newY = radius > 1 ? oldY + (int)direction.Height * random.Next(0, radius + 1) + random.Next(-1, 2) : oldY + (int)direction.Height * random.Next(0, 2);
        // Clamping keeps the target inside the usable area, so the border cells of the array are
        // never written.
        if (newX < 0)
        {
            newX = 0;
        }
        if (newX >= columns)
        {
            newX = columns - 1;
        }
        if (newY < 0)
        {
            newY = 0;
        }
        if (newY >= rows)
        {
            newY = rows - 1;
        }
        LayoutVertex other = grid[1 + newX, 1 + newY];
        ILayoutNode start = settings.StartNode;
        ILayoutNode end = settings.EndNode;
        // The start and end nodes are pinned. No move happens if either one is the mover or the
        // occupant that would be displaced.
        if (start != null)
        {
            if (ReferenceEquals(vertex.Node, start) || other != null && ReferenceEquals(other.Node, start))
            {
                return;
            }
        }
        if (end != null)
        {
            if (ReferenceEquals(vertex.Node, end) || other != null && ReferenceEquals(other.Node, end))
            {
                return;
            }
        }
        // Swaps the two cells and their Tags. If the target was empty, the source cell becomes
        // empty.
        grid[1 + newX, 1 + newY] = vertex;
        grid[1 + x, 1 + y] = other;
        vertex.Tag = new PointF((float)newX, (float)newY);
        if (other != null)
        {
            other.Tag = new PointF((float)x, (float)y);
        }
    }

    /// <summary>
    /// The cost adds the squared Euclidean length of every link whose endpoints are not in
    /// orthogonally adjacent cells, so touching neighbours cost nothing. Example: dx 2, dy 1 adds
    /// 5. It then adds 1 for each of two grid cells probed from each vertex's position that holds a
    /// vertex not adjacent to it in graphAdjacency.
    /// </summary>
    private float Evaluate(LayoutVertex[,] grid, int radius)
    {
        // Tags must describe the candidate before the distances are read from them.
        SyncPositions(grid);
        float cost = 0f;
        foreach (LayoutEdge edge in model.Links)
        {
            PointF origin = (PointF)edge.Origin.Tag;
            PointF destination = (PointF)edge.Destination.Tag;
            float dx = Math.Abs(origin.X - destination.X);
            float dy = Math.Abs(origin.Y - destination.Y);
            if (dx + dy > 1f)
            {
                cost += dx * dx + dy * dy;
            }
        }
        foreach (LayoutVertex vertex in model.Nodes)
        {
            PointF position = (PointF)vertex.Tag;
            int x = (int)position.X;
            int y = (int)position.Y;
            float penalty = 0f;
            LayoutVertex neighbor = grid[x + 1, y];
            if (neighbor != null && !graphAdjacency.adjacency[vertex.Index, neighbor.Index])
            {
                penalty++;
            }
            neighbor = grid[x, y + 1];
            if (neighbor != null && !graphAdjacency.adjacency[vertex.Index, neighbor.Index])
            {
                penalty++;
            }
            cost += penalty;
        }
        return cost;
    }

    private void SyncPositions(LayoutVertex[,] grid)
    {
        for (int x = 0; x < columns; x++)
        {
            for (int y = 0; y < rows; y++)
            {
                LayoutVertex vertex = grid[1 + x, 1 + y];
                if (vertex != null)
                {
                    vertex.Tag = new PointF((float)x, (float)y);
                }
            }
        }
    }

    /// <summary>
    /// Centers each node in its cell. Example: margin 10, cell 25, x = 2 and width 20 give a left
    /// edge of 10 + 50 + 12.5 − 10 = 62.5. Size is kept.
    /// </summary>
    private void ApplyPositions(LayoutVertex[,] grid)
    {
        for (int x = 0; x < columns; x++)
        {
            for (int y = 0; y < rows; y++)
            {
                LayoutVertex vertex = grid[1 + x, 1 + y];
                if (vertex != null)
                {
                    vertex.Node.Bounds = new RectangleF(settings.Margins.Width + x * settings.GridSize + settings.GridSize / 2f - vertex.Node.Bounds.Width / 2f, settings.Margins.Height + y * settings.GridSize + settings.GridSize / 2f - vertex.Node.Bounds.Height / 2f, vertex.Node.Bounds.Width, vertex.Node.Bounds.Height);
                }
            }
        }
    }
}
/// <summary>
/// Settings for HierarchicalLayout2, defaulting to vertical orientation and a level distance of 40.
/// </summary>
internal class HierarchicalBasicSettings
{
    private RouteMode orientation;
    private float levelDistance;

    public HierarchicalBasicSettings()
    {
        orientation = RouteMode.Vertical;
        levelDistance = 40f;
    }

    public RouteMode Orientation
    {
        get
        {
            return orientation;
        }
        set
        {
            orientation = value;
        }
    }

    public float LevelDistance
    {
        get
        {
            return levelDistance;
        }
        set
        {
            levelDistance = value;
        }
    }
}
/// <summary>
/// Runs HierarchicalDrawing with layers taken from each node's Level trait and copies the computed
/// points back as node centers.
/// </summary>
internal class HierarchicalLayout2
{
    private Graph graph;
    private Dictionary<Vertex, ILayoutNode> vertexToNode;
    private Dictionary<Edge, ILayoutLink> edgeToLink;

    public HierarchicalLayout2()
    {
    }

    public bool Layout(IGraph diagram, HierarchicalBasicSettings settings)
    {
        return LayoutWithProgress(diagram, settings, null);
    }

    public bool LayoutWithProgress(IGraph diagram, HierarchicalBasicSettings settings, ProgressCallback progress)
    {
        vertexToNode = new Dictionary<Vertex, ILayoutNode>();
        edgeToLink = new Dictionary<Edge, ILayoutLink>();
        graph = GraphBuilder.BuildGraph(diagram, vertexToNode, edgeToLink);
        HierarchicalDrawing drawing;
        foreach (Vertex vertex in graph.Vertices)
        {
            ILayoutNode node = vertexToNode[vertex];
            // Convert.ToInt32 requires every node to carry a Level trait that converts to an
            // integer.
            vertex.layer = Convert.ToInt32(node.Traits[IxvoTran.Layout.HierarchicalLayoutTraits.Level]);
        }
        foreach (Edge edge in graph.Edges)
        {
            // Reverses every edge whose destination is not at least one layer below its origin.
            // Example: origin layer 3 to destination layer 1 has a difference of −2 and is
            // reversed. Same-layer edges are reversed as well.
            if (edge.Destination.layer - edge.Origin.layer < 1)
            {
                edge.Reverse();
            }
        }
        drawing = new HierarchicalDrawing(graph, (double)settings.LevelDistance);
        foreach (Vertex vertex in graph.Vertices)
        {
            // Only vertices that map back to a diagram node get a center. Any other vertex in
            // graph.Vertices is skipped.
            if (vertexToNode.ContainsKey(vertex))
            {
                ILayoutNode node = vertexToNode[vertex];
                PointD point = drawing.VertexPoints[vertex];
                if (settings.Orientation == RouteMode.Vertical)
                {
                    node.Center = new PointF((float)point.X, (float)point.Y);
                }
                else
                {
                    // Any orientation other than Vertical swaps the axes, so layers advance along
                    // X instead of Y.
                    node.Center = new PointF((float)point.Y, (float)point.X);
                }
            }
        }
        return true;
    }
}
internal class GridNodeList : List<LayoutVertex>
{
    public GridNodeList()
    {
    }
}
/// <summary>
/// Sorts LayoutVertex items by descending (Span + Offset) / 2 taken from their LayoutData tags.
/// Both tags must hold LayoutData.
/// </summary>
internal class LayerPositionComparer : IComparer<LayoutVertex>
{
    private bool stableSort;

    public LayerPositionComparer(bool stableSort)
    {
        this.stableSort = stableSort;
    }

    public int Compare(LayoutVertex x, LayoutVertex y)
    {
        LayoutData first = x.Tag as LayoutData;
        LayoutData second = y.Tag as LayoutData;
        double firstCenter = (first.Span + first.Offset) / 2d;
        double secondCenter = (second.Span + second.Offset) / 2d;
        // On equal centers, a non-stable sort reports equality. A stable sort falls back to
        // ascending InstanceId so the order is repeatable.
        if (firstCenter == secondCenter)
        {
            if (!stableSort)
            {
                return 0;
            }
            return first.InstanceId.CompareTo(second.InstanceId);
        }
        // Example: centers 3 and 5 return 1, placing the vertex with center 5 first.
        if (firstCenter < secondCenter)
        {
            return 1;
        }
        return -1;
    }
}
/// <summary>
/// Orders vertices by ascending barycenter from LayeredLayoutSolver.GetBarycenter. On a tie, the
/// vertex with more links comes first, and after that InstanceId decides when stableSort is set.
/// </summary>
internal class LinkCountComparer : IComparer<LayoutVertex>
{
    private GridNodeList nodes;
    private bool stableSort;

    public LinkCountComparer(GridNodeList nodes, bool stableSort)
    {
        this.nodes = nodes;
        this.stableSort = stableSort;
    }

    public int Compare(LayoutVertex x, LayoutVertex y)
    {
        LayoutVertex first = x;
        LayoutVertex second = y;
        double firstBarycenter = LayeredLayoutSolver.GetBarycenter(first);
        double secondBarycenter = LayeredLayoutSolver.GetBarycenter(second);
        if (firstBarycenter == secondBarycenter)
        {
            if (first.LinkCount == second.LinkCount)
            {
                if (!stableSort)
                {
                    return 0;
                }
                return (first.Tag as LayoutData).InstanceId.CompareTo((second.Tag as LayoutData).InstanceId);
            }
            if (first.LinkCount < second.LinkCount)
            {
                return 1;
            }
            return -1;
        }
        double difference = secondBarycenter - firstBarycenter;
        if (difference > 0d)
        {
            return -1;
        }
        if (difference < 0d)
        {
            return 1;
        }
        // Reached only when the barycenters are neither equal nor ordered, as happens with NaN.
        // Such pairs are treated like a full tie.
        if (!stableSort)
        {
            return 0;
        }
        return (first.Tag as LayoutData).InstanceId.CompareTo((second.Tag as LayoutData).InstanceId);
    }
}
/// <summary>
/// Settings for the layered layout. Both constructors set the same defaults apart from orientation,
/// distances and margins, and each instance gets its own LayoutResult.
/// </summary>
internal class HierarchicalLayoutSettings
{
    private RouteMode orientation;
    private LinkStyle direction;
    private float layerDistance;
    private float nodeDistance;
    private SizeF margins;
    private bool splitLayers;
    private float linksCompactFactor;
    private long timeLimit;
    private int swapPairsIterations;
    private bool ignoreNodeSize;
    private bool enableCustomLayers;
    private bool straightenLongLinks;
    private LayoutResult statistics;
    private bool enforceLinkFlow;
    private bool stableSort;
    private ILayoutNode startNode;
    private ILayoutNode endNode;

    public HierarchicalLayoutSettings()
    {
        orientation = RouteMode.Vertical;
        direction = LinkStyle.Default;
        layerDistance = 25f;
        nodeDistance = 20f;
        margins = new SizeF(5f, 5f);
        splitLayers = false;
        linksCompactFactor = 1f;
        timeLimit = 10000L;
        swapPairsIterations = 5;
        ignoreNodeSize = true;
        enableCustomLayers = false;
        straightenLongLinks = false;
        stableSort = false;
        statistics = new LayoutResult();
    }

    public HierarchicalLayoutSettings(RouteMode orientation, float layerDistance, float nodeDistance, SizeF margins)
    {
        this.orientation = orientation;
        direction = LinkStyle.Default;
        this.layerDistance = layerDistance;
        this.nodeDistance = nodeDistance;
        this.margins = margins;
        splitLayers = false;
        linksCompactFactor = 1f;
        timeLimit = 10000L;
        swapPairsIterations = 5;
        ignoreNodeSize = true;
        enableCustomLayers = false;
        straightenLongLinks = false;
        stableSort = false;
        statistics = new LayoutResult();
    }

    public RouteMode Orientation
    {
        get
        {
            return orientation;
        }
        set
        {
            orientation = value;
        }
    }

    public LinkStyle Direction
    {
        get
        {
            return direction;
        }
        set
        {
            direction = value;
        }
    }

    public float LayerDistance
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

    public float NodeDistance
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

    public SizeF Margins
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

    public bool SplitLayers
    {
        get
        {
            return splitLayers;
        }
        set
        {
            splitLayers = value;
        }
    }

    public int SwapPairsIterations
    {
        get
        {
            return swapPairsIterations;
        }
        set
        {
            // Negative counts are clamped to zero, so the value is never negative.
            if (value < 0)
            {
                value = 0;
            }
            swapPairsIterations = value;
        }
    }

    public float LinksCompactFactor
    {
        get
        {
            return linksCompactFactor;
        }
        set
        {
            linksCompactFactor = value;
        }
    }

    public long TimeLimit
    {
        get
        {
            return timeLimit;
        }
        set
        {
            timeLimit = value;
        }
    }

    public bool IgnoreNodeSize
    {
        get
        {
            return ignoreNodeSize;
        }
        set
        {
            ignoreNodeSize = value;
        }
    }

    public bool EnableCustomLayers
    {
        get
        {
            return enableCustomLayers;
        }
        set
        {
            enableCustomLayers = value;
        }
    }

    /// <summary>
    /// Read-only. The LayoutResult object is created once per settings instance.
    /// </summary>
    public LayoutResult Statistics
    {
        get
        {
            return statistics;
        }
    }

    public bool EnforceLinkFlow
    {
        get
        {
            return enforceLinkFlow;
        }
        set
        {
            enforceLinkFlow = value;
        }
    }

    public bool StraightenLongLinks
    {
        get
        {
            return straightenLongLinks;
        }
        set
        {
            straightenLongLinks = value;
        }
    }

    public bool StableSort
    {
        get
        {
            return stableSort;
        }
        set
        {
            stableSort = value;
        }
    }

    public ILayoutNode StartNode
    {
        get
        {
            return startNode;
        }
        set
        {
            startNode = value;
        }
    }

    public ILayoutNode EndNode
    {
        get
        {
            return endNode;
        }
        set
        {
            endNode = value;
        }
    }
}
