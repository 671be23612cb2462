using System;
using System.Collections.Generic;
using System.Linq;

namespace IxvoTran.Graphs
{
    /// <summary>
    /// Pairs two edges with the angle between them. The angle starts at PI/2 and CalcAngle does not
    /// assign it.
    /// </summary>
    internal class VertexAngle
    {
        internal Edge e1;
        internal Edge e2;
        internal double angle;
        internal  VertexAngle(Edge _e1, Edge _e2)
        {
            e1 = _e1;
            e2 = _e2;
            angle = Math.PI/2;

        }
        /// <summary>
        /// Calculates the angle between these 2 edges if they share a common Vertex
        /// </summary>
        /// <returns></returns>
        double CalcAngle()
        {
            // Returns 0 when either edge has no "Points" entry, so the lookups below run only
            // when both have it.
            if(!e1.data.Contains("Points") || !e2.data.Contains("Points"))
                return 0;


            System.Collections.Generic.List<Point> l1 = e1.data["Points"] as System.Collections.Generic.List<Point>;
            System.Collections.Generic.List<Point> l2 = e2.data["Points"] as System.Collections.Generic.List<Point>;
            // Each edge is reduced to the chord from its last point to its first point, so bends
            // in between are ignored. A single point gives a zero-length vector.
            Vector v1 = new Vector(l1[0].X - l1[l1.Count - 1].X, l1[0].Y - l1[l1.Count - 1].Y, 0);
            Vector v2 = new Vector(l2[0].X - l2[l2.Count - 1].X, l2[0].Y - l2[l2.Count - 1].Y, 0);
            
            // Zero-length chords would make the division below divide by zero, so those pairs
            // report 0.
            if(v2.Length == 0 || v1.Length == 0) //0 division exceptions
                return 0;
            
            double v1ScalarV2 = v1 * v2;
            // This is the cosine of the angle between the chords. For chords (1,0) and (0,1) it is
            // 0, so Acos gives PI/2.
            double v1Timesv2 = v1ScalarV2 / (v1.Length * v2.Length);

            // Acos returns a value in [0, PI], so the direction of the turn is lost.
            double resultantAngle = Math.Acos(v1Timesv2);
            return resultantAngle;
        }
        /// <summary>
        /// Checks if both edges compounding this object are in the same face
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        internal bool IsInFace(Face f)
        {
            // Both edges must belong to the face. A face holding only one of them gives false.
            return f.Edges.Contains(e1) && f.Edges.Contains(e2);        
        }
    }

    /// <summary>
    /// A minimal 3-component vector. The angle code always passes z = 0.
    /// </summary>
    internal class Vector
    {
        internal double x;
        internal double y;
        internal double z;
        internal Vector(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
        internal Vector()
        {
            x = 0;
            y = 0;
            z = 0;
        }

        /// <summary>
        /// Dot product, not a vector product. For example, (1,2,0) * (3,4,0) = 11.
        /// </summary>
        public static double operator *(Vector v, Vector a)
        {
            double vect = a.x * v.x + a.y * v.y + a.z * v.z;
            return vect;
        }

        public double Length
        {
            get { return Math.Sqrt(x * x + y * y + z * z); }
        }

    }

    /// <summary>
    /// A graph that carries flow state. Arc-keyed dictionaries hold each directed pair and its
    /// reverse, so several parallel edges between the same two vertices share one entry.
    /// </summary>
    public class NetworkGraph : Graph
    {
        #region Network Algorithms
        #region Fields

        /// <summary>
        /// Dictionary with last flow values
        /// </summary>
        Dictionary<Arc, int> flow;
        /// <summary>
        /// Dictionary with changing in the progress residual capacities
        /// </summary>
        Dictionary<Arc, int> residuals;
        /// <summary>
        /// Dictionary with arc capacities
        /// </summary>
        Dictionary<Arc, int> capacities;
        /// <summary>
        /// Reset by AssignSourceSink and not read anywhere in this class.
        /// </summary>
        Dictionary<Edge, Vertex> tempOmitedEdges;

        /// <summary>
        /// Source Vertex
        /// </summary>
        public Vertex Source;
        /// <summary>
        /// Sink Vertex
        /// </summary>
        public Vertex Sink;
        #endregion
        #region Constructors
        /// <summary>
        /// Creates a new instance of the NetworkGraph class
        /// </summary>
        public NetworkGraph() : base() { }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="graph"></param>
        public NetworkGraph(NetworkGraph graph)
        {
            // Only the lists are new. The Vertex and Edge objects are shared with the other graph,
            // so changing a vertex's edge lists affects both graphs.
            edges = new List<Edge>();
            vertices = new List<Vertex>();

            vertices.AddRange(graph.Vertices);
            edges.AddRange(graph.Edges);
            Source = graph.Source;
            Sink = graph.Sink;
        }

        /// <summary>
        /// Converts normal Graph into NetworkGraph
        /// </summary>
        /// <param name="graph"></param>
        public NetworkGraph(Graph graph)
        {
            // Shares the vertex and edge objects of graph, as the copy constructor does. No source
            // or sink is chosen here.
            edges = new List<Edge>();
            vertices = new List<Vertex>();

            vertices.AddRange(graph.Vertices);
            edges.AddRange(graph.Edges);
            Source = null;
            Sink = null;
        }
        #endregion

        /// <summary>
        /// Checks whether the flow consumed at the sink equals the flow produced at the source
        /// </summary>
        /// <returns></returns>
        internal bool IsNetFlowCorrect()
        {
            // Needs Source and Sink to be set; both properties dereference them.
            return SinkConsumption == SourseProduction;

        }
        public float FlowCost()
        {
            float sum = 0;
            // Summed as float even though Flow and Cost feed integer algorithms elsewhere.
            foreach (Edge e in Edges) sum += e.Cost * e.Flow;
            return sum;
        }

        /// <summary>
        /// The sum of all flows in the sink Vertex
        /// </summary>
        internal float SinkConsumption
        {
            get
            {
                return Sink.IncomingFlow();
            }
        }
        /// <summary>
        /// The sum of all flows leading from the source Vertex
        /// </summary>
        internal float SourseProduction
        {
            get
            {
                return Source.OutgoingFlow();
            }
        }
        /// <summary>
        /// Calculates the max flow. You must assign a Source and Sink or
        /// use AssignSourceSink()
        /// </summary>
        /// <returns>Returns the max flow dictionary</returns>
        public Dictionary<Arc, int> MaxFlow()
        {
            // By default this replaces the vertices and edges with a single-source, single-sink
            // copy, and rebuilds capacities from the edges.
            return MaxFlow(true,false);
        }

        /// <summary>
        /// Finds the maximal flow from Source to Sink and sets the capacities
        /// </summary>
        /// <param name="assignST">Whether to create a single source/target graph from the current NetworkGraph</param>
        /// <param name="useLowerBounds">Whether to use lower bounds of Edges</param>
        /// <returns></returns>
        public Dictionary<Arc, int> MaxFlow(bool assignST, bool useLowerBounds)
        {
            return MaxFlow(assignST, useLowerBounds, true, false);
        }

        /// <summary>
        /// Finds the maximal flow from Source to Sink
        /// </summary>
        /// <param name="assignST">Whether to create a single source/target graph from the current NetworkGraph</param>
        /// <param name="useLowerBounds">Whether to use lower bounds of Edges</param>
        /// <param name="setCapacities">Whether to set the Capacity dictionary (for internal use)</param>
        /// <param name="feasible">Whether we need a feasible flow</param>
        /// <returns></returns>
        public Dictionary<Arc, int> MaxFlow(bool assignST, bool useLowerBounds, bool setCapacities, bool feasible)
        {
            //if we need to assign an artificial source "s" and target "t"
            if (assignST)
            {
                // After this the graph's own lists are the ones from the copy, including the
                // artificial source and sink. Source and Sink switch to those artificial vertices.
                NetworkGraph ng = AssignSourceSink();
                Sink = ng.Sink;
                Source = ng.Source;
                vertices = ng.Vertices;
                edges = ng.Edges;
            }

            // With no path to push along, the result is null rather than an empty flow.
            if (Source == null || Sink == null || Source == Sink)
                return null;

            residuals = new Dictionary<Arc, int>();
            flow = new Dictionary<Arc, int>();
            // One dictionary marks both edges and vertices. The search consults it for both kinds
            // of key, so every edge and vertex must be present before each search.
            Dictionary<object, bool> visited = new Dictionary<object, bool>();

            if (setCapacities)
                capacities = new Dictionary<Arc, int>();

            foreach (Edge edge in Edges)
            {
                // A fresh Arc works as a key only because Arc overrides Equals and GetHashCode by
                // its endpoints.
                Arc a = new Arc(edge.Origin, edge.Destination);
                if (!useLowerBounds)
                    flow[a] = 0;
                else
                {
                    flow[a] = 0;
                }

                if (setCapacities || !capacities.ContainsKey(a))
                    capacities[a] = edge.Capacity;
                if (!useLowerBounds)
                    flow[a.Oposite] = 0;
                else
                    flow[a.Oposite] = 0;
                // Reverse arcs with no edge of their own get capacity 0, so the search can use
                // them only when a negative flow leaves them room.
                if (!capacities.ContainsKey(a.Oposite))
                    capacities[a.Oposite] = 0;
                visited[edge] = false;
            }
            foreach (Vertex vertex in Vertices)
                visited[vertex] = false;
            // Depth-first search for any augmenting path. The first path found is used, not the
            // shortest one.
            List<Arc> path = FindSourceSinkFlow(Source, Sink, visited, new List<Arc>());

            // If the first search finds no path, the method returns null and leaves Edge.Flow
            // untouched.
            if (path == null)
                return null;
            while (path != null)
            {
                // Bottleneck of the path. For residuals 5, 2 and 7, the path carries 2 more units.
                int minimum = int.MaxValue;
                foreach (Arc arc in path)
                    minimum = Math.Min(residuals[arc], minimum);

                foreach (Arc arc in path)
                {
                    flow[arc] += minimum;
                    // Keeps flow antisymmetric: flow[u,v] == -flow[v,u] for every pair.
                    flow[arc.Oposite] -= minimum;
                }
                // Visited marks are cleared so the next search may reuse edges and vertices from
                // the previous path.
                foreach (Edge edge in Edges)
                    visited[edge] = false;
                foreach (Vertex vertex in Vertices)
                    visited[vertex] = false;

                path = FindSourceSinkFlow(Source, Sink, visited, new List<Arc>());
            }

            // Writes results back to the edges. Reverse arcs match edges only where an edge runs
            // in that direction, and then they overwrite that edge's Flow with their value.
            foreach (Arc a in flow.Keys)
            {
                foreach (Edge e in a.FirstVertex.OutEdges)
                    if (e.Destination.Equals(a.SecondVertex))
                        e.Flow = flow[a];
            }
            return flow;
        }

        /// <summary>
        /// Executes a MinCostFlow most suitable for dense graphs, it is also the default algorithm
        /// </summary>
        public void MinCostFlow()
        {
            // Runs without lower bounds, with an artificial source and sink, on undirected paths.
            MinCostFlow(false, true, false);
        }
        /// <summary>
        /// Executes a MinCostFlow most suitable for dense graphs, it is also the default algorithm, this version is here for backwards compatibility only
        /// </summary>
        public void MinCostFlow(bool useLowerBounds, bool asignSourceSink)
        {
            // The arguments are ignored. This always behaves like the parameterless overload.
            MinCostFlow(false, true, false);
        }

        /// <summary>
        /// Modifies a graph so it can use maximal flow min cost algorithms for finding lower bounds
        /// </summary>
        /// <param name="asignSourceSink"></param>
        public void MaxFlowWithLowerBounds(bool asignSourceSink, bool directed)
        {
            Dictionary<Edge, int> costDistance = new Dictionary<Edge, int>();
            Dictionary<Edge, int> costs = new Dictionary<Edge, int>();
            Dictionary<Vertex, int> vertexLabels = new Dictionary<Vertex, int>();
            NetworkGraph g2 = new NetworkGraph(this);

            // An int.MaxValue edge from sink back to source turns the network into a circulation
            // for the first max-flow pass.
            Edge infCapacity = new Edge(g2.Sink, g2.Source);
            infCapacity.Capacity = int.MaxValue;
            g2.Edges.Add(infCapacity);
            // Runs with feasible = true and keeps the capacities dictionary so it can be read
            // below.
            g2.MaxFlow(true, false, true, true);
            // The temporary edge is removed from the graph and from both endpoint lists, so the
            // shared vertices do not keep it.
            g2.Edges.Remove(infCapacity);
            g2.Source.InEdges.Remove(infCapacity);
            g2.Sink.OutEdges.Remove(infCapacity);
            foreach (Edge e in g2.Edges)
            {
                Arc a = new Arc(e.Origin, e.Destination);
                // Residual capacity minus the edge's lower bound. For capacity 10, flow 4, reverse
                // flow 0 and lower bound 3, this gives 3.
                g2.capacities[a] = (g2.capacities[a] - g2.flow[a]) + g2.flow[a.Oposite] - e.LowerFlowBound;
                g2.capacities[a.Oposite] = (g2.capacities[a.Oposite] - g2.flow[a.Oposite]) + g2.flow[a] + e.LowerFlowBound;
            }
            // The artificial source and sink are dropped, so the next MaxFlow call builds new
            // ones.
            g2.Vertices.Remove(g2.Source);
            g2.Source = null;
            g2.Vertices.Remove(g2.Sink);
            g2.Sink = null;
            g2.MaxFlow(true, false, false, false);
            #endregion
            #region Min cost Flow
        }
        /// <summary>
        /// Walks backwards from the given vertex over incoming edges and trims capacities so that
        /// inflow does not exceed outflow. A vertex with no incoming edges is treated as the source
        /// and must supply exactly maxFlow.
        /// </summary>
        private bool MakeFeasibleSolution(Vertex Sink, Dictionary<Vertex, bool> vertexLable, long maxFlow)
        {
            //in the source we must have no incoming edges
            if (Sink.InEdges.Count == 0)
                return Sink.OutgoingCapacity() == maxFlow;


            //we mark as visited every Vertex that we enter so we don't create infinite loops
            if (!vertexLable[Sink])
                vertexLable[Sink] = true;

            // Throws if an origin vertex is missing from vertexLable, so every reachable vertex
            // must be pre-seeded.
            foreach (Edge edge in Sink.InEdges)
            {
                //check the vertices
                if (vertexLable[edge.Origin])
                    continue;
                if (vertexLable[edge.Origin])
                    continue;
                vertexLable[edge.Origin] = true;
                // A positive value means the vertex can receive more than it can send out.
                int difference = (int)(edge.Origin.IncomingCapacity() - edge.Origin.OutgoingCapacity());

                //we have more ougoing than incoming flow, we must cut some edges
                while (difference > 0)
                {
                    int maxFlowon1 = 0;
                    Edge temp = null;
                    // Takes the incoming edge with the largest capacity. Edges at capacity 0 are
                    // never picked.
                    foreach (Edge e in edge.Origin.InEdges)
                    {
                        if (e.Capacity > maxFlowon1)
                        {
                            maxFlowon1 = e.Capacity;
                            temp = e;
                        }
                    }
                    // For a difference of 4 and a largest capacity of 10, the capacity becomes 6.
                    // With a largest capacity of 3, it drops to 0 and 1 unit remains to trim.
                    if (temp.Capacity - difference > 0)
                    {
                        temp.Capacity -= difference;
                        difference = 0;
                    }
                    else
                    {
                        temp.Capacity = 0;
                        difference -= maxFlowon1;

                    }
                    // A vertex left with no incoming capacity cannot carry flow, so the
                    // feasibility check fails.
                    if (edge.Origin.IncomingCapacity() == 0)
                        return false;
                }
                // Outflow above inflow is treated as infeasible straight away.
                while (difference < 0)
                {
                    return false;
                }
                // The result of the recursive call is not used; only the top-level checks decide
                // the return value.
                MakeFeasibleSolution(edge.Origin, vertexLable, maxFlow);
            }
            return true;
        }

        public void MinCostFlow(bool useLowerBounds, bool asignSourceSink, bool directed)
        {
            Dictionary<Edge, int> costDistance = new Dictionary<Edge, int>();
            Dictionary<Edge, int> costs = new Dictionary<Edge, int>();
            Dictionary<Vertex, int> vertexLabels = new Dictionary<Vertex, int>();
            NetworkGraph g2 = new NetworkGraph(this);
            // Without this, g2 shares this graph's vertices and edges and keeps the existing
            // Source and Sink.
            if (asignSourceSink)
                g2 = AssignSourceSink();

            if (g2.Source == null || g2.Sink == null || g2.Source == g2.Sink)
                return;

            // The total capacity leaving the source is the flow still to route. The loop ends when
            // it reaches 0.
            int spareFlov = (int)g2.Source.OutgoingCapacity();
            //while we have more than 0 spareflov
            // we adjust the potential, find the admissible network
            // and use the MaxFlow on it

            foreach (Edge e in g2.Edges)
            {
                // Reduced cost: cost plus the difference in potentials. For potentials 5 and 2 and
                // cost 3, the cost becomes 6. This rewrites Edge.Cost permanently.
                int dist = e.Origin.Potential - e.Destination.Potential;
                e.Cost = e.Cost + dist;
                costDistance[e] = e.Cost;
            }

            g2.MaxFlow(false, true);

            while (spareFlov > 0)
            {
                // Run for its side effect of setting each vertex's Label, which adjusts the
                // potentials next.
                List<List<Vertex>> foundPath = g2.FindWeightedPath(g2.Source, g2.Sink, directed, true);

                foreach (Vertex v in g2.Vertices)
                {
                    v.Potential -= v.Label;
                    vertexLabels[v] = v.Label;
                }

                foreach (Edge e in g2.Edges)
                {
                    int dist = e.Origin.Potential - e.Destination.Potential;
                    e.Cost = e.Cost + dist;
                    costDistance[e] = e.Cost;
                }

                // Keeps only edges whose reduced cost is zero. It strips the other edges from the
                // shared vertices' lists, so g2's vertices lose them too.
                NetworkGraph admissible = ZeroAdmissibleNetwork(g2);
                // MaxFlow returns null if ZeroAdmissibleNetwork cleared Source or Sink or no path
                // exists; the method then stops.
                Dictionary<Arc, int> flowMatrix = admissible.MaxFlow(false, true);
                if (flowMatrix == null)
                    return;

                int foundFlow = 0;
                // Sums only the positive direction of each pair, so antisymmetric entries do not
                // cancel.
                foreach (int i in flowMatrix.Values)
                    if (i > 0)
                        foundFlow += i;

                //if the admissible network carries any flow we stop here
                if (foundFlow != 0)
                    return;

                for(int nxt = 0; nxt < g2.Edges.Count; nxt++)
                {
                    // Capacity becomes the remaining residual. The edges are shared, so this
                    // changes the caller's edges as well.
                    g2.Edges[nxt].Capacity -= g2.Edges[nxt].Flow;
                }
                if (g2.Source.OutgoingCapacity() != admissible.Sink.IncomingCapacity())
                    return;

                spareFlov = (int)g2.Source.OutgoingCapacity();

            }
        }

        /// <summary>
        /// Makes a copy of the graph with only zero Cost edges
        /// </summary>
        /// <returns></returns>
        private NetworkGraph ZeroAdmissibleNetwork(NetworkGraph g)
        {
            NetworkGraph ng = new NetworkGraph(g);
            foreach (Edge e in g.Edges)
            {
                // Edges are removed from the shared vertex lists as well as from ng, so g loses
                // them from its adjacency.
                if (e.Cost != 0)
                {
                    ng.Edges.Remove(e);
                    e.Origin.OutEdges.Remove(e);
                    e.Origin.Edges.Remove(e);
                    e.Destination.InEdges.Remove(e);
                    e.Destination.Edges.Remove(e);
                }
            }
            // A source or sink left with no edges is cleared, so MaxFlow on the copy returns null.
            if (ng.Source.Edges.Count == 0)
                ng.Source = null;
            if (ng.Sink.Edges.Count == 0)
                ng.Sink = null;
            return ng;
        }
        /// <summary>
        /// Does not remove Sink and Source from the network
        /// (a birdge can be bilt regardless of the sink or source being disconnected by 0 flow)
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        private NetworkGraph AdmissibleNetworkZeroFlow(NetworkGraph g)
        {
            NetworkGraph ng = new NetworkGraph(g);
            foreach (Edge e in g.Edges)
            {
                // Source and Sink are kept even when no flow-carrying edge touches them.
                if (e.Flow == 0)
                {
                    ng.Edges.Remove(e);
                    e.Origin.OutEdges.Remove(e);
                    e.Origin.Edges.Remove(e);
                    e.Destination.InEdges.Remove(e);
                    e.Destination.Edges.Remove(e);
                }
            }
           
            return ng;
        }


        /// <summary>
        /// Creates a graph with a single source and target from the current graph
        /// (This duplicates the graph anyways, so don't use it often!)
        /// </summary>
        /// <returns>Returns a graph with a single source "s" and target "t"</returns>
        internal NetworkGraph AssignSourceSink()
        {
            tempOmitedEdges = new Dictionary<Edge, Vertex>();
            NetworkGraph g = new NetworkGraph(this);
            List<Vertex> tempVertices = new List<Vertex>(g.Vertices);
            List<Edge> tempEdges = new List<Edge>();
            Vertex sVertex = null;
            Vertex tVertex = null;

            // Iterates this graph's vertices, which are the same objects as in g, so edges added
            // to them appear in both graphs.
            foreach (Vertex v in Vertices)
            {
                int balance;
                // With no capacities at all, degrees stand in for capacities. A vertex with 2
                // out-edges and 0 in-edges gets balance 2.
                if (v.OutgoingCapacity() == 0 && v.IncomingCapacity() == 0)
                    balance = v.OutEdges.Count - v.InEdges.Count;
                else
                    balance = (int)(v.OutgoingCapacity() - v.IncomingCapacity());

                if (balance > 0)
                {
                    //create s if it's not created
                    if (sVertex == null)
                    {
                        sVertex = new Vertex();
                        sVertex.Artificial = true;
                        g.Vertices.Add(sVertex);
                        sVertex.index = g.Vertices.Count - 1;
                    }
                    Edge e = g.AddEdge(sVertex, v);
                    e.Capacity = balance;
                    e.Cost = 0;
                }

                else if (balance < 0)
                {
                    //create t if it's not created
                    if (tVertex == null)
                    {
                        tVertex = new Vertex();
                        tVertex.Artificial = true;
                        g.Vertices.Add(tVertex);
                        tVertex.index = g.Vertices.Count - 1;
                    }
                    Edge e = g.AddEdge(v, tVertex);
                        // Math.Abs(int.MinValue) would overflow, so that single value is clamped
                        // to int.MaxValue.
                        if (balance > int.MinValue)
                            e.Capacity = Math.Abs(balance);
                        else e.Capacity = int.MaxValue;
                    e.Cost = 0;
                }
            }

            // If no vertex had a positive balance, sVertex is null and Source stays null. The
            // same holds for tVertex.
            g.Source = sVertex;

            // The source's potential starts at its total supply and the sink's at minus its total
            // demand.
            if (g.Source != null)
                g.Source.Potential = (int)g.Source.OutgoingCapacity();
            g.Sink = tVertex;
            if (g.Sink != null)
                g.Sink.Potential = -(int)g.Sink.IncomingCapacity();
            return g;
        }

        /// <summary>
        /// Copies an edge propertires to another edge
        /// </summary>
        /// <param name="prototype"></param>
        /// <param name="inheritor"></param>
        private void MakeSimilar(Edge prototype, Edge inheritor)
        {
            inheritor.Capacity = prototype.Capacity;
            inheritor.Cost = prototype.Cost;
            inheritor.Flow = prototype.Flow;
            // Flow is copied too, so the inheritor starts with the prototype's flow, not zero.
            inheritor.Weight = prototype.Weight;
        }

        /// <summary>
        /// Checks the graph for multiple sources and sinks,
        /// and creates a single source "singleSource" and single target "singleTarget"
        /// Can be used as a service operation.
        ///</summary>
        /// <param name="singleSource"> The artificial/nontrivial source vertex with out-degree greater than zero</param>
        /// <param name="singleTarget">The artificial/nontrivial sink vertex with in-degree greater than zero</param>
        public void AcyclicToStGraph(out Vertex singleSource, out Vertex singleTarget)
        {
            //Finding the "source"
            List<Vertex> noIncomingEdges = new List<Vertex>();

            //for each vertex we check if it has incoming edges and add those that don't to the noIncomingEdges set
            foreach (Vertex vert in vertices)
            {
                Vertex tempVert = vert;
                if (tempVert.InEdges.Count == 0)
                    noIncomingEdges.Add(tempVert);
            }

            if (noIncomingEdges.Count >= 2)
            {
                //create a new vertex which will be our single "source"
                singleSource = new Vertex();
                singleSource.Artificial = true;
                this.vertices.Add(singleSource);

                foreach (Vertex vert in noIncomingEdges)
                {
                    Vertex tempVert = vert;
                    AddEdge(singleSource, tempVert);
                }
            }
            else if (noIncomingEdges.Count == 1)
            {
                singleSource = noIncomingEdges[0];
            }
            else
            {
                singleSource = null;
            }

            List<Vertex> noOutGoingEdges = new List<Vertex>();

            //for each vertex we check if it has outgoing edges and add those that don't to the noOutgoingEdges set
            foreach (Vertex vert in vertices)
            {
                Vertex tempVert = vert;
                if (tempVert.OutEdges.Count == 0)
                    noOutGoingEdges.Add(tempVert);
            }

            if (noOutGoingEdges.Count >= 2)
            {
                singleTarget = new Vertex();
                singleTarget.Artificial = true;
                this.vertices.Add(singleTarget);

                //we add one edge from all the previosly found zero out-degree vertices to the artificial target vertex
                foreach (Vertex vert in noOutGoingEdges)
                {
                    Vertex tempVert = vert;
                    AddEdge(tempVert, singleTarget);
                }
            }
            else if (noOutGoingEdges.Count == 1)
            {
                singleTarget = noOutGoingEdges[0];
            }
            else
            {
                singleTarget = null;
            }
        }

        /// <summary>
        /// Recursively finds a path in the graph from source to sink
        /// </summary>
        /// <param name="source">The source vertex</param>
        /// <param name="sink">The sink vertex</param>
        /// <param name="visited">A bool dictionary with boolean values mapping for all vertices if they are visited or not</param>
        /// <param name="path">The final path as a List of Arcs</param>
        /// <returns>The path as a List of Arcs from source to sink</returns>
        private List<Arc> FindSourceSinkFlow(Vertex source, Vertex sink, Dictionary<object, bool> visited, List<Arc> path)
        {
            // On success the same list passed in is returned, holding the arcs from the original
            // source onward.
            if (source == null || sink == null)
                return null;
            if (source == sink)
                return path;

            // The vertex is marked before its edges are explored, so a cycle cannot bring the
            // search back to it.
            if (!visited[source])
                visited[source] = true;

            // Incoming edges are followed too, so reverse arcs are searched and next is the
            // other endpoint.
            foreach (Edge edge in source.Edges)
            {
                if (!visited[edge])
                {
                    visited[edge] = true;
                    Vertex next;
                    if (edge.Origin != source)
                        next = edge.Origin;
                    else
                        next = edge.Destination;
                    if (visited[next])
                        continue;

                    int capacity = -1;
                    Arc forward = new Arc(source, next);
                    // Residual is capacity minus flow, so a negative flow on a reverse arc leaves
                    // it room.
                    capacity = capacities[forward] - flow[forward];
                    if (path.Contains(forward))
                        continue;
                    if (capacity > 0 && !path.Contains(forward))
                    {
                        visited[next]=true;
                        // Records the residual that MaxFlow reads for the bottleneck. Only arcs on
                        // a found path are written.
                        residuals[forward] = capacity;
    
                        if (!path.Contains(forward))
                            path.Add(forward);

                        List<Arc> r = FindSourceSinkFlow(next, sink, visited, path);
                        if (r != null)
                            return r;

                        // On a dead end only the last arc is removed from the shared path.
                        path.RemoveAt(path.Count - 1);
                    }

                }
            }
            return null;
        }
        #endregion
    }


    /// <summary>
    /// Represents an arc in a directed graph
    /// <remarks>Note that Arcs don't have a state, they are just used for internal calculations</remarks>
    /// </summary>
    public class Arc : IComparable
    {
        private Vertex _firstVertex;
        private Vertex _secondVertex;
        internal Edge edge = null;

        /// <param name="u">The origin vertex of the arc</param>
        /// <param name="v">The end vertex of the arc</param>
        public Arc(Vertex u, Vertex v)
        {
            this._firstVertex = u;
            this._secondVertex = v;
        }

        /// <summary>
        /// Creates a new null Arc
        /// </summary>
        public Arc()
        {
            this._firstVertex = null;
            this._secondVertex = null;
        }

        /// <summary>
        /// Compares the refference of an arc
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(Object obj)
        {
            if (obj is Arc)
            {
                Arc temp = (Arc)obj;
                // Returns 1 on a match and 0 otherwise, so it is not an ordering.
                if (this._firstVertex == temp._firstVertex && this._secondVertex == temp._secondVertex
                    || (this._firstVertex.index == temp._firstVertex.index && this._secondVertex.index == temp._secondVertex.index))
                    return 1;
            }
            return 0;
        }

        /// <summary>
        /// Does this Arc equal with the specified object
        /// </summary>
        /// <param name="obj">object to be compared with this Arc</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            //Check for null and compare run-time types.
            if (obj == null) return false;
            if (!(this.GetType().Equals(obj.GetType()))) return false;

            Arc temp = (Arc)obj;
            // Arcs with different vertex objects still match if both endpoint indices are equal.
            // Vertices that share an index therefore share a key.
            if (_firstVertex.Equals(temp._firstVertex) && this._secondVertex.Equals(temp._secondVertex)
                || (_firstVertex.index.Equals(temp._firstVertex.index) && this._secondVertex.index.Equals(temp._secondVertex.index)))
                return true;

            return false;
        }

        public override int GetHashCode()
        {
            // The sum of hashes is symmetric, so an arc and its Oposite land in the same bucket
            // and are told apart only by Equals.
            return (this._firstVertex.GetHashCode() + this._secondVertex.GetHashCode());
        }

        /// <summary>
        /// Returns Arc going in the opposite directon, i.e from Second to first Vertex
        /// </summary>
        public Arc Oposite
        {
            get
            {
                // Each call returns a new instance. It matches dictionary keys only through
                // Equals.
                return new Arc(_secondVertex, _firstVertex);
            }
        }

        /// <summary>
        /// overrides the ToSting() method for an arc
        /// </summary>
        /// <returns>a string of the form "(v1-v2)"</returns>
        public override string ToString()
        {
            return "(" + FirstVertex.index + "-" + SecondVertex.index + ")";
        }
        /// <summary>
        /// The Origin of the edge
        /// </summary>
        public Vertex FirstVertex
        {
            get { return _firstVertex; }
            set { _firstVertex = value; }
        }
        /// <summary>
        /// The end Of the edge
        /// </summary>
        public Vertex SecondVertex
        {
            get { return _secondVertex; }
            set { _secondVertex = value; }
        }

    }
}
