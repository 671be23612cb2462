/*
 * Searches a graph of JC nodes joined by YA links for paths and cycles, and returns IPY results
 * either in VPY lists or one at a time. Path queries run through a level-by-level breadth-first
 * search (FindPaths, or EnumPaths for the lazy form) that grows copies of partial paths. Because
 * of that, results come out ordered by link count, and the shortest and longest queries take the
 * first or last entry. Directed cycles come from the recursive FindCircuits, which uses the static
 * fields that EnumAllCyclesDirected resets. Undirected cycles start from the base cycles of
 * FindFundamentalCycles and are combined as link bit vectors by XOR. Several routines write
 * scratch values onto nodes and links (RuntimeData, Mark, UseCounter), so interleaved searches
 * over one graph share those values.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace A
{	
	/// <summary>
	///		Finds paths and cycles in a graph.
	/// </summary>
	/// 
	[BH(HH.P)]
	class GraphPathFinder
	{
		/// <summary>
		/// Search state for FindCircuits. path is the node sequence from the current start. stack
		/// and onStack hold nodes that may not be entered again in this start's search. nodeIndices
		/// gives each node its position in graph.Nodes. blockedMap lists, per node, the neighbours
		/// never followed from it.
		/// </summary>
		private static Stack<JC> stack = null;
		private static List<JC> path = null;
		private static Dictionary<JC, bool> onStack = null;
		private static Dictionary<JC, int> nodeIndices = null;
		private static Dictionary<JC, Dictionary<JC, bool>> blockedMap = null;

		public static VPY FindAllPaths(VA graph, JC from, JC to)
		{
			return FindPaths(graph, from, to, false);
		}

		public static VPY FindAllPaths(VA graph, JC from, JC to, int maxCount)
		{
			// maxCount caps how many paths are collected; 0 means no limit.
			return FindPaths(graph, from, to, false, maxCount);
		}

		public static IPY FindShortestPath(VA graph, JC from, JC to)
		{
			// With shortestOnly the search stops after the first level that reaches the target, so
			// every entry has the minimum link count. When from equals to, the result is the
			// one-node path.
			VPY paths = FindPaths(graph, from, to, true);

			if (paths.Count > 0)
				return paths[0];

			return null;
		}

		public static IPY FindShortestPath(VA graph, JC from, JC to, bool sortFlag1, bool sortFlag2)
		{
			if (!sortFlag1 && !sortFlag2)
				return FindShortestPath(graph, from, to);

			VPY paths = FindPaths(graph, from, to, false);
			if (paths.Count == 0)
				return null;
			// Paths are keyed by what K computes from the two flags. Paths with equal keys
			// overwrite each other, so the one enumerated last is kept, and index 0 holds the
			// smallest key.
			SortedList sorted = new SortedList();

			foreach (IPY item in paths)
				sorted[item.K(sortFlag1, sortFlag2)] = item;

			return sorted[sorted.GetKey(0)] as IPY;
		}

		public static IPY FindLongestPath(VA graph, JC from, JC to)
		{
			// Breadth-first order puts paths with more links later, so the last entry has the most
			// links; on ties it is the one found last.
			VPY paths = FindPaths(graph, from, to, false);

			if (paths.Count > 0)
				return paths[paths.Count - 1];

			return null;
		}

		public static IPY FindLongestPath(VA graph)
		{
			// A timeout of 0 disables the time check, so the search runs until no path can be
			// extended.
			return FindLongestPath(graph, 0);
		}

		/// <summary>
		/// Grows paths from every node until none can be extended any more
		/// or the time limit is exceeded, and returns the first path of the last generation.
		/// </summary>
		/// <param name="graph"></param>
		/// <param name="timeout">time limit in milliseconds; 0 means no limit</param>
		/// <returns></returns>
		public static IPY FindLongestPath(VA graph, long timeout)
		{
			// grmDR holds the current generation: every simple path with the same link count,
			// starting as one single-node path per node.
			VPY grmDR = new VPY();

			foreach (JC itm in graph.Nodes)
			{
				// make single-node path
				IPY grmDSItm = new IPY();
				grmDSItm.J(itm);
				grmDR.P(grmDSItm);

				// mark item
				HPY dpy = new HPY();
				dpy.P[grmDSItm] = grmDSItm;

				itm.RuntimeData[EO.P] = dpy;
			}

			DateTime grmDT = DateTime.Now;

			long grmDL = grmDT.Ticks / TimeSpan.TicksPerMillisecond;
			for (bool match = false; ; /* check within the loop*/)
			{
				match = false;

				VPY grmDMyq = new VPY();

				foreach (IPY d1 in grmDR)
				{
					JC last = d1.Nodes[d1.Nodes.Count - 1];

					foreach (YA lnk in last.OutLinks)
					{
						JC v2 = graph.Directed
							? lnk.Destination
							: lnk.RW(last);

						// mark item d2 
						HPY LyG2 = v2.RuntimeData[EO.P] as HPY;

						// skip if d2 is already part of d1
						if (LyG2.P.Contains(d1)) continue;

						// The extension copies d1, adds the link and v2, then registers the new
						// path with every node on it, so the next generation can repeat the
						// membership check.
						IPY grmDNew = new IPY(d1);
						grmDNew.J(lnk, v2);

						foreach (JC item in grmDNew.Nodes)
						{
							(item.RuntimeData[EO.P] as HPY)
							   .I.Add(grmDNew, grmDNew);
						}

						match = true;

						grmDMyq.P(grmDNew);
					}
				}

				if (match)
				{
					// The swap makes the new generation current and empties I. It runs only when
					// something grew, so after the last pass the previous generation stays in
					// grmDR.
					grmDR = grmDMyq;

					foreach (JC itm in graph.Nodes)
					{
						HPY id = itm.RuntimeData[EO.P] as HPY;
						Hashtable temp = id.P;
						id.P = id.I;
						id.I = temp;
						id.I.Clear();
					}
				}

				// The time is checked only after a whole generation, so a break on timeout still
				// keeps a complete generation.
				if (timeout > 0)
				{
					if (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond
					   - grmDL > timeout)
					{
						break;
					}
				}

				if (!match) break;
			}

			// The tables are removed from every node so they do not outlive the search.
			foreach (JC itm in graph.Nodes)
			{
				itm.RuntimeData[EO.P] = null;
			}

			// An empty graph gives null. A graph with nodes but no links returns the first node's
			// one-node path, since the first generation never grows.
			if (grmDR.Count == 0) return null;
			return grmDR[0];
		}

		public static IPY FindCycle(VA graph, JC node)
		{
			// With from equal to to, the search returns cycles through node, shortest first.
			// Removing the last entry of Nodes and of Items drops the repeated start, e.g. nodes
			// n,a,b,n become n,a,b.
			VPY cycles = FindPaths(graph, node, node, false);

			if (cycles.Count > 0)
			{
				IPY cycle = cycles[0];

				cycle.Nodes.RemoveAt(cycle.Nodes.Count - 1);
				cycle.Items.RemoveAt(cycle.Items.Count - 1);

				return cycle;
			}

			return null;
		}

		public static IPY FindCycle(VA graph)
		{
			// Nodes are tried in graph order, and the shortest cycle through the first node that
			// has any is returned.
			foreach (JC itm in graph.Nodes)
			{
				VPY cycles = FindPaths(graph, itm, itm, false);

				if (cycles.Count > 0)
				{
					IPY cycle = cycles[0];

					cycle.Nodes.RemoveAt(cycle.Nodes.Count - 1);
					cycle.Items.RemoveAt(cycle.Items.Count - 1);

					return cycle;
				}
			}

			return null;
		}

		internal static VPY FindAllCyclesOld(VA graph)
		{
			VPY result = new VPY();

			foreach (JC itm in graph.Nodes)
			{
				VPY cycles = FindPaths(graph, itm, itm, false);

				// remove startup/end link duplication
				// 去掉启动/结束链路重复
				foreach (IPY P1 in cycles)
				{
					P1.Nodes.RemoveAt(P1.Nodes.Count - 1);
					P1.Items.RemoveAt(P1.Items.Count - 1);
				}

				foreach (IPY P1 in cycles)
				{
					// add becomes true when W matches P1 against a cycle kept earlier, including
					// ones kept from the same start node; only unmatched cycles are kept.
					bool add = false;
					foreach (IPY P2 in result)
					{
						if (P2.W(P1))
						{
							add = true;
							break;
						}
					}
					if (!add) result.P(P1);
				}
			}

			return result;
		}

		internal static IEnumerable<IPY> EnumAllCyclesOld(VA graph)
		{
			VPY found = new VPY();

			foreach (JC nodeItm in graph.Nodes)
			{
				// Each cycle is checked with W against those yielded before and then yielded at
				// once, so a caller can stop early.
				foreach (IPY dsItmItm in EnumPaths(graph, nodeItm, nodeItm, false, 0))
				{
					// remove startup/end link duplication
					dsItmItm.Nodes.RemoveAt(dsItmItm.Nodes.Count - 1);
					dsItmItm.Items.RemoveAt(dsItmItm.Items.Count - 1);

					bool exists = false;
					foreach (IPY itm in found)
					{
						if (itm.W(dsItmItm))
						{
							exists = true;
							break;
						}
					}
					if (exists) continue;

					found.P(dsItmItm);
					yield return dsItmItm;
				}
			}
		}

		public static VPY FindAllCycles(VA graph)
		{
			VPY result = new VPY();
			foreach (IPY dsItm in EnumAllCycles(graph))
			{
				result.P(dsItm);
			}

			return result;
		}

		public static IEnumerable<IPY> EnumAllCycles(VA graph)
		{
			return graph.Directed ? EnumAllCyclesDirected(graph) : EnumAllCyclesUndirected(graph);
		}

		public static IEnumerable<IPY> EnumAllCyclesDirected(VA graph)
		{
			// The search state is kept in static fields, so two enumerations of
			// EnumAllCyclesDirected running at the same time share and corrupt it.
			onStack = new Dictionary<JC, bool>();
			stack = new Stack<JC>();
			path = new List<JC>();
			nodeIndices = new Dictionary<JC, int>();
			blockedMap = new Dictionary<JC, Dictionary<JC, bool>>();

			// Each node's position in graph.Nodes. FindCircuits never follows a node positioned
			// before the current start, so a cycle through an earlier start is not reported again.
			int max = 0;
			foreach (JC itm in graph.Nodes)
				nodeIndices[itm] = max++;

			foreach (JC nodeFrom in graph.Nodes)
			{
				foreach (IPY dsItm in FindCircuits(nodeFrom, nodeFrom))
				{
					yield return dsItm;
				}

				// Nodes left on the stack by branches that found no cycle stay blocked for the
				// rest of this start's search, and are released here. blockedMap is not reset, so
				// its entries hold for the whole enumeration.
				while (stack.Count != 0)
					onStack.Remove(stack.Pop());
			}
		}

		private static IEnumerable<IPY> FindCircuits(JC start, JC current)
		{
			bool found = false;

			path.Add(current);
			onStack[current] = true;
			stack.Push(current);

			foreach (YA link in current.OutLinks)
			{
				JC next = link.Destination;
				if (GetBlockedSet(current).ContainsKey(next))
					continue;

				// Indices are unique, so order 0 means next is the start and the path closes a
				// cycle. A negative order means next was already a start, and the link is blocked
				// from current for good.
				int order = GetNodeIndex(next).CompareTo(GetNodeIndex(start));
				if (order < 0)
				{
					GetBlockedSet(current).Add(next, true);
					continue;
				}

				if (order == 0)
				{
					found = true;

					IPY cycle = new IPY();
					// The path begins at start, so this copies the whole path; the links between
					// consecutive nodes, including the closing one back to start, are then looked
					// up.
					for (int i = path.IndexOf(start); i < path.Count; i++)
						cycle.Nodes.Add(path[i]);

					for (int i = 0; i < cycle.Nodes.Count; i++)
					{
						JC nodeFrom = cycle.Nodes[i];
						JC nodeTo = cycle.Nodes[(i + 1) % cycle.Nodes.Count];

						YA cycleLink = null;
						// The first out link from nodeFrom to nodeTo not yet marked with this
						// cycle is taken and then marked. Among parallel links, the one listed
						// earlier is chosen.
						foreach (YA l in nodeFrom.OutLinks)
						{
							if (l.RW(nodeFrom) == nodeTo && l.Mark != cycle)
							{
								cycleLink = l;
								break;
							}
						}

						cycle.Links.Add(cycleLink);
						cycle.Items.Add(nodeFrom);
						cycle.Items.Add(cycleLink);
						cycleLink.Mark = cycle;
					}

					yield return cycle;
					continue;
				}

				// A node still on the stack is on the current path or a dead end of an earlier
				// branch; skipping it keeps the path simple.
				if (onStack.ContainsKey(next))
					continue;

				foreach (IPY subCycle in FindCircuits(start, next))
				{
					yield return subCycle;
					found = true;
				}
			}

			// Only after a cycle was found below current are current and the nodes above it popped
			// and made enterable again. Otherwise current stays blocking until an ancestor pops it
			// or the start is finished.
			if (found)
			{
				while (stack.Peek() != current)
					onStack.Remove(stack.Pop());
				onStack.Remove(stack.Pop());
			}

			path.RemoveAt(path.Count - 1);
		}

		private static int GetNodeIndex(JC node)
		{
			return nodeIndices[node];
		}

		private static Dictionary<JC, bool> GetBlockedSet(JC node)
		{
			Dictionary<JC, bool> blocked = blockedMap.ContainsKey(node) ? blockedMap[node] : null;
			if (blocked == null)
			{
				blocked = new Dictionary<JC, bool>();
				blockedMap[node] = blocked;
			}

			return blocked;
		}

		public static IEnumerable<IPY> EnumAllCyclesUndirected(VA graph)
		{
			// Every graph link gets a fixed bit position, so a cycle can be written as a bit
			// vector over graph.Links.
			Dictionary<YA, int> linkIndices = GetLinkIndices(graph);
			List<List<List<JC>>> components = FindFundamentalCycles(graph);

			foreach (List<List<JC>> node in components)
			{
				List<IPY> cycles = new List<IPY>();

				foreach (List<JC> subNode in node)
				{
					// Each base cycle's node list becomes an IPY, and its links are found as in
					// FindCircuits, with Mark keeping a link from being used twice in one cycle.
					IPY uDS = new IPY();
					for (int i = 0; i < subNode.Count; i++)
						uDS.Nodes.Add(subNode[i]);

					for (int i = 0; i < uDS.Nodes.Count; i++)
					{
						JC nodeFrom = uDS.Nodes[i];
						JC nodeTo = uDS.Nodes[(i + 1) % uDS.Nodes.Count];

						YA link = null;
						foreach (YA l in nodeFrom.OutLinks)
						{
							JC nodeTo2 = l.RW(nodeFrom);
							if (nodeTo2 == nodeTo && l.Mark != uDS)
							{
								link = l;
								break;
							}
						}

						uDS.Links.Add(link);
						uDS.Items.Add(nodeFrom);
						uDS.Items.Add(link);
						link.Mark = uDS;
					}

					cycles.Add(uDS);
				}

				if (cycles.Count == 0)
					yield break; // shouldn't happen

				// for each cycle, construct bitarray
				// 对于每个环，构造位阵列
				List<LinkVector> vectors = new List<LinkVector>();
				foreach (IPY cycle in cycles)
				{
					vectors.Add(CreateVector(cycle.Links, linkIndices));
				}

				List<LinkVector> found = new List<LinkVector>();
				found.Add(vectors[0]);
				Dictionary<LinkVector, bool> foundSet = new Dictionary<LinkVector, bool>();
				foundSet.Add(vectors[0], true);

				yield return CreateCycle(vectors[0], graph);

				List<LinkVector> pivots = new List<LinkVector>();
				pivots.Add(vectors[0]);
				Dictionary<LinkVector, bool> pivotSet = new Dictionary<LinkVector, bool>();
				pivotSet.Add(vectors[0], true);

				Dictionary<LinkVector, int> combinations = new Dictionary<LinkVector, int>();
				for (int index = 1; index < vectors.Count; index++)
				{
					foreach (LinkVector pivot in pivots)
					{
						// BitArray.And and Xor change the array they are called on. Both therefore
						// work on clones, so pivot.Bits, whose bytes and hash are already fixed,
						// stays unchanged.
						BitArray branch1 = (BitArray)pivot.Bits.Clone();
						BitArray branch2 = (BitArray)pivot.Bits.Clone();

						// symmetric difference - XOR
						// 对称差异- XOR
						LinkVector pivot2 = new LinkVector(branch2.Xor(vectors[index].Bits));

						// The AND tells whether pivot and the new base cycle share a link. Keys
						// compare by bytes, so equal XOR results from different pivots collapse
						// into one entry.
						BitArray bleftover = branch1.And(vectors[index].Bits);

						if (!NoneSet(bleftover))
						{
							combinations[pivot2] = 1;
						}
						else
						{
							combinations[pivot2] = 2;
						}
					}

					found.Add(vectors[index]);
					foundSet[vectors[index]] = true;
					yield return CreateCycle(vectors[index], graph);

					pivots.Add(vectors[index]);
					pivotSet[vectors[index]] = true;

					// A combination is yielded only if CreateCycle walks it as one loop over all
					// its bits. Base cycles {a,b,c} and {c,d,e} XOR to {a,b,d,e}, a four-link
					// loop, which is yielded. Two node-disjoint triangles give six bits, but the
					// walk closes after three, so that sum is skipped. Either way the combination
					// becomes a pivot.
					foreach (KeyValuePair<LinkVector, int> kvp in combinations)
					{
						LinkVector pi = kvp.Key;

						// check whether already found
						if (!foundSet.ContainsKey(pi))
						{
							IPY cycle = CreateCycle(pi, graph);
							if (cycle != null && cycle.Links.Count == pi.BitCount)
							{
								found.Add(pi);
								foundSet.Add(pi, true);
								yield return cycle;
							}
						}

						// if not a pivot yet, add it
						if (!pivotSet.ContainsKey(pi))
						{
							pivots.Add(pi);
							pivotSet.Add(pi, true);
						}
					}

					// Only combinations with the current base cycle are processed per round.
					combinations.Clear();
				}
			}
		}

		private static Dictionary<YA, int> GetLinkIndices(VA graph)
		{
			Dictionary<YA, int> indices = new Dictionary<YA, int>();

			for (int i = 0; i < graph.Links.Count; i++)
			{
				indices[graph.Links[i]] = i;
			}

			return indices;
		}

		private static LinkVector CreateVector(JR links, Dictionary<YA, int> linkIndices)
		{
			// Bit i is set for the link at position i of graph.Links.
			BitArray bits = new BitArray(linkIndices.Count);
			foreach (YA itm in links)
			{
				bits[linkIndices[itm]] = true;
			}

			return new LinkVector(bits);
		}

		private static IEnumerable<IList<T>> GetSubsets<T>(IList<T> items)
		{
			// The mask counts in binary with bit 0 lowest and is incremented before the first
			// yield. Subsets therefore run from {items[0]} up to the full set, and the empty
			// subset is never yielded. For an empty list, one empty subset is yielded, since
			// AllSet holds on an empty mask.
			BitArray mask = new BitArray(items.Count, false);
			while (true)
			{
				Increment(mask);

				List<T> subset = new List<T>();
				for (int i = 0; i < mask.Count; i++)
				{
					if (mask[i])
					{
						subset.Add(items[i]);
					}
				}

				yield return subset;

				if (AllSet(mask)) break;
			}
		}

		private static bool AllSet(BitArray bits)
		{
			for (int i = 0; i < bits.Count; i++)
			{
				if (!bits[i])
					return false;
			}

			return true;
		}

		private static bool NoneSet(BitArray bits)
		{
			for (int i = 0; i < bits.Count; i++)
			{
				if (bits[i])
					return false;
			}

			return true;
		}

		private static bool IsSubset(LinkVector first, LinkVector second)
		{
			BitArray firstBits = first.Bits;
			BitArray secondBits = second.Bits;

			// == is a reference comparison here, since LinkVector overrides Equals but not the
			// operator. So a vector is not a subset of itself, but is a subset of an equal copy.
			if (first == second) return false;
			for (int i = 0; i < firstBits.Count; i++)
			{
				if (firstBits[i])
				{
					if (!secondBits[i])
						return false;
				}
			}

			return true;
		}

		private static void Increment(BitArray bits)
		{
			// Adds one with bit 0 lowest: set bits are cleared up to the first clear bit, which is
			// set, e.g. 1,1,0 becomes 0,0,1. An all-set array wraps to all clear.
			for (int i = 0; i < bits.Count; i++)
			{
				if (bits[i] == false)
				{
					bits[i] = true;
					break;
				}
				bits[i] = false;
			}
		}

		private static IPY CreateCycle(LinkVector vector, VA graph)
		{
			BitArray bits = vector.Bits;

			IPY cycle = new IPY();

			List<YA> links = new List<YA>();
			for (int i = 0; i < bits.Count; i++)
			{
				if (bits[i])
				{
					links.Add(graph.Links[i]);
				}
			}

			if (links.Count == 0)
				return null;

			// incidence lists, per node, the selected links touching it at either end. In a single
			// loop every node has two, and a self-loop appears twice at its node.
			Dictionary<JC, List<YA>> incidence = new Dictionary<JC, List<YA>>();
			foreach (YA link in links)
			{
				AddIncidence(incidence, link.Origin, link);
				AddIncidence(incidence, link.Destination, link);

				link.UseCounter = 0;
			}

			// The walk starts at the origin of the lowest-indexed link and steps to the link's
			// other end, taking that node's other incident link until it is back at the start.
			// Meeting a link twice returns null. A walk that closes early returns a cycle with
			// fewer links than bits, which the caller detects.
			YA first = links[0];
			JC f = first.Origin;
			JC lastMatchedNode = f;
			YA lastMatchedLink = first;

			// follow the graph, from first Link until we hit first node again, 
			// make sure we hit each link once
			do
			{
				if (lastMatchedLink.UseCounter > 0)
					return null; // shouldn't happen

				cycle.Nodes.Add(lastMatchedNode);
				cycle.Links.Add(lastMatchedLink);
				cycle.Items.Add(lastMatchedNode);
				cycle.Items.Add(lastMatchedLink);

				lastMatchedLink.UseCounter++;
				lastMatchedNode = GetOtherNode(lastMatchedNode, lastMatchedLink);
				lastMatchedLink = GetNextLink(lastMatchedNode, lastMatchedLink, incidence);

			} while (lastMatchedNode != f);

			return cycle;
		}

		private static void AddIncidence(Dictionary<JC, List<YA>> incidence, JC node, YA link)
		{
			if (!incidence.ContainsKey(node))
				incidence[node] = new List<YA>();

			incidence[node].Add(link);
		}

		private static JC GetOtherNode(JC node, YA link)
		{
			return link.RW(node);
		}

		private static YA GetNextLink(JC node, YA link, Dictionary<JC, List<YA>> incidence)
		{
			List<YA> links = incidence[node];
			// Only the first two incident links are considered; the one that is not the arriving
			// link is returned.
			if (links[0] == link)
				return links[1];
			return links[0];
		}

		private static List<List<List<JC>>> FindFundamentalCycles(VA graph)
		{
			List<List<List<JC>>> result = new List<List<List<JC>>>();
			List<List<JC>> component = new List<List<JC>>();
			// visited maps each reached node to the neighbours whose link to it is already
			// accounted for: its tree parent, plus each node whose non-tree link to it already
			// produced a cycle.
			Dictionary<JC, Dictionary<JC, bool>> visited = new Dictionary<JC, Dictionary<JC, bool>>();
			Dictionary<JC, JC> parents = new Dictionary<JC, JC>();

			Stack<JC> pending = new Stack<JC>();
			foreach (JC nodeStart in graph.Nodes)
			{
				// parents persists across starts, so a node reached earlier does not open a new
				// part, while visited is rebuilt per part.
				if (!parents.ContainsKey(nodeStart))
				{
					// clean these collections
					// 清洁这些系列
					visited.Clear();

					visited[nodeStart] = new Dictionary<JC, bool>();
					parents[nodeStart] = nodeStart;
					pending.Push(nodeStart);

					while (pending.Count > 0)
					{
						JC nodeFrom = pending.Pop();

						Dictionary<JC, bool> QFlag = visited[nodeFrom];

						foreach (YA item in nodeFrom.OutLinks)
						{
							JC nodeTo = item.RW(nodeFrom);

							if (!visited.ContainsKey(nodeTo))
							{
								parents[nodeTo] = nodeFrom;
								Dictionary<JC, bool> qeue = new Dictionary<JC, bool>();
								qeue[nodeFrom] = true;
								visited[nodeTo] = qeue;
								pending.Push(nodeTo);

								continue;
							}

							if (nodeTo == nodeFrom)
							{
								List<JC> lll = new List<JC>();
								lll.Add(nodeFrom);

								component.Add(lll);

								continue;
							}

							// A link is turned into a cycle only if nodeFrom has not already
							// accounted for it; marking QTag below makes the reverse visit skip.
							// Example, with A's links listed B then C: A makes B and C its
							// children. When C pops, its link to B gives B,C, then C's parent A,
							// which is in B's set, so the cycle is B,C,A. When B pops, both its
							// links are already in its set.
							if (!QFlag.ContainsKey(nodeTo))
							{
								Dictionary<JC, bool> QTag = visited[nodeTo];

								List<JC> current = new List<JC>();
								current.Add(nodeTo);
								current.Add(nodeFrom);

								// The walk climbs the tree until it reaches a node in nodeTo's
								// set. If nodeFrom itself is in that set, as with a link parallel
								// to a tree link, the cycle is just nodeTo,nodeFrom.
								JC item2 = QTag.ContainsKey(nodeFrom) ? nodeFrom : parents[nodeFrom];

								while (!QTag.ContainsKey(item2))
								{
									current.Add(item2);

									item2 = parents[item2];
								}

								if (item2 != nodeFrom)
								{
									current.Add(item2);
								}

								component.Add(current);

								QTag[nodeFrom] = true;
							}
						}
					}

					// Each part's cycles form one group; parts without cycles add nothing.
					if (component.Count > 0)
					{
						result.Add(component);

						component = new List<List<JC>>();
					}
				}
			}

			return result;
		}


		/// <summary>
		/// Returns the paths from start to end, shortest first.
		/// </summary>
		/// <param name="graph"></param>
		/// <param name="from"></param>
		/// <param name="to"></param>
		/// <param name="shortestOnly"></param>
		/// <returns></returns>
		private static VPY FindPaths(VA graph, JC from, JC to, bool shortestOnly)
		{
			return FindPaths(graph, from, to, shortestOnly, 0);
		}

		// Based on breadth-first search.
		private static VPY FindPaths(VA graph, JC from, JC to, bool shortestOnly, int maxCount)
		{
			VPY result = new VPY();

			if (from == to)
			{
				if (shortestOnly)
				{
					IPY single = new IPY();
					single.J(from);
					result.P(single);
					return result;
				}
			}

			// Each queue level holds paths with equal link counts, and every path is copied before
			// it is extended. A path reaching to is recorded and not extended further. With from
			// equal to to and shortestOnly false, the search reports the cycles that lead back to
			// from.
			Queue<IPY> queue = new Queue<IPY>();
			queue.Enqueue(new IPY());
			queue.Peek().J(from);
			bool matched = false;
			while (true)
			{
				int levelCount = queue.Count;
				if (levelCount == 0)
					break;
				// This runs between levels, so with shortestOnly every match of the matching level
				// is kept.
				if (matched && shortestOnly == true)
					break;

				for (int i = 0; i < levelCount; i++)
				{
					IPY current = queue.Dequeue();
					JC last = current.Nodes[current.Nodes.Count - 1];
					JR links = last.OutLinks;

					foreach (YA item in links)
					{
						JC dsItmItm = graph.Directed ? item.Destination : item.RW(last);
						// U is tested on the link first, and on the neighbour only when it is not
						// the target. A path may therefore end on the target even when the target
						// is already on it, as when from equals to.
						if (current.U(item))
							continue;

						if (dsItmItm.Equals(to))
						{
							IPY eqItm = new IPY(current);
							eqItm.J(item, dsItmItm);
							result.P(eqItm);

							// The search returns as soon as maxCount paths are collected, even in
							// the middle of a level.
							if (maxCount != 0)
							{
								if (result.Count >= maxCount)
								{
									return result;
								}
							}

							matched = true;
						}
						else
						{
							bool flag_constNode = current.U(dsItmItm);
							if (!flag_constNode)
							{
								IPY qDuks = new IPY(current);
								qDuks.J(item, dsItmItm);
								queue.Enqueue(qDuks);
							}
						}
					}
				}

			}

			return result;
		}

		internal static IEnumerable<IPY> EnumPaths(VA graph, JC from,
			JC to, bool shortestOnly, int maxCount)
		{
			// Follows the same level order and rules as FindPaths. count tracks yielded paths for
			// maxCount, and no further work is done once the caller stops iterating.
			int count = 0;

			if (from == to && shortestOnly)
			{
				IPY single = new IPY();
				single.J(from);
				yield return single;
				yield break;
			}

			Queue<IPY> DSqueue = new Queue<IPY>();
			DSqueue.Enqueue(new IPY());
			DSqueue.Peek().J(from);
			bool matched = false;
			while (DSqueue.Count > 0 && !(matched && shortestOnly))
			{
				int mqcnt = DSqueue.Count;
				for (int j = 0; j < mqcnt; j++)
				{
					IPY itmp = DSqueue.Dequeue();
					JC last = itmp.Nodes[itmp.Nodes.Count - 1];
					JR lit = last.OutLinks;

					foreach (YA lnk in lit)
					{
						JC nodeTo = graph.Directed ? lnk.Destination : lnk.RW(last);
						if (itmp.U(lnk))
							continue; // link already used

						if (nodeTo.Equals(to))
						{
							count++;

							IPY eqq = new IPY(itmp);
							eqq.J(lnk, nodeTo);
							yield return eqq;

							if (maxCount != 0 && count >= maxCount)
								yield break;

							matched = true;
						}
						else if (!itmp.U(nodeTo))
						{
							IPY newDS = new IPY(itmp);
							newDS.J(lnk, nodeTo);
							DSqueue.Enqueue(newDS);
						}
					}
				}

			}
		}

		/// <summary>
		/// Makes a link bit vector usable as a dictionary key. Bytes and the hash are computed
		/// once, so Bits must not change afterwards.
		/// </summary>
		private class LinkVector
		{
			public int BitCount = 0;

			private int hash = 17;

			public BitArray Bits;
			public byte[] Bytes;

			public LinkVector(BitArray p)
			{
				Bits = p;

				{ // convert bitarray to a byte[]
					// Packs the bits into bytes, rounding up: 10 links give 10/8 = 1 plus one for
					// the remainder, so 2 bytes.
					int length = p.Count / 8;
					if ((p.Count % 8) != 0) length++;

					Bytes = new byte[length];

					p.CopyTo(Bytes, 0);

					hash = 17;
					foreach (var b in Bytes)
					{
						hash = hash * 31 + b.GetHashCode();
					}
				}

				// get count of bits set to true
				for (int i = 0; i < Bits.Count; i++)
				{
					if (Bits[i])
						BitCount++;
				}
			}

			public override bool Equals(object obj)
			{
				if (obj == this)
					return true;

				// Compares byte by byte over this vector's length; vectors built over one graph's
				// links all have that length.
				LinkVector asd = (LinkVector)obj;
				for (int i = 0; i < Bytes.Length; i++)
				{
					if (Bytes[i] != asd.Bytes[i]) return false;
				}
				return true;
			}

			public override int GetHashCode()
			{
				return hash;
			}
		}
	}
}
