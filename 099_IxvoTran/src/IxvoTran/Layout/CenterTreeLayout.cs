using System;
using System.Collections.Generic;
using Windows.Foundation;

using IxvoTran.Graphs;
using Hashtable = IxvoTran.Diagramming.Hashtable;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Centres each parent over its children level by level, from the deepest level up. It places
	/// side assistants next to their siblings, then stacks the levels across the axis.
	/// </summary>
	[Access(AccessType.Internal)]
	internal class CenterTreeLayout : ITreeLayout
	{
		/// <summary>Visitor argument holding the horizontal offset.</summary>
		const int TREE_STEP = 0;

		/// <summary>Visitor argument holding the vertical offset.</summary>
		const int STEP = 1;

		private Tree tree;

		/// <summary>
		/// Calculates the node positions and lines.
		/// </summary>
		public bool Layout(INode root, TreeLayoutInfo info)
		{
			return Layout(root, info, null);
		}

		/// <summary>
		/// Calculates the node positions and lines.
		/// </summary>
		public bool Layout(INode root, TreeLayoutInfo info, LayoutProgress progress)
		{
			Rect bounds = root.Bounds;
		
			tree = new Tree(info.ChildrenOrder, info.ParentsOrder);

			// create the temporary tree
			if (!tree.Create(root, info.AlternateByChild, info.AlternateRanking, true))
				return false;

			double step = 0;

			// groupSteps[gi] holds the thickest node of level gi across the axis. Left and Up use
			// it to align nodes to the far edge of their band.
			List<double> groupSteps = new List<double>();
	
			// calculate the max crossaxis size for each level
			for (int gi = 0; gi < tree.Graph.Count; ++gi)
			{
				List<TreeNode> group = tree.Graph[gi];

				double max = 0;
				for (int ni = 0; ni < group.Count; ++ni)
				{
					if (info.Horizontal)
						max = Math.Max(max, group[ni].bounds.Width);
					else
						max = Math.Max(max, group[ni].bounds.Height);
				}

				groupSteps.Add(max);		// store width of this level for future calculations
			}

			// initial position
			double level = 0;
			// Only the deepest level is laid out end to end here. Every upper level is positioned
			// from its children below it.
			List<TreeNode> lastGroup = tree.Graph[tree.Graph.Count - 1];
			for (int ni = 0; ni < lastGroup.Count; ++ni)
			{
				TreeNode node = lastGroup[ni];

				// calculate current offset
				if (info.Horizontal)
				{
					// layout is vertical
					node.bounds = Interop.Inflate(node.bounds, 0, level);

					level += node.bounds.Height + info.HorizontalSpace;
				}
				else
				{
					// layout is horizontal
					node.bounds = Interop.Inflate(node.bounds, level, 0);

					level += node.bounds.Width + info.HorizontalSpace;
				}
			}

			// start
			int steps = tree.Graph.Count;
			int current = 0;
			if (progress != null)
				progress(current++, steps);

			// Maps a parent to its most recently processed left or right assistant, so that later
			// assistants of the same parent stack next to it.
			Hashtable hashVByLeft = new Hashtable();
			Hashtable hashVByRight = new Hashtable();
			
			// Bottom-up order is required because a parent is centred on children that are already
			// final.
			for (int gi = tree.Graph.Count - 1; gi >= 0; --gi)		// traverse up to the root
			{
				if (progress != null)
					progress(current++, steps);

				List<TreeNode> group = tree.Graph[gi];
				for (int ni = 0; ni < group.Count; ++ni)
				{
					TreeNode node = group[ni];

					// check if node has children
					if (node.childNodes.Count > 0)
					{
						// With only assistants as children, there are no regular children to
						// centre on. The parent is placed between, or beside, the assistant
						// subtrees instead.
						if (node.allAssistants && info.AlternateByChild)
						{
							// find assistants
							TreeNode leftAssistant = null;
							TreeNode rightAssistant = null;

							foreach( TreeNode childNode in node.childNodes)
							{
								if (childNode.type == AssistantPosition.Left)
								{
									leftAssistant = childNode;
								}
								else if( childNode.type == AssistantPosition.Right)
								{
									rightAssistant = childNode;
								}
							}
							if (leftAssistant != null && rightAssistant != null)
							{
								// align parent between two assistants
								Rect lBounds = BoundsBySubTree(leftAssistant);
								Rect rBounds = BoundsBySubTree(rightAssistant);
								Rect nBounds = node.bounds;

								if (info.Horizontal)
								{
									// layout is vertical
									nBounds = Interop.Inflate(nBounds, 0, (lBounds.Bottom + (rBounds.Top - lBounds.Bottom) / 2) - (nBounds.Height / 2));
								}
								else
								{
									// layout is horizontal
									nBounds = Interop.Inflate(nBounds, (lBounds.Right + (rBounds.Left - lBounds.Right) / 2) - (nBounds.Width / 2), 0);
								}
								node.bounds = nBounds;
							}
							else if (leftAssistant != null)
							{
								// align parent to the hanging assistant
								Rect lBounds = BoundsBySubTree(leftAssistant);
								Rect nBounds = node.bounds;

								if (info.Horizontal)
								{
									// layout is vertical
									nBounds.Y = lBounds.Bottom + info.HorizontalSpace / 2 -
									nBounds.Height / 2 - info.DistanceToCenter;
								}

								else
								{
									// layout is horizontal
									nBounds.X = lBounds.Right + info.HorizontalSpace / 2 -
									nBounds.Width / 2 - info.DistanceToCenter;
								}
								node.bounds = nBounds;
							}
							else
							{
								// align parent to the hanging assistant
								Rect rBounds = BoundsBySubTree(rightAssistant);
								Rect nBounds = node.bounds;

								if (info.Horizontal)
								{
									// layout is vertical
									nBounds.Y = rBounds.Top - info.HorizontalSpace / 2 -
									nBounds.Height / 2 - info.DistanceToCenter;
								}
								else
								{
									// layout is horizontal
									nBounds.X = rBounds.Left - info.HorizontalSpace / 2 -
									nBounds.Width / 2 - info.DistanceToCenter;
								}
								node.bounds = nBounds;
							}
						}
						else if (node.childNodes.Count > 0)
						{
							// center parent between its children
							List<TreeNode> childNodes = node.childNodes;
							Rect bound = childNodes[0].bounds;
							for (int k = 1; k < childNodes.Count; k++)
								bound.Union(childNodes[k].bounds);

							Rect nodeBounds = node.bounds;
							if (info.Horizontal)
								nodeBounds = Interop.Inflate(nodeBounds, 0, (bound.Top + bound.Bottom) / 2 - (nodeBounds.Height / 2));
							else
								nodeBounds = Interop.Inflate(nodeBounds, (bound.Left + bound.Right) / 2 - (nodeBounds.Width / 2), 0);
							node.bounds = nodeBounds;
						}
					}

					// Moves this assistant's whole subtree to the middle of the regular siblings,
					// offset by half the spacing on its side.
					if (node.assistantType != AssistantType.None && info.AlternateByChild)
					{
						// find the siblings that are not assistants
						List<TreeNode> assistants = new List<TreeNode>();
						if (node.parentNode != null)
						{
							foreach (TreeNode child in node.parentNode.childNodes)
							{
								if (child.assistantType == AssistantType.None)
									assistants.Add(child);
							}
						}

						// align this assistant to the siblings that are not assistants
						if (assistants.Count > 0)
						{
							Rect aBounds = assistants[0].bounds;
							for (int k = 1; k < assistants.Count; k++)
								aBounds.Union(assistants[k].bounds);

							Rect bBounds = BoundsBySubTree(node);
							
							if (info.Horizontal)
							{
								// layout is vertical
								double aWid = 0;

								// if top assistant is max bottom - spacing - current top
								// if bottom assistant is max top + spacing - current bottom
								if (node.type == AssistantPosition.Left)
									aWid = aBounds.Top + aBounds.Height / 2 - bBounds.Bottom - info.HorizontalSpace / 2;
								else
									aWid = aBounds.Top + aBounds.Height / 2 - bBounds.Top + info.HorizontalSpace / 2;

								MoveSubTree(node, 0, aWid);
							}
							else
							{
								// layout is horizontal
								double aWid = 0;

								// if left assistant is max right - spacing - current left
								// if right assistant is max left + spacing - current right
								if (node.type == AssistantPosition.Left)
									aWid = aBounds.Left + aBounds.Width / 2 - bBounds.Right - info.HorizontalSpace / 2;
								else
									aWid = aBounds.Left + aBounds.Width / 2 - bBounds.Left + info.HorizontalSpace / 2;

								MoveSubTree(node, aWid, 0);
							}
						}
						else if (node.parentNode != null)
						{
							TreeNode lhanging = hashVByLeft[node.parentNode] as TreeNode;
							TreeNode rhanging = hashVByRight[node.parentNode] as TreeNode;

							if (!(lhanging == null && rhanging == null))
							{
								Rect rBounds = BoundsBySubTree(node);

								if (node.type == AssistantPosition.Right)
								{
									if (rhanging != null)
									{
										// hanging assistant is right
										Rect aBounds = BoundsBySubTree(rhanging);
										if (info.Horizontal)
										{
											// max top - current top
											double r3 = aBounds.Top - rBounds.Top;

											MoveSubTree(node, 0, r3);
										}
										else
										{
											// max left - current left
											double r3 = aBounds.Left - rBounds.Left;

											MoveSubTree(node, r3, 0);
										}
									}
									else if (lhanging != null)
									{
										Rect aBounds = BoundsBySubTree(lhanging);
										if (info.Horizontal)
										{
											// max bottom + distance - current top
											double r31 = aBounds.Bottom + info.HorizontalSpace - rBounds.Top;
											MoveSubTree(node, 0, r31);
										}
										else
										{
											// max right + distance - current left
											double r31 = aBounds.Right + info.HorizontalSpace - rBounds.Left;
											MoveSubTree(node, r31, 0);
										}
									}
								}
								else
								{
									if (lhanging != null)
									{
										// hanging assistant is left
										Rect aBounds = BoundsBySubTree(lhanging);
										if (info.Horizontal)
										{
											// max bottom - current bottom
											double r3 = aBounds.Bottom - rBounds.Bottom;

											MoveSubTree(node, 0, r3);
										}
										else
										{
											// max right - current right
											double r3 = aBounds.Right - rBounds.Right;

											MoveSubTree(node, r3, 0);
										}
									}
									else if( rhanging != null)
									{
										Rect aBounds = BoundsBySubTree(rhanging);
										if (info.Horizontal)
										{
											// max top - distance - current bottom
											double r31 = aBounds.Top - info.HorizontalSpace - rBounds.Bottom;

											MoveSubTree(node, 0, r31);
										}
										else
										{
											// max left - distance - current right
											double r31 = aBounds.Left - info.HorizontalSpace - rBounds.Right;

											MoveSubTree(node, r31, 0);
										}
									}
								}
							}
						}
					}

					// remember the hanging assistants of the parent
					if (node.assistantType != AssistantType.None && info.AlternateByChild)
					{
						if (node.type == AssistantPosition.Left)
							hashVByLeft[node.parentNode] = node;
						else if (node.type == AssistantPosition.Right)
							hashVByRight[node.parentNode] = node;
					}
				}

				// For each adjacent pair, the right node is always moved by HorizontalSpace minus
				// its gap to its left neighbour, which may pull it closer. It is then pushed
				// further only when some earlier sibling's subtree is nearer than HorizontalSpace.
				// Assistants are skipped.
				for (int ni = 0; ni < group.Count - 1; ++ni)
				{
					for (int ni2 = ni; ni2 >= 0; --ni2)
					{
						// only nodes that are not assistants are spaced apart
						if (group[ni2].assistantType == AssistantType.None && group[ni + 1].assistantType == AssistantType.None)
						{
							// move static nodes for border distance apart from each other
							double groupStep = CalcGroupLevelStep(info, group[ni2], group[ni + 1]);
							if ((ni2 != ni ? groupStep < info.HorizontalSpace : true))
							{
								if (info.Horizontal)
								{
									// layout is vertical
									double wid = info.HorizontalSpace - groupStep;
									MoveSubTree(group[ni + 1], 0, wid);
								}
								else
								{
									// layout is horizontal
									double wid = info.HorizontalSpace - groupStep;
									MoveSubTree(group[ni + 1], wid, 0);
								}
							}
						}
					}
				}
			}

			// traverse the levels and align them by their greatest cross-axis width
			int start, end, diff;
			// Down and Right stack from the root level outward. Up and Left stack from the deepest
			// level, so the root ends on the far side.
			if (info.Direction == TreeLayoutDirections.Right || info.Direction == TreeLayoutDirections.Down)
			{
				start = 0;
				end = tree.Graph.Count;
				diff = 1;
			}
			else
			{
				start = tree.Graph.Count - 1;
				end = -1;
				diff = -1;
			}

			for (int gi = start; gi != end; gi += diff)
			{
				double groupStep = 0;

				List<TreeNode> nodeGroup = tree.Graph[gi];
				for (int ni = 0; ni < nodeGroup.Count; ++ni)
				{
					TreeNode node = nodeGroup[ni];
					double curCrossAxisWidth = 0;
					if (info.Horizontal)
					{
						// layout is vertical
						curCrossAxisWidth = node.bounds.Width;

						double curStep = 0;
						if (info.Direction == TreeLayoutDirections.Left)
						{
							// align to the far edge of the level
							curStep = groupSteps[gi] - curCrossAxisWidth;
						}

						// calculate current offset
						node.bounds = new Rect(
							step + curStep + info.Margins.Width,
							node.bounds.Top + info.Margins.Height,
							node.bounds.Width,
							node.bounds.Height);

					}
					else
					{
						// layout is horizontal
						curCrossAxisWidth = node.bounds.Height;

						double curStep = 0;
						if (info.Direction == TreeLayoutDirections.Up)
						{
							// align to the far edge of the level
							curStep = groupSteps[gi] - curCrossAxisWidth;
						}

						// calculate current offset
						node.bounds = new Rect(
							node.bounds.Left + info.Margins.Width,
							step + curStep + info.Margins.Height,
							node.bounds.Width,
							node.bounds.Height);
					}

					groupStep = Math.Max(groupStep, curCrossAxisWidth);
				}

				// Each level's band is as thick as its thickest node plus VerticalSpace.
				step += groupStep + info.VerticalSpace;
			}

			// Shifts the whole tree so the root's top-left matches its original position. This
			// replaces the margin offset applied above.
			if (info.KeepRootPosition)
			{
				// move root node to its original position
				Rect rb = tree.Root.bounds;
				double wid = bounds.Left - rb.Left;
				double hei = bounds.Top - rb.Top;
				MoveSubTree(tree.Root, wid, hei);
			}

			// final
			tree.Visit(tree.Root, new MethodCallVisitor(UpdateFinalNodes));

			if (progress != null)
				progress(steps, steps);
			return true;
		}

		/// <summary>
		/// Returns the subtree bounds, including children nodes.
		/// </summary>
		/// <param name="n">Root node.</param>
		/// <returns>Bounds enclosing all nodes in the subtree.</returns>
		private Rect BoundsBySubTree(TreeNode n)
		{
			// Rect.Empty is tested so that the first node's bounds seed the union rather than
			// merging with the empty rectangle.
			Rect r = Rect.Empty;
			Stack<TreeNode> es = new Stack<TreeNode>();
			es.Push(n);
			while (es.Count > 0)
			{
				TreeNode e = es.Pop();
				if (r.IsEmpty)
					r = e.bounds;
				else
					r.Union(e.bounds);
				foreach (TreeNode c in e.childNodes)
					es.Push(c);
			}

			return r;
		}


		/// <summary>
		/// Returns the smallest gap between two sibling subtrees, compared level by level. The gap
		/// between the two nodes themselves is the starting value. For example, nodes 10 apart
		/// whose children at one level are only 2 apart give 2.
		/// </summary>
		private double CalcGroupLevelStep(
			TreeLayoutInfo info,
			TreeNode node1,
			TreeNode node2)
		{
			double minSpace = 0;

			bool vertical = info.Horizontal;

			// get minimal border distance
			if (vertical)
				minSpace = node2.bounds.Top - node1.bounds.Bottom;
			else
				minSpace = node2.bounds.Left - node1.bounds.Right;

			// calculate groups assigned to node siblings
			Dictionary<int, List<TreeNode>> groups1 = new Dictionary<int, List<TreeNode>>();
			Dictionary<int, List<TreeNode>> groups2 = new Dictionary<int, List<TreeNode>>();
			Sort(node1, groups1);
			Sort(node2, groups2);

			// compare the bounds of overlapping node groups
			foreach (int key in groups1.Keys)
			{
				if (groups2.ContainsKey(key))
				{
					List<TreeNode> array1 = groups1[key];
					List<TreeNode> array2 = groups2[key];

					double endOfTopPart = Double.MinValue;
					for (int i = 0; i < array1.Count; i++)
						if (vertical)
							endOfTopPart = Math.Max(endOfTopPart, array1[i].bounds.Bottom);
						else
							endOfTopPart = Math.Max(endOfTopPart, array1[i].bounds.Right);

					double startOfBottomPart = Double.MaxValue;
					for (int i = 0; i < array2.Count; i++)
						if (vertical)
							startOfBottomPart = Math.Min(startOfBottomPart, array2[i].bounds.Top);
						else
							startOfBottomPart = Math.Min(startOfBottomPart, array2[i].bounds.Left);

					// calculate max level step
					double d3 = startOfBottomPart - endOfTopPart;
					// Only levels present in both subtrees are compared, and only smaller gaps can
					// replace the result.
					if (d3 < minSpace && array1.Count > 0 && array2.Count > 0)
						minSpace = d3;
				}
			}

			return minSpace;
		}

		/// <summary>
		/// Groups a subtree's nodes by their level number, recursively, appending each to that
		/// level's list.
		/// </summary>
		private void Sort(TreeNode n, Dictionary<int, List<TreeNode>> hash)
		{
			int i = n.level;
			List<TreeNode> array = null;
			if (hash.ContainsKey(i))
				array = hash[i];
			else
			{
				array = new List<TreeNode>();
				hash[i] = array;
			}
			array.Add(n);
			
			foreach (TreeNode node in n.childNodes)
				Sort(node, hash);
		}
		
		/// <summary>
		/// Moves the tree.
		/// </summary>
		/// <param name="node">Root node.</param>
		/// <param name="wid">X offset.</param>
		/// <param name="hei">Y offset.</param>
		private void MoveSubTree(TreeNode node, double wid, double hei)
		{
			// The offsets go through the visitor arguments because the visit callback takes only
			// the node and the visitor.
			MethodCallVisitor mc = new MethodCallVisitor(OffsetNode);
			mc.SetArg(TREE_STEP, wid);
			mc.SetArg(STEP, hei);
			tree.Visit(node, mc);
		}

		/// <summary>
		/// Moves the tree.
		/// </summary>
		/// <param name="n">Current node.</param>
		/// <param name="mc">Offset: arg1 is x, arg2 is y.</param>
		private void OffsetNode(TreeNode n, MethodCallVisitor mc)
		{
			Rect r = n.bounds;
			double w = (double)mc.GetArg(TREE_STEP);
			double h = (double)mc.GetArg(STEP); // visitor call args
			n.bounds = Interop.Inflate(r, w, h);
		}

		
		/// <summary>
		/// Updates the final node bounds.
		/// </summary>
		/// <param name="n">Current node.</param>
		/// <param name="mc">Visitor call args, not used</param>
		private void UpdateFinalNodes(TreeNode n, MethodCallVisitor mc)
		{
			// save calculated nodes to the graph
			n.middle.bounds = n.bounds;
		}
	}
}
