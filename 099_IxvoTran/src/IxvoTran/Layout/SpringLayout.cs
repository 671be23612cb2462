/*
 * Computes a force-directed layout on a copy of an IGraph and writes the resulting node bounds
 * back to the original nodes. Initialize copies the graph, attaches per-node and per-link data,
 * randomizes starting positions and builds an adjacency matrix, so it must run before
 * DoLayoutStep. Each iteration runs three delegates in a fixed order: repulsion per node,
 * attraction per link, then movement per node. The two force phases only accumulate into each
 * node's SpringVertexData, and the movement phase consumes those sums. Between iterations,
 * ShakeGraph can relocate the node with the most link crossings, and the step limit m_maxMove
 * cools over time. FixFixedLineages then shifts the result back to the original position when no
 * node is frozen.
 */
using System;

namespace IxvoTran.Layout
{
	internal class SpringLayout
	{
		// spring algorithm parameters 
		double m_maxMove;

		/// <summary>
		/// Damping base for FruchtermanReingoldMove, applied as (m_k / 100) raised to degree - 1.
		/// It is exposed through SpringCoefficient and is separate from m_info.SpringCoefficient.
		/// </summary>
		private double m_k = 70;


#region variables	
		
		// input graph and layout parameters
		private IGraph m_graph;
		private Windows.Foundation.Rect m_boundingBox;
		private Windows.Foundation.Rect m_containerBox;

		private LayoutProgress m_progress;
		
		// runtime

		const int VERTEX_DATA = 2;
		const int SPRING_DATA = 1;
		const int PARAM_K = 3;
		private const double COOLING_RATIO = 0.15;

		protected Graph m_graphDup;		// modified (layout) copy of the graph

		private SpringLayoutInfo m_info;

		private Random m_random;
		private double m_temperature;
		/// <summary>
		/// Becomes true once the iteration index reaches three quarters of MaxIterations. It
		/// switches cooling to a small fixed step and switches AttractionWithLineageCoeff to its
		/// size-aware formula.
		/// </summary>
		private bool m_notChangingFRADuringMORETHANaQUARTEROfITERATIONS;

		private AdjacencyMatrix m_matrix;
		private bool m_adaptFixedNodes;

		private const double REPULSION = 100.0;		// FR repulsion constant

		/// <summary>
		/// Strategy hooks for the three phases. They default to the FruchtermanReingold* methods
		/// and are swapped for the Alberto* methods in Initialize.
		/// </summary>
		private NodeDelegate m_forceFuncNode;
		private LinkDelegate m_forceFuncLink;
		private NodeDelegate m_forceDispNode;
		
		#endregion
		
		public SpringLayout()
		{
			m_graphDup = null; 
			m_info = null;
			
			// Seeded from the current second. Initialize replaces this with a reproducible
			// generator when StartSeed is nonzero.
			m_random = new Random(DateTime.Now.Second);
			m_forceFuncNode = FruchtermanReingoldRepulsion;
			m_forceFuncLink = FruchtermanReingoldAttraction;
			m_forceDispNode = FruchtermanReingoldMove;
		}
		
		// start layout engine
		public virtual bool Initialize(IGraph graph, SpringLayoutInfo info, LayoutProgress progress)
		{
			m_info = info;
			
			// The temperature starts at nine times MaxMove. For example, MaxMove 10 gives a
			// starting move limit of 90.
			m_temperature = m_maxMove = 9 * m_info.MaxMove;
			
			if (m_info.StartSeed != 0)
				m_random = new Random(m_info.StartSeed);

			m_graph = graph;
			m_graphDup = new Graph(graph);
			m_boundingBox = ComputeBounds(m_graphDup);

			// When Method is FruchtermanReingold, the Alberto* delegates are installed. These
			// limit each move to m_maxMove and clamp nodes to m_containerBox.
			if (m_info.Method == SpringLayoutMethod.FruchtermanReingold)
			{
#region Fruchterman-Reingold
				m_forceFuncNode = AlbertoRepulsion;
				m_forceFuncLink = AlbertoAttraction;
				m_forceDispNode = AlbertoLink;

				Windows.Foundation.Rect containerBnds = m_info.ContainerBox;

				if (containerBnds.IsEmpty)
				{
					// With no container given, the current bounding box keeps its top-left corner
					// but is enlarged to at least the minimum size computed from the average node
					// size.
					Windows.Foundation.Size bnds = Graph.GetMinBoundingSize(graph, Graph.AvgNodeSize(graph), 1.0, 4.0);
					m_containerBox = m_boundingBox;
					m_containerBox.Width = Math.Max(m_containerBox.Width, bnds.Width);
					m_containerBox.Height = Math.Max(m_containerBox.Height, bnds.Height);
				}
				else
				{
					m_containerBox = m_info.ContainerBox;
				}
#endregion
			}
			else
			{
				m_containerBox = m_boundingBox;
				// For the other method, the working area is the node bounds inflated by 50 *
				// MaxMove through Utilities.Inflate.
				m_containerBox = Utilities.Inflate(m_containerBox, 50 * m_info.MaxMove, 50 * m_info.MaxMove);
			}

			m_adaptFixedNodes = false;

			m_progress = progress;

			// construct layout graph
			foreach (GraphNode node in m_graphDup.Nodes)
			{
				SpringVertexData data = new SpringVertexData();

				// copy this visual node's fixed state in the layout node
				if (node.Node != null && node.Node.LayoutTraits.ContainsKey(SpringLayoutTraits.Frozen))
					data.Frozen = (bool)node.Node.LayoutTraits[SpringLayoutTraits.Frozen];
				else
					data.Frozen = false;

				if (data.Frozen)
				{
					m_adaptFixedNodes = true;
					// The frozen position is captured before RandomizePositions runs. The movement
					// phase then puts the node back on this center every iteration.
					data.FrozenCenter = node.Center;
				}

				node.SetAttribute(VERTEX_DATA, data);
			}
			
			foreach (GraphLink link in m_graphDup.Links)
			{
				SpringEdgeData data = new SpringEdgeData();
				link.SetAttribute(SPRING_DATA, data);
			}

			// set initial positions
			m_graphDup.RandomizePositions(m_random, m_info.SeparatePositions, m_containerBox);

			// compute node diameter
			foreach (GraphNode node in m_graphDup.Nodes)
			{
				Windows.Foundation.Rect rect = node.Bounds;
				// Stores a per-node size parameter equal to half the average side. For example, a
				// 40 x 20 node gets (40 + 20) / 4 = 15, which FruchtermanReingoldAttraction adds
				// into the ideal link length.
				node.SetAttribute(PARAM_K, 
					(rect.Width + rect.Height) / 4.0);
			}

			// Built after the copy is complete, so node indices match those used by IsAdjacent
			// during repulsion.
			m_matrix = new AdjacencyMatrix(m_graphDup);

			return true;
		}

		/// <summary>
		/// Moves a node by a random angle and a distance drawn from [0, range). A zero draw becomes
		/// range / 2, so each call moves the node. Callers repeat it until two centers no longer
		/// coincide.
		/// </summary>
		private void RandomNudge(GraphNode nv, double range)
		{
			double angle = m_random.NextDouble() * 2 * System.Math.PI;
			double mag = range * m_random.NextDouble();
			double dist = mag;
			if (dist == 0)
				dist = range / 2;

			Windows.Foundation.Point p = nv.Center;
			p.X += (double)(dist * System.Math.Cos(angle));
			// Y is subtracted, so positive angles point upward on a screen whose Y grows downward.
			p.Y -= (double)(dist * System.Math.Sin(angle));
			nv.Center = p;
		}

		// iterations of repulsion/attraction phases
		public virtual void DoLayoutStep(int step, int maxIterations)
		{
			const int SHakeFrequency = 10;

			int iterStep = m_info.MaxIterations;

			int progressDivider = 1;

			// Progress is reported in about 100 ticks. For example, MaxIterations 500 gives
			// divider 5 and a total of 500 / 5 + 1 = 101, reported every fifth iteration.
			// MaxIterations 150 gives 150 / 100 = 1, which is not greater than 1, so every
			// iteration reports out of 150.
			if (iterStep / 100 > 1)
			{
				progressDivider = iterStep / 100;
				iterStep = iterStep / progressDivider + 1;
			}

			if (m_progress != null)
				m_progress(0, iterStep);

			// stepwise optimization
			for (int l = step; l <= maxIterations; l++)
			{
				// Integer arithmetic: with MaxIterations 100, the flag turns on from iteration 75.
				m_notChangingFRADuringMORETHANaQUARTEROfITERATIONS = l >= m_info.MaxIterations * 3 / 4;

				if (m_progress != null && l % progressDivider == 0)
					m_progress(l / progressDivider, iterStep);

				// repulsion phase
				foreach (GraphNode node in m_graphDup.Nodes)
				{
					m_forceFuncNode(node);
				}

				// attraction phase
				foreach (GraphLink link in m_graphDup.Links)
				{
					m_forceFuncLink(link);
				}

				// movement phase
				foreach (GraphNode node in m_graphDup.Nodes)
				{
					m_forceDispNode(node);
				}

				// to prevent graph from getting stuck in local minima
				if (m_info.ShakeGraph && l % SHakeFrequency == 0 && 
					l < m_info.MaxIterations * 2 / 3)
				{
					int crossings = ComputeLinkCrossings();
					if (crossings > 0)
					{
						var bounds = m_info.ContainerBox;
						if(bounds.IsEmpty)
							bounds = m_graph.Bounds;
						ShakeGraph(bounds, m_info.MaxMove, crossings);
					}
				}

				// Before the three-quarter mark, the limit falls linearly from the temperature to
				// about 0.625 of it. For example, with temperature 90 at l = 75 of 100, the limit
				// is 90 * (1 - 0.375) = 56.25. After the mark it drops to 90 / 30 = 3.
				if (!m_notChangingFRADuringMORETHANaQUARTEROfITERATIONS)
				{
					m_maxMove = m_temperature * (1 - (double)l / (double)m_info.MaxIterations / 2);
				}
				else
				{
					m_maxMove = m_temperature / 30;
				}
			}

			foreach (GraphNode node in m_graphDup.Nodes)
			{
				node.Node.Bounds = node.Bounds;
			}
			
			if (m_progress != null)
				m_progress(iterStep, iterStep);
		}

		/// <summary>
		/// Resets the node's force sums, then accumulates repulsion from every node it is not
		/// adjacent to. The repulsion has magnitude k / d² and points away from the other node.
		/// </summary>
		void FruchtermanReingoldRepulsion(GraphNode v1)
		{
			// repulsion phase
			SpringVertexData v1Data = (SpringVertexData)v1.GetAttribute(VERTEX_DATA);
			v1Data.ForceX = 0;
			v1Data.ForceY = 0;
			v1Data.AttractionX = v1Data.AttractionY = 0;
			v1Data.RepulsionX = v1Data.RepulsionY = 0;

			// A node that ShakeGraph has just placed keeps zero forces while its ImmutableSteps
			// counter is positive.
			if (v1Data.ImmutableSteps > 0) 
				return;

			// every node V repels every other node U by some 
			// electric force
			double k = m_info.SpringCoefficient;

			foreach (GraphNode v2 in m_graphDup.Nodes)
			{
				if (v2 != v1) 
				{
					// nodes cannot be connected at all
					if (m_matrix.IsAdjacent(v1.Index, v2.Index))
						continue;

#region Hacks
					// we may have a node stack - let's add up random fractions
					// to try to fan them out
					while (v1.Center == v2.Center)
						RandomNudge(v2, m_info.MaxMove);
#endregion
					
					// coordinate deltas
					double dx = v2.Center.X - v1.Center.X;
					double dy = v2.Center.Y - v1.Center.Y;
					double dd = dx * dx + dy * dy;
					double d = System.Math.Sqrt(dd);

					// For example, with k = 1000 and a node 10 units to the right, dd = 100 and
					// fRep_x = -(1000 / 100) * 1 = -10. With MaxMove 2, the clamp below limits it
					// to -6.
					double fRep_x = -(k / dd) * (dx/d);
					double fRep_y = -(k / dd) * (dy/d);

					// eliminates very large repulsions
#region Hack
					if (Math.Abs(fRep_x) > 3 * m_info.MaxMove)
						fRep_x = System.Math.Sign(fRep_x) * 3 * m_info.MaxMove;
					if (Math.Abs(fRep_y) > 3 * m_info.MaxMove)
						fRep_y = System.Math.Sign(fRep_y) * 3 * m_info.MaxMove;
#endregion

					v1Data.RepulsionX += fRep_x;
					v1Data.RepulsionY += fRep_y;
				}
			}
		}

		/// <summary>
		/// Spring force along a link, proportional to how far the current length exceeds the ideal
		/// length. It pulls the endpoints together when the link is too long and pushes them apart
		/// when it is too short.
		/// </summary>
		void FruchtermanReingoldAttraction(GraphLink link)
		{
			// attraction phase
			GraphNode u = link.OriginNode;
			GraphNode v = link.DestinationNode;

			// nodes coinciding
			while (u.Center == v.Center) 
				RandomNudge(v, m_info.MaxMove);

			// coordinate deltas
			Windows.Foundation.Point u_pos = u.Center;
			Windows.Foundation.Point v_pos = v.Center;
			double dx = v_pos.X - u_pos.X;
			double dy = v_pos.Y - u_pos.Y;
			
			double l = System.Math.Sqrt(dx*dx + dy*dy);

			// Ideal length is MaxMove plus the mean size parameter of both ends, scaled by the
			// link's Attraction, or by 4 when both ends have out-degree above 4 and
			// ShortenFixedLineage is set. For example, MaxMove 10, both nodes 40 x 20 and
			// Attraction 1 give 10 + 15 = 25. At distance 45 along X, PRIM_FORCE = 0.15 * 20 = 3.
			double IDEAL_LENGTH = m_info.MaxMove;
			IDEAL_LENGTH += ((double)u.GetAttribute(PARAM_K) + 
				(double)v.GetAttribute(PARAM_K))/2.0;
			bool fixedTags = m_info.ShortenFixedLineage && 
				(u.OutDegree > 4 && v.OutDegree > 4);
			IDEAL_LENGTH *= fixedTags? 4: link.Link.Attraction;
			
			double PRIM_FORCE = 0.15 * (l - IDEAL_LENGTH) * dx / l;
			double SEC_FORCE = 0.15 * (l - IDEAL_LENGTH) * dy / l;
			
			SpringVertexData uData = (SpringVertexData) u.GetAttribute(VERTEX_DATA);
			
			if (uData.ImmutableSteps == 0)
			{
				uData.AttractionX += PRIM_FORCE;
				uData.AttractionY += SEC_FORCE;
			}

			SpringVertexData vData = (SpringVertexData) v.GetAttribute(VERTEX_DATA);
			
			if (vData.ImmutableSteps == 0)
			{
				vData.AttractionX -= PRIM_FORCE;
				vData.AttractionY -= SEC_FORCE;
			}
		}

		/// <summary>
		/// Sums the accumulated forces and moves the node by that amount. The move is not limited
		/// by m_maxMove; the optional container checks and the frozen center apply afterwards.
		/// </summary>
		void FruchtermanReingoldMove(GraphNode v)
		{
			// movement phase
			SpringVertexData data = (SpringVertexData) v.GetAttribute(VERTEX_DATA);
			
			if (data.ImmutableSteps > 0)
				data.ImmutableSteps--;

			// damp the attraction of nodes with many links
			int degree = v.OutDegree;
			if (degree > 1)
			{
				// With the default m_k of 70, a node of degree 3 keeps 0.7² = 0.49 of its
				// attraction.
				double damping = Math.Pow(m_k / 100, degree - 1);
				data.AttractionX *= damping;
				data.AttractionY *= damping;
			}

			data.ForceX += data.RepulsionX + data.AttractionX;
			data.ForceY += data.RepulsionY + data.AttractionY;

			Windows.Foundation.Point pos = v.Center;
			pos.X += data.ForceX;
			pos.Y += data.ForceY;

			// Under ShortenFixedLineage, a move that would leave m_containerBox is discarded, and
			// the node keeps its current center.
			if (m_info.ShortenFixedLineage)
			{
				if (pos.X < m_containerBox.Left || pos.Y < m_containerBox.Top ||
					pos.X > m_containerBox.Right || pos.Y > m_containerBox.Bottom)
					pos = v.Center;
			}

			Windows.Foundation.Rect container = m_info.ContainerBox;
			// The center is clamped inward by half the node's size, so the whole node stays inside
			// the given container.
			if (!container.IsEmpty)
			{
				double hw = v.Bounds.Width / 2;
				double hh = v.Bounds.Height / 2;

				if (pos.X < container.Left + hw)
					pos.X = container.Left + hw;
				if (pos.X > container.Right - hw)
					pos.X = container.Right - hw;
				if (pos.Y < container.Top + hh)
					pos.Y = container.Top + hh;
				if (pos.Y > container.Bottom - hh)
					pos.Y = container.Bottom - hh;
			}

			v.Center = data.Frozen ? data.FrozenCenter : pos;
		}

		/// <summary>
		/// Returns a force magnitude that grows with the square of the distance. Before the
		/// three-quarter mark it is d² / k². After it, each axis distance is divided by the two
		/// half sizes plus k, so large nodes tolerate more separation. The result is divided by 4
		/// for two high-degree ends under ShortenFixedLineage, and then multiplied by 4/3. For
		/// example, d = 20 and k = 10 give 4 * 4/3 ≈ 5.33.
		/// </summary>
		double AttractionWithLineageCoeff(double d, double k, GraphNode u, GraphNode v)
		{
			bool fixedLin = m_notChangingFRADuringMORETHANaQUARTEROfITERATIONS;
			double coeff;
			if (fixedLin == false)
			{
				coeff = d * d / k / k;
			}
			else
			{
				double dx = u.Center.X - v.Center.X;
				double dy = u.Center.Y - v.Center.Y;
				double uw = u.Bounds.Width / 2;
				double uh = u.Bounds.Height / 2;
				double vw = v.Bounds.Width / 2;
				double vh = v.Bounds.Height / 2;
				coeff = dx * dx / Math.Pow(uw + vw + k, 2) + dy * dy / Math.Pow(uh + vh + k, 2);
			}

			bool shrink = m_info.ShortenFixedLineage && u.OutDegree > 4 && v.OutDegree > 4;

			coeff /= shrink ? 4 : 1;

			return coeff * 4.0 / 3.0;
		}

		// repulsion force between two nodes falls off with the
		// square of the distance between them
		double RepulsionWithLengthCoeff(double d, double k, GraphNode u, GraphNode v) 
		{
			// The reciprocal of the attraction. For example, d = 20 and k = 10 give 1 / 5.33 ≈
			// 0.19, and the high-degree division by 4 becomes a fourfold repulsion.
			return 1.0 / AttractionWithLineageCoeff(d, k, u, v);
		}

		// < per node functions >

		// repulsive forces applied to one node relative to all other nodes
		void AlbertoRepulsion(GraphNode node) 
		{
			SpringVertexData vData = (SpringVertexData)node.GetAttribute(VERTEX_DATA);
			vData.ForceX = 0;
			vData.ForceY = 0;
			
			if (vData.ImmutableSteps > 0) 
				return;
			
			double k = m_info.MaxMove;
			
			foreach (GraphNode v in m_graphDup.Nodes)
			{
				if (node == v) 
					continue;

				// two nodes are coincident - nudge at random
				while (node.Center == v.Center)
					RandomNudge(v, m_info.MaxMove / 4);

				Windows.Foundation.Point p = v.Center;
				double dx = node.Center.X - p.X;
				double dy = node.Center.Y - p.Y;
				double dd = System.Math.Sqrt(dx*dx + dy*dy);

				double repulsion = RepulsionWithLengthCoeff(dd, k, node, v);
				double ourForceX = dx/dd * repulsion;
				double ourForceY = dy/dd * repulsion;

				vData.ForceX += ourForceX;
				vData.ForceY += ourForceY;
			}
		}

		// attractive forces applied to the nodes connected by a link
		void AlbertoAttraction(GraphLink link) 
		{
			GraphNode u = link.OriginNode;
			GraphNode v = link.DestinationNode;

			double k = m_info.MaxMove;

			// two nodes are coincident - nudge at random
			while (u.Center == v.Center)
				RandomNudge(v, m_info.MaxMove / 4);

			Windows.Foundation.Point u_p = u.Center;
			Windows.Foundation.Point v_p = v.Center;
			
			double dx = u_p.X - v_p.X;
			double dy = u_p.Y - v_p.Y;
			double dd = Math.Sqrt(dx*dx + dy*dy);
			
			double attraction = AttractionWithLineageCoeff(dd, k, u, v);
			
			double ourForceX = dx/dd * attraction;
			double ourForceY = dy/dd * attraction;

			SpringVertexData uData = (SpringVertexData)(u.GetAttribute(VERTEX_DATA));
		
			if (uData.ImmutableSteps == 0)
			{
				uData.ForceX -= ourForceX;
				uData.ForceY -= ourForceY;
			}

			SpringVertexData vData = (SpringVertexData)(v.GetAttribute(VERTEX_DATA));

			if (vData.ImmutableSteps == 0)
			{
				vData.ForceX += ourForceX;
				vData.ForceY += ourForceY;
			}
		}

		// updates positions of nodes
		void AlbertoLink(GraphNode node) 
		{
			SpringVertexData data = (SpringVertexData) node.GetAttribute(VERTEX_DATA);
			
			if (data.ImmutableSteps > 0)
				data.ImmutableSteps--;
			
			double moveLength = Math.Sqrt(data.ForceX * data.ForceX + 
				data.ForceY * data.ForceY);

			if (moveLength == 0) 
				return;

			Windows.Foundation.Point pos = node.Center;
			pos.X += Math.Min(moveLength, m_maxMove) * 
				data.ForceX / moveLength;
			pos.Y += Math.Min(moveLength, m_maxMove) * 
				data.ForceY / moveLength;

			// Clamping happens only when a container was supplied. In that case Initialize set
			// m_containerBox to that same box.
			if (m_info.ContainerBox != Windows.Foundation.Rect.Empty)
			{
				double hw = node.Bounds.Width / 2;
				double hh = node.Bounds.Height / 2;

				double minx = m_containerBox.Left + hw;
				double maxx = m_containerBox.Right - hw;
				double miny = m_containerBox.Top + hh;
				double maxy = m_containerBox.Bottom - hh;

				pos.X = Math.Min(maxx, Math.Max(minx, pos.X));
				pos.Y = Math.Min(maxy, Math.Max(miny, pos.Y));
			}

			node.Center = data.Frozen ? data.FrozenCenter : pos;
		}

		// move the layout back to its original place unless it has
		// frozen nodes, then apply the new node positions
		public virtual void FixFixedLineages() 
		{
			if (m_adaptFixedNodes == false)
			{
				Windows.Foundation.Rect bnds = ComputeBounds(m_graphDup);
				double dx = bnds.Left - m_boundingBox.Left;
				double dy = bnds.Top - m_boundingBox.Top;

				foreach (GraphNode vertex in m_graphDup.Nodes)
				{
					Windows.Foundation.Point p = vertex.Center;
					p.X -= dx;
					p.Y -= dy;
					vertex.Center = p;
				}
			}

			foreach (GraphNode vertex in m_graphDup.Nodes)
			{
				vertex.Node.Bounds = vertex.Bounds;
			}
		}

		public bool Run(IGraph graph, SpringLayoutInfo spec)
		{
			return Run(graph, spec, null);
		}

		// perform bare layout
		public virtual bool Run(IGraph graph, SpringLayoutInfo spec, LayoutProgress progress) 
		{
			// initialize data structures
			if (Initialize(graph, spec, progress) == false)
				return false;

			// layout
			DoLayoutStep(1, m_info.MaxIterations);

			FixFixedLineages();

			return true;
		}

		// calculate layout bounds
		protected virtual Windows.Foundation.Rect ComputeBounds(Graph graph)
		{
			Windows.Foundation.Rect bnds = Windows.Foundation.Rect.Empty;
			foreach (GraphNode node in graph.Nodes)
			{
				if (bnds.IsEmpty)
					bnds = node.Bounds;
				else
					bnds.Union(node.Bounds);
			}
			return bnds;
		}


		// count how many links cross each other before the algorithm starts
		// link crossings are used to shake graph to prevent
		// local minima
		protected int ComputeLinkCrossings()
		{
			int totalIntersect;
		
			foreach (GraphNode node in m_graphDup.Nodes)
			{
				SpringVertexData data = (SpringVertexData) node.GetAttribute(VERTEX_DATA);
				data.Intersect = 0;
			}

			foreach (GraphLink link in m_graphDup.Links)
			{
				SpringEdgeData data = (SpringEdgeData) link.GetAttribute(SPRING_DATA);
				data.LinkIntersect = 0; 
			}

			foreach (GraphLink edgeActive in m_graphDup.Links)
			{
				EvaluateIntersect(edgeActive);
			}

			totalIntersect = 0;
			
			foreach (GraphNode node in m_graphDup.Nodes)
			{
				SpringVertexData data = (SpringVertexData) node.GetAttribute(VERTEX_DATA);
				totalIntersect += data.Intersect;
			}

			return totalIntersect;
		}

		void EvaluateIntersect(GraphLink link) 
		{
			int linkIntersect = 0;
			
			GraphNode u1 = link.OriginNode;
			GraphNode v1 = link.DestinationNode;
			SpringVertexData u1Data = (SpringVertexData)u1.GetAttribute(VERTEX_DATA);
			SpringVertexData v1Data = (SpringVertexData)v1.GetAttribute(VERTEX_DATA);
			
			Windows.Foundation.Point ptOriginNode = u1.Center;
			Windows.Foundation.Point ptDestinationNode = v1.Center;
			
			foreach (GraphLink end in m_graphDup.Links)
			{
				if (link == end)
					continue;
				GraphNode u2 = end.OriginNode;
				GraphNode v2 = end.DestinationNode;

				Windows.Foundation.Point u2pos = u2.Center;
				Windows.Foundation.Point v2pos = v2.Center;

				// Links whose endpoints share a position are skipped, so links meeting at a common
				// node do not count as crossing.
				bool pointsIncident = (ptOriginNode == u2pos) || (ptOriginNode == v2pos) || 
					(ptDestinationNode == u2pos) || (ptDestinationNode == v2pos);
				
				if (pointsIncident)
					continue;

				IxvoTran.Geometry2D.Line line = new IxvoTran.Geometry2D.Line(ptOriginNode, ptDestinationNode);
				IxvoTran.Geometry2D.Point p;
				p = line.IntersectSegment(u2pos, v2pos);
				// The code treats an intersection X of positive infinity as no crossing within the
				// segments.
				bool intersectInsideSegment = p.X != double.PositiveInfinity;

				if (intersectInsideSegment)
				{
					linkIntersect++;
					u1Data.Intersect++;
					v1Data.Intersect++;
				}
			}
			
			SpringEdgeData linkData = (SpringEdgeData) link.GetAttribute(SPRING_DATA);
			linkData.LinkIntersect = linkIntersect;
		}

		// find the node with most link crossings
		//
		// (if there is a node that is not in a fixed lineage, 
		// then returned node is guaranteed to not be in such lineage)
		GraphNode GetMostIntersectedNode()
		{
			GraphNode maxNode = null;

			int maxNodeIntersect = 0;
			int outdegree = int.MaxValue;

			foreach (GraphNode node in m_graphDup.Nodes)
			{
				SpringVertexData data = (SpringVertexData) node.GetAttribute(VERTEX_DATA);
				
				if (data.Frozen)
					continue;

				if (data.Intersect > maxNodeIntersect ||
					(data.Intersect == maxNodeIntersect && node.OutDegree < outdegree))
				{
					maxNode = node;
					maxNodeIntersect = data.Intersect;
					outdegree = node.OutDegree;
				}
			}

			return maxNode;
		}

		// shake the node with most link crossings
		protected void ShakeGraph(Windows.Foundation.Rect bounds, double step, int oldLinkCrossings)
		{
			GraphNode maxNode = GetMostIntersectedNode();

			if (maxNode == null) 
				return;

			SpringVertexData maxNodeData = (SpringVertexData) maxNode.GetAttribute(VERTEX_DATA);

			Windows.Foundation.Point maxNodePos = maxNode.Center;
			Windows.Foundation.Point minPos = maxNodePos;

			int bestCrossings = oldLinkCrossings;

			int MULT = 4;

			while (MULT >= 1)
			{
				for (int i = -1; i <= 1; i++)
				{
					for (int j = -1; j <= 1; j++)
					{
						if (i == 0 && j == 0) continue;

						Windows.Foundation.Point candidatePos = new Windows.Foundation.Point(0.0, 0.0);
						candidatePos.X = maxNodePos.X + (int)MULT * i * step;
						candidatePos.Y = maxNodePos.Y + (int)MULT * j * step;
						
						// skip out of bounds nodes
						if (candidatePos.X < bounds.Left || candidatePos.X > bounds.Right ||
							candidatePos.Y < bounds.Top || candidatePos.Y > bounds.Bottom)
							continue;

						maxNode.Center = candidatePos;
						int crossings = ComputeLinkCrossings();

						if (crossings < bestCrossings)
						{
							minPos = candidatePos;
							bestCrossings = crossings;
						}
					}
				}

				MULT = MULT - 1;
			}

			// No improvement was found, so the node returns to its starting center and stays
			// mutable.
			if (minPos == maxNodePos)
			{
				maxNode.Center = maxNodePos;
				return;
			}

			maxNode.Center = minPos;
			// The node receives no force of its own for the next nine iterations, because each
			// movement phase decrements this counter once.
			maxNodeData.ImmutableSteps = 9; // make this node immutable
		}

		public double SpringCoefficient
		{
			get { return m_k; }
			set { m_k = value; }
		}

		/// <summary>
		/// True after Initialize when at least one node carried the Frozen trait.
		/// </summary>
		internal bool AdaptedFixedNodes
        {
			get { return m_adaptFixedNodes; }
		}

		// critical parts of algorithm
		private delegate void NodeDelegate(GraphNode node);
		private delegate void LinkDelegate(GraphLink link);
	}
}
