/*
 * Holds settings for two layouts and runs one of them. TopologicalLayout places every node of a
 * graph on a single line in topological order and reverses the feedback edges that MakeAcyclic
 * finds. It then gives each link four points, whose shape depends on whether the link is a
 * feedback edge and whether its ends are neighbors in the order. TopologicalLayoutInfo supplies
 * orientation, order direction, spacing and padding to it, and TreeLayoutInfo stores tree layout
 * options with their defaults.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Graphs;
using Windows.Foundation;
namespace IxvoTran.Layout
{
	internal class TopologicalLayoutInfo
	{
		/// <summary>
		/// The defaults are a horizontal line, forward order, 20 units between nodes, 5 by 5
		/// padding and ForceOrthogonal off.
		/// </summary>
		public TopologicalLayoutInfo()
		{
			orientation = Orientation.Horizontal;
			vertexOrder = Direction.Forward;
			nodesDistance = 20;
			graphPadding = new Size(5, 5);
			forceOrthogonal = false;
		}
		Orientation orientation;
		public Orientation Orientation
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
		Direction vertexOrder;
		public Direction VertexOrder
		{
			get
			{
				return vertexOrder;
			}
			set
			{
				vertexOrder = value;
			}
		}

		double nodesDistance;
		public double NodesDistance
		{
			get
			{
				return nodesDistance;
			}
			set
			{
				nodesDistance = value;
			}
		}

		Size graphPadding;
		public Size GraphPadding
		{
			get
			{
				return graphPadding;
			}
			set
			{
				graphPadding = value;
			}
		}

		bool forceOrthogonal;
		public bool ForceOrthogonal
		{
			get
			{
				return forceOrthogonal;
			}
			set
			{
				forceOrthogonal = value;
			}
		}
	}
	internal class TopologicalLayout
	{
		public TopologicalLayout()
		{
		}

		public bool Layout(IGraph graph, TopologicalLayoutInfo info)
		{
			Dictionary<Vertex, INode> vertexMap = new Dictionary<Vertex, INode>();
			Dictionary<Edge, ILink> edgeMap = new Dictionary<Edge, ILink>();
			IxvoTran.Graphs.Graph graph2 = GraphLibUtilities.Convert(graph, vertexMap, edgeMap);
			IxvoTran.Graphs.Graph graph3 = graph2;
			// Feedback edges are collected before the sort but reversed only after TopologicalSort
			// has run; feedbackMap marks them so their links are drawn on the opposite side.
			List<Edge> feedbackEdges = graph3.MakeAcyclic();
			IxvoTran.Graphs.Graph graph4 = graph3;
			int[] sortOrder = graph4.TopologicalSort();
			Dictionary<Edge, bool> feedbackMap = new Dictionary<Edge, bool>();
			foreach (Edge edge in graph4.Edges)
				feedbackMap[edge] = false;
			foreach (Edge edge in feedbackEdges)
			{
				feedbackMap[edge] = true;
				edge.Reverse();
			}
			// vertexIdx is each vertex's position in the forward sort order; it is taken before
			// any reversal, and the neighbor test below stays valid because it uses the absolute
			// difference.
			Dictionary<Vertex, int> vertexIdx = new Dictionary<Vertex, int>();
			int idx = 0;
			foreach (int id in sortOrder)
				vertexIdx[graph4.Vertices[id]] = idx++;
			// majorOrd becomes the largest node extent across the line (height when horizontal),
			// so every node can be centered on the same midline.
			double majorOrd = 0;
			foreach (Vertex vertex in graph4.Vertices)
			{
				if (info.Orientation == Orientation.Horizontal)
					majorOrd = Math.Max(majorOrd, vertexMap[vertex].Bounds.Height);
				else
					majorOrd = Math.Max(majorOrd, vertexMap[vertex].Bounds.Width);
			}
			if (info.VertexOrder == Direction.Reverse)
				Array.Reverse(sortOrder);
			double minorOrd = 0;
			// Nodes are laid end to end with NodesDistance between them: horizontal, padding 5,
			// widths 40 and 60 and distance 20 place them at x 5 and x 65.
			foreach (int idx1 in sortOrder)
			{
				Vertex vertex = graph4.Vertices[idx1];
				INode node = vertexMap[vertex];
				Rect vbounds = node.Bounds;
				if (info.Orientation == Orientation.Horizontal)
				{
					node.Bounds = new Rect(info.GraphPadding.Width + minorOrd,
						info.GraphPadding.Height + majorOrd / 2 - vbounds.Height / 2,
						vbounds.Width, vbounds.Height);
					minorOrd += vbounds.Width + info.NodesDistance;
				}
				else
				{
					node.Bounds = new Rect(info.GraphPadding.Width + majorOrd / 2 - vbounds.Width / 2,
						info.GraphPadding.Height + minorOrd,
						vbounds.Width, vbounds.Height);
					minorOrd += vbounds.Height + info.NodesDistance;
				}
			}
			// coef flips the direction of the control-point offsets along the line when the order
			// is reversed.
			int coef = 1;
			if (info.VertexOrder == Direction.Reverse)
				coef = -1;
			Orientation o = info.Orientation;
			foreach (Edge edge in graph4.Edges)
			{
				ILink link = edgeMap[edge];
				Rect r0 = link.Origin.Bounds;
				Rect r1 = link.Destination.Bounds;
				// Four points are written for every link: the two ends and two inner points set a
				// quarter of the end distance inward.
				List<Point> pts = new List<Point>(4);
				for (int i = 0; i < 4; i++)
					pts.Add(new Point());
				if (!feedbackMap[edge])
				{
					// Links between nodes that are next to each other in the order run level from
					// the facing sides of the two boxes, unless ForceOrthogonal is set.
					if (!info.ForceOrthogonal &&
						Math.Abs(vertexIdx[edge.Origin] - vertexIdx[edge.Destination]) == 1)
					{
						pts[0] = Point(
							info.VertexOrder == Direction.Forward ? Tools.Right(r0, o) : Tools.Left(r0, o),
							Tools.MinorCenter(r0, o),
							o
						);
						pts[3] = Point(
							info.VertexOrder == Direction.Forward ? Tools.Left(r1, o) : Tools.Right(r1, o),
							Tools.MinorCenter(r1, o),
							o
						);
						double d = Math.Abs(Tools.Major(pts[3], o) - Tools.Major(pts[0], o));
						pts[1] = Point(Tools.Major(pts[0], o) + (coef) * d / 4, Tools.Minor(pts[0], o), o);
						pts[2] = Point(Tools.Major(pts[3], o) - (coef) * d / 4, Tools.Minor(pts[3], o), o);

					}
					else
					{
						// Other forward links start and end at the box centers on one side, and
						// their inner points move d/3 across the line, so longer links bow out
						// further; d of 120 gives an offset of 40.
						pts[0] = Point(Tools.Center(r0, o), Tools.MinorTo(r0, o), o);
						pts[3] = Point(Tools.Center(r1, o), Tools.MinorTo(r1, o), o);
						double d = Math.Abs(Tools.Major(pts[3], o) - Tools.Major(pts[0], o));
						pts[1] = Point(Tools.Major(pts[0], o) + (coef) * d / 4, Tools.Minor(pts[0], o) - d / 3, o);
						pts[2] = Point(Tools.Major(pts[3], o) - (coef) * d / 4, Tools.Minor(pts[3], o) - d / 3, o);
					}
				}
				else
				{
					// Feedback links use the other side of the boxes and bow the opposite way,
					// which keeps them apart from forward links.
					pts[0] = Point(Tools.Center(r0, o), Tools.MinorFrom(r0, o), o);
					pts[3] = Point(Tools.Center(r1, o), Tools.MinorFrom(r1, o), o);
					double d = Math.Abs(Tools.Major(pts[3], o) - Tools.Major(pts[0], o));
					pts[1] = Point(Tools.Major(pts[0], o) - (coef) * d / 4, Tools.Minor(pts[0], o) + d / 3, o);
					pts[2] = Point(Tools.Major(pts[3], o) + (coef) * d / 4, Tools.Minor(pts[3], o) + d / 3, o);
				}
				link.Points = pts;
				link.RecalculateBounds = true;
			}
			return true;
		}
		/// <summary>
		/// Takes the along-line coordinate first and the cross-line one second, and swaps them for
		/// vertical layouts, so the code above is written once for both orientations.
		/// </summary>
		static Point Point(double x, double y, Orientation orientation)
		{
			if (orientation == Orientation.Horizontal)
				return new Point(x, y);
			else
				return new Point(y, x);
		}
	}
	internal class TreeLayoutInfo
	{
		public TreeLayoutInfo() { }
		
		/// <summary>
		/// Field initializers still run first; this constructor sets five options and sets Balance
		/// to None, leaving the rest at their defaults.
		/// </summary>
		public TreeLayoutInfo(TreeLayoutDirections rootDir, double nodesSep, double layerSep, bool sameLevel, Size graphPadding)
		{
			rootDirection = rootDir;
			nodesDistance = nodesSep;
			layerDistance = layerSep;
			this.sameLevel = sameLevel;
			this.graphPadding = graphPadding;
			balance = TreeLayoutBalance.None;
		}

		/// <summary>
		/// The parameterless constructor keeps these defaults: root direction Left, 10 between
		/// nodes and between layers, 5 by 5 padding, adjustment factor 1 and straight branch
		/// alignment.
		/// </summary>
		TreeLayoutDirections rootDirection = TreeLayoutDirections.Left;
		
		public TreeLayoutDirections RootDirection
		{
			get
			{
				return rootDirection;
			}
			set
			{
				rootDirection = value;
			}
		}

		/// <summary>
		/// Up and Down count as vertical and Left and Right as horizontal; any other value makes
		/// both properties false.
		/// </summary>
		public bool IsVertical
		{
			get
			{
				return rootDirection == TreeLayoutDirections.Down || rootDirection == TreeLayoutDirections.Up;
			}
		}

		public bool IsHorizontal
		{
			get
			{
				return rootDirection == TreeLayoutDirections.Left || rootDirection == TreeLayoutDirections.Right;
			}
		}
		
		double nodesDistance = 10;

		public double NodesDistance
		{
			get
			{
				return nodesDistance;
			}
			set
			{
				nodesDistance = value;
			}
		}

		double layerDistance = 10;
		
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

		bool sameLevel;
		
		public bool SameLevel
		{
			get
			{
				return sameLevel;
			}
			set
			{
				sameLevel = value;
			}
		}

		Size graphPadding = new Size(5, 5);
		
		public Size GraphPadding
		{
			get
			{
				return graphPadding;
			}
			set
			{
				graphPadding = value;
			}
		}

		double siblingsFactor = 1;
		/// <summary>
		/// Backed by siblingsFactor, which defaults to 1.
		/// </summary>
		public double TreeWidthAdjustmentFactor
		{
			get
			{
				return siblingsFactor;
			}
			set
			{
				siblingsFactor = value;
			}
		}

		TreeLayoutBalance balance;

		public TreeLayoutBalance Balance
		{
			get
			{
				return balance;
			}
			set
			{
				balance = value;
			}
		}

		/// <summary>
		/// Null unless assigned.
		/// </summary>
		Comparison<INode> siblingsOrder;
		public Comparison<INode> SiblingsOrder
		{
			get { return siblingsOrder; }
			set { siblingsOrder = value; }
		}

		bool considerHidden;
		public bool ConsiderHidden
		{
			get
			{
				return considerHidden;
			}
			set
			{
				considerHidden = value;
			}
		}

		bool orderChildrenOptimal;
		public bool OrderChildrenOptimal
		{
			get { return orderChildrenOptimal; }
			set { orderChildrenOptimal = value; }
		}

		double horizontalOffset;
		public double HorizontalOffset
		{
			get
			{
				return horizontalOffset;
			}
			set
			{
				horizontalOffset = value;
			}
		}

		bool adjustmentEnabled;
		public bool AdjustmentEnabled
		{
			get
			{
				return adjustmentEnabled;
			}
			set
			{
				adjustmentEnabled = value;
			}
		}

		bool branchAlignmentStraight = true;
		public bool BranchAlignmentStraight
		{
			get
			{
				return branchAlignmentStraight;
			}
			set
			{
				branchAlignmentStraight = value;
			}
		}
	}
}
