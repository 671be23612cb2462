/*
 * Represents paths in a graph and searches for them breadth-first. A Path keeps its nodes and
 * links in separate collections, plus a Tokens list that interleaves them in walk order.
 * PathFinder's private Find grows a queue of partial paths from the start node one link at a time
 * and collects those that reach the target. The public methods pick the first, last or fewest-link
 * result, or search from a node back to itself to get cycles. FindLongest instead grows all simple
 * paths together, using PathStats tables that it attaches to every node under LayoutKeys.PathStats
 * and removes when it finishes.
 */
using System;
using Windows.Foundation;
using IxvoTran.Diagramming;
using System.Xml.Linq;
using System.Collections.Generic;
using Hashtable = System.Collections.Hashtable;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Represents a path in a digraph.
	/// </summary>
	[AccessAttribute(AccessType.Internal)]
	class Path
	{
		public Path()
		{
			nodes = new NodeCollection();
			links = new LinkCollection();
			mixed = new List<object>();
		}

		/// <summary>
		/// The searches use this to branch a partial path before AddEdge extends the new path by
		/// one link.
		/// </summary>
		public Path(Path path)
		{
			nodes = path.nodes.CreateCopy();
			links = path.links.CreateCopy();
			mixed = Utilities.Clone(path.mixed);
		}

		public bool ContainsNode(INode node)
		{
			foreach (INode n in nodes)
			{
				if (n.Equals(node))
					return true;
			}

			return false;
		}

		public bool ContainsEdge(ILink edge)
		{
			foreach (ILink e in links)
			{
				if (e.Equals(edge))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Counts two paths as equal when one token sequence is a rotation of the other. It works
		/// on a clone of the other path's tokens, tries Match, then moves the first token to the
		/// end, up to Count times. Example: [A,e1,B,e2] against [B,e2,A,e1] matches after two
		/// rotations. Empty paths compare as not equal, because the loop never runs.
		/// </summary>
		public bool Equals(Path path)
		{
			List<object> cloned = Utilities.Clone(path.mixed);

			int oc = cloned.Count;
			int pc = mixed.Count;
			if (oc != pc)
				return false;

			int p, pp = pc;
			for (p = 0; p < pp; p++)
			{
				if (Match(cloned))
					return true;

				object o = cloned[0];
				cloned.RemoveAt(0);
				cloned.Add(o);
			}

			return false;
		}

		/// <summary>
		/// The caller has already checked that the counts are equal. Each position must have the
		/// same runtime type and be equal by Equals.
		/// </summary>
		bool Match(List<object> mixed)
		{
			for (int i = 0; i < mixed.Count; ++i)
			{
				if (mixed[i].GetType() != this.mixed[i].GetType())
					return false;

				if (!mixed[i].Equals(this.mixed[i]))
					return false;
			}

			return true;
		}

		public NodeCollection Nodes
		{
			get { return nodes; }
		}

		public LinkCollection Edges
		{
			get { return links; }
		}

		public List<object> Tokens
		{
			get { return mixed; }
		}

		/// <summary>
		/// Counts links only, so a single-vertex path has length 0.
		/// </summary>
		public int Length
		{
			get { return links.Count; }
		}

		public double GetWeight(bool includeVertexWeights, bool includeLinkWeights)
		{
			double weight = 0d;
			
			if (includeVertexWeights)
			{
				foreach (INode node in nodes)
					weight += node.Weight;
			}
		
			if (includeLinkWeights)
			{
				foreach (ILink link in links)
					weight += link.Weight;
			}

			return weight;
		}

		/// <summary>
		/// Appending the link before its far node keeps Tokens alternating node, link, node. Nodes
		/// then ends with the frontier node that the searches extend from.
		/// </summary>
		internal void AddEdge(ILink edge, INode node)
		{
			// the order is important, since node and  
			// mixed collections are used when searching next edge

			links.Add(edge);
			nodes.Add(node);

			mixed.Add(edge);
			mixed.Add(node);
		}

		internal void AddVertex(INode node)
		{
			nodes.Add(node);
			mixed.Add(node);
		}

		NodeCollection	nodes;
		LinkCollection	links;
		List<object>	mixed;
	}

	/// <summary>
	/// Stores internal info attached to diagram nodes
	/// when path / cycle search is performed.
	/// </summary>
	[AccessAttribute(AccessType.Private)]
	class PathStats
	{
		/// <summary>
		/// During FindLongest, paths holds the current generation's paths that visit this node, and
		/// nextPaths collects the next generation's.
		/// </summary>
		internal PathStats()
		{
			paths = new Hashtable();
			nextPaths = new Hashtable();
		}

		internal Hashtable paths, nextPaths;
	}
	
	/// <summary>
	/// Finds paths in a digraph.
	/// </summary>
	[AccessAttribute(AccessType.Internal)]
	class PathFinder
	{
		public static List<Path> Find(IGraph graph, INode from, INode to)
		{
			return Find(graph, from, to, false);
		}

		public static List<Path> Find(IGraph graph, INode from, INode to, int maxResults)
		{
			return Find(graph, from, to, false, maxResults);
		}

		/// <summary>
		/// Stops after the first BFS level that reaches the target, so the returned path has the
		/// fewest links. When from equals to, it returns a single-node path.
		/// </summary>
		public static Path Find1(IGraph graph, INode from, INode to)
		{
			List<Path> paths = Find(graph, from, to, true);
			if (paths.Count > 0)
				return paths[0];
	
			return null;
		}
			
		public static Path Find(IGraph graph, INode from, INode to, bool bcsm, bool short_input)
		{
			Path path = null;

			// With either flag set, it enumerates all paths and keeps the first one with the
			// fewest links; the strict < keeps the earliest path on a tie.
			if (bcsm || short_input)
			{
				List<Path> paths = Find(graph, from, to, false);
				if (paths.Count == 0)
					return null;
			
				int minLength = int.MaxValue;
				foreach (Path p in paths)
				{
					if (p.Length < minLength)
					{
						path = p;
						minLength = p.Length;
					}
				}

				return path;
			}
            
			return Find1(graph, from, to);
		}

		/// <summary>
		/// Paths are collected level by level, so the last one has the most links.
		/// </summary>
		public static Path FindLast(IGraph graph, INode from, INode to)
		{
			List<Path> paths = Find(graph, from, to, false);
			if (paths.Count > 0)
				return paths[paths.Count - 1];
	
			return null;
		}

		public static Path FindLongest(IGraph graph)
		{
			return FindLongest(graph, 0);
		}

		/// <summary>
		/// Seeds one single-node path per node. Each round extends every path by every link of its
		/// end node to a node that path does not yet visit. It stops when nothing extends or when
		/// maxMSec is exceeded; 0 means no limit. All paths in a generation have equal length, so
		/// the first one is returned. An empty graph yields null.
		/// </summary>
		public static Path FindLongest(IGraph graph, long maxMSec)
		{
			List<Path> longest = new List<Path>();
			foreach (INode n in graph.Nodes)
			{
				Path p = new Path();
				p.AddVertex(n);
				longest.Add(p);

				PathStats s = new PathStats();
				s.paths.Add(p, p);
				n[LayoutKeys.PathStats] = s;
			}
	
			long start = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;

			bool goOn;
			do
			{
				goOn = false;

				List<Path> newLongest = new List<Path>();

				foreach (Path p in longest)
				{
					INode curr = p.Nodes[p.Nodes.Count - 1];
					foreach (ILink e in curr.Links)
					{
						INode v = graph.Directed ? e.DestNode : e.OtherNode(curr);

						// v's table holds the current paths through v, so this rejects extensions
						// that would revisit a node.
						if (!(v[LayoutKeys.PathStats] as PathStats).paths.ContainsKey(p))
						{
							Path np = new Path(p);
							np.AddEdge(e, v);
							// Registers np with every node it visits, so the next round can run
							// the same check.
							foreach (INode pn in np.Nodes)
								(pn[LayoutKeys.PathStats] as PathStats).nextPaths.Add(np, np);
							
							goOn = true;
							newLongest.Add(np);
						}
					}
				}

				if (goOn)
				{
					longest = newLongest;
					foreach (INode n in graph.Nodes)
					{
						// Swapping makes the new generation current and reuses the old table,
						// emptied, for the next round.
						PathStats s = (PathStats)n[LayoutKeys.PathStats];
						Hashtable tmp = s.paths;
						s.paths = s.nextPaths;
						s.nextPaths = tmp;
						s.nextPaths.Clear();
					}
				}
	
				// don't take longer than maximum allowed time
				if (maxMSec > 0)
				{
					long now = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
					if (now - start > maxMSec)
						break;
				}
			}
			while (goOn);

			// Detaches the temporary stats from all nodes.
			foreach (INode n in graph.Nodes)
				n[LayoutKeys.PathStats] = null;

			if (longest.Count == 0)
				return null;

			return longest[0];
		}

		/// <summary>
		/// Returns the first, shortest cycle through node. The repeated closing node is dropped
		/// from Nodes and Tokens but not the closing link from Edges. Example: A-e1-B-e2-A gives
		/// Nodes [A,B], Tokens [A,e1,B,e2], Edges [e1,e2].
		/// </summary>
		public static Path FindCycle(IGraph graph, INode node)
		{
			List<Path> nodesPaths = Find(graph, node, node, false);
			foreach (Path p in nodesPaths)
			{
				p.Nodes.RemoveAt(p.Nodes.Count - 1);
				p.Tokens.RemoveAt(p.Tokens.Count - 1);				
				return p;
			}
			return null;
		}		

		public static Path FindAnyCycle(IGraph graph)
		{
			foreach (INode n in graph.Nodes)
			{
				List<Path> nodesPaths = Find(graph, n, n, false);
				foreach (Path p in nodesPaths)
				{
					p.Nodes.RemoveAt(p.Nodes.Count - 1);
					p.Tokens.RemoveAt(p.Tokens.Count - 1);				
					return p;
				}
			}

			return null;
		}

		/// <summary>
		/// Returns all cycles in the graph.
		/// </summary>
		public static List<Path> FindCycles(IGraph graph)
		{
			List<Path> cycles = new List<Path>();
			foreach (INode n in graph.Nodes)
			{
				List<Path> nodeCycles = Find(graph, n, n, false);

				// remove duplicate nodes
				foreach (Path p in nodeCycles)
				{
					p.Nodes.RemoveAt(p.Nodes.Count - 1);
					p.Tokens.RemoveAt(p.Tokens.Count - 1);
				}

				// A cycle found from several start nodes shows up as rotations of itself, and
				// Equals keeps only one of them. A reversed traversal is not a rotation, so both
				// directions remain.
				foreach (Path p in nodeCycles)
				{
					bool add = true;
					foreach (Path cycle in cycles)
					{
						// doesn't add rotated versions of same path
						if (cycle.Equals(p))
						{
							add = false;
							break;
						}
					}

					if (add)
						cycles.Add(p);
				}
			}
		
			return cycles;
		}

		/// <summary>
		/// Returns all paths between the specified nodes.
		/// </summary>
		static List<Path> Find(IGraph graph, INode fromNode, INode toNode, bool findOnlyOnePath)
		{
			return Find(graph, fromNode, toNode, findOnlyOnePath, 0);
		}

		/// <summary>
		/// Returns all paths between the specified nodes,
		/// or aimed maxResults paths, which may be less.
		/// </summary>
		static List<Path> Find(IGraph graph, INode fromNode, INode toNode, bool findOnlyOnePath, int maxResults)
		{
			List<Path> paths = new List<Path>();
			
			// special case -- return a single path composed of a single node
			if (fromNode == toNode && findOnlyOnePath)
			{
				Path path = new Path();
				path.AddVertex(fromNode);
				paths.Add(path);
				return paths;
			}

			List<Path> open = new List<Path>();
			Path proxy = new Path();
			open.Add(proxy);
			proxy.AddVertex(fromNode);

			bool pathFound = false;

			// Each outer pass handles exactly the levelCount paths queued at its start, which is
			// one BFS level. With findOnlyOnePath, the level in which a path is found still
			// finishes, so every path of that length is collected.
			while (open.Count != 0 && (!pathFound || !findOnlyOnePath))
			{
				int levelCount = open.Count;
				for (int i = 0; i < levelCount; i++)
				{
					proxy = open[0];
					open.RemoveAt(0);

					INode currNode = proxy.Nodes[proxy.Nodes.Count - 1];
					foreach (ILink edge in currNode.Links)
					{
						INode otherNode = graph.Directed ?  edge.DestNode : edge.OtherNode(currNode);

						// make sure that the edge is not already in the current path
						if (proxy.ContainsEdge(edge))
							continue;

						// A path that reaches the target is recorded and not extended further.
						if (otherNode.Equals(toNode))
						{
							// Path found, save it and don't look for other path with greater length
							Path p = new Path(proxy);
							p.AddEdge(edge, otherNode);
							paths.Add(p);

							// maxResults of 0 means no limit.
							if (maxResults != 0 && paths.Count >= maxResults)
								return paths;

							pathFound = true;
						}
						else if (!proxy.ContainsNode(otherNode))
						{
							Path p = new Path(proxy);
							p.AddEdge(edge, otherNode);
							open.Add(p);
						}
					}
				}
			}

			return paths;
		}
	
	}
}
