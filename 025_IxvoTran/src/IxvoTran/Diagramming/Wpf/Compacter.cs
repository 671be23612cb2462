using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Graphs;
using Point = System.Windows.Point;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Grabs free space in the interior of a diagram.
	/// </summary>
	internal class Compacter
	{
		private Diagram diagram;

		internal Compacter(Diagram diagram)
		{
			this.diagram = diagram;
		}

		/// <summary>
		/// Compacts the diagram.
		/// </summary>
		/// <param name="orientation">The direction in which to pack the items.</param>
		/// <param name="padding">Distance between neighbor items in the same row or column.</param>
		/// <param name="minimizeLinkLength">Indicates whether to make the links going between different subgraphs
		/// as short as possible or not.</param>
		public void Compact(Orientation orientation, double padding, bool minimizeLinkLength)
		{
			// keep original link routes
			Dictionary<DiagramLink, PointCollection> routes = new Dictionary<DiagramLink, PointCollection>();
			// Snapshot every route before any node moves, so the last pass can map old interior
			// points onto the moved endpoints.
			foreach (DiagramLink link in diagram.Links)
				routes[link] = link.ControlPoints.Clone();

			// create a model of the diagram's node structure

			List<DiagramNode> nodes = new List<DiagramNode>();
			foreach (DiagramNode node in diagram.Nodes)
			{
				// Only top-level nodes are packed; attached nodes follow their master when it
				// moves.
				if (node.MasterGroup == null)
					nodes.Add(node);
			}

			// Sorting by the packing coordinate makes every edge below run from an earlier node to
			// a later one.
			if (orientation == Orientation.Horizontal)
				nodes.Sort(new XComparer());
			else
				nodes.Sort(new YComparer());

			Graph graph = new Graph();
			Dictionary<DiagramNode, Vertex> vertices = new Dictionary<DiagramNode, Vertex>();

			for (int i = 0; i < nodes.Count; i++)
			{
				DiagramNode node = nodes[i];
				Vertex vertex = graph.AddVertex();
				vertex.Data = node;

				vertices[node] = vertex;

				// Edges only go from lower to higher index, so the graph is acyclic unless sort
				// ties and touching bounds interact; the cycle handling below covers that case.
				for (int j = 0; j < i; j++)
				{
					DiagramNode other = nodes[j];

					// should create an edge iff node overlaps other in a reading order sense
					if (orientation == Orientation.Horizontal)
					{
						if (YOverlap(other, node))
							graph.AddEdge(vertices[other], vertex);
					}
					else
					{
						if (XOverlap(other, node))
							graph.AddEdge(vertices[other], vertex);
					}
				}
			}

			// perform layout:
			// - attempt topological sorting and
			// - if it fails make graph acyclic and try again

			int[] sorted = graph.TopologicalSort();
			// TopologicalSort returns null when the graph has a cycle; MakeAcyclic drops edges so
			// a second sort can succeed.
			if (sorted == null)
			{
				graph.MakeAcyclic();
				sorted = graph.TopologicalSort();
			}

			if (sorted == null)
				return; // should never happen actually

			// Node moves from here to OnEndLayout are grouped into one undoable layout step.
			diagram.UndoManager.OnStartLayout("Compact");

			// Topological order guarantees every in-neighbor is already placed before the node
			// that depends on it reads its bounds.
			foreach (int i in sorted)
			{
				Vertex vertex = graph.Vertices[i];
				DiagramNode node = (DiagramNode)vertex.Data;

				Rect bounds = node.Bounds;
				if (vertex.InEdges.Count == 0)
				{
					// just start at the beginning
					if (orientation == Orientation.Horizontal)
						bounds.X = diagram.Bounds.Left + padding;
					else
						bounds.Y = diagram.Bounds.Top + padding;
				}
				else
				{
					// move as far as possible without overlapping other in-neighbors
					if (orientation == Orientation.Horizontal)
					{
						// Starting from the diagram's left edge keeps a node from being pushed
						// left of the diagram even if in-neighbors lie further left.
						double pos = diagram.Bounds.Left;
						foreach (Edge edge in vertex.InEdges)
						{
							DiagramNode from = (DiagramNode)edge.Origin.Data;
							double right = from.Bounds.Right;
							pos = Math.Max(pos, right);
						}

						// Example: in-neighbors ending at 120 and 200 with padding 10 put this
						// node at X = 210.
						bounds.X = pos + padding;
					}
					else
					{
						double pos = diagram.Bounds.Top;
						foreach (Edge edge in vertex.InEdges)
						{
							DiagramNode from = (DiagramNode)edge.Origin.Data;
							double bottom = from.Bounds.Bottom;
							pos = Math.Max(pos, bottom);
						}

						bounds.Y = pos + padding;
					}
				}

				node.Bounds = bounds;
			}

			// move subgraphs so they fit in the space available

			if (minimizeLinkLength && nodes.Count > 0)
			{
				// Components are taken from the overlap graph, so they are groups of nodes sharing
				// rows or columns, not link-connected groups.
				Graph[] components = graph.GetConnectedComponents();
				Graph largest = LargestComponent(components);

				Rect bounds = ComponentBounds(largest);
				bool horiz = orientation == Orientation.Horizontal;

				List<Graph> externals = new List<Graph>();

				// try all free spaces around the main component
				foreach (Graph component in components)
				{
					// The largest component stays where packing left it and serves as the anchor
					// for the others.
					if (component == largest)
						continue;

					// Components with no links to the anchor are deferred; those with no links at
					// all keep their packed position.
					if (CountLinksBetween(component, largest) == 0)
					{
						if (CountExternalLinks(component) > 0)
							externals.Add(component);
						continue;
					}

					double minLength = Double.MaxValue;
					double bestPos = 0;

					if (orientation == Orientation.Horizontal)
					{
						// Candidate positions step by 20 across the anchor's extent; the first
						// position with the smallest total length wins ties.
						for (double pos = bounds.X; pos < bounds.Right; pos += 20)
						{
							// try to place it on this position
							MoveComponent(component, pos, horiz);

							// check link length
							double length = EvalLinkLength(largest, component, horiz);
							// EvalLinkLength already sums absolute values, so this never changes
							// the result.
							length = Math.Abs(length);
							if (length < minLength)
							{
								minLength = length;
								bestPos = pos;
							}
						}

						// back to best position
						MoveComponent(component, bestPos, horiz);
					}
					else
					{
						for (double pos = bounds.Y; pos < bounds.Bottom; pos += 20)
						{
							// try to place it on this position
							MoveComponent(component, pos, horiz);

							// check link length
							double length = EvalLinkLength(largest, component, horiz);
							length = Math.Abs(length);
							if (length < minLength)
							{
								minLength = length;
								bestPos = pos;
							}
						}

						// back to best position
						MoveComponent(component, bestPos, horiz);
					}

				}

				// deal with remaining components:
				// place them such that total length of links to them is minimized
				foreach (Graph component in externals)
				{
					double minLength = Double.MaxValue;
					double bestPos = 0;

					if (orientation == Orientation.Horizontal)
					{
						// Runs after all anchor-linked components are placed, so lengths are
						// measured against their final positions.
						for (double pos = bounds.X; pos < bounds.Right; pos += 20)
						{
							// try to place it on this position
							MoveComponent(component, pos, horiz);

							// check link length
							double length = EvalExternalLinksLength(component, horiz);
							length = Math.Abs(length);
							if (length < minLength)
							{
								minLength = length;
								bestPos = pos;
							}
						}

						// back to best position
						MoveComponent(component, bestPos, horiz);
					}
					else
					{
						for (double pos = bounds.Y; pos < bounds.Bottom; pos += 20)
						{
							// try to place it on this position
							MoveComponent(component, pos, horiz);

							// check link length
							double length = EvalExternalLinksLength(component, horiz);
							length = Math.Abs(length);
							if (length < minLength)
							{
								minLength = length;
								bestPos = pos;
							}
						}

						// back to best position
						MoveComponent(component, bestPos, horiz);
					}
				}
			}

			// adjust link control points keeping endpoints fixed

			foreach (DiagramLink link in diagram.Links)
			{
				// Every current link must have a stored route; a link added during layout would
				// throw here.
				PointCollection points = routes[link];
				int last = points.Count - 1;
				Point start = points[0];
				Point end = points[last];

				// Links whose endpoints did not move keep their route unchanged.
				if (start == link.StartPoint && end == link.EndPoint)
					continue;

				double oldDX = end.X - start.X;
				double oldDY = end.Y - start.Y;
				double newDX = link.EndPoint.X - link.StartPoint.X;
				double newDY = link.EndPoint.Y - link.StartPoint.Y;

				// A zero old span on an axis cannot be scaled, so points keep their spacing on
				// that axis and are only shifted.
				double xScale = oldDX != 0 ? newDX / oldDX : 1;
				double yScale = oldDY != 0 ? newDY / oldDY : 1;

				double deltaX = link.StartPoint.X - start.X;
				double deltaY = link.StartPoint.Y - start.Y;

				// Endpoints are skipped: only interior control points are remapped.
				for (int n = 1; n < last; n++)
				{
					Point point = link.ControlPoints[n];
					// Example: old start 0, end 100, point 50; new start 10, end 210 gives scale 2
					// and new point 10 + 2 * 50 = 110.
					point.X = start.X + deltaX + xScale * (points[n].X - start.X);
					point.Y = start.Y + deltaY + yScale * (points[n].Y - start.Y);

					link.ControlPoints[n] = point;
				}
				// Rebuild link geometry from the edited points; false is passed through unchanged.
				link.UpdateFromPoints(false);
			}

			diagram.UndoManager.OnEndLayout();
		}

		// Moves a component such that its left/top edge rests against the specified position.
		private void MoveComponent(Graph component, double start, bool horizontal)
		{
			// Bounds are recomputed on each call, so repeated moves of one component do not
			// accumulate error.
			Rect bounds = ComponentBounds(component);
			if (horizontal)
				OffsetComponent(component, start - bounds.X, horizontal);
			else
				OffsetComponent(component, start - bounds.Y, horizontal);
		}

		// Moves a component in horizontal or vertical direction as specified.
		private void OffsetComponent(Graph component, double offset, bool horizontal)
		{
			foreach (Vertex vertex in component.Vertices)
			{
				DiagramNode node = (DiagramNode)vertex.Data;
				// MoveWith is used so attached child nodes move together with their master.
				if (horizontal) node.MoveWith(offset, 0);
				else node.MoveWith(0, offset);
			}
		}

		// Calculates the bounding box of a component's nodes.
		private Rect ComponentBounds(Graph component)
		{
			Rect? rect = null;
			foreach (Vertex vertex in component.Vertices)
			{
				DiagramNode node = (DiagramNode)vertex.Data;
				if (rect == null) rect = node.Bounds;
				else rect = Rect.Union(rect.Value, node.Bounds);
			}

			// Throws if the component has no vertices; every component here holds at least one.
			return rect.Value;
		}

		/// <summary>
		/// Collects links of attached children recursively, so a group counts as one node for link
		/// statistics.
		/// </summary>
		private DiagramLinkCollection GetOutLinks(DiagramNode node)
		{
			DiagramLinkCollection result = node.GetAllOutgoingLinks();
			if (node.SubordinateGroup != null)
			{
				foreach (DiagramNode child in node.SubordinateGroup.AttachedNodes)
				{
					foreach (DiagramLink link in GetOutLinks(child))
						result.Add(link);
				}
			}

			return result;
		}

		private DiagramLinkCollection GetInLinks(DiagramNode node)
		{
			DiagramLinkCollection result = node.GetAllIncomingLinks();
			if (node.SubordinateGroup != null)
			{
				foreach (DiagramNode child in node.SubordinateGroup.AttachedNodes)
				{
					foreach (DiagramLink link in GetInLinks(child))
						result.Add(link);
				}
			}

			return result;
		}

		// Counts the number or links going between two graphs (in both directions).
		private int CountLinksBetween(Graph graph1, Graph graph2)
		{
			List<DiagramNode> nodes1 = new List<DiagramNode>();
			foreach (Vertex vertex in graph1.Vertices)
				nodes1.Add((DiagramNode)vertex.Data);

			List<DiagramNode> nodes2 = new List<DiagramNode>();
			foreach (Vertex vertex in graph2.Vertices)
				nodes2.Add((DiagramNode)vertex.Data);

			int result = 0;

			// count output links
			foreach (DiagramNode node in nodes1)
			{
				foreach (DiagramLink link in GetOutLinks(node))
				{
					// Endpoints are resolved to their group master because only top-level nodes
					// are vertices.
					if (nodes2.Contains(link.Destination.GetGroupMaster() as DiagramNode))
						result++;
				}
				foreach (DiagramLink link in GetInLinks(node))
				{
					if (nodes2.Contains(link.Origin.GetGroupMaster() as DiagramNode))
						result++;
				}
			}

			return result;
		}

		// Counts the number or links going to nodes not within the graph.
		private int CountExternalLinks(Graph graph)
		{
			List<DiagramNode> nodes = new List<DiagramNode>();
			foreach (Vertex vertex in graph.Vertices)
				nodes.Add((DiagramNode)vertex.Data);

			int result = 0;
			foreach (DiagramNode node in nodes)
			{
				foreach (DiagramLink link in GetOutLinks(node))
				{
					if (!nodes.Contains(link.Destination.GetGroupMaster() as DiagramNode))
						result++;
				}
				foreach (DiagramLink link in GetInLinks(node))
				{
					if (!nodes.Contains(link.Origin.GetGroupMaster() as DiagramNode))
						result++;
				}
			}

			return result;
		}

		// Evaluates the total length of all (existing) links between two graphs.
		private double EvalLinkLength(Graph graph1, Graph graph2, bool horizontal)
		{
			List<DiagramNode> nodes1 = new List<DiagramNode>();
			foreach (Vertex vertex in graph1.Vertices)
				nodes1.Add((DiagramNode)vertex.Data);

			List<DiagramNode> nodes2 = new List<DiagramNode>();
			foreach (Vertex vertex in graph2.Vertices)
				nodes2.Add((DiagramNode)vertex.Data);

			double result = 0;

			// evaluate output links
			foreach (DiagramNode node in nodes1)
			{
				foreach (DiagramLink link in GetOutLinks(node))
				{
					// Self-loops within a component are excluded because dest must lie in the
					// other graph.
					DiagramNode dest = link.Destination.GetGroupMaster() as DiagramNode;
					DiagramNode origin = link.Origin.GetGroupMaster() as DiagramNode;

					if (dest != null && nodes2.Contains(dest))
					{
						result += horizontal ?
						Math.Abs(dest.GetCenter().X - origin.GetCenter().X) :
						Math.Abs(dest.GetCenter().Y - origin.GetCenter().Y);
					}
				}

				foreach (DiagramLink link in GetInLinks(node))
				{
					DiagramNode dest = link.Destination.GetGroupMaster() as DiagramNode;
					DiagramNode origin = link.Origin.GetGroupMaster() as DiagramNode;

					if (origin != null && nodes2.Contains(origin))
					{
						result += horizontal ?
						Math.Abs(dest.GetCenter().X - origin.GetCenter().X) :
						Math.Abs(dest.GetCenter().Y - origin.GetCenter().Y);
					}
				}
			}

			return result;
		}

		// Evaluates the total length of external links that go to subgraph.
		private double EvalExternalLinksLength(Graph graph, bool horizontal)
		{
			List<DiagramNode> nodes = new List<DiagramNode>();
			foreach (Vertex vertex in graph.Vertices)
				nodes.Add((DiagramNode)vertex.Data);

			double result = 0;

			foreach (DiagramNode node in nodes)
			{
				foreach (DiagramLink link in GetOutLinks(node))
				{
					DiagramNode dest = link.Destination.GetGroupMaster() as DiagramNode;
					DiagramNode origin = link.Origin.GetGroupMaster() as DiagramNode;

					if (dest != null && !nodes.Contains(dest))
					{
						result += horizontal ?
						Math.Abs(dest.GetCenter().X - origin.GetCenter().X) :
						Math.Abs(dest.GetCenter().Y - origin.GetCenter().Y);
					}
				}

				foreach (DiagramLink link in GetInLinks(node))
				{
					DiagramNode dest = link.Destination.GetGroupMaster() as DiagramNode;
					DiagramNode origin = link.Origin.GetGroupMaster() as DiagramNode;

					if (origin != null && !nodes.Contains(origin))
					{
						result += horizontal ?
						Math.Abs(dest.GetCenter().X - origin.GetCenter().X) :
						Math.Abs(dest.GetCenter().Y - origin.GetCenter().Y);
					}
				}
			}

			return result;
		}

		// Returns the biggest from a set of graphs.
		private Graph LargestComponent(Graph[] components)
		{
			Graph largest = null;
			// Ties keep the earlier component; an empty array returns null.
			int maxCount = 0;
			foreach (Graph graph in components)
			{
				if (graph.Vertices.Count > maxCount)
				{
					maxCount = graph.Vertices.Count;
					largest = graph;
				}
			}

			return largest;
		}

		/// <summary>
		/// Determines whether two nodes overlap on y axis.
		/// </summary>
		private bool YOverlap(DiagramNode node1, DiagramNode node2)
		{
			Rect bounds1 = node1.Bounds;
			Rect bounds2 = node2.Bounds;
			// Touching edges count as overlap because the comparisons are strict.
			if (bounds1.Top > bounds2.Bottom || bounds2.Top > bounds1.Bottom)
				return false;

			return true;
		}

		/// <summary>
		/// Determines whether two nodes overlap on x axis.
		/// </summary>
		private bool XOverlap(DiagramNode node1, DiagramNode node2)
		{
			Rect bounds1 = node1.Bounds;
			Rect bounds2 = node2.Bounds;
			if (bounds1.Left > bounds2.Right || bounds2.Left > bounds1.Right)
				return false;

			return true;
		}

		#region Comparers

		// Compares nodes on their x coordinate
		private class XComparer : System.Collections.Generic.IComparer<DiagramNode>
		{
			public int Compare(DiagramNode node1, DiagramNode node2)
			{
				// Ties on the coordinate are ordered arbitrarily by List.Sort, which is not
				// stable.
				return node1.Bounds.X.CompareTo(node2.Bounds.X);
			}
		}

		// Compares nodes on their y coordinate
		private class YComparer : System.Collections.Generic.IComparer<DiagramNode>
		{
			public int Compare(DiagramNode node1, DiagramNode node2)
			{
				return node1.Bounds.Y.CompareTo(node2.Bounds.Y);
			}
		}

		#endregion
	}
}
