using System.Collections.Generic;

namespace IxvoTran.Graphs {
	/// <summary>
	/// A PQ-tree used to test consecutive arrangements of leaves.
	/// </summary>
	public class PQTree<T> {
		private Node root;   
		private Node consolidatePRoot;   
		private List<Node> consolidateEligibleNodes;   
		private List<Node> consolidatedNodes;   
		
		/// <summary>
		/// PQTree constructor
		/// </summary>
		public PQTree() {
			Init();
		}

		
		private void Init() {
			// consolidateEligibleNodes is non-null only after a reduction has run, so the
			// constructor skips the reset.
			if (consolidateEligibleNodes != null) {
				Reinit();
				consolidateEligibleNodes = null;
			}
			consolidatedNodes = new List<Node>();
			root = new Node();
		}

		
		/// <summary>
		/// Gets or sets the root Node of this PQTree.
		/// </summary>
		public Node Root {
			get { return root; }
			set { root = value; }
		}


		/// <summary>
		/// Reinitialize the tree.
		/// </summary>
		public void Reinit() {
			foreach (Node node in consolidatedNodes) {
				node.Reinit();
			}

			if (consolidateEligibleNodes != null) {
				foreach (Node node in consolidateEligibleNodes) {
					node.Reinit();
				}
			}
		}

		/// <summary>
		/// Consolidate, apply the PQTree reduction algorithm.
		/// </summary>
		/// <param name="s">List of the elements to be consolidated.</param>
		/// <returns>The root of the reduced subtree, or null if the reduction failed.</returns>
		public Node Reduction(List<Node> s) {
			// Keep the nodes being reduced so that Reinit, now and after a failure, can clear
			// their marks as well.
			consolidateEligibleNodes = s;
			// Clears labels, counts and marks left over from the previous reduction before
			// bubbling starts.
			Reinit();

			Node reducedList = null;
			if (Bubble(s)) {
				reducedList = Reduce(s);
			}

			// rollback on failure of reduction
			if (reducedList == null) {
				// On failure the marks are cleared and the tree keeps its root.
				Reinit();
			}
			return reducedList;
		}
		
		
		/// <summary>
		/// Bubbles blocked leaves up to the root node
		/// </summary>
		/// <param name="s">Node list</param>
		/// <returns>False if the bubbling failed.</returns>
		public bool Bubble(List<Node> s) {
			Queue<Node> bubbleCandidates = new Queue<Node>();
			int blocked = 0;
			int blockedNodes = 0;
			int rootFound = 0;

			foreach (Node n in s) {
				bubbleCandidates.Enqueue(n);
			}

			List<Node> blockedLeaves = new List<Node>();
			// Bubbling keeps going while more than one thing is still open: queued candidates,
			// separate blocked groups, or a root that was reached. Once only one is left, every
			// pertinent node hangs under one common node or one blocked run.
			while (bubbleCandidates.Count + blocked + rootFound > 1) {
				// Nothing is queued, but blocked groups or a reached root still count above one.
				// No further parent can be found, so the leaves cannot be brought under a single
				// subtree.
				if(bubbleCandidates.Count == 0)
					return false;
				
				Node x = bubbleCandidates.Dequeue();

				// Only nodes that are not queued get a leaf count of 1 here. Parents that were
				// queued as bubble candidates keep whatever count they already have.
				if (!x.Queued) {
					x.PertinentLeafCount = 1;
				}
				
				x.MarkBlocked();
				List<Node> blockedSiblings = x.GetBlockedSiblings();
				List<Node> unblockedSiblings = x.GetUnblockedSiblings();
				
				if (unblockedSiblings.Count > 0) {
					Node unblockedSib = unblockedSiblings[0];
					// Inside a Q-node only the endmost children keep a valid parent link. An
					// unblocked neighbour has a valid parent, and x takes that parent over.
					x.Parent = unblockedSib.Parent;
					x.MarkUnblocked();
				}
				else if (x.ImmediateSiblings == null || x.ImmediateSiblings.Count < 2) {
					x.MarkUnblocked();
				}
				
				if (!x.Blocked) {
					Node xParent = x.Parent;
					List<Node> blockedSiblingMCS = new List<Node>(0);
					if (blockedSiblings.Count > 0) {
						//	Remove all blocked siblings in the MCS to B, and make them children of x's parent
						blockedSiblingMCS = x.GetMaximalConsecutiveBlockedSiblings();
						foreach (Node n in blockedSiblingMCS) {
							n.MarkUnblocked();
							n.Parent = xParent;
							xParent.PertinentChildCount++;
						}
					}
					
					if (xParent == null) {
						rootFound = 1;
					}
					else {
						xParent.PertinentChildCount++;
						if (xParent.Unmarked) {
							bubbleCandidates.Enqueue(xParent);
							xParent.MarkQueued();
						}
					}
					// Decrease number of blocked and MCS'd blocked siblings
					blocked -= blockedSiblings.Count;
					blockedNodes -= blockedSiblingMCS.Count;
				}
				else {
					blockedLeaves.Add(x);
					// Each blocked node adds one group, and every blocked neighbour it touches
					// merges into that group. For example, x with two blocked neighbours gives
					// blocked + 1 - 2, so three groups become one.
					blocked = blocked + 1 - blockedSiblings.Count;
					blockedNodes++;
				}
			}
			
			// Two or more separate blocked runs cannot be joined under one parent, so the
			// pertinent leaves cannot be consecutive.
			if (blocked > 1) {
				return false; // prune
			}
			
			// A single blocked run of several nodes has no real parent that bubbling reached. A
			// temporary pseudo-root Q-node is built over the run so the reduction has one node to
			// finish at.
			if (blocked == 1 && blockedNodes > 1) {
				Node root = new Node();
				root.PertinentChildCount = blockedNodes;
				root.SetPseudoRoot(blockedLeaves);
			}
			return true;
		}

		/// <summary>
		/// Reduced graph consisting of the specified elements
		/// </summary>
		/// <param name="s">Element list</param>
		/// <returns>The root of the reduced subtree, or null if no template applies.</returns>
		public Node Reduce(List<Node> s) {
			Queue<Node> reductionCandidates = new Queue<Node>();
			foreach(Node n in s) {
				reductionCandidates.Enqueue(n);
				n.PertinentLeafCount = 1;
			}
			
			while (reductionCandidates.Count > 0) {
				Node x = reductionCandidates.Dequeue();
				consolidatedNodes.Add(x);
				
				// A node is the pertinent root when it holds every leaf of s. A single-leaf s is
				// its own root, because of the s.Count != 1 test. Every other node passes its leaf
				// count up and goes through the non-root templates.
				if (x.PertinentLeafCount < s.Count && s.Count != 1) {
					Node xParent = x.Parent;
					xParent.PertinentLeafCount = xParent.PertinentLeafCount + x.PertinentLeafCount;
					xParent.PertinentChildCount--;
					// The parent is queued only after all its pertinent children are processed, so
					// its templates see the final labels of its children.
					if (xParent.PertinentChildCount == 0)
						reductionCandidates.Enqueue(xParent);

					// The non-root templates are tried in this order, and the first one that
					// matches is used. If none matches, the reduction fails. P2, P4, P6 and Q3
					// apply only at the pertinent root.
					if (!TemplateL1(x))
						if (!TemplateP1(x))
							if (!TemplateP3(x))
								if (!TemplateP5(x))
									if (!TemplateQ1(x))
										if(!TemplateQ2(x))
											return null;
				}
				else {
					// The root is recorded before the templates run. P2, P4 and P6 may replace it
					// with the node they create or promote.
					consolidatePRoot = x;
					if (!TemplateL1(x))
						if (!TemplateP1(x))
							if (!TemplateP2(x))
								if (!TemplateP4(x))
									if (!TemplateP6(x))
										if (!TemplateQ1(x))
											if (!TemplateQ2(x))
												if (!TemplateQ3(x))
													return null;
				}
			}

			// The result is the node set by the last root template. It is null only when Reduce is
			// called on an empty s.
			return consolidatePRoot;
		}


		/// <summary>
		/// Apply L1 template
		/// </summary>
		/// <param name="lNode">Node to apply the template to</param>
		/// <returns>True if template successfull applied.</returns>
		public bool TemplateL1(Node lNode) {
			if (!lNode.HasChildren()) {
				lNode.Label = NodeLabel.Full;
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Apply P1 template
		/// </summary>
		/// <param name="pNode">Node to apply the template to</param>
		/// <returns>True if template successfull applied.</returns>
		public bool TemplateP1(Node pNode) {
			// For a P-node, all children being full also holds when it has no children at all (0
			// == 0). A leaf is already caught by TemplateL1, which runs first.
			if (pNode.Type == NodeType.PNode && pNode.Children == pNode.FullChildren) {
				pNode.Label = NodeLabel.Full;
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Apply P2 template
		/// </summary>
		/// <param name="pNode">Node to apply the template to</param>
		/// <returns>True if the template was successfully applied.</returns>
		public bool TemplateP2(Node pNode) {
			if (pNode.Type == NodeType.PNode)
				if (pNode.PartialChildren == 0 && pNode.FullChildren != 0)
					if (pNode.FullChildren > 1 && pNode.EmptyChildren > 0) {
						Node newPartialNode = new Node();
						newPartialNode.Label = NodeLabel.Full;
						pNode.MoveFullChildrenTo(newPartialNode);
						pNode.AddChild(newPartialNode);
						consolidatePRoot = newPartialNode;
					}
					else
						consolidatePRoot = pNode.GetFirstFullChild();
				else
					return false;
			else
				return false;

			return true;
		}
		
		/// <summary>
		/// Apply P3 template
		/// </summary>
		/// <param name="pNode">Node to apply the template to</param>
		/// <returns>True if the template was successfully applied.</returns>
		public bool TemplateP3(Node pNode) {
			if (pNode.Type == NodeType.PNode)
				if (pNode.PartialChildren == 0 && pNode.FullChildren != 0) {
					// Save pNode's parent for later
					Node pParent = pNode.Parent;

					// Create new QNode with pNode's full children
					Node qNode = new Node();
					qNode.Type = NodeType.QNode;
					qNode.Label = NodeLabel.Partial;
					// Two or more full children are grouped under one full P-node, so the new
					// Q-node gets exactly one full end.
					if (pNode.FullChildren > 1) {
						Node newPartialNode = new Node();
						newPartialNode.Label = NodeLabel.Full;
						pNode.MoveFullChildrenTo(newPartialNode);
						qNode.AddChild(newPartialNode);
					}
					else {
						Node singleFullChild = pNode.GetFirstFullChild();
						pNode.RemoveChild(singleFullChild);
						qNode.AddChild(singleFullChild);
					}

					// Put new QNode is pNode's place under its parent
					pParent.ReplaceChild(pNode, qNode);

					// Add the empty child or children to the new QNode
					if (pNode.EmptyChildren > 1) {
						Node oldPNode = pNode;
						pNode.Reinit(false);
						qNode.AddChild(oldPNode);
					} else {
						Node emptyChild = pNode.GetFirstEmptyChild();
						pNode.RemoveChild(emptyChild);
						qNode.AddChild(emptyChild);
					}
				}
				else
					return false;
			else
				return false;
			return true;
		}
		
		/// <summary>
		/// Apply P4 template
		/// </summary>
		/// <param name="pNode">Node to apply the template to</param>
		/// <returns>True if the template was successfully applied.</returns>
		public bool TemplateP4(Node pNode) {
			if (pNode.Type == NodeType.PNode && pNode.PartialChildren == 1)
			{
				// The single partial child is a Q-node. The full children are appended at its full
				// end.
				Node theQ = pNode.GetPartialChild(0);
				if (pNode.FullChildren > 0) {
					if (pNode.FullChildren > 1) {
						Node newPartialNode = new Node();
						newPartialNode.Label = NodeLabel.Full;
						pNode.MoveFullChildrenTo(newPartialNode);
						theQ.AddChild(newPartialNode);
					}
					else {
						Node singleFullChild = pNode.GetFirstFullChild();
						pNode.RemoveChild(singleFullChild);
						theQ.AddChild(singleFullChild);
					}
				}
				
				// If only the partial Q-node is left, pNode is collapsed. It is either replaced
				// under its parent or, as the root, the Q-node takes its place.
				if (pNode.Children == 1) {
					if (pNode.Parent != null) {
						// A parent that was destroyed by an earlier template cannot take a
						// ReplaceChild. Instead pNode takes over the Q-node's contents.
						if (pNode.Parent.Destroyed)
							pNode.BecomeChild(theQ);
						else {
							pNode.Parent.ReplaceChild(pNode, theQ);
							pNode.Destroy();
							consolidatePRoot = theQ;
						}
					}
					else {
						theQ.Parent = null;
						this.Root = theQ;
						consolidatePRoot = theQ;
					}
				}
				else
					consolidatePRoot = theQ;
			}
			else
				return false;
			return true;
		}
		
		/// <summary>
		/// Apply P5 template
		/// </summary>
		/// <param name="pNode">Node to apply the template to</param>
		/// <returns>True if the template was successfully applied.</returns>
		public bool TemplateP5(Node pNode) {
			if (pNode.Type == NodeType.PNode && pNode.PartialChildren == 1) {
				Node parent = pNode.Parent;
				Node theQ = pNode.GetPartialChild(0);
				pNode.RemoveChild(theQ);
				if (pNode.FullChildren > 0) {
					if (pNode.FullChildren > 1) {
						Node newPartialNode = new Node();
						newPartialNode.Label = NodeLabel.Full;
						pNode.MoveFullChildrenTo(newPartialNode);
						theQ.AddChild(newPartialNode);
					}
					else {
						Node singleFullChild = pNode.GetFirstFullChild();
						pNode.RemoveChild(singleFullChild);
						theQ.AddChild(singleFullChild);
					}
				}
				parent.ReplaceChild(pNode, theQ);
				// The empty children decide what goes on the Q-node's empty end: none, the single
				// empty child, or pNode itself as a P-node holding all of them.
				switch (pNode.EmptyChildren) {
					case 0:
						pNode.Destroy();
						break;
					case 1:
						Node theEmpty = pNode.GetFirstEmptyChild();
						pNode.RemoveChild(theEmpty);
						theQ.AddChild(theEmpty);
						pNode.Destroy();
						break;
					default:
						pNode.Reinit(false);
						theQ.AddChild(pNode);
						break;
				}
			}
			else
				return false;
			return true;
		}
		
		/// <summary>
		/// Apply P6 template
		/// </summary>
		/// <param name="pNode">Node to apply the template to</param>
		/// <returns>True if the template was successfully applied.</returns>
		public bool TemplateP6(Node pNode) {
			if (pNode.Type == NodeType.PNode && pNode.PartialChildren == 2) {
				Node q1 = pNode.GetPartialChild(0);
				Node q2 = pNode.GetPartialChild(1);
				// Both partial Q-nodes must have their full children at an end, so they can be
				// joined full end to full end.
				if (q1.FullChildrenAreEndMost() && q2.FullChildrenAreEndMost()) {
					// q1 becomes the merged node and carries pNode's pertinent leaf count.
					q1.PertinentLeafCount = pNode.PertinentLeafCount;
					if (pNode.FullChildren > 0) {
						if (pNode.FullChildren > 1) {
							Node newPartialNode = new Node();
							newPartialNode.Label = NodeLabel.Full;
							pNode.MoveFullChildrenTo(newPartialNode);
							q1.AddChild(newPartialNode);
						}
						else {
							Node singleFullChild = pNode.GetFirstFullChild();
							pNode.RemoveChild(singleFullChild);
							q1.AddChild(singleFullChild);
						}
					}
					
					if (q1.Label == NodeLabel.Partial) {
						if (q2.Label == NodeLabel.Partial) {
							NodePair q2EndMostNodes = q2.EndMostChildren;
							NodePair q1EndMostNodes = q1.EndMostChildren;
							if(q2EndMostNodes.Count == 2) {
								if(q1EndMostNodes.Count == 2) {
									Node q2CE1 = null;
									Node q2CE2 = null;
									for (int i = 0; i < q2EndMostNodes.Count; i++) {
										Node n = q2EndMostNodes[i];
										if (n.CheckLabelDirected(null, NodeLabel.Full))
											q2CE1 = n;
										else if (n.CheckLabelDirected(null, NodeLabel.Empty))
											q2CE2 = n;
									}
									
									Node q1CE1 = null;
									Node q1CE2 = null;
									for (int i = 0; i < q1EndMostNodes.Count; i++) {
										Node n = q1EndMostNodes[i];
										if (n.CheckLabelDirected(null, NodeLabel.Full))
											q1CE1 = n;
										else if (n.CheckLabelDirected(null, NodeLabel.Empty))
											q1CE2 = n;
									}

									// The merge happens only when both Q-nodes have one full end
									// and one empty end.
									if (q2CE1 != null && q2CE2 != null && q1CE1 != null && q1CE2 != null)
									{
										// Relink the nodes
										q2CE1.Parent = q1;
										q2CE2.Parent = q1;
										q2CE1.ImmediateSiblings.Add(q1CE1);
										q1CE1.ImmediateSiblings.Add(q2CE1);
										q1EndMostNodes.Remove(q1CE1);
										q1EndMostNodes.Add(q2CE2);
										q2EndMostNodes.Remove(q2CE1);
										q2EndMostNodes.Remove(q2CE2);
										
										// Combine q2->q1
										q2.MoveFullChildrenTo(q1);
										pNode.RemoveChild(q2);
									}
								}
							}
						}
					}
					
					// q2 is destroyed only once the merge above has detached it from pNode.
					if (q2.Parent == null)
						q2.Destroy();
					if (pNode.Children == 1) {
						if (pNode.Parent != null) {
							if (pNode.Parent.Destroyed)
								pNode.BecomeChild(q1);
							else {
								pNode.Parent.ReplaceChild(pNode, q1);
								pNode.Destroy();
								consolidatePRoot = q1;
							}
						}
						else {
							q1.Parent = null;
							this.Root = q1;
							consolidatePRoot = q1;
						}
					}
					else
						consolidatePRoot = q1;
				}
				else
					return false;
			}
			else
				return false;
			return true;
		}
		
		/// <summary>
		/// Apply Q1 template
		/// </summary>
		/// <param name="qNode">Node to apply the template to</param>
		/// <returns>True if the template was successfully applied.</returns>
		public bool TemplateQ1(Node qNode) {
			// A pseudo-root is never labeled full. It stands for only part of a real Q-node's
			// children.
			if (qNode.Type == NodeType.QNode && !qNode.PseudoRoot && qNode.ChildrenAreFull()) {
				qNode.Label = NodeLabel.Full;
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Apply Q2 template
		/// </summary>
		/// <param name="qNode">Node to apply the template to</param>
		/// <returns>True if the template was successfully applied.</returns>
		public bool TemplateQ2(Node qNode) {
			if (qNode.Type == NodeType.QNode && !qNode.PseudoRoot && qNode.PartialChildren <= 1)
				if (qNode.FullChildrenAreAdjacent() && !(qNode.EndMostChildrenAreEmptyOrPartial() && qNode.FullChildren != 0)) {
					qNode.Label = NodeLabel.Partial;
					if (qNode.PartialChildren == 1) {
						Node singlePartialChild = qNode.GetPartialChild(0);
						// A single partial child has to touch the full block. If there are no full
						// children, it has to sit at an end of the Q-node.
						if (!qNode.FullChildrenAreAdjacentTo(singlePartialChild)) {
							return false;
						}

						NodePair endmostChildren = qNode.EndMostChildren;
						if (qNode.FullChildren == 0) {
							if (!endmostChildren.Contains(singlePartialChild)) {
								return false;
							}
						}
						if (!singlePartialChild.FullChildrenAreEndMost()) {
							return false;
						}
						// The partial child's children are spliced into this Q-node, with its full
						// side toward the full block.
						qNode.AbsorbPartialChild(singlePartialChild);
					}
				}
				else {
					return false;
				}
			else
				return false;
			return true;
		}
		
		/// <summary>
		/// Apply Q3 template
		/// </summary>
		/// <param name="qNode">Node to apply the template to</param>
		/// <returns>True if the template was successfully applied.</returns>
		public bool TemplateQ3(Node qNode) {
			if (qNode.Type == NodeType.QNode && qNode.PartialChildren <= 2)
				if (qNode.PseudoRoot || (!qNode.PseudoRoot && qNode.EndMostChildrenAreEmptyOrPartial())) {
					qNode.Label = NodeLabel.Partial;
					if (qNode.PartialChildren == 1) {
						Node singlePartialChild = qNode.GetPartialChild(0);
						if (!qNode.FullChildrenAreAdjacentTo(singlePartialChild)) {
							return false;
						}
						
						if (!singlePartialChild.FullChildrenAreEndMost()) {
							return false;
						}
						
						// A pseudo-root stands for an interior part of a real Q-node, so any
						// partial child has to be at that part's ends.
						if (qNode.PseudoRoot && !qNode.PartialChildrenAtEnds()) {
							return false;
						}
						
						qNode.AbsorbPartialChild(singlePartialChild);
					} else if (qNode.PartialChildren == 2) {
						Node partialChild1 = qNode.GetPartialChild(0);
						Node partialChild2 = qNode.GetPartialChild(1);
						if (qNode.FullChildren == 0) {
							// With no full children, the two partial children have to be adjacent,
							// apart from any direction indicators between them.
							if (!partialChild1.SiblingOf(partialChild2)) {
								return false;
							}
						}
						
						if (!partialChild1.FullChildrenAreEndMost() || !partialChild2.FullChildrenAreEndMost()) {
							return false;
						}
						
						if (!qNode.FullChildrenAreAdjacentTo(partialChild1) || !qNode.FullChildrenAreAdjacentTo(partialChild2)) {
							return false;
						}
						
						if (qNode.PseudoRoot) {
							if (!qNode.PartialChildrenAtEnds()) {
								return false;
							}
						}
						
						qNode.AbsorbPartialChild(partialChild1);
						qNode.AbsorbPartialChild(partialChild2);
					}
					// The pseudo-root was only a temporary frame over the blocked run, so it is
					// destroyed once its children are absorbed.
					if (qNode.PseudoRoot)
						qNode.Destroy();
				}
				else
					return false;
			else
				return false;
			return true;
		}

		/// <summary>
		/// Print the tree structure.
		/// </summary>
		public void Print() {
			Print("");
		}
		
		/// <summary>
		/// Print the tree structure.
		/// </summary>
		/// <param name="prefix">Prefix each line with this string</param>
		public void Print(string prefix) {
		}
	
		
		/// <summary>
		/// A node of the PQTree.
		/// </summary>
		public class Node {
			private NodeType type;
			private T readOnlyData;
			private Node parent;
			internal NodePair siblingLinks;
			private NodePair endMostChildren;
			private Node childLink;
			private Node prevPSibling;
			private Node nextPSibling;
			private int children;
			private Node fullChildHead;
			private Node fullLeafUpLink;
			private Node fullLeafDownLink;
			private int fullChildren;
			private Node partialLinkHead;
			private Node partialLinkPrev;
			private Node partialLinkNext;
			private int partialChildren;
			private int pertinentChildCount;
			private int pertinentLeafCount;
			private NodeLabel label;
			private bool blocked;
			private bool queued;
			private bool pseudoRoot;
			private bool destroyed;
			private bool readInReverseDirection;

			/// <summary>
			/// Create a new PQTree Node.
			/// </summary>
			public Node() { Init(NodeType.PNode); }

			/// <summary>
			/// Create a new PQTree Node.
			/// </summary>
			/// <param name="data">The readonly data this node contains.</param>
			public Node(T data) { Init(NodeType.PNode); readOnlyData = data; }
			
			/// <summary>
			/// Create a new PQTree Node.
			/// </summary>
			/// <param name="type">The type of a new node.</param>
			/// <param name="data">The readonly data this node contains.</param>
			public Node(NodeType type, T data) { Init(type); readOnlyData = data;
				if (type == NodeType.DirectionIndicator) {
					siblingLinks = new NodePair(-1);
					readInReverseDirection = false;
				}
			}

			
			
			/// <summary>
			/// Initialize the node
			/// </summary>
			/// <param name="nodeType">The type of the node</param>
			public void Init(NodeType nodeType) {
				type = nodeType;
				readOnlyData = default(T);
				parent = null;
				siblingLinks = null;
				endMostChildren = null;
				childLink = null;
				prevPSibling = null;
				nextPSibling = null;
				children = 0;
				fullChildHead = null;
				fullLeafUpLink = null;
				fullLeafDownLink = null;
				fullChildren = 0;
				partialLinkHead = null;
				partialLinkPrev = null;
				partialLinkNext = null;
				partialChildren = 0;
				pertinentChildCount = 0;
				pertinentLeafCount = 0;
				label = NodeLabel.Empty;
				blocked = false;
				queued = false;
				pseudoRoot = false;
				destroyed = false;
			}
			
			/// <summary>
			/// Remove children and all links
			/// </summary>
			public void Destroy() {
				// A pseudo-root keeps its type, label and endmost list when it is destroyed. Only
				// its links and counts are cleared. Any other node is reset completely to an empty
				// Q-node.
				if (pseudoRoot) {
					parent = null;
					siblingLinks = null;
					prevPSibling = null;
					nextPSibling = null;
					fullLeafUpLink = null;
					fullLeafDownLink = null;
					partialLinkPrev = null;
					partialLinkNext = null;
					children = 0;
					partialChildren = 0;
					pertinentChildCount = 0;
					pertinentLeafCount = 0;
					childLink = null;
					partialLinkHead = null;
					queued = false;
				}
				else
					Init(NodeType.QNode);
				// Destroyed is set in both cases. Templates check it before calling ReplaceChild
				// on a parent.
				destroyed = true;
			}

		
			/// <summary>
			/// Reinit this node and its parent node (if exists).
			/// </summary>
			public void Reinit() { Reinit(true); }

			/// <summary>
			/// Reinit this node, and optionally its parent.
			/// </summary>
			/// <param name="reinitParent">Specifies whether to reinit the parent node.</param>
			public void Reinit(bool reinitParent) {
				Label = NodeLabel.Empty;
				queued = false;
				blocked = false;
				pertinentChildCount = 0;
				pertinentLeafCount = 0;
				// The reset moves up the parent chain only while the parent still holds reduction
				// state. It therefore stops at the first parent that is already clean.
				if (reinitParent && parent != null && (parent.label != NodeLabel.Empty || parent.queued || parent.blocked
				       || parent.pertinentChildCount != 0 || parent.pertinentLeafCount != 0
				       || parent.fullChildren != 0 || parent.partialChildren != 0))
					parent.Reinit();
			}
			
			/// <summary>
			/// Get the list of blocked siblings
			/// </summary>
			/// <returns>Blocked sibling list</returns>
			public List<Node> GetBlockedSiblings() {
				List<Node> blockedSiblings = new List<Node>();
				
				if (siblingLinks != null) {
					// The neighbour found through index 1 is checked first, then the one through
					// index 0. Direction indicators are skipped in both cases.
					Node leftNS = GetNonDirectedSibling(siblingLinks[1]);
					if (leftNS != null)
						if (leftNS.Blocked)
							blockedSiblings.Add(leftNS);
					
					leftNS = GetNonDirectedSibling(siblingLinks[0]);
					if (leftNS != null)
						if (leftNS.Blocked)
							blockedSiblings.Add(leftNS);
				}
				return blockedSiblings;
			}
			
			/// <summary>
			/// Get the list of unblocked siblings
			/// </summary>
			/// <returns>Unblocked sibling list</returns>
			public List<Node> GetUnblockedSiblings() {
				List<Node> unblockedSiblings = new List<Node>();
				
				if (siblingLinks != null) {
					Node leftNS = GetNonDirectedSibling(siblingLinks[1]);
					// If there is no real node beyond the direction indicators on a side, the
					// outermost indicator counts as an unblocked sibling.
					if (leftNS == null) {
						leftNS = GetEndMostDirectedSibling(siblingLinks[1]);
						if (leftNS != null)
							unblockedSiblings.Add(leftNS);
					}
					else
						if (!leftNS.Blocked && leftNS.parent != null && !leftNS.parent.Destroyed)
							unblockedSiblings.Add(leftNS);
					
					leftNS = GetNonDirectedSibling(siblingLinks[0]);
					if (leftNS == null) {
						leftNS = GetEndMostDirectedSibling(siblingLinks[0]);
						if (leftNS != null)
							unblockedSiblings.Add(leftNS);
					}
					else
						if (!leftNS.Blocked && leftNS.parent != null)
							if (!leftNS.parent.Destroyed)
								unblockedSiblings.Add(leftNS);
				}
				return unblockedSiblings;
			}
			
			/// <summary>
			/// Get the end most directed sibling
			/// </summary>
			/// <param name="otherSide">Sibling on the other side</param>
			/// <returns>End most directed sibling on a side</returns>
			public Node GetEndMostDirectedSibling(Node otherSide) {
				// This walks away from otherSide along the chain. It returns the last direction
				// indicator when the end is reached on one. It returns null if the end is a normal
				// node.
				Node node = null;
				if (siblingLinks.GetOther(otherSide) != null)
					node = siblingLinks.GetOther(otherSide).GetEndMostDirectedSibling(this);
				else if (type == NodeType.DirectionIndicator)
					node = this;
				return node;
			}

			/// <summary>
			/// Get the non directed sibling
			/// </summary>
			/// <param name="otherSide">Sibling on the other side</param>
			/// <returns>Unblocked sibling on a side</returns>
			public Node GetNonDirectedSibling(Node otherSide) {
				Node node = null;
				// Direction indicators are skipped by following the chain until a normal node or
				// the end of the chain is reached.
				if (siblingLinks.GetOther(otherSide) != null)
					node = siblingLinks.GetOther(otherSide).Type != NodeType.DirectionIndicator ?
						siblingLinks.GetOther(otherSide) : siblingLinks.GetOther(otherSide).GetNonDirectedSibling(this);
				return node;
			}
			
			/// <summary>
			/// Set the node as a pseudo root of a PQTree
			/// </summary>
			/// <param name="blockedList">The blocked nodes to place under the pseudo root.</param>
			public void SetPseudoRoot(List<Node> blockedList) {
				// Setting Type to QNode gives this node a new, empty endmost list. AddChild relies
				// on that list.
				Type = NodeType.QNode;
				pseudoRoot = true;
				List<Node> endNodes = new List<Node>(2);
				Node leftN = null;
				foreach (Node n in blockedList) {
					// Blocked nodes with an unblocked neighbour on one side are the two ends of
					// the run. leftN records the link leading out of the run from the first end.
					if (n.Blocked) {
						n.Parent = this;
						for (int i = 0; i <= 1; i++) {
							if (!n.GetNonDirectedSibling(n.siblingLinks[i]).Blocked) {
								if (endNodes.Count == 0)
									leftN = n.siblingLinks[1-i];
								endNodes.Add(n);
								break;
							}
						}
					}
				}
				
				List<Node> between = new List<Node>();
				// The walk needs two ends in endNodes and follows sibling links from the first end
				// to the second. Every node on the way, including the ends, gets this node as
				// parent.
				Node endN1 = endNodes[0];
				between.Add(endN1);
				endN1.Parent = this;
				while (endN1 != endNodes[1]) {
					Node tempLeftN = endN1;
					endN1 = endN1.siblingLinks.GetOther(leftN);
					leftN = tempLeftN;
					between.Add(endN1);
					endN1.Parent = this;
				}
				
				foreach (Node node in between) {
					// updateTree is false, so only the full and partial lists are updated. The
					// real sibling links of the run stay as they are.
					AddChild(node, false);
				}
				
				endMostChildren.Add(between[0]);
				endMostChildren.Add(between[between.Count-1]);
			}
			
			/// <summary>
			/// Get the maximal consecutive blocked siblings
			/// </summary>
			/// <returns>List of maximal consecutive blocked siblings</returns>
			public List<Node> GetMaximalConsecutiveBlockedSiblings() {
				List<Node> mcsNodes = new List<Node>();
				int n;
				for (n=0 ; n<siblingLinks.Count ; n++) {
					Node leftN = this;
					Node tempN;
					// The loop walks out from each side over blocked nodes and direction
					// indicators, collecting only the blocked nodes. It stops at the first
					// unblocked node or at the end of the chain.
					for (Node pn = siblingLinks[n] ; pn != null && (pn.Blocked || pn.Type == NodeType.DirectionIndicator) ; pn = tempN) {
						if (pn.Type != NodeType.DirectionIndicator)
							mcsNodes.Add(pn);
						tempN = pn.siblingLinks.GetOther(leftN);
						leftN = pn;
					}
				}
				return mcsNodes;
			}
			
			/// <summary>
			/// Marks node as pertinent and blocked
			/// </summary>
			public void MarkBlocked() {
				blocked = true;
			}
			
			/// <summary>
			/// Marks node as pertinent and unblocked
			/// </summary>
			public void MarkUnblocked() {
				blocked = false;
			}
			
			/// <summary>
			/// Marks node as queued for bubbling
			/// </summary>
			public void MarkQueued() {
				queued = true;
			}
			
			/// <summary>
			/// States whether all Full children are adjancent
			/// </summary>
			/// <returns>True when all Full children are adjacent</returns>
			public bool FullChildrenAreAdjacent() {
				if (fullChildren == 0) {
					return true;
				}

				// The full head itself is counted. The walk then goes both ways along the sibling
				// chain, counting consecutive full nodes and passing over direction indicators.
				// All full children are adjacent only if the count equals fullChildren.
				int numOfFoundFullNodes = 1;
				Node n;
				for (int i = 0; i < fullChildHead.siblingLinks.Count; i++) {
					n = fullChildHead.siblingLinks[i];
					Node nBefore = fullChildHead;
					while (numOfFoundFullNodes < fullChildren 
						&& 	n != null 
						&& (n.label == NodeLabel.Full || n.Type == NodeType.DirectionIndicator)) {

						if (n.Type != NodeType.DirectionIndicator) {
							numOfFoundFullNodes++;
						}
						Node tN = n.siblingLinks.GetOther(nBefore);
						nBefore = n;
						n = tN;
					}
				}
				return numOfFoundFullNodes == fullChildren;
			}
			
			/// <summary>
			/// States whether this node's Full children are adjancent to the specified node.
			/// </summary>
			/// <param name="node">The node of interest.</param>
			/// <returns>True when this node's Full children are adjacent to the specified node.</returns>
			public bool FullChildrenAreAdjacentTo(Node node) {
				if (fullChildren == 0) {
					return true;
				}
				
				if (FullChildrenAreAdjacent()) {
					// The node is adjacent to the full block if either of its neighbours, passing
					// over direction indicators, is full.
					return node.siblingLinks[0] != null && node.siblingLinks[0].CheckLabelDirected(node, NodeLabel.Full)
							|| node.siblingLinks[1] != null && node.siblingLinks[1].CheckLabelDirected(node, NodeLabel.Full);
				}
				else
					return false;
			}
			
			/// <summary>
			/// Determines whether all Full children of this node are End Most.
			/// </summary>
			/// <returns>True if all Full children are End Most.</returns>
			public bool FullChildrenAreEndMost() {
				if (fullChildren == 0)
					return true;
				if (!FullChildrenAreAdjacent())
					return false;
				
				// For a pseudo-root, the neighbour outside the pseudo-root is used as the
				// direction, so that the label check through indicators points inward.
				for (int i = 0; i < endMostChildren.Count; i++) {
					if (pseudoRoot) {
						Node neb = endMostChildren[i];
						if (neb.siblingLinks[0] != null && neb.siblingLinks[0].parent != this)
							neb = neb.siblingLinks[0];
						else if (neb.siblingLinks[1] != null)
							if (neb.siblingLinks[1].parent != this)
								neb = neb.siblingLinks[1];
						
						if (endMostChildren[i].CheckLabelDirected(neb, NodeLabel.Full))
							return true;
					}
					else
						if (endMostChildren[i].CheckLabelDirected(null, NodeLabel.Full))
							return true;
				}
				return false;
			}
			
			/// <summary>
			/// Determines whether all Partial children of this node are End Most.
			/// </summary>
			/// <returns>True if all Partial children are End Most.</returns>
			public bool PartialChildrenAtEnds() {
				if (partialChildren == 0)
					return true;
				
				// With one partial child it is enough that one end is partial. With two, both ends
				// must be partial.
				if (partialChildren == 1)
				{
					for (int i = 0; i < endMostChildren.Count; i++)
					{
						if (pseudoRoot)
						{
							Node neb = endMostChildren[i];
							if (neb.siblingLinks[0] != null && neb.siblingLinks[0].parent != this)
								neb = neb.siblingLinks[0];
							else if (neb.siblingLinks[1] != null && neb.siblingLinks[1].parent != this)
								neb = neb.siblingLinks[1];
							if (endMostChildren[i].CheckLabelDirected(neb, NodeLabel.Partial))
								return true;
						}
						else
							if (endMostChildren[i].CheckLabelDirected(null, NodeLabel.Partial))
							return true;
					}
					return false;
				}
				else
				{
					for (int i = 0; i < endMostChildren.Count; i++)
					{
						if (pseudoRoot)
						{
							Node neb = endMostChildren[i];
							if (neb.siblingLinks[0] != null && neb.siblingLinks[0].parent != this)
								neb = neb.siblingLinks[0];
							else if (neb.siblingLinks[1] != null && neb.siblingLinks[1].parent != this)
								neb = neb.siblingLinks[1];
							if (!endMostChildren[i].CheckLabelDirected(neb, NodeLabel.Partial))
								return false;
						}
						else
							if (!endMostChildren[i].CheckLabelDirected(null, NodeLabel.Partial))
								return false;
					}
					return true;
				}
			}
			
			/// <summary>
			/// Determines whether all End Most children of this node are Empty or Partial.
			/// </summary>
			/// <returns>True if all End Most children are Empty or Partial.</returns>
			public bool EndMostChildrenAreEmptyOrPartial() {
				for (int i = 0; i < endMostChildren.Count; i++)
					if (endMostChildren[i].CheckLabelDirected(null, NodeLabel.Full))
						return false;
				return true;
			}
		
			/// <summary>
			/// Returns whether all of the node's children are Full.
			/// </summary>
			/// <returns>True when children are Full.</returns>
			public bool ChildrenAreFull() {
				if (type == NodeType.QNode) {
					int totalFull = 0;
					for(int i = 0; i < endMostChildren.Count; i++)
					{
						if (endMostChildren[i].CheckLabelDirected(null, NodeLabel.Full))
							totalFull++;
					}
					if (totalFull == endMostChildren.Count)
						return this.FullChildrenAreAdjacent();
					else
						return false;
				}
				// Only P-nodes get here, where the full count is compared with the child count. A
				// Q-node instead needs full ends and one adjacent full block.
				return fullChildren == children;
			}
			
			/// <summary>
			/// States whether there are only two children left.
			/// </summary>
			/// <returns>True when there are two left.</returns>
			public bool TwoChildrenLeft() {
				if (endMostChildren.Count == 2) {
					// endMostChildren[0] and endMostChildren[1] are direct neighbours, so no other
					// child lies between them.
					return endMostChildren[0].siblingLinks[0] == endMostChildren[1];
				}
				else
					return false;
			}

			/// <summary>
			/// Gets one of this node's partial child nodes.
			/// </summary>
			/// <param name="index">Whether to get the 1st (0) or 2nd (1) child.</param>
			/// <returns>The node's child.</returns>
			public Node GetPartialChild(int index) {
				if (index == 0)
					return partialLinkHead;
				// The partial list is circular. With a single partial child, index 1 gives that
				// same child again.
				if (index == 1)
					return partialLinkHead.partialLinkNext;
				return null;
			}
			
			/// <summary>
			/// Returns this node's first Full child.
			/// </summary>
			/// <returns>Null if there are no Full children.</returns>
			public Node GetFirstFullChild() {
				return this.fullChildHead;
			}
			
			/// <summary>
			/// Returns this node's first Empty child.
			/// </summary>
			/// <returns>The first Empty child, or the first child if none is Empty.</returns>
			public Node GetFirstEmptyChild() {
				// The ring is walked once from childLink. If no child is empty, the walk wraps
				// round and childLink is returned.
				Node emptyChild = childLink;
				do {
					if (emptyChild.label == NodeLabel.Empty)
						break;
					emptyChild = emptyChild.nextPSibling;
				} while (emptyChild != childLink);
				return emptyChild;
			}
			
			/// <summary>
			/// Adds a node to the full links of the tree.
			/// </summary>
			/// <param name="node">The node to add.</param>
			private void AddToFullList(Node node) {
				// The full list is a circular, doubly linked ring, and the new node becomes its
				// head. fullChildren is kept equal to the ring's length.
				fullChildren++;
				node.fullLeafUpLink = null;
				node.fullLeafDownLink = null;
				
				if (fullChildHead == null) {
					fullChildHead = node;
					fullChildHead.fullLeafUpLink = fullChildHead;
					fullChildHead.fullLeafDownLink = fullChildHead;
				}
				else {
					node.fullLeafUpLink = fullChildHead.fullLeafUpLink;
					node.fullLeafUpLink.fullLeafDownLink = node;
					fullChildHead.fullLeafUpLink = node;
					node.fullLeafDownLink = fullChildHead;
					fullChildHead = node;
				}
			}
		
			/// <summary>
			/// Removes a node from the full links of the tree.
			/// </summary>
			/// <param name="node">The node to remove.</param>
			public void RemoveFromFullList(Node node) {
				fullChildren--;
				// A node whose down link points to itself is the last one in the ring, so the ring
				// becomes empty.
				if (node.fullLeafDownLink == node) {
					node.fullLeafDownLink = null;
					node.fullLeafUpLink = null;
					fullChildHead = null;
					return;
				}
				// The head moves on before the node is unlinked, so the head never points at a
				// removed node.
				if (node == fullChildHead)
					fullChildHead = fullChildHead.fullLeafDownLink;
				node.fullLeafDownLink.fullLeafUpLink = node.fullLeafUpLink;

				node.fullLeafUpLink.fullLeafDownLink = node.fullLeafDownLink;
		
				node.fullLeafUpLink = null;
				node.fullLeafDownLink = null;
			}
		
			/// <summary>
			/// Add a node to the partial links of the tree.
			/// </summary>
			/// <param name="node">The node to add.</param>
			private void AddToPartialList(Node node) {
				// The partial list works the same way as the full list: a circular ring with the
				// new node at its head.
				partialChildren++;
				node.partialLinkPrev = null;
				node.partialLinkNext = null;
				
				if (partialLinkHead == null) {
					partialLinkHead = node;
					partialLinkHead.partialLinkPrev = partialLinkHead;
					partialLinkHead.partialLinkNext = partialLinkHead;
				}
				else {
					node.partialLinkPrev = partialLinkHead.partialLinkPrev;
					node.partialLinkPrev.partialLinkNext = node;
					partialLinkHead.partialLinkPrev = node;
					node.partialLinkNext = partialLinkHead;
					partialLinkHead = node;
				}
			}
		
			/// <summary>
			/// Removes a node from the partial links of the tree.
			/// </summary>
			/// <param name="node">The node to remove.</param>
			public void RemoveFromPartialList(Node node) {
				partialChildren--;
				if (node.partialLinkNext == node) {
					node.partialLinkNext = null;
					node.partialLinkPrev = null;
					partialLinkHead = null;
					return;
				}
				if (node == partialLinkHead) {
					partialLinkHead = partialLinkHead.partialLinkNext;
				}
				node.partialLinkNext.partialLinkPrev = node.partialLinkPrev;
				node.partialLinkPrev.partialLinkNext = node.partialLinkNext;
				
				node.partialLinkPrev = null;
				node.partialLinkNext = null;
			}
			
			/// <summary>
			/// Add a node to the P node list.
			/// </summary>
			/// <param name="node">The node to add.</param>
			private void AddChildToPNode(Node node) {
				// P-node children form a circular ring through prev/next links. Q sibling links
				// are cleared because P children have no order.
				node.parent = this;
				children++;
				node.prevPSibling = null;
				node.nextPSibling = null;
				node.siblingLinks = null;
				
				if (childLink == null) {
					childLink = node;
					childLink.prevPSibling = childLink;
					childLink.nextPSibling = childLink;
				}
				else {
					node.prevPSibling = childLink.prevPSibling;
					node.prevPSibling.nextPSibling = node;
					childLink.prevPSibling = node;
					node.nextPSibling = childLink;
					childLink = node;
				}
			}
		
			/// <summary>
			/// Removes a node from the P node list.
			/// </summary>
			/// <param name="node">The node to remove.</param>
			public void RemoveChildFromPNode(Node node) {
				node.parent = null;
				children--;
				if (node == childLink) {
					// Removing the only child leaves childLink null. HasChildren and the ring
					// walks depend on that.
					if (node.nextPSibling == node) {
						node.nextPSibling = null;
						node.prevPSibling = null;		
						childLink = null;
					}
					else {
						childLink = childLink.nextPSibling;
						node.nextPSibling.prevPSibling = node.prevPSibling;
						node.prevPSibling.nextPSibling = node.nextPSibling;
						node.prevPSibling = null;
						node.nextPSibling = null;
					}
				}
				else {
					node.nextPSibling.prevPSibling = node.prevPSibling;
					node.prevPSibling.nextPSibling = node.nextPSibling;
					node.prevPSibling = null;
					node.nextPSibling = null;
				}
			}
			
			/// <summary>
			/// Add an node to the Q node list.
			/// </summary>
			/// <param name="node">The node to add.</param>
			private void AddChildToQNode(Node node) {
				node.parent = this;
				Node neighbour = null;
				if (node.siblingLinks != null) {
					// If the node already links to one of the endmost children, it is attached
					// next to that child.
					if (node.siblingLinks[0] != null && endMostChildren.Contains(node.siblingLinks[0]))
						neighbour = node.siblingLinks[0];
					else if (node.siblingLinks[1] != null && endMostChildren.Contains(node.siblingLinks[1]))
						neighbour = node.siblingLinks[1];
				}
				else {
					node.siblingLinks = new NodePair();
				}

				if (neighbour == null) {
					for (int i = 0; i < endMostChildren.Count; i++) {
						NodeLabel endLabel = endMostChildren[i].label;
						// Otherwise it goes beside an end with the same label, or with a
						// full/partial match. This keeps the pertinent children at one side of the
						// Q-node.
						if (endLabel == node.label
							|| (endLabel == NodeLabel.Full && node.label == NodeLabel.Partial)
							|| (endLabel == NodeLabel.Partial && node.label == NodeLabel.Full)) {
							neighbour = endMostChildren[i];
							break;
						}
					}
				}

				if (neighbour == null && endMostChildren.Count > 0)
					neighbour = endMostChildren[0];

				if (neighbour != null) {
					// A single endmost child is kept, because it remains one end while the new
					// node becomes the other. With two ends, the neighbour stops being an end.
					if (endMostChildren.Count > 1)
						endMostChildren.Remove(neighbour);
					endMostChildren.Add(node);
					neighbour.siblingLinks.Add(node);
					node.siblingLinks.Add(neighbour);
				}
				else {
					endMostChildren.Add(node);
				}
			}
		
			/// <summary>
			/// Removes a node from the Q node list.
			/// </summary>
			/// <param name="node">The node to remove.</param>
			public void RemoveChildFromQNode(Node node) {
				node.parent = null;
				// A node with at most one sibling is at an end. Its neighbour, if it has one,
				// becomes the new end.
				if (node.siblingLinks[1] == null) {
					endMostChildren.Remove(node);
					if (node.siblingLinks[0] != null) {
						if (!endMostChildren.Contains(node.siblingLinks[0]))
							endMostChildren.Add(node.siblingLinks[0]);
						node.siblingLinks[0].siblingLinks.Remove(node);
						node.siblingLinks = null;
					}
				}
				else
				{
					node.siblingLinks[0].siblingLinks.Remove(node);
					node.siblingLinks[1].siblingLinks.Remove(node);
					node.siblingLinks = null;
				}
			}
		
			
			/// <summary>
			/// A pseudo-root child is recorded as endmost when one of its two neighbours lies
			/// outside the pseudo-root. The sibling links themselves are not changed.
			/// </summary>
			private void AddChildToPPNode(Node node) {
				node.parent = this;
				if (childLink == null) {
					childLink = node;
				}
				if (node.siblingLinks != null) {
					if (node.siblingLinks.Count == 2) {
						// Under a pseudo-root, a child is endmost when one of its two neighbours
						// belongs to a different parent.
						if (node.siblingLinks[0].parent != this || node.siblingLinks[1].parent != this)
							endMostChildren.Add(node);
					}
				}
			}
			
			/// <summary>
			/// Add a node to the tree.
			/// </summary>
			/// <param name="node">The node to add.</param>
			public void AddChild(Node node) {
				AddChild(node, true);
			}

			/// <summary>
			/// Add a node to the tree.
			/// </summary>
			/// <param name="node">The node to add.</param>
			/// <param name="updateTree">Whether to update the tree structure with the new node addition.</param>
			public void AddChild(Node node, bool updateTree) {
				// Label lists are updated first, and the update is always made. With updateTree
				// false, the structural links are left unchanged. ReplaceChild, Label and the
				// absorb code rely on that.
				if (node.label == NodeLabel.Full) {
					AddToFullList (node);
				}
				else if (node.label == NodeLabel.Partial) {
					AddToPartialList (node);
				}

				if (!updateTree)
					return;
				
				if (type == NodeType.PNode) {
					AddChildToPNode (node);
					return; // optimization
				}
				if (type == NodeType.QNode && !pseudoRoot) {
					AddChildToQNode (node);
					return; // optimization
				}
				if (type == NodeType.QNode && pseudoRoot) {
					AddChildToPPNode (node);
				}
			}
		
			/// <summary>
			/// Remove a node from the tree.
			/// </summary>
			/// <param name="node">The node to remove.</param>
			public void RemoveChild(Node node) {
				RemoveChild(node, true);
			}

			/// <summary>
			/// Remove a node from the tree.
			/// </summary>
			/// <param name="node">The node to remove.</param>
			/// <param name="updateTree">Whether to update the tree structure with the node removal.</param>
			public void RemoveChild(Node node, bool updateTree) {
				// The list to leave is chosen from the node's current label. The label must
				// therefore still be the old one when this is called.
				if (node.label == NodeLabel.Full) {
					RemoveFromFullList(node);
				}
				else if (node.label == NodeLabel.Partial) {
					RemoveFromPartialList(node);
				}
				
				if (!updateTree)
					return;
				if (type == NodeType.PNode) {
					RemoveChildFromPNode(node);
					return; // Optimization
				}
				if (type == NodeType.QNode) {
					RemoveChildFromQNode(node);
				}
			}
		
			/// <summary>
			/// Replace a child node with another node.
			/// </summary>
			/// <param name="node">Node to be replaced.</param>
			/// <param name="newNode">Node to use as the replacement.</param>
			public void ReplaceChild(Node node, Node newNode) {
				if (type == NodeType.QNode) {
					// The new node takes over the old node's exact place in the Q chain, including
					// its endmost status.
					newNode.siblingLinks = node.siblingLinks;
					if (node.siblingLinks[0] != null) {
						node.siblingLinks[0].siblingLinks.Replace(node, newNode);
					}
					if (node.siblingLinks[1] != null) {
						node.siblingLinks[1].siblingLinks.Replace(node, newNode);
					}
					if (endMostChildren.Remove(node)) {
						endMostChildren.Add(newNode);
					}
				}
				else {
					newNode.prevPSibling = node.prevPSibling;
					if (node.prevPSibling != null) {
						node.prevPSibling.nextPSibling = newNode;
					}
					newNode.nextPSibling = node.nextPSibling;
					if (node.nextPSibling != null) {
						node.nextPSibling.prevPSibling = newNode;
					}
				}

				newNode.parent = this;
				
				// Only the label lists are updated here, because the links were already moved by
				// hand above.
				RemoveChild(node, false);
				AddChild(newNode, false);
				
				// On a P-node the ring head may point at the replaced node, so it is moved to the
				// new one.
				if (childLink == node) {
					childLink = newNode;
				}
				
				// clear links on the node removed to try to
				// protect against mis-use
				node.parent = null;
				node.siblingLinks = null;
				node.prevPSibling = null;
				node.nextPSibling = null;
				node.fullLeafUpLink = null;
				node.fullLeafDownLink = null;
				node.partialLinkPrev = null;
				node.partialLinkNext = null;
			}
			
			/// <summary>
			/// This returns the neighbour at index if, read through any direction indicators, it is
			/// full or partial. Otherwise it returns null.
			/// </summary>
			private Node GetFullChildImmediateSibling(int index) {
				Node repFromChild = siblingLinks[index];
				if (repFromChild == null)
					return null;
				if (repFromChild.CheckLabelDirected(this, NodeLabel.Full) || repFromChild.CheckLabelDirected(this, NodeLabel.Partial))
					return repFromChild;
				return null;
			}
			
			private Node GetEmptyChildImmediateSibling(int index) {
				Node repFromChild = siblingLinks[index];
				if (repFromChild == null)
					return null;
				if (repFromChild.CheckLabelDirected(this, NodeLabel.Empty))
					return repFromChild;
				return null;
			}
			
			/// <summary>
			/// This returns whichever end of this Q-node carries the expected label, passing over
			/// indicators. The first end is checked first.
			/// </summary>
			private Node GetEndMostNode(NodeLabel expectedLabel) {
				Node endMostNode = endMostChildren[0];
				if (endMostNode.CheckLabelDirected(null, expectedLabel))
					return endMostNode;
				if (endMostChildren.Count > 1) {
					endMostNode = endMostChildren[1];
					if (endMostNode.CheckLabelDirected(null, expectedLabel))
						return endMostNode;
				}
				
				return null;
			}


			/// <summary>
			/// Absorb a partial node.
			/// </summary>
			/// <param name="qNode">Partial node of type Q.</param>
			public void AbsorbPartialChild(Node qNode) {
				if (qNode.Type != NodeType.QNode)
					return;
				if (qNode.label != NodeLabel.Partial)
					return;

				// These are the neighbours of the partial Q-node on its full side and its empty
				// side. If a neighbour is missing, that side of the Q-node is at an end of this
				// node.
				Node leftPartialNode = qNode.GetFullChildImmediateSibling(0) ?? qNode.GetFullChildImmediateSibling(1);
				Node leftEmptyNode = qNode.GetEmptyChildImmediateSibling(0) ?? qNode.GetEmptyChildImmediateSibling(1);
				Node q1 = qNode.GetEndMostNode(NodeLabel.Full);
				Node q2 = qNode.GetEndMostNode(NodeLabel.Empty);

				if (leftPartialNode == null) {
					endMostChildren.Remove(qNode);
					// If there is no neighbour on the full side, the partial node's full end
					// becomes an end of this node.
					q1.parent = this;
					endMostChildren.Add(q1);
				}
				else {
					q1.siblingLinks.Add(leftPartialNode);
					leftPartialNode.siblingLinks.Replace(qNode, q1);
				}
				
				if (leftEmptyNode == null) {
					endMostChildren.Remove(qNode);
					q2.parent = this;
					endMostChildren.Add(q2);
				}
				else {
					q2.siblingLinks.Add(leftEmptyNode);
					leftEmptyNode.siblingLinks.Replace(qNode, q2);
				}
				
				if (qNode.fullChildren > 0) {
					Node theFullChild = qNode.fullChildHead;
					do {
						// The next node is read before RemoveChild clears the ring links. The loop
						// ends when the node was the last one in the ring.
						Node nextFullChild = theFullChild.fullLeafDownLink;
						qNode.RemoveChild(theFullChild, false);
						AddChild(theFullChild, false);
						theFullChild.parent = this;
						if (nextFullChild == theFullChild)
							break;
						theFullChild = nextFullChild;
					} while (qNode.fullChildHead != null);
				}
				

				RemoveChild(qNode, false);
				qNode.Destroy();
			}

			/// <summary>
			/// Replace all Full child nodes with a node.
			/// </summary>
			/// <param name="node">The node to replace the childs with.</param>
			public void ReplaceFullChildrenWith(Node node) {
				if (fullChildren == 0)
					return;

				List<Node> repFromChild = new List<Node>();
				// These are the nodes just beyond each end of the full block, skipping direction
				// indicators. The count (0, 1 or 2) tells whether the block covers the whole
				// Q-node, one end of it, or only an inner part.
				Node n  = GetFullLeavesFrom();
				
				if (n != null)
					repFromChild.Add(n);
				n  = GetFullLeavesTo();
				if (n != null)
					repFromChild.Add(n);
				
				if (repFromChild.Count == 0) {
					this.endMostChildren = new NodePair();
					this.endMostChildren.Add(node);
				}
				else if (repFromChild.Count == 1) {
					for (int i = 0; i < this.endMostChildren.Count; i++) {
						Node left = null;
						if (this.pseudoRoot) {
							left = this.endMostChildren[i];
							NodePair interR = left.siblingLinks;
							if (interR[0] != null && interR[0].parent != this)
								left = interR[0];
							else
							if (interR[1] != null)
								if (interR[1].parent != this)
									left = interR[1];
						}
						if (this.endMostChildren[i].CheckLabelDirected(left, NodeLabel.Full))
						{
							this.endMostChildren.RemoveAt(i);
							break;
						}
					}
					this.endMostChildren.Add(node);
				}
				
				// The replacement node is linked to each outside neighbour in place of the full
				// child that touched it.
				node.siblingLinks = (repFromChild.Count == 0) ? null : new NodePair();
				for (int i = 0; i < repFromChild.Count; i++) {
					Node repFromLeaf = repFromChild[i];
					NodePair repFromSiblings = repFromLeaf.siblingLinks;
					for (int j = 0; j <= 1; j++) {
						if (repFromSiblings[j] != null && repFromSiblings[j].CheckLabelDirected(repFromLeaf, NodeLabel.Full)) {
							repFromSiblings.Replace(repFromSiblings[j], node);
							node.siblingLinks.Add(repFromLeaf);
							break;
						}
					}
				}
				
				node.Parent = this;
				while (fullChildHead != null) {
					Node theFullChild = fullChildHead;
					RemoveChild(theFullChild, false);
					// Removed full children are relabeled empty, so they leave the full list and
					// the loop ends.
					theFullChild.label = NodeLabel.Empty;
				}
			}
			
			/// <summary>
			/// Become a child of the specified node.
			/// </summary>
			/// <param name="theChild">The node whose contents this node takes over.</param>
			public void BecomeChild(Node theChild) {
				// This node takes over theChild's children and counts but keeps its own parent and
				// sibling links. In that way theChild moves up into this node's place.
				this.childLink = theChild.childLink;
				this.fullChildHead = theChild.fullChildHead;
				this.partialLinkHead = theChild.partialLinkHead;
				
				this.endMostChildren = theChild.endMostChildren;
				this.children = theChild.children;
				this.fullChildren = theChild.fullChildren;
				this.partialChildren = theChild.partialChildren;
				this.pertinentChildCount = theChild.pertinentChildCount;
				this.pertinentLeafCount = theChild.pertinentLeafCount;
				this.type = theChild.type;
				this.readOnlyData = theChild.readOnlyData;
				this.destroyed = theChild.destroyed;
				this.pseudoRoot = theChild.pseudoRoot;
				
				if (this.type == NodeType.QNode) {
					for (int i = 0; i < this.endMostChildren.Count; i++) {
						// Only the endmost children and the full children of a Q-node carry parent
						// links that need repointing.
						this.endMostChildren[i].parent = this;
					}
					if (this.fullChildren > 0) {
						Node ch = this.fullChildHead;
						do {
							Node fch = ch.fullLeafDownLink;
							ch.parent = this;
							if (fch == ch)
								break;
							ch = fch;
						} while (ch != this.fullChildHead);
					}
				}

				theChild.Destroy();
			}
			
			/// <summary>
			/// Moves all the full child nodes of this node to be the children of a specified node.
			/// </summary>
			/// <param name="newParent">The node that receives the full children.</param>
			public void MoveFullChildrenTo(Node newParent) {
				if (fullChildren > 0) {
					if (type == NodeType.PNode) {
						// P-node children are moved completely, including the ring links. The loop
						// ends once the full list of this node is empty.
						Node fch = fullChildHead;
						do {
							Node ffch = fch.fullLeafDownLink;
							RemoveChild(fch);
							newParent.AddChild(fch);
							fch = ffch;
						} while (this.fullChildHead != null);
					}
					if (type == NodeType.QNode) {
						Node ch = this.fullChildHead;
						do {
							Node fch = ch.fullLeafDownLink;
							RemoveChild(ch, false);
							newParent.AddChild(ch, false);
							ch.Parent = newParent;
							if (fch == ch)
								break;
							ch = fch;
						} while (this.fullChildHead != null);
					}
				}
			}
			
			/// <summary>
			/// States whether this node's direction matches the specified node, and the node label.
			/// </summary>
			/// <param name="node">Node to compare with.</param>
			/// <param name="nodeLabel">Node label to compare with.</param>
			/// <returns>True if directions and node labels match</returns>
			public bool CheckLabelDirected(Node node, NodeLabel nodeLabel) {
				if (type == NodeType.DirectionIndicator) {
					// A direction indicator has no label of its own. The label is read from the
					// next node in the direction away from node.
					Node otherNode = siblingLinks.GetOther(node);
					if (otherNode != null)
						return otherNode.CheckLabelDirected(this, nodeLabel);
					else
						return false;
				}
				return label == nodeLabel;
			}


			/// <summary>
			/// States whether this node has any children.
			/// </summary>
			/// <returns>True if the node has children.</returns>
			public bool HasChildren() {
				if (type == NodeType.PNode)
					return children > 0;
				if (type == NodeType.QNode)
					return endMostChildren.Count > 0;
				return false;
			}

			public Node[] GetEndmostLeaves() {
				Node[] endLeaves = new Node[2];
				// Both ends are read without a check, so the node must be a Q-node with two
				// endmost children.
				endLeaves[0] = endMostChildren[0].GetLeaf();
				endLeaves[1] = endMostChildren[1].GetLeaf();
				return endLeaves;
			}
			
			/// <summary>
			/// Nodes are collected depth first. Q-node children are visited in chain order and
			/// P-node children in ring order.
			/// </summary>
			internal void CollectNodesOfType(List<Node> leafList, NodeType threshold) {
				if (type == threshold)
					leafList.Add(this);

				if (type == NodeType.PNode) {
					if (HasChildren()) {
						Node inNode = childLink;
						do {
							inNode.CollectNodesOfType(leafList, threshold);
							inNode = inNode.nextPSibling;
						} while (inNode != childLink);
					}
				}
				if (type == NodeType.QNode) {
					foreach (Node node in GetQNodeChildrenInOrder()) {
						node.CollectNodesOfType(leafList, threshold);
					}
				}
			}
			
			internal List<Node> GetQNodeChildrenInOrder() {
				List<Node> correctOrder = new List<Node>();
				
				if (HasChildren()) {
					Node theEnd = null;
					Node inSide = endMostChildren[0];
					Node theEnd2 = null;
					
					if (pseudoRoot) {
						// The walk for a pseudo-root starts from the neighbour outside it and
						// stops at the outside neighbour of the other end. For a normal Q-node
						// both bounds are null, so the walk runs to the end of the chain.
						if (inSide.siblingLinks[0] != null && inSide.siblingLinks[0].parent != this)
							theEnd = inSide.siblingLinks[0];
						else if (inSide.siblingLinks[1] != null) {
							if (inSide.siblingLinks[1].parent != this)
								theEnd = inSide.siblingLinks[1];
						}
						
						// Optimization, grab the other endmost child now,
						// instead of during every iteration of inner loop
						if (endMostChildren.Count > 1) {
							Node insideOther = endMostChildren[1];
							if (insideOther.siblingLinks[0] != null && insideOther.siblingLinks[0].parent != this)
								theEnd2 = insideOther.siblingLinks[0];
							else if (insideOther.siblingLinks[1] != null) {
								if (insideOther.siblingLinks[1].parent != this) {
									theEnd2 = insideOther.siblingLinks[1];
								}
							}
						}
					}
					do {
						correctOrder.Add(inSide);
						Node next = inSide.siblingLinks.GetOther(theEnd);
						theEnd = inSide;
						inSide = next;
					} while ((inSide != theEnd2));
				}
				
				return correctOrder;
			}
			
			public Node GetLeaf() {
				if (!HasChildren())
					return this;
				if (type == NodeType.PNode)
					return childLink.GetLeaf();
				if (type == NodeType.QNode)
					return endMostChildren[0].GetLeaf();
				return null;
			}
			
			/// <summary>
			/// States whether this node is one of the given node's immediate sibling.
			/// </summary>
			/// <param name="node">The node to compare with.</param>
			/// <returns>True if siblings, false otherwise.</returns>
			public bool SiblingOf(Node node) {
				if (siblingLinks.Contains(node) && node.siblingLinks.Contains(this)) {
					return true;
				}
				if (siblingLinks[0] != null) {
					if (siblingLinks[0].Type == NodeType.DirectionIndicator && siblingLinks[0].siblingLinks.GetOther(this) == node) {
						return true;
					}
				}
				if (siblingLinks[1] != null) {
					if (siblingLinks[1].Type == NodeType.DirectionIndicator)
						if (siblingLinks[1].siblingLinks.GetOther(this) == node) {
							return true;
						}
				}
				return false;
			}
			
			/// <summary>
			/// Finds the node beyond one end of the full children, skipping direction indicators.
			/// </summary>
			/// <returns>The node beyond the end of the full children, or null.</returns>
			public Node GetFullLeavesFrom() {
				Node endNode = this.fullChildHead;
				Node theEnd = null;
				Node mostLeft = null;
				
				do {
					// Starting from the full head, the walk goes down the full ring until a full
					// child is found with a side that is not full. What lies beyond that side,
					// skipping indicators, is one outer neighbour of the block.
					if (endNode.siblingLinks[0] == null || (endNode.siblingLinks[0] != null && !endNode.siblingLinks[0].CheckLabelDirected(endNode, NodeLabel.Full))) {
						theEnd = endNode.siblingLinks[0];
						mostLeft = endNode;
						break;
					}
					else if (endNode.siblingLinks[1] == null || (endNode.siblingLinks[1] != null && !endNode.siblingLinks[1].CheckLabelDirected(endNode, NodeLabel.Full))) {
						theEnd = endNode.siblingLinks[1];
						mostLeft = endNode;
						break;
					}
					endNode = endNode.fullLeafDownLink;
				} while (endNode != this.fullChildHead);

				if (theEnd != null)
					if (theEnd.Type == NodeType.DirectionIndicator) {
						Node next, prev;
						next = theEnd;
						prev = mostLeft;
					
						while (next != null && next.Type == NodeType.DirectionIndicator) {
							Node temp = next;
							next = next.siblingLinks.GetOther(prev);
							prev = temp;
						}
						theEnd = next;
					}
				return theEnd;
			}

			public Node GetFullLeavesTo() {
				Node dirNode = GetFullLeavesFrom();
				
				Node theEnd = null;
				Node mostLeft = null;
								
				// From the outer neighbour found first, the walk crosses the whole full block and
				// returns the node beyond its other end, or null at the end of the chain.
				if (dirNode != null) {
					if (dirNode.siblingLinks[0] != null
						&& dirNode.siblingLinks[0].CheckLabelDirected(dirNode, NodeLabel.Full))
						mostLeft = dirNode.siblingLinks[0];
					else if (dirNode.siblingLinks[1] != null
						&& dirNode.siblingLinks[1].CheckLabelDirected(dirNode, NodeLabel.Full))
						mostLeft = dirNode.siblingLinks[1];
					theEnd = mostLeft;
					Node temp2, prev;
					prev = dirNode;
					while (true) {
						temp2 = theEnd;
						theEnd = theEnd.siblingLinks.GetOther(prev);
						prev = temp2;
						if (theEnd == null)
							break;
						else if (!theEnd.CheckLabelDirected(prev, NodeLabel.Full))
							if (theEnd.Type != NodeType.DirectionIndicator)
								break;
					}
				}
				else {
					mostLeft = this.fullChildHead;
					do {
						if (mostLeft.siblingLinks[0] != null && !mostLeft.siblingLinks[0].CheckLabelDirected(mostLeft, NodeLabel.Full)) {
							theEnd = mostLeft.siblingLinks[0];
							dirNode = mostLeft;
							break;
						}
						else if (mostLeft.siblingLinks[1] != null && !mostLeft.siblingLinks[1].CheckLabelDirected(mostLeft, NodeLabel.Full)) {
							theEnd = mostLeft.siblingLinks[1];
							dirNode = mostLeft;
							break;
						}
						mostLeft = mostLeft.fullLeafDownLink;
					} while (mostLeft != this.fullChildHead);
					
					if (theEnd != null) {
						if (theEnd.Type == NodeType.DirectionIndicator) {
							Node temp2;
	
							while (true) {
								temp2 = theEnd;
								theEnd = theEnd.siblingLinks.GetOther(dirNode);
								dirNode = temp2;
								if (theEnd == null)
									break;

								NodeType nStyle = theEnd.Type;
								if (nStyle != NodeType.DirectionIndicator)
									break;
							}
						}
					}
				}
				return theEnd;
			}
			
			public List<Node> GetFullLeaves() {
				List<Node> leaves = new List<Node>();
				List<Node> subLeaves;
				if (type == NodeType.QNode) {
					if (HasChildren()) {
						Node dirNode = null;
						Node inSide = fullChildHead;
						Node stopPtr = null;
						do {
							if (inSide.siblingLinks[0] == null || (inSide.siblingLinks[0] != null && !inSide.siblingLinks[0].CheckLabelDirected(inSide, NodeLabel.Full))) {
								stopPtr = inSide.siblingLinks[0];
								dirNode = inSide;
								break;
							}
							else if (inSide.siblingLinks[1] == null || (inSide.siblingLinks[1] != null && !inSide.siblingLinks[1].CheckLabelDirected(inSide, NodeLabel.Full))) {
								stopPtr = inSide.siblingLinks[1];
								dirNode = inSide;
								break;
							}
							inSide = inSide.fullLeafDownLink;
						} while (inSide != this.fullChildHead);

						if (stopPtr != null) {
							if (stopPtr.Type == NodeType.DirectionIndicator) {
								List<Node> stack = new List<Node>();
								Node next = stopPtr;
								Node prev = dirNode;
								while (next != null && next.Type == NodeType.DirectionIndicator) {
									// An indicator read in the direction it points keeps its
									// forward reading. One read in the opposite direction is
									// marked reversed.
									if (prev == next.Direction) {
										next.ReadInReverseDirection = false;
									} else if (next.siblingLinks.GetOther(prev) == next.Direction) {
										next.ReadInReverseDirection = true;
									}
									stack.Add(next);
									Node temp = next;
									next = next.siblingLinks.GetOther(prev);
									prev = temp;
								}
								// The indicators on the outside of the block are added in reverse,
								// so they come out in walk order before the full leaves.
								for (int n = stack.Count; n > 0; n--) {
									leaves.Add(stack[n-1]);
								}
							}
						}

						inSide = dirNode;
						Node oldInSide;
						for (;;) {
							if (inSide.Type == NodeType.DirectionIndicator) {
								if (stopPtr == inSide.Direction) {
									inSide.ReadInReverseDirection = true;
								} else if (inSide.siblingLinks.GetOther(stopPtr) == inSide.Direction) {
									inSide.ReadInReverseDirection = false;
								}
							}

							subLeaves = inSide.GetFullLeaves();
							leaves.AddRange(subLeaves);

							// Traverse the tree
							oldInSide = inSide;
							inSide = inSide.siblingLinks.GetOther(stopPtr);
							stopPtr = oldInSide;

							// If the next sibling is null, we've reached the end of the
							// tree, and should exit.
							if (inSide == null)
								break;

							// The walk ends at the first node that is neither full nor a direction
							// indicator.
							if (!inSide.CheckLabelDirected(stopPtr, NodeLabel.Full)) {
								if (inSide.Type != NodeType.DirectionIndicator)
									break;
							}
						}

					}
				}
				else {
					if (HasChildren()) {
						Node inSide = fullChildHead;
						do {
							subLeaves = inSide.GetFullLeaves();
							leaves.AddRange(subLeaves);
							inSide = inSide.fullLeafDownLink;
						} while (inSide != this.fullChildHead);
					}
					else {
						// A node without children is a leaf and is returned as its own full leaf.
						leaves.Add(this);
					}
				}
				return leaves;
			}
			
			/// <summary>
			/// Print this node's data.
			/// </summary>
			public void Print() {

			}
			
			/// <summary>
			/// Get the string representation of this node's data.
			/// </summary>
			/// <returns>The node's data string representation.</returns>
			public override string ToString() {
				// Data is shown when present. Otherwise the node type is shown, and a direction
				// indicator without data gives an empty string.
				if (readOnlyData != null)
					return readOnlyData.ToString();
				
				if (type == NodeType.QNode)
					return "Q";
				if (type == NodeType.PNode)
					return "P";
				
				return "";
			}
			
			/// <summary>
			/// Gets or set the type of this node.
			/// </summary>
			public NodeType Type {
				get { return type; }
				set { if(this.type != value) {
                        // A node that becomes a Q-node gets a new, empty endmost list. Any
                        // previous ends are dropped.
                        if (value == NodeType.QNode)
                            endMostChildren = new NodePair();
                        if (value == NodeType.PNode) {
                            // Turning a Q-node into a P-node needs exactly two endmost children.
                            // They become a two-node P ring.
                            Node a = endMostChildren[0];
                            Node b = endMostChildren[1];
                            type = NodeType.PNode;
                            childLink = a;
                            children = 2;
                            a.siblingLinks = null;
                            a.prevPSibling = b;
                            a.nextPSibling = b;
                            b.siblingLinks = null;
                            b.prevPSibling = a;
                            b.nextPSibling = a;
                            endMostChildren = null;
                        }
                        type = value;
                    }
                }
			}
			
			/// <summary>
			/// Gets the readonly data of this node.
			/// </summary>
			public T Data {
				get { return readOnlyData; }
			}
			
			/// <summary>
			/// Gets or set the parent node.
			/// </summary>
			public Node Parent {
				get {
					return parent;
				}
				set {
					parent = value;
				}
			}
	
			/// <summary>
			/// Gets the next sibling of this node in its parent's child ring.
			/// </summary>
			public Node NextPSibling {
				get { return nextPSibling; }  
			}
		
			/// <summary>
			/// Gets the left and right siblings of this node.
			/// </summary>
			public NodePair ImmediateSiblings {
				get { return siblingLinks; }
			}
		
			/// <summary>
			/// Gets the list of endmost children of a Q node.
			/// </summary>
			public NodePair EndMostChildren
			{
				get { return endMostChildren; }
			}

			/// <summary>
			/// Gets the pointer to the begining of the children chain.
			/// </summary>
			public Node ChildLink {
				get { return childLink; }
			}
		
			/// <summary>
			/// Gets the number of children.
			/// </summary>
			public int Children {
				get { return children; }
			}
		
			/// <summary>
			/// Gets the number of fully labeled children.
			/// </summary>
			public int FullChildren {
				get { return fullChildren; }
			}
		
			/// <summary>
			/// Gets the number of Partially labeled children.
			/// </summary>
			public int PartialChildren {
				get { return partialChildren; }
			}

			/// <summary>
			/// Gets the number of empty children.
			/// </summary>
			public int EmptyChildren {
				// The empty count is derived. For example, 5 children with 2 full and 1 partial
				// leave 2 empty.
				get { return children - fullChildren - partialChildren; }
			}
		
			/// <summary>
			/// Gets or sets the number of pertinent children.
			/// </summary>
			public int PertinentChildCount {
				get { return pertinentChildCount; }
				set { pertinentChildCount = value; }
			}
		
			/// <summary>
			/// Gets or sets the number of pertinent leafs.
			/// </summary>
			public int PertinentLeafCount {
				get { return pertinentLeafCount; }
				set { pertinentLeafCount = value; }
			}
		
			/// <summary>
			/// Gets or sets the node's label
			/// </summary>
			public NodeLabel Label {
				get { return label; }
				set {
					// The node is taken out of its parent's label lists under the old label and
					// put back under the new one. The parent's full and partial counts thus follow
					// the label.
					if (label != value) {
						if (parent != null) {
							parent.RemoveChild(this, false);
						}
						label = value;
						if (parent != null) {
							parent.AddChild(this, false);
						}
					}
				}
			}
		
			/// <summary>
			/// Gets whether this node is Un-Marked
			/// </summary>
			public bool Unmarked {
				get { return !blocked && !queued; }
			}
		
			/// <summary>
			/// Gets whether this node is Blocked
			/// </summary>
			public bool Blocked {
				get { return blocked; }
			}

			/// <summary>
			/// Gets whether this node is Queued
			/// </summary>
			public bool Queued {
				get { return queued; }
			}
		
			/// <summary>
			/// Gets whether this node is a Pseudo Root
			/// </summary>
			public bool PseudoRoot {
				get { return pseudoRoot; }
			}

			/// <summary>
			/// Specify whether the direction indicator functions in reverse from it's forward direction
			/// </summary>
			public bool ReadInReverseDirection {
				get { return readInReverseDirection; }
				set { readInReverseDirection = value; }
			}
			
			/// <summary>
			/// Gets or sets the sibling this direction indicator points to.
			/// </summary>
			public Node Direction {
				get { return siblingLinks.Direction; }
				// A direction can only point at a node that is already in the pair. Other values
				// are ignored.
				set { if (siblingLinks.Contains(value)) {
						siblingLinks.Direction = value;
					}
				}
			}
			
			/// <summary>
			/// Gets whether this node has been destroyed.
			/// </summary>
			public bool Destroyed {
				get { return destroyed; }
			}
		}
		
		/// <summary>
		/// A helper class to manipulate to node pairs, which is a frequent operation.
		/// </summary>
		public class NodePair
		{
			List<Node> nodePairs;
			bool isDirection;
			int direction;
			
			/// <summary>
			/// Create a new NodePair
			/// </summary>
			public NodePair()
			{
				nodePairs = new List<Node>();
				isDirection = false;
			}
			
			/// <summary>
			/// Create a new NodePair
			/// </summary>
			/// <param name="directionIndex">The index into the nodePairs list of the node of interest.</param>
			public NodePair(int directionIndex) : this() {
				isDirection = true;
				direction = directionIndex;
			}

			/// <summary>
			/// Add the specified node to the node pair. 
			/// </summary>
			/// <param name="node">Node to add.</param>
			/// <remarks>This call has no effect if the pair already consists of 2 nodes.</remarks>
			public virtual void Add(Node node)
			{
				// A pair holds at most two nodes. Further adds are ignored for the list but may
				// still set the direction.
				if (nodePairs.Count < 2) {
					nodePairs.Add(node);
				}
				// A direction pair that has no direction yet points at the first node added.
				if (isDirection)
					if (direction == -1)
						direction = IndexOf(node);
			}
			
			/// <summary>
			/// Remove the specified node from the pair.
			/// </summary>
			/// <param name="node">Node to remove.</param>
			/// <returns>True if successfully removed.</returns>
			public virtual bool Remove(Node node)
			{
				if (isDirection) {
					// When index 0 is removed, the node at index 1 moves to index 0, so a
					// direction of 1 follows it. Removing the node the direction points at clears
					// the direction.
					if (direction == 1 && IndexOf(node) == 0)
						direction = 0;
					else if (IndexOf(node) == direction)
						direction = -1;
				}
				
				return nodePairs.Remove(node);
			}
			
			/// <summary>
			/// Remove the specified index from the list.
			/// </summary>
			/// <param name="index">Index to remove.</param>
			/// <returns>True if successful.</returns>
			public bool RemoveAt(int index)
			{
				if (index >= nodePairs.Count)
					return false;
				
				nodePairs.RemoveAt(index);
				return true;
			}
			
			/// <summary>
			/// Gets the other node, that is not the specified node.
			/// </summary>
			/// <param name="node">The node to skip.</param>
			/// <returns>Node</returns>
			public Node GetOther(Node node)
			{
				// With one node, a null argument returns that node, and passing that node returns
				// null. A node that is not in the pair always gives null.
				if (nodePairs.Count == 1)
				{
					if (node == null)
						return nodePairs[0];
					if (node == nodePairs[0])
					{
						return null;
					}
				}
				if (nodePairs.Count == 2)
				{
					if (node == nodePairs[0])
					{
						return nodePairs[1];
					}
					else if (node == nodePairs[1])
					{
						return nodePairs[0];
					}
				}
				return null;
			}

			/// <summary>
			/// Replaces a node in the pair with another node.
			/// </summary>
			/// <param name="oldNode">The original node.</param>
			/// <param name="newNode">The new node.</param>
			public void Replace(Node oldNode, Node newNode)
			{
				for (int i = 0 ; i < nodePairs.Count ; i++)
				{
					if (nodePairs[i] == oldNode)
					{
						nodePairs[i] = newNode;
						break;
					}
				}
			}
			
			/// <summary>
			/// Get the node's index in the pair.
			/// </summary>
			/// <param name="node">Node to look for</param>
			/// <returns>Index into node list, or -1 if not found</returns>
			public int IndexOf(Node node) {
				return nodePairs.IndexOf(node);
			}
			
			/// <summary>
			/// Whether the node pair contains the specified node.
			/// </summary>
			/// <param name="node">The node of interest.</param>
			/// <returns>True if contained.</returns>
			public bool Contains(Node node) {
				return nodePairs.Contains(node);
			}
			
			/// <summary>
			/// Gets the node at the specified index, or null (no-throw).
			/// </summary>
			/// <param name="index">The index of interest.</param>
			/// <returns>Node.</returns>
			public Node this[int index]
			{
				get {
					// An index past the end gives null instead of throwing, so callers can read
					// [1] on pairs with fewer entries.
					if (index < nodePairs.Count)
						return nodePairs[index];
					return null;
				}
			}
			
			/// <summary>
			/// Get the number of nodes in the pair.
			/// </summary>
			public int Count
			{
				get { return nodePairs.Count; }
			}
			
			/// <summary>
			/// Gets or sets the node with the direction specifier.
			/// </summary>
			public Node Direction
			{
				get {
					if (direction == -1)
						return null;
					
					return this[direction];
				}
				// A null value or a node that is not in the pair clears the direction to -1.
				set { if (value == null) {
						direction = -1;
					} else
					if (Contains(value)) {
						direction = IndexOf(value);
					} else {
						direction = -1;
					}
				}
			}
		}
	}
}
