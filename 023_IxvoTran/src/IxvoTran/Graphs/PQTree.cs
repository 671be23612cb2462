using System;
using System.Text;
using System.Collections.Generic;

namespace IxvoTran.Graphs
{

    /// <summary>
    /// A PQ-tree enables efficient testing of the consecutive ones property.
    /// </summary>
    public class PQTree<T>
    {
        Node _root;
        /// <summary>
        /// The pertinent root from the latest Reduce; templates overwrite it as they reshape the
        /// tree.
        /// </summary>
        Node _rNode;
        /// <summary>
        /// Leaves of the current restriction, kept so Reinit can reset them; cleared by Init.
        /// </summary>
        List<Node> _blockedList;
        /// <summary>
        /// Nodes processed by Reduce since the last Init; Reinit resets each one.
        /// </summary>
        List<Node> _reducedNodeList;

        #region Constructors

        /// <summary>
        /// Constructs an empty PQ-tree.
        /// </summary>
        public PQTree()
        {
            Init();
        }

        void Init()
        {
            // _blockedList is null on construction and right after a previous Init, so a fresh
            // tree skips the reset.
            if (_blockedList != null)
            {
                // Runs before _reducedNodeList is replaced below, since afterwards those nodes can
                // no longer be reset.
                Reinit();
                _blockedList = null;
            }

            _reducedNodeList = new List<Node>();
            _root = new Node();
        }
        #endregion

        /// <summary>
        /// Undoes the changes to the tree made by the Reduction() method.
        /// </summary>
        public void Reinit()
        {
            // Covers every node Reduce dequeued since the last Init plus the leaves of the latest
            // restriction; each reset also clears ancestors that still carry state.
            foreach (Node node in _reducedNodeList)
            {
                node.Reinit();
            }
            if (_blockedList != null)
            {
                foreach (Node node in _blockedList)
                {
                    node.Reinit();
                }
            }
        }

        /// <summary>
        /// Updates the PQ-tree after applying an additional restriction on the child order.
        /// </summary>
        /// <param name="nodeList">List of children that should appear consecutively.</param>
        /// <returns>If successful, returns the P- or Q-node that was reduced, otherwise null (no change was made).</returns>
        public Node Reduction(List<Node> nodeList)
        {
            // Stored before Reinit so that this call's leaves are reset together with every node
            // left over from earlier reductions.
            _blockedList = nodeList;

            // Clears labels, marks and pertinent counts left from earlier calls. Reduce enqueues a
            // parent when its pertinent child count falls to zero, so leftover counts would delay
            // or skip parents.
            Reinit();
            Node returnNode = null;
            // 112 IF BUBBLE (S, Frontier) THEN
            if (Bubble(nodeList))
            {
                // 113 r reduce (S, Frontier) 
                returnNode = Reduce(nodeList);
            }

            // 115 END IF
            // 116 RETURN

            // If nothing changed, reset the marks and keep the tree!
            if (returnNode == null) { Reinit(); }

            // Null means the touched nodes are reset and Root still refers to the tree built so far.
            return returnNode;
        }

        /// <summary>
        /// Applies an additional restriction about the children order. 
        /// The restriction will be satisfied if its node list is given as an argument of 
        /// the Reduction() method and if the restriction is compatible with all previous restirctions.
        /// </summary>
        /// <param name="nodeList">List of children that should appear consecutively.</param>
        /// <returns>Returns true if the restriction can be satisfied, otherwise returns false.</returns>
        public bool Bubble(List<Node> nodeList)
        {
            // Algorithm 14.3

            // 23 put Frontier children in Queue
            var Queue = new Queue<Node>();

            // 24 RemainingNonFullNodes = 0
            int RemainingNonFullNodes = 0;
            // 25 FullNodesWithNonFullParents = 0
            int FullNodesWithNonFullParents = 0;
            // P(h-1)_IsFull = false;
            int PminusOne_IsFull = 0;

            // Collects every node that stays blocked; with one blocked run left and more than one
            // such node, they become the pseudo node's children. Example: blocked nodes a, b, c in
            // a row, processed in that order, leave RemainingNonFullNodes at 1, 1, 1 and bring
            // FullNodesWithNonFullParents to 3. Each adds one and subtracts its blocked neighbour.
            List<Node> FullNodes;

            // 26 FOREACH Child C IN S DO
            // enqueue S into Queue;
            foreach (Node child in nodeList)
            {
                // 27 Enqueue [Queue, child ]
                Queue.Enqueue(child);
            }
            // 28 END FOREACH /Child

            // 29 WHILE Size(Queue) + RemainingNonFullNodes + FullNodesWithNonFullParents > 1 DO
            FullNodes = new List<Node>();
            // Runs while more than one pertinent item is unresolved: queued nodes, separate
            // blocked runs, and the flag set once a node without a parent is reached. A single
            // leaf gives 1 + 0 + 0, so the loop never runs and Bubble returns true. Two separate
            // blocked runs with an empty queue give 2, and the next pass returns false.
            while (Queue.Count + RemainingNonFullNodes + PminusOne_IsFull > 1)
            {
                // 30 IF EMPTY(Queue) THEN
                if (Queue.Count == 0)
                {
                    // 31 RETURN FALSE END IF
                    return false;
                }

                // 32 X Dequeue(Queue) ;
                Node X = Queue.Dequeue();

                // Only the leaves from nodeList arrive unqueued and start at one pertinent leaf;
                // parents enqueued below were marked queued and keep their current count.
                if (!X.Queued)
                {
                    X.PertinentLeafCount = 1;
                }

                // 34 Block(X);
                X.MarkBlocked();

                // get blocked siblings:
                List<Node> BlockedSiblings = X.GetBlockedSiblings();
                // get unblocked siblings:
                List<Node> UnblockedSiblings = X.GetUnblockedSiblings();

                // 35 IF FIRST(XSiblingSubtrees) unblocked THEN
                if (UnblockedSiblings.Count > 0)
                {
                    // X adopts the parent of its first unblocked sibling. A real sibling is listed
                    // only when its parent is set and not destroyed.
                    var first = UnblockedSiblings[0];

                    // re enter block:
                    X.Parent = first.Parent;
                    X.MarkUnblocked();
                }
                else
                {
                    // P-node children keep no sibling pair, and a Q-node child with a single
                    // neighbour has only one side, so both leave the blocked state even without an
                    // unblocked sibling.
                    if (X.ImmediateSiblings == null || X.ImmediateSiblings.Count < 2) // we have a two node tree (direction node only connects 1)
                    {
                        X.MarkUnblocked();
                    }
                }

                // 37 IF Unmarked(X) THEN 

                if (!X.Blocked)
                {
                    // 38 P = parent(X)      
                    Node P = X.Parent;

                    // 39 XFullSubtrees = GetMaximalConsecutiveBlockedSiblings();  
                    var XFullSubtrees = new List<Node>(0);
                    // Without a blocked neighbour there is no run to pull up; XFullSubtrees stays
                    // empty and the counters below subtract zero.
                    if (BlockedSiblings.Count > 0)
                    {
                        XFullSubtrees = X.GetMaximalConsecutiveBlockedSiblings();
                        foreach (Node fullSubtree in XFullSubtrees)
                        {
                            // 40 for each child c in XFullSubtrees do
                            // 41 effect bubbling by reeinserting as child of parent(x);
                            fullSubtree.MarkUnblocked();
                            // Each blocked node of the run joins X's parent and counts as one more
                            // pertinent child of it, so Reduce processes P only after all of them.
                            fullSubtree.Parent = P;

                            // 43  PertChiCount[parent(c)]++;
                            P.PertinentChildCount++;
                            // 44 END FOREACH /child
                        }
                    }

                    // 45 IF P IS NULL THEN
                    if (P == null)
                    {
                        // 46  FlagBecameFull = TRUE ;
                        PminusOne_IsFull = 1;
                    }
                    else
                    {
                        // 47 PertChiCount[P]++;
                        P.PertinentChildCount++;
                        // 48 IF Unmarked(P) THEN
                        if (P.Unmarked)
                        {
                            // insert P in Queue;
                            Queue.Enqueue(P);
                            // Marking P as queued makes it no longer Unmarked, so a parent reached
                            // from several children is enqueued only once.
                            P.MarkQueued();
                        }
                    }

                    // 49 RemainingNonFullNonpertSiblings = 
                    //     RemainingNonFullNonpertSiblings-Size(BlockedSiblings);
                    RemainingNonFullNodes -= BlockedSiblings.Count;

                    // 50 FullNodesWithNonFullParents =  
                    //     FullNodesWithNonFullParents-Size(XFullSubtrees);
                    FullNodesWithNonFullParents -= XFullSubtrees.Count;

                    // 51 ELSE //Marked(X)

                }
                else
                {
                    // 52 insert X into list PForElim;
                    FullNodes.Add(X);

                    // 53 RemainingNonFullNonpertSiblings =
                    //   RemainingNonFullNonpertSiblings+1-Size(BlockedSiblings);
                    RemainingNonFullNodes = RemainingNonFullNodes + 1 - BlockedSiblings.Count;

                    // 54 FullNodesWithNonFullParents =
                    //   FullNodesWithNonFullParents+1;
                    FullNodesWithNonFullParents++;
                    // 55 END IF /Unmarked(X)
                }

                // 56 END WHILE /Size(Queue) + F + G > 1
            }

            // 57 IF RemainingNonFullNonpertSiblings > 1  THEN
            if (RemainingNonFullNodes > 1)
            {
                // 58 RETURN FALSE ;
                return false;
            }

            // 59 ELSE IF RemainingNonFullNonpertSiblings = 1 
            //     AND
            //     FullNodesWithNonFullParents > 1 THEN
            if (RemainingNonFullNodes == 1 && FullNodesWithNonFullParents > 1)
            {
                // 60 put the Pseudo-Node on top of h and
                // make FullNodesWithNonFullParents into its childen.
                Node newNode = new Node();
                // Set to the number of blocked nodes so that Reduce enqueues the pseudo node only
                // after each of them has been processed. The node is reachable only through the
                // Parent links that SetPseudoRoot gives the run.
                newNode.PertinentChildCount = FullNodesWithNonFullParents;
                // SetPseudoRoot reads the Blocked flag, so this runs while the run's nodes are
                // still marked.
                newNode.SetPseudoRoot(FullNodes);
            }

            // 61 ELSE
            // 62 no changes nec.
            // 63 END IF
            // 64 RETURN TRUE
            return true;
        }

        /// <summary>
        /// This method applies pattern-based updates to the PQ-tree.
        /// </summary>
        /// <remarks>
        /// Called after Bubble() has verified that the PQ-Tree can be updated in such a way that 
        /// the restriction specified in Bubble() can be satisifed. This method actually updates the PQ-Tree, 
        /// which is re-initialized by the public Reduction() method otherwise.
        /// </remarks>
        /// <param name="nodeList">List of children that should appear consecutively.</param>
        /// <returns>Returns the P- or Q-node that was reduced (may be null).</returns>
        public Node Reduce(List<Node> nodeList)
        {
            // Templates are tried with ||, so the first match reshapes the tree and the rest are
            // skipped. A node below the pertinent root is tested with L1, P1, P3, P5, Q1, Q2. The
            // pertinent root is tested with L1, P1, P2, P4, P6, Q1, Q2, Q3. L1 and P1 come first,
            // so a childless node or an all-full P-node is labelled full before any splitting
            // template sees it.
            var Queue = new Queue<Node>();

            // Each leaf counts one pertinent leaf, and a parent's count is the sum passed up by
            // its children. A node whose count reaches the number of leaves is handled as the
            // pertinent root, and so is any node when only one leaf is given. Example: with four
            // leaves, a node holding three passes them up; the node holding four becomes _rNode.
            foreach (Node child in nodeList)
            {
                // 66 Enqueue [Queue, child]
                Queue.Enqueue(child);

                // 67 Child [Parent, Child]
                child.PertinentLeafCount = 1;
            }

            // 68 WHILE Size(Queue) > 0 DO
            while (Queue.Count > 0)
            {
                // 69 X Dequeue(Queue);
                Node X = Queue.Dequeue();
                // Every dequeued node is recorded so that a later Reinit clears what the templates
                // set. A parent is enqueued when its pertinent child count, built up by Bubble,
                // drops to zero. That happens before the child's template runs, but the parent is
                // dequeued only afterwards. Any template returning false ends the reduction with
                // null.
                _reducedNodeList.Add(X);

                // 70 IF PertLeafCount(X) < |S| AND |S| != 1 THEN 
                if (X.PertinentLeafCount < nodeList.Count && nodeList.Count != 1)
                {
                    // 71 P = parent(X);
                    Node P = X.Parent;

                    // 72  PertLeafCount(P) = PertLeafCount(P) + PertLeafCount(X);
                    P.PertinentLeafCount += X.PertinentLeafCount;

                    // 73 PertChiCount(P) = PertChiCount(P) - 1;
                    P.PertinentChildCount -= 1;

                    // 74 IF PertChiCount(P) = 0 THEN
                    if (P.PertinentChildCount == 0)
                    {
                        // 75 Enqueue(Queue, P);
                        Queue.Enqueue(P);
                        // 76 END IF
                    }

                    // 77 INSPECT(node) /(see node's type)

                    if (TemplateL1(X) || TemplateP1(X) || TemplateP3(X) || TemplateP5(X) || TemplateQ1(X) || TemplateQ2(X))
                    {
                        // continue while-loop at outer level
                    }
                    else
                    {
                        // 78 BREAK (return null);
                        return null;
                        // 79 END IF
                    }
                    // 80 ELSE //PertLeafCount(X) >= |S| or |S| = 1
                }
                else
                {
                    // 81 ExternalNode <- X;
                    _rNode = X;

                    // 83 INSPECT(node)
                    if (TemplateL1(X) || TemplateP1(X) || TemplateP2(X) || TemplateP4(X) || TemplateP6(X) || TemplateQ1(X) || TemplateQ2(X) || TemplateQ3(X))
                    {
                        // continue while-loop at outer level
                    }
                    else
                    {
                        // 85 BREAK (return null);
                        return null;
                        // 86 END IF
                    }
                    // 87 END IF
                }
                // 88 END WHILE
            }
            // 89 return ExternalNode;
            return _rNode;
        }

        /// <summary>
        /// Tests whether L1 template may be applied to the specified node.
        /// </summary>
        public bool TemplateL1(Node lNode)
        {
            // A node without children is labelled full outright; direction indicators never report
            // children, so they also end here.
            if (lNode.HasChildren())
            {
                return false;
            }

            // The label setter also puts this node into its parent's full list, which the parent's
            // template then counts.
            lNode.Label = NodeLabel.Full;
            return true;
        }

        /// <summary>
        /// Tests whether P1 template may be applied to the specified node.
        /// </summary>
        public bool TemplateP1(Node pNode)
        {
            // Since L1 runs first, only P-nodes with children reach this test, so a childless
            // P-node is never labelled full here.
            if (pNode.Type != NodeType.PNode)
                return false;

            // test if note is actually a full node (all chilren are full).
            if (pNode.Children != pNode.FullChildren)
                return false;

            pNode.Label = NodeLabel.Full;
            return true;
        }

        /// <summary>
        /// Tests whether P2 template may be applied to the specified node.
        /// </summary>
        public bool TemplateP2(Node pNode)
        {
            if (pNode.Type != NodeType.PNode)
                return false;

            // With no partial children and P1 already tried, at least one child here is empty.
            if (pNode.PartialChildren > 0)
                return false;

            if (pNode.FullChildren == 0)
                return false;

            // Two or more full children are grouped under one new full P-node so that the
            // pertinent leaves hang from a single node; that node becomes the reduced node.
            if (pNode.FullChildren > 1 && pNode.EmptyChildren > 0)
            {
                // Labelled before it has a parent, so no parent's list changes yet; AddChild below
                // enters it into pNode's full list.
                Node fullNode = new Node();
                fullNode.Label = NodeLabel.Full;
                pNode.MoveFullChildrenTo(fullNode);
                pNode.AddChild(fullNode);

                _rNode = fullNode;
            }
            else
            {
                // Here pNode has exactly one full child, because P1 already took the case where
                // every child is full; that child is the reduced node.
                _rNode = pNode.GetFirstFullChild();
            }


            return true;
        }

        /// <summary>
        /// Tests whether P3 template may be applied to the specified node.
        /// </summary>
        public bool TemplateP3(Node pNode)
        {
            // A P-node below the pertinent root with only full and empty children is replaced in
            // its parent by a partial Q-node. The Q-node's two children are the full side and the
            // empty side.
            if (pNode.Type != NodeType.PNode)
                return false;

            if (pNode.PartialChildren > 0)
                return false;

            if (pNode.FullChildren == 0)
                return false;

            // Reduce used X.Parent before calling non-root templates, so oldParent is set here.
            Node oldParent = pNode.Parent;
            Node newParent = new Node();
            // Setting Type to QNode allocates the end-most pair that AddChild relies on.
            newParent.Type = NodeType.QNode;
            // Labelled before it has a parent; ReplaceChild below enters it into oldParent's
            // partial list.
            newParent.Label = NodeLabel.Partial;

            // remove any full children from this node and attach another node below it.
            if (pNode.FullChildren > 1)
            {
                // attach extra Node:
                Node fullNode = new Node();
                fullNode.Label = NodeLabel.Full;
                pNode.MoveFullChildrenTo(fullNode);
                // Added first, so the full side becomes one end of the new Q-node.
                newParent.AddChild(fullNode);
            }
            else
            {
                Node fullChild = pNode.GetFirstFullChild();
                pNode.RemoveChild(fullChild);
                newParent.AddChild(fullChild);
            }

            // Done before the empty children move, so the Q-node takes pNode's place in
            // oldParent's ring or sibling pair; pNode is detached from oldParent.
            oldParent.ReplaceChild(pNode, newParent);

            // attach remaining children below qNode

            // if pNode has more than one last-child.
            if (pNode.EmptyChildren > 1)
            {
                // This will not remove the decendent nodes
                Node tmpNode = pNode;
                // Clears the label and counters without walking to a parent, so pNode joins the
                // Q-node as one empty child that still holds its empty children.
                pNode.Reinit(false);
                newParent.AddChild(tmpNode);
            }
            else
            {
                // Exactly one empty child is left, so it is attached directly and pNode ends up
                // without children.
                Node lastChild = pNode.GetFirstEmptyChild();
                pNode.RemoveChild(lastChild);
                newParent.AddChild(lastChild);
            }

            return true;
        }

        /// <summary>
        /// Tests whether P4 template may be applied to the specified node.
        /// </summary>
        public bool TemplateP4(Node pNode)
        {
            // A pertinent-root P-node with exactly one partial child: every full child moves into
            // that child, and pNode is dropped when the partial child is all it has left.
            if (pNode.Type != NodeType.PNode)
                return false;

            if (pNode.PartialChildren != 1)
                return false;

            Node partialChild = pNode.GetPartialChild(0);

            if (pNode.FullChildren > 0)
            {
                if (pNode.FullChildren > 1)
                {
                    // attach extra Node:
                    Node fullNode = new Node();
                    fullNode.Label = NodeLabel.Full;
                    pNode.MoveFullChildrenTo(fullNode);

                    // AddChildToQNode picks an end of the partial child labelled full, or else
                    // partial, so the group lands beside the full side when one exists.
                    partialChild.AddChild(fullNode);
                }
                else
                {
                    Node fullChild = pNode.GetFirstFullChild();
                    pNode.RemoveChild(fullChild);
                    partialChild.AddChild(fullChild);
                }
            }

            // Only the partial child remains, meaning pNode had no empty children.
            if (pNode.Children == 1)
            {
                // remove pNode:
                if (pNode.Parent != null)
                {
                    if (pNode.Parent.Destroyed)
                    {
                        // With a destroyed parent the partial child is not spliced in; pNode takes
                        // over its structure in place and the partial child is destroyed. _rNode
                        // stays as it was on this path.
                        pNode.BecomeChild(partialChild);
                    }
                    else
                    {
                        // pNode's place in its parent passes to the partial child before Destroy
                        // resets pNode.
                        pNode.Parent.ReplaceChild(pNode, partialChild);

                        pNode.Destroy();
                        _rNode = partialChild;
                    }
                }
                else
                {
                    partialChild.Parent = null;
                    // pNode had no parent, so the partial child becomes the tree root.
                    Root = partialChild;
                    _rNode = partialChild;
                }
            }
            else
            {
                _rNode = partialChild;
            }

            return true;
        }

        /// <summary>
        /// Tests whether P5 template may be applied to the specified node.
        /// </summary>
        public bool TemplateP5(Node pNode)
        {
            // A P-node below the pertinent root with exactly one partial child. The partial child
            // takes pNode's place in the parent and absorbs the full children, and pNode's empty
            // children are attached to it as well.
            if (pNode.Type != NodeType.PNode)
                return false;

            if (pNode.PartialChildren != 1)
                return false;

            Node parentNode = pNode.Parent;
            Node partialChild = pNode.GetPartialChild(0);
            // Removed first so that, once the full children are gone too, pNode holds only empty
            // children when the switch below counts them.
            pNode.RemoveChild(partialChild);

            if (pNode.FullChildren > 0)
            {
                if (pNode.FullChildren > 1)
                {
                    // attach extra Node:
                    Node fullNode = new Node();
                    fullNode.Label = NodeLabel.Full;
                    pNode.MoveFullChildrenTo(fullNode);

                    partialChild.AddChild(fullNode);
                }
                else
                {
                    Node fullChild = pNode.GetFirstFullChild();
                    pNode.RemoveChild(fullChild);
                    partialChild.AddChild(fullChild);
                }
            }

            // parentNode is set because the non-root branch of Reduce already used it.
            parentNode.ReplaceChild(pNode, partialChild);

            // With zero empty children nothing is kept, and one empty child attaches to the
            // partial child directly. With two or more, pNode itself becomes a single empty child
            // holding them.
            switch (pNode.EmptyChildren)
            {
                case 0:
                    pNode.Destroy();
                    break;

                case 1:
                    Node emptyNode = pNode.GetFirstEmptyChild();
                    pNode.RemoveChild(emptyNode);
                    partialChild.AddChild(emptyNode);
                    pNode.Destroy();
                    break;

                default:
                    // Reset to an empty label, so the partial child enters it in neither its full
                    // nor its partial list.
                    pNode.Reinit(false);
                    partialChild.AddChild(pNode);
                    break;

            }

            return true;
        }

        /// <summary>
        /// Tests whether P6 template may be applied to the specified node.
        /// </summary>
        public bool TemplateP6(Node pNode)
        {
            // A pertinent-root P-node with two partial children whose full children are end-most:
            // nodeA becomes the reduced node and collects pNode's full children.
            if (pNode.Type != NodeType.PNode)
                return false;

            if (pNode.PartialChildren != 2)
                return false;

            Node nodeA = pNode.GetPartialChild(0);
            Node nodeB = pNode.GetPartialChild(1);

            // Both partial children must show their full children at an end, or the pertinent
            // leaves could not be joined across them.
            if (!nodeA.FullChildrenAreEndMost() || !nodeB.FullChildrenAreEndMost())
                return false;

            // nodeA is returned as the reduced node, so it takes pNode's whole pertinent leaf
            // count.
            nodeA.PertinentLeafCount = pNode.PertinentLeafCount;
            if (pNode.FullChildren > 0)
            {
                if (pNode.FullChildren > 1)
                {
                    // attach extra Node:
                    Node fullNode = new Node();
                    fullNode.Label = NodeLabel.Full;

                    pNode.MoveFullChildrenTo(fullNode);

                    nodeA.AddChild(fullNode);
                }
                else
                {
                    Node fullChild = pNode.GetFirstFullChild();
                    pNode.RemoveChild(fullChild);
                    nodeA.AddChild(fullChild);
                }
            }

            if (nodeA.Label == NodeLabel.Partial && nodeB.Label == NodeLabel.Partial)
            {
                NodePair endMost = nodeB.EndMostChildren;
                NodePair endMost2 = nodeA.EndMostChildren;

                if (endMost.Count == 2 && endMost2.Count == 2)
                {
                    Node tmpNode;
                    // Find full and empty end-most nodes of nodeB and nodeA
                    Node endNodeFullA = null;
                    Node endNodeEmptyA = null;
                    Node endNodeFullB = null;
                    Node endNodeEmptyB = null;

                    for (int j = 0; j < endMost.Count; j++)
                    {
                        tmpNode = endMost[j];

                        if (tmpNode.CheckLabelDirected(null, NodeLabel.Full))
                        {
                            endNodeFullA = tmpNode;
                        }
                        else if (tmpNode.CheckLabelDirected(null, NodeLabel.Empty))
                        {
                            endNodeEmptyA = tmpNode;
                        }
                    }

                    for (int j = 0; j < endMost2.Count; j++)
                    {
                        tmpNode = endMost2[j];

                        if (tmpNode.CheckLabelDirected(null, NodeLabel.Full))
                        {
                            endNodeFullB = tmpNode;
                        }
                        else if (tmpNode.CheckLabelDirected(null, NodeLabel.Empty))
                        {
                            endNodeEmptyB = tmpNode;
                        }
                    }


                    // The merge runs only when both partial children have two ends, one reading
                    // full and one reading empty.
                    if (endNodeFullA != null && endNodeEmptyA != null && endNodeFullB != null && endNodeEmptyB != null)
                    {
                        // 1. Move empty/full end nodes below nodeA.
                        endNodeFullA.Parent = nodeA;
                        // Parent is set directly; these assignments do not change nodeA's full or
                        // partial lists.
                        endNodeEmptyA.Parent = nodeA;

                        endNodeFullA.siblingPair.Add(endNodeFullB);
                        endNodeFullB.siblingPair.Add(endNodeFullA);
                        endMost2.Remove(endNodeFullB);
                        endMost2.Add(endNodeEmptyA);

                        endMost.Remove(endNodeFullA);
                        endMost.Remove(endNodeEmptyA);

                        // move children to the other node (full)
                        nodeB.MoveFullChildrenTo(nodeA);
                        // nodeB's full children have just moved to nodeA, keeping their sibling
                        // links; nodeB now leaves pNode.
                        pNode.RemoveChild(nodeB);
                    }
                }
            }

            // nodeB is destroyed only once the merge above has detached it from pNode.
            if (nodeB.Parent == null)
                nodeB.Destroy();

            // pNode collapses into nodeA when nodeA is its only remaining child, the same way as
            // in P4.
            if (pNode.Children == 1)
            {
                // remove pNode:
                if (pNode.Parent != null)
                {
                    if (pNode.Parent.Destroyed)
                    {
                        pNode.BecomeChild(nodeA);
                    }
                    else
                    {
                        pNode.Parent.ReplaceChild(pNode, nodeA);
                        pNode.Destroy();
                        _rNode = nodeA;
                    }
                }
                else
                {
                    nodeA.Parent = null;
                    Root = nodeA;
                    _rNode = nodeA;
                }
            }
            else
            {
                _rNode = nodeA;
            }

            return true;
        }

        /// <summary>
        /// Tests whether Q1 template may be applied to the specified node.
        /// </summary>
        public bool TemplateQ1(Node qNode)
        {
            // Applies to a real Q-node whose children are all full; pseudo nodes are left to Q3,
            // which destroys them.
            if (qNode.Type != NodeType.QNode)
                return false;

            if (qNode.PseudoRoot)
                return false;

            if (!qNode.ChildrenAreFull())
                return false;

            qNode.Label = NodeLabel.Full;

            return true;
        }

        /// <summary>
        /// Tests whether Q2 template may be applied to the specified node.
        /// </summary>
        public bool TemplateQ2(Node qNode)
        {
            // A Q-node below the pertinent root qualifies with at most one partial child and its
            // full children in one run that reaches an end.
            if (qNode.Type != NodeType.QNode)
                return false;

            if (qNode.PseudoRoot)
                return false;

            if (qNode.PartialChildren > 1)
                return false;

            if (!qNode.FullChildrenAreAdjacent())
                return false;

            // With full children but no full end, the run sits inside the sequence, which only Q3
            // at the pertinent root accepts.
            if (qNode.EndMostChildrenAreEmptyOrPartial() && qNode.FullChildren != 0)
            {
                return false;
            }

            // The label is set before the remaining checks; if one of them fails, Reduce returns
            // null and Reduction then resets the tree.
            qNode.Label = NodeLabel.Partial;

            if (qNode.PartialChildren == 1)
            {
                Node partialChild = qNode.GetPartialChild(0);

                if (!qNode.FullChildrenAreAdjacentTo(partialChild))
                {
                    return false;
                }

                NodePair endMost = qNode.EndMostChildren;
                // Without full children the partial child itself must be an end, or the pertinent
                // leaves would sit inside the sequence.
                if (qNode.FullChildren == 0 && !endMost.Contains(partialChild))
                {
                    return false;
                }

                // reordering: verify full children are endmost to the partial child
                if (!partialChild.FullChildrenAreEndMost())
                {
                    return false;
                }

                // Splices the partial child's ends into this node's sequence so that its full side
                // meets this node's full run.
                qNode.AbsorbPartialChild(partialChild);
            }

            return true;
        }

        /// <summary>
        /// Tests whether Q3 template may be applied to the specified node.
        /// </summary>
        public bool TemplateQ3(Node qNode)
        {
            // The pertinent-root Q-node or the pseudo node, with up to two partial children; the
            // full run may lie strictly inside the sequence.
            if (qNode.Type != NodeType.QNode)
                return false;

            if (qNode.PartialChildren > 2)
                return false;

            // A real Q-node with a full end was already offered to Q2 in the root list, so Q3
            // takes the case where no end is full.
            if (!qNode.PseudoRoot)
            {
                if (!qNode.EndMostChildrenAreEmptyOrPartial())
                {
                    return false;
                }
            }

            qNode.Label = NodeLabel.Partial;

            if (qNode.PartialChildren == 1)
            {
                Node pChild = qNode.GetPartialChild(0);

                if (!qNode.FullChildrenAreAdjacentTo(pChild))
                {
                    return false;
                }

                // reordering Verify fullnodes are endmost.
                if (!pChild.FullChildrenAreEndMost())
                    return false;

                // The pseudo node's ends border the rest of the tree, so its single partial child
                // must sit at one of them.
                if (qNode.PseudoRoot && !qNode.PartialChildrenAtEnds())
                {
                    return false;
                }

                qNode.AbsorbPartialChild(pChild);
            }
            else if (qNode.PartialChildren == 2)
            {
                Node nodeA = qNode.GetPartialChild(0);
                Node nodeB = qNode.GetPartialChild(1);

                // With no full children between them, the two partial children must be direct
                // neighbours; a direction indicator between them is allowed.
                if (qNode.FullChildren == 0 && !nodeA.SiblingOf(nodeB))
                {
                    return false;
                }

                // reordering: verify full children are all end-most (for each node)
                if (!nodeA.FullChildrenAreEndMost() ||
                    !nodeB.FullChildrenAreEndMost())
                    return false;

                if (!qNode.FullChildrenAreAdjacentTo(nodeA) ||
                    !qNode.FullChildrenAreAdjacentTo(nodeB))
                {
                    return false;
                }

                if (qNode.PseudoRoot && !qNode.PartialChildrenAtEnds())
                {
                    return false;
                }

                // Both are absorbed, so their full sides join this node's full run from either
                // side.
                qNode.AbsorbPartialChild(nodeA);
                qNode.AbsorbPartialChild(nodeB);
            }

            if (qNode.PseudoRoot)
            {
                // The pseudo node is only a temporary parent; Destroy clears its links but keeps
                // its label and full list.
                qNode.Destroy();
            }


            return true;
        }

        public void Print()
        {
            Print("");
        }

        public void Print(string prefix)
        {
        }

        /// <summary>
        /// Gets or sets the root node of this tree.
        /// </summary>
        public Node Root
        {
            get { return _root; }
            set { _root = value; }
        }

    #region PQTree Node code.

        /// <summary>
        /// Represents a node of a PQ-Tree.
        /// </summary>
        public class Node
        {
            T _data;  // Note that the nodes own their own data

            NodeType _type;
            Node _parent;
            /// <summary>
            /// Up to two neighbours in a Q-node sequence, or the two sides of a direction
            /// indicator; null for children of a P-node, which have no order.
            /// </summary>
            internal NodePair siblingPair;
            NodePair _endMostChildren;

            Node _childLink;        // circularly linked list of children
            /// <summary>
            /// Links in the parent P-node's ring of children.
            /// </summary>
            Node _priorPSibling;
            Node _nextPSibling;
            int _children;
            Node _fullLink;         // circularly linked list of full children
            /// <summary>
            /// Links in the parent's ring of full children.
            /// </summary>
            Node _fullPrior;
            Node _fullNext;
            int _fullChildren;
            Node _partialLink;      // circularly linked list of partial children
            Node _partialPrior;
            Node _partialNext;
            int _partialChildren;

            /// <summary>
            /// Raised by Bubble once per pertinent child and lowered by Reduce as each child is
            /// processed.
            /// </summary>
            int _pertinentChildCount;
            /// <summary>
            /// Pertinent leaves below this node, summed upward by Reduce.
            /// </summary>
            int _pertinentLeafCount;
            NodeLabel _label;           //Label: EMPTY, FULL, PARTIAL
            bool _blocked = false;
            bool _queued = false; //true if member of queue during Bubble.
            bool _pseudoRoot = false;
            /// <summary>
            /// Init does not reset this; only the constructor and GetFullLeaves set it.
            /// </summary>
            bool _readInReverseDirection = false;
            bool _destroyed = false;

            /// <summary>
            /// Constructs a new PQ-tree node.
            /// </summary>
            public Node()
            {
                Init(NodeType.PNode);
            }

            /// <summary>
            /// Constructs a new PQ-tree node with the specified data.
            /// </summary>
            public Node(T data)
            {
                Init(NodeType.PNode);
                _data = data;
            }

            /// <summary>
            /// Constructs a new PQ-tree node with the specified node type and data.
            /// </summary>
            public Node(NodeType type, T data)
            {
                Init(type);
                _data = data;

                if (type == NodeType.DirectionIndicator)
                {
                    // A direction index of -1 makes the first node added to the pair the
                    // direction.
                    siblingPair = new NodePair(-1);
                    _readInReverseDirection = false;
                }
            }

            /// <summary>
            /// Initializes this PQ-tree node.
            /// </summary>
            public void Init(NodeType nodeType)
            {
                _type = nodeType;

                // Data is cleared as well, so constructors assign data only after calling Init.
                _data = default(T);

                // Parent
                _parent = null;

                siblingPair = null;

                _endMostChildren = null;

                _childLink = null;
                _priorPSibling = null;
                _nextPSibling = null;
                _children = 0;
                _fullLink = null;
                _fullPrior = null;
                _fullNext = null;
                _fullChildren = 0;
                _partialLink = null;
                _partialPrior = null;
                _partialNext = null;
                _partialChildren = 0;
                _pertinentChildCount = 0;

                _pertinentLeafCount = 0;
                _label = NodeLabel.Empty;
                _blocked = false;
                _queued = false;
                _pseudoRoot = false;
                _destroyed = false;
            }

            /// <summary>
            /// Destroys this tree node by bring it back into its initial state.
            /// </summary>
            public void Destroy()
            {
                // A pseudo node keeps its type, label, full list and end-most pair so that its
                // full children can still be read after Q3. Only its links and counters are
                // cleared.
                if (_pseudoRoot)
                {
                    _parent = null;

                    siblingPair = null;
                    _priorPSibling = null;
                    _nextPSibling = null;
                    _fullPrior = null;
                    _fullNext = null;
                    _partialPrior = null;
                    _partialNext = null;

                    _children = 0;
                    _partialChildren = 0;
                    _pertinentChildCount = 0;

                    _pertinentLeafCount = 0;

                    _childLink = null;
                    _partialLink = null;

                    _queued = false;
                }
                else
                {
                    // Any other node returns to an empty Q-node with all links and counts cleared.
                    Init(NodeType.QNode);
                }

                // Set after Init, because Init clears this flag.
                _destroyed = true;
            }

            /// <summary>
            /// Restores this tree node to its initial state.
            /// </summary>
            public void Reinit()
            {
                // default: true.
                Reinit(true);
            }

            /// <summary>
            /// Restores this tree node to its initial state (forcing or not re-initing its parent).
            /// </summary>
            public void Reinit(bool reinitParent)
            {
                // Goes through the Label setter, so the node also leaves its parent's full or
                // partial list.
                Label = NodeLabel.Empty;
                _queued = false;
                _blocked = false;

                _pertinentChildCount = 0;
                _pertinentLeafCount = 0;


                if (reinitParent && _parent != null)
                {
                    // The walk up stops at the first ancestor already in its default state. A
                    // parent is reset only while it still carries a label, a mark, a pertinent
                    // count or full or partial children, so many leaves under one subtree reset
                    // each ancestor once.
                    if (_parent._label != NodeLabel.Empty ||
                        _parent._queued ||
                        _parent._blocked ||
                        _parent._pertinentChildCount != 0 ||
                        _parent._pertinentLeafCount != 0 ||
                        _parent._fullChildren != 0 ||
                        _parent._partialChildren != 0)
                    {
                        _parent.Reinit();
                    }
                }
            }

            /// <summary>
            /// Returns a list of consecutive blocked sibling nodes. 
            /// </summary>
            public List<Node> GetBlockedSiblings()
            {
                var blockedSiblings = new List<Node>();

                // P-node children have no sibling pair and so never report blocked siblings.
                if (siblingPair != null)
                {
                    // For a node with one neighbour, index 1 is null and GetOther(null) yields
                    // that neighbour, while index 0 yields nothing, so the single neighbour is
                    // checked once.
                    Node dirNode = GetNonDirectedSibling(siblingPair[1]);
                    if (dirNode != null && dirNode.Blocked)
                        blockedSiblings.Add(dirNode);

                    dirNode = GetNonDirectedSibling(siblingPair[0]);
                    if (dirNode != null && dirNode.Blocked)
                        blockedSiblings.Add(dirNode);
                }

                return blockedSiblings;
            }

            /// <summary>
            /// Returns a list of direct but unblocked sibling nodes.
            /// </summary>
            public List<Node> GetUnblockedSiblings()
            {
                var unblockedSiblings = new List<Node>();

                // immediate siblings are null if only 1 element in tree
                if (siblingPair != null)
                {
                    Node dirNode = GetNonDirectedSibling(siblingPair[1]);
                    if (dirNode == null)
                    {
                        // No real node lies on this side, so the direction indicator closing the
                        // chain counts as the unblocked sibling.
                        dirNode = GetEndMostDirectedSibling(siblingPair[1]);
                        if (dirNode != null)
                        {
                            unblockedSiblings.Add(dirNode);
                        }
                    }
                    else
                    {
                        // A real sibling counts only with a live parent, because Bubble copies the
                        // parent of the first entry onto the blocked node.
                        if (!dirNode.Blocked && dirNode._parent != null && !dirNode._parent.Destroyed)
                            unblockedSiblings.Add(dirNode);
                    }

                    dirNode = GetNonDirectedSibling(siblingPair[0]);
                    if (dirNode == null)
                    {
                        dirNode = GetEndMostDirectedSibling(siblingPair[0]);
                        if (dirNode != null)
                        {
                            unblockedSiblings.Add(dirNode);
                        }
                    }
                    else
                    {
                        if (!dirNode.Blocked && dirNode._parent != null && !dirNode._parent.Destroyed)
                            unblockedSiblings.Add(dirNode);
                    }
                }

                return unblockedSiblings;
            }

            /// <summary>
            /// Returns the directly connected end-most child or parent of this node for the specified (immediate) sibling.
            /// Returns null if the node doesn't have a direct sibling matching the given one..
            /// </summary>
            public Node GetEndMostDirectedSibling(Node otherSide)
            {
                Node endMostDir = null;

                // Walks away from otherSide to the end of the chain; the result is that last node
                // only when it is a direction indicator, otherwise null.
                if (siblingPair.GetOther(otherSide) != null)
                {
                    endMostDir = siblingPair.GetOther(otherSide).GetEndMostDirectedSibling(this);
                }
                else
                {
                    if (_type == NodeType.DirectionIndicator)
                    {
                        endMostDir = this;
                    }
                }

                return endMostDir;
            }

            /// <summary>
            /// Returns the sibling directly beyond this node (non-direction). Returns null if this node is an end-most sibling.
            /// </summary>
            public Node GetNonDirectedSibling(Node otherSide)
            {
                // Requires a sibling pair; returns null when the chain ends in direction
                // indicators with no real node beyond them.
                Node nonDir = null;

                if (siblingPair.GetOther(otherSide) != null)
                {
                    // if other side is a direction node, follow this trail all the way through the direction nodes
                    // until you get a non-DN node. That node is the direction sibling of this-node.
                    nonDir = siblingPair.GetOther(otherSide).Type != NodeType.DirectionIndicator ?
                        siblingPair.GetOther(otherSide) :
                        siblingPair.GetOther(otherSide).GetNonDirectedSibling(this);
                }

                return nonDir;
            }

            /// <summary>
            /// FullList contains a list of blocked nodes. For each blocked node, put it as a child under this node, in sequence.
            /// </summary>
            public void SetPseudoRoot(List<Node> blockedList)
            {
                // Setting Type first allocates the end-most pair that is filled at the end of this
                // method.
                Type = NodeType.QNode;
                _pseudoRoot = true;

                List<Node> endMostBlockedSubTrees = new List<Node>(2);

                // find end most subtrees
                Node originatingNode = null;

                // Callers pass a blocked run with two distinct ends, because the second entry of
                // endMostBlockedSubTrees is read below.
                foreach (Node n in blockedList)
                {
                    if (n.Blocked)
                    {
                        n.Parent = this; // attach blocked nodes here each at a time

                        for (int i = 0; i <= 1; i++) // note: must check BOTH sides!
                        {
                            Node directed = n.GetNonDirectedSibling(n.siblingPair[i]); // 0: left side, 1: right-side. 

                            if (!directed.Blocked)
                            {
                                if (endMostBlockedSubTrees.Count == 0)
                                {
                                    // Only the first end found records the neighbour used as the
                                    // walk's starting predecessor.
                                    originatingNode = n.siblingPair[1 - i];
                                }

                                endMostBlockedSubTrees.Add(n);
                                break;
                            }
                        }
                    }
                }

                List<Node> newList = new List<Node>();
                Node currentNode = endMostBlockedSubTrees[0]; //endmost;

                // just start with whichever end - just need to do this to install one of the nodes.
                newList.Add(currentNode);
                currentNode.Parent = this;

                // Every node met on the walk, direction indicators included, gets this node as
                // parent.
                while (!ReferenceEquals(currentNode, endMostBlockedSubTrees[1]))
                {
                    Node origin = currentNode;
                    currentNode = currentNode.siblingPair.GetOther(originatingNode);
                    originatingNode = origin;
                    newList.Add(currentNode);
                    currentNode.Parent = this;
                }

                foreach (Node node in newList)
                {
                    // List update only. Sibling links stay as they were, so the run remains linked
                    // to its outside neighbours; its ends are recorded explicitly below.
                    AddChild(node, false);
                }

                _endMostChildren.Add(newList[0]);
                _endMostChildren.Add(newList[newList.Count - 1]);
            }


            /// <summary>
            /// Collects the blocked siblings reachable on both sides of this node, skipping direction indicators.
            /// </summary>
            public List<Node> GetMaximalConsecutiveBlockedSiblings()
            {
                List<Node> allBlocked = new List<Node>();

                for (int k = 0; k < siblingPair.Count; k++)
                {
                    Node priorNode = this;
                    // Each side is walked outward through blocked nodes and direction indicators
                    // until the first unblocked real node or the end of the chain; indicators are
                    // not collected.
                    for (var dirNode = siblingPair[k]; dirNode != null && (dirNode.Blocked || dirNode.Type == NodeType.DirectionIndicator); )
                    {
                        if (dirNode.Type != NodeType.DirectionIndicator)
                            allBlocked.Add(dirNode);

                        Node oldDirNode = dirNode;
                        dirNode = dirNode.siblingPair.GetOther(priorNode);
                        priorNode = oldDirNode;
                    }
                }

                return allBlocked;
            }

            /// <summary>
            /// Marks the tree node as being blocked.
            /// </summary>
            public void MarkBlocked()
            {
                _blocked = true;
            }

            /// <summary>
            /// Clears the 'blocked' state from the tree node.
            /// </summary>
            public void MarkUnblocked()
            {
                _blocked = false;
            }

            /// <summary>
            /// Flag as belonging to a tree that is part of the Reduction algo.
            /// </summary>
            public void MarkQueued()
            {
                _queued = true;
            }

            /// <summary>
            /// Returns true if all child nodes are ordered adjacent to one another. Note that 'Empty' child nodes are ignored.
            /// </summary>
            public bool FullChildrenAreAdjacent()
            {
                if (_fullChildren == 0)
                    return true;

                Node fChild;
                //iterate full children counting them; break if not full child or the list is not connected.
                int count = 1;
                // Counts the full children reachable from _fullLink on both sides, skipping
                // indicators, with one count shared across both sides. Example: three full
                // children with _fullLink in the middle reach one on each side, giving 3. An empty
                // child between two full ones stops the count at 2.
                for (int i = 0; i < _fullLink.siblingPair.Count; i++)
                {
                    fChild = _fullLink.siblingPair[i];

                    Node prior = _fullLink;
                    while (count < _fullChildren && fChild != null && (fChild._label == NodeLabel.Full || fChild.Type == NodeType.DirectionIndicator))
                    {
                        if (fChild.Type != NodeType.DirectionIndicator)
                            count++;

                        Node temp = fChild.siblingPair.GetOther(prior);
                        prior = fChild;
                        fChild = temp;
                    }
                }

                return count == _fullChildren;
            }

            /// <summary>
            /// Returns true if all child nodes are ordered adjacent to node 'node'. Note that 'Empty' child nodes are ignored.
            /// </summary>
            public bool FullChildrenAreAdjacentTo(Node node)
            {
                if (_fullChildren == 0)
                    return true;

                // The node must also have a neighbour that reads full as seen from the node
                // itself.
                return FullChildrenAreAdjacent() &&
                    ((node.siblingPair[0] != null && node.siblingPair[0].CheckLabelDirected(node, NodeLabel.Full)) ||
                          (node.siblingPair[1] != null && node.siblingPair[1].CheckLabelDirected(node, NodeLabel.Full)));
            }

            /// <summary>
            /// Returns true if the full children are adjacent and one of them is end-most.
            /// </summary>
            public bool FullChildrenAreEndMost()
            {
                // No full children counts as end-most, so a partial child with nothing full
                // passes.
                if (_fullChildren == 0)
                    return true;

                if (!FullChildrenAreAdjacent())
                    return false;

                for (int i = 0; i < _endMostChildren.Count; i++)
                {
                    // A pseudo node's ends border nodes outside it. Passing that outside neighbour
                    // makes an end that is an indicator read toward the inside.
                    if (_pseudoRoot)
                    {
                        // We need to hop the direction indicator node for this to show endmostness correctly psuedo root node.
                        // The node we compare to is the next node connected that is not THIS node..
                        Node psuedoEndMostNeighbor = _endMostChildren[i];
                        if (psuedoEndMostNeighbor.siblingPair[0] != null &&
                               !ReferenceEquals(psuedoEndMostNeighbor.siblingPair[0].Parent, this))
                        {
                            psuedoEndMostNeighbor = psuedoEndMostNeighbor.siblingPair[0];
                        }
                        else if (psuedoEndMostNeighbor.siblingPair[1] != null &&
                               !ReferenceEquals(psuedoEndMostNeighbor.siblingPair[1].Parent, this))
                        {
                            psuedoEndMostNeighbor = psuedoEndMostNeighbor.siblingPair[1];
                        }

                        if (this._endMostChildren[i].CheckLabelDirected(psuedoEndMostNeighbor, NodeLabel.Full))
                        {
                            return true;
                        }
                    }
                    else
                        if (_endMostChildren[i].CheckLabelDirected(null, NodeLabel.Full))
                            return true;

                }

                return false;
            }

            /// <summary>
            /// Returns true if the partial children are located at the ends of this node's children.
            /// </summary>
            public bool PartialChildrenAtEnds()
            {
                if (_partialChildren == 0)
                    return true;

                // A single partial child has to be at either end; two or more need every end to
                // read partial.
                if (_partialChildren == 1)
                {
                    for (int i = 0; i < _endMostChildren.Count; i++)
                    {
                        if (_pseudoRoot)
                        {
                            Node psuedoEndMostNeighbor = _endMostChildren[i];
                            if (psuedoEndMostNeighbor.siblingPair[0] != null &&
                                  !ReferenceEquals(psuedoEndMostNeighbor.siblingPair[0].Parent, this))
                            {
                                psuedoEndMostNeighbor = psuedoEndMostNeighbor.siblingPair[0];
                            }
                            else if (psuedoEndMostNeighbor.siblingPair[1] != null &&
                                  !ReferenceEquals(psuedoEndMostNeighbor.siblingPair[1].Parent, this))
                            {
                                psuedoEndMostNeighbor = psuedoEndMostNeighbor.siblingPair[1];
                            }

                            if (_endMostChildren[i].CheckLabelDirected(psuedoEndMostNeighbor, NodeLabel.Partial))
                            {
                                return true;
                            }
                        }
                        else
                            if (_endMostChildren[i].CheckLabelDirected(null, NodeLabel.Partial))
                            return true;

                    }

                    return false;
                }

                for (int i = 0; i < _endMostChildren.Count; i++)
                {
                    if (_pseudoRoot)
                    {
                        Node psuedoEndMostNeighbor = _endMostChildren[i];
                        if (psuedoEndMostNeighbor.siblingPair[0] != null &&
                              !ReferenceEquals(psuedoEndMostNeighbor.siblingPair[0].Parent, this))
                        {
                            psuedoEndMostNeighbor = psuedoEndMostNeighbor.siblingPair[0];
                        }
                        else if (psuedoEndMostNeighbor.siblingPair[1] != null &&
                              !ReferenceEquals(psuedoEndMostNeighbor.siblingPair[1].Parent, this))
                        {
                            psuedoEndMostNeighbor = psuedoEndMostNeighbor.siblingPair[1];
                        }

                        if (!_endMostChildren[i].CheckLabelDirected(psuedoEndMostNeighbor, NodeLabel.Partial))
                        {
                            return false;
                        }
                    }
                    else
                        if (!_endMostChildren[i].CheckLabelDirected(null, NodeLabel.Partial))
                        return false;
                }

                return true;
            }

            /// <summary>
            /// Tests if none of the end most children being full.
            /// </summary>
            public bool EndMostChildrenAreEmptyOrPartial()
            {
                int i = 0;

                while (i < _endMostChildren.Count)
                {
                    if (_endMostChildren[i].CheckLabelDirected(null, NodeLabel.Full))
                        return false;
                    i++;
                }
                return true;
            }

            /// <summary>
            /// Returns true if all children of this node are full.
            /// </summary>
            public bool ChildrenAreFull()
            {
                if (_type == NodeType.QNode)
                {
                    int boolTotal = 0;
                    for (int i = 0; i < _endMostChildren.Count; i++)
                    {
                        if (_endMostChildren[i].CheckLabelDirected(null, NodeLabel.Full))
                        {
                            boolTotal++;
                        }
                    }
                    // Both ends full and all full children in one run means the run spans the
                    // whole sequence.
                    return boolTotal == _endMostChildren.Count && this.FullChildrenAreAdjacent();
                }
                else
                {
                    return _fullChildren == _children;
                }
            }

            /// <summary>
            /// Returns true if this is a Q-tree with a total of 2 children left. 
            /// **Notes: Used in Q2 to check if a Q1 removed the middle node, and now we have a
            /// Q Tree with only two children left. Q2 requires that we turn a Q tree into
            /// a P tree (lose Q node)  if, (1) the q-tree has two children left, (2) the full nodes
            /// are adjacent. 
            /// </summary>
            public bool TwoChildrenLeft()
            {
                // last condition was to be sure that the dirnode stays between the two children if they are on it,
                // otherwise this is not an endmost child condition!
                return _endMostChildren.Count == 2 && _endMostChildren[0].siblingPair[0] == _endMostChildren[1];
            }

            /// <summary>
            /// Gets one of up to two partial children.
            /// </summary>
            public Node GetPartialChild(int index)
            {
                // Only indices 0 and 1 are served. With a single partial child, index 1 returns
                // that same child, because a one-element ring points to itself.
                if (index == 0)
                    return _partialLink;
                else if (index == 1)
                    return _partialLink._partialNext;

                return null;
            }

            /// <summary>
            /// Gets the first full child of this tree node.
            /// </summary>
            public Node GetFirstFullChild()
            {
                return _fullLink;
            }

            /// <summary>
            /// Gets the first empty child of this tree node.
            /// </summary>
            public Node GetFirstEmptyChild()
            {
                // find the first EMPTY node.
                Node tmp = _childLink;
                // Requires at least one child; if none is empty, the loop comes back to _childLink
                // and returns that non-empty child.
                do
                {
                    if (tmp._label == NodeLabel.Empty)
                        break;

                    tmp = tmp._nextPSibling;
                } while (!ReferenceEquals(tmp, _childLink));

                return tmp;
            }

            #region Add/Remove children
            void AddChildToFullList(Node c)
            {
                _fullChildren++;

                // Fully initialize circular-connected nodes
                c._fullPrior = null;
                c._fullNext = null;

                // The new child is linked in just before the current head and becomes the head.
                // Example: adding A then B gives head B, with B.next A and A.next B.
                if (_fullLink == null)
                {
                    _fullLink = c;
                    _fullLink._fullPrior = _fullLink;
                    _fullLink._fullNext = _fullLink;
                }
                else
                {
                    c._fullPrior = _fullLink._fullPrior;
                    c._fullPrior._fullNext = c;

                    _fullLink._fullPrior = c;
                    c._fullNext = _fullLink;
                    _fullLink = c;
                }
            }

            /// <summary>
            /// Removes the specified child from this tree node's circular linked list of full nodes.
            /// </summary>
            public void RemoveFromFullList(Node node)
            {
                // The count drops before unlinking, so the node has to be in this list.
                _fullChildren -= 1;

                if (ReferenceEquals(node._fullNext, node))
                {
                    // single element
                    node._fullNext = null;
                    node._fullPrior = null;
                    _fullLink = null;
                }
                else
                {
                    // Removing the head moves the head to the next node so the ring stays
                    // reachable.
                    if (ReferenceEquals(node, _fullLink))
                    {
                        _fullLink = _fullLink._fullNext;
                    }

                    node._fullPrior._fullNext = node._fullNext;
                    node._fullNext._fullPrior = node._fullPrior;

                    node._fullPrior = null;
                    node._fullNext = null;
                }
            }

            /// <summary>
            /// Same ring rules as the full list.
            /// </summary>
            void AddChildToPartialList(Node c)
            {
                _partialChildren++;

                c._partialPrior = null;
                c._partialNext = null;

                if (_partialLink == null)
                {
                    _partialLink = c;
                    _partialLink._partialPrior = _partialLink;
                    _partialLink._partialNext = _partialLink;
                }
                else
                {
                    c._partialPrior = _partialLink._partialPrior;
                    c._partialPrior._partialNext = c;

                    _partialLink._partialPrior = c;
                    c._partialNext = _partialLink;
                    _partialLink = c;
                }
            }

            /// <summary>
            /// Removes the specified child from this tree node's circular linked list of partially full nodes.
            /// </summary>
            public void RemoveFromPartialList(Node node)
            {
                _partialChildren -= 1;

                if (ReferenceEquals(node._partialNext, node))
                {
                    node._partialNext = null;
                    node._partialPrior = null;
                    _partialLink = null;
                }
                else
                {
                    if (ReferenceEquals(node, _partialLink))
                    {
                        _partialLink = _partialLink._partialNext;
                    }

                    node._partialPrior._partialNext = node._partialNext;
                    node._partialNext._partialPrior = node._partialPrior;

                    node._partialPrior = null;
                    node._partialNext = null;
                }
            }

            void AddChildToPNode(Node c)
            {
                c._parent = this;
                _children++;

                //Circular list
                c._priorPSibling = null;
                c._nextPSibling = null;
                // P-node children carry no sibling pair; Bubble relies on that to unblock them.
                c.siblingPair = null;

                if (_childLink == null)
                {
                    _childLink = c;
                    _childLink._priorPSibling = _childLink;
                    _childLink._nextPSibling = _childLink;
                }
                else
                {
                    c._priorPSibling = _childLink._priorPSibling;
                    c._priorPSibling._nextPSibling = c;

                    _childLink._priorPSibling = c;
                    c._nextPSibling = _childLink;
                    _childLink = c;
                }
            }

            /// <summary>
            /// Removes the specified child from this tree node's circular linked list of child nodes.
            /// </summary>
            public void RemoveChildFromPNode(Node node)
            {
                node._parent = null;
                _children -= 1;
                // Removing the head moves the head on; removing the only child leaves _childLink
                // null.
                if (ReferenceEquals(node, _childLink))
                {
                    if (ReferenceEquals(node._nextPSibling, node))
                    {
                        node._nextPSibling = null;
                        node._priorPSibling = null;
                        _childLink = null;
                    }
                    else
                    {
                        _childLink = _childLink._nextPSibling;
                        node._nextPSibling._priorPSibling = node._priorPSibling;
                        node._priorPSibling._nextPSibling = node._nextPSibling;

                        node._priorPSibling = null;
                        node._nextPSibling = null;
                    }
                }
                else
                {
                    node._nextPSibling._priorPSibling = node._priorPSibling;
                    node._priorPSibling._nextPSibling = node._nextPSibling;

                    node._priorPSibling = null;
                    node._nextPSibling = null;
                }
            }

            void AddChildToQNode(Node c)
            {
                c._parent = this;

                Node knownNeighbor = null;

                // A child arriving with a neighbour that is already an end of this node stays
                // linked to that neighbour.
                if (c.siblingPair != null)
                {
                    if (c.siblingPair[0] != null && _endMostChildren.Contains(c.siblingPair[0]))
                        knownNeighbor = c.siblingPair[0];
                    else if (c.siblingPair[1] != null && _endMostChildren.Contains(c.siblingPair[1]))
                        knownNeighbor = c.siblingPair[1];
                }
                else
                {
                    c.siblingPair = new NodePair();
                }


                // Otherwise an end is chosen by label: the same label first, then a full end for a
                // partial child or a partial end for a full child, then the first end.
                if (knownNeighbor == null)
                {
                    for (int i = 0; i < _endMostChildren.Count; i++)
                    {
                        if (_endMostChildren[i]._label == c._label)
                        {
                            knownNeighbor = _endMostChildren[i];
                            break;
                        }
                        else if (_endMostChildren[i]._label == NodeLabel.Full && c._label == NodeLabel.Partial)
                        {
                            knownNeighbor = _endMostChildren[i];
                            break;
                        }
                        else if (_endMostChildren[i]._label == NodeLabel.Partial && c._label == NodeLabel.Full)
                        {
                            knownNeighbor = _endMostChildren[i];
                            break;
                        }
                    }
                }

                // prevents a DirectionIndicator list from being reordered in many cases.
                if (knownNeighbor == null && _endMostChildren.Count > 0)
                {
                    knownNeighbor = _endMostChildren[0];
                }

                // A single end stays an end, so the second child creates the second end; from the
                // third child on, the chosen end stops being one. Example: after a and b the ends
                // are a and b, and adding c beside b leaves a and c.
                if (knownNeighbor != null)
                {
                    // remove old endmostchild and add this one to the end of the list.
                    if (_endMostChildren.Count > 1)
                        _endMostChildren.Remove(knownNeighbor);

                    _endMostChildren.Add(c);

                    knownNeighbor.siblingPair.Add(c);
                    c.siblingPair.Add(knownNeighbor);
                }
                else
                {
                    // First child of an empty Q-node: it becomes the only end and gets no links.
                    _endMostChildren.Add(c);
                }
            }

            /// <summary>
            /// Removes the specified child from this tree node's list of child nodes.
            /// </summary>
            public void RemoveChildFromQNode(Node node)
            {
                node._parent = null;

                // No second neighbour means the node is an end; its neighbour, if any, takes its
                // place among the ends.
                if (node.siblingPair[1] == null)
                {
                    _endMostChildren.Remove(node);
                    if (node.siblingPair[0] != null)
                    {
                        if (!_endMostChildren.Contains(node.siblingPair[0]))
                            _endMostChildren.Add(node.siblingPair[0]);

                        node.siblingPair[0].siblingPair.Remove(node);
                        node.siblingPair = null;
                    }
                }
                else
                {
                    node.siblingPair[0].siblingPair.Remove(node);
                    node.siblingPair[1].siblingPair.Remove(node);
                    node.siblingPair = null;
                }
            }

            void AddChildToPseudoQNode(Node c)
            {
                c._parent = this;

                // set first value as default value only if it is not already
                // assigned

                if (_childLink == null)
                {
                    _childLink = c;
                }

                // Only a child with a neighbour outside this node is recorded as an end; sibling
                // links are left alone.
                if (c.siblingPair != null && c.siblingPair.Count == 2 &&
                    (!ReferenceEquals(c.siblingPair[0].Parent, this) ||
                     !ReferenceEquals(c.siblingPair[1].Parent, this)))
                {
                    _endMostChildren.Add(c);
                }

            }

            /// <summary>
            /// Adds the specified child to this tree node's list of child nodes.
            /// </summary>
            public void AddChild(Node node)
            {
                AddChild(node, true);
            }

            /// <summary>
            /// Adds a child to this node's collection of child nodes. 
            /// </summary>
            public void AddChild(Node node, bool updateTree)
            {
                // Full and partial list membership changes even when updateTree is false; the
                // Label setter and the list moves depend on this.
                if (node._label == NodeLabel.Full)
                {
                    AddChildToFullList(node);
                }
                else if (node._label == NodeLabel.Partial)
                {
                    AddChildToPartialList(node);
                }

                if (!updateTree)
                    return; // just wanted to update the fulllist/!fulllist stuff.


                if (_type == NodeType.PNode)
                {
                    AddChildToPNode(node);
                }
                else if (_type == NodeType.QNode && !_pseudoRoot)
                {
                    // A pseudo node gets only parent and end bookkeeping, leaving the run's links
                    // to the rest of the tree intact.
                    AddChildToQNode(node);
                }
                else if (_type == NodeType.QNode && _pseudoRoot)
                {
                    AddChildToPseudoQNode(node);
                }
            }

            /// <summary>
            /// Removes the specified child from this tree node's list of child nodes.
            /// </summary>
            public void RemoveChild(Node node)
            {
                RemoveChild(node, true);
            }

            /// <summary>
            /// Removes the specified child from this tree node's list of child nodes.
            /// </summary>
            /// <remarks>Note that this method leaves child nodes intact (i.e. it does not destroy child nodes).</remarks>
            public void RemoveChild(Node node, bool updateTree)
            {
                if (node._label == NodeLabel.Full)
                {
                    RemoveFromFullList(node);
                }
                else if (node._label == NodeLabel.Partial)
                {
                    RemoveFromPartialList(node);
                }

                if (!updateTree)
                    return;  // just wanted to remove the node from the full list/!fullList list


                // A pseudo node is a Q-node here, so its children are unlinked the same way.
                if (_type == NodeType.PNode)
                {
                    RemoveChildFromPNode(node);
                }
                else if (_type == NodeType.QNode)
                {
                    RemoveChildFromQNode(node);
                }
            }
            #endregion

            /// <summary>
            /// Replaces a specified child node with a new one.
            /// </summary>
            public void ReplaceChild(Node node, Node newNode)
            {
                if (_type == NodeType.QNode)
                {
                    // newNode takes over node's pair object and the neighbours are pointed at
                    // newNode, so the position in the sequence is kept.
                    newNode.siblingPair = node.siblingPair;


                    if (node.siblingPair[0] != null)
                    {
                        node.siblingPair[0].siblingPair.Replace(node, newNode);
                    }

                    if (node.siblingPair[1] != null)
                    {
                        node.siblingPair[1].siblingPair.Replace(node, newNode);
                    }

                    if (_endMostChildren.Remove(node))
                    {
                        _endMostChildren.Add(newNode);
                    }
                }
                else
                {
                    // In a P-node, newNode is spliced into node's place in the ring; the child
                    // count stays the same.
                    newNode._nextPSibling = node._nextPSibling;
                    if (node._nextPSibling != null)
                    {
                        node._nextPSibling._priorPSibling = newNode;
                    }
                    newNode._priorPSibling = node._priorPSibling;
                    if (node._priorPSibling != null)
                    {
                        node._priorPSibling._nextPSibling = newNode;
                    }
                }

                newNode._parent = this;
                // List updates only, each driven by the node's own label: node leaves the list it
                // was in, and newNode joins the one for its label.
                RemoveChild(node, false);
                AddChild(newNode, false);

                if (ReferenceEquals(_childLink, node))
                {
                    _childLink = newNode;
                }

                node._parent = null;
                // Drops only node's reference; newNode keeps the pair object it took over above.
                node.siblingPair = null;
                node._nextPSibling = null;
                node._priorPSibling = null;

                node._fullNext = null;
                node._fullPrior = null;

                node._partialNext = null;
                node._partialPrior = null;
            }

            Node GetFullDirSibling(int i)
            {
                if (siblingPair[i] == null)
                    return null;

                // A neighbour reading full or partial as seen from this node marks the side that
                // faces the pertinent leaves.
                if (siblingPair[i].CheckLabelDirected(this, NodeLabel.Full) ||
                    siblingPair[i].CheckLabelDirected(this, NodeLabel.Partial))
                {
                    return siblingPair[i];
                }

                return null;

            }

            Node GetEmptyDirSibling(int i)
            {
                if (siblingPair[i] == null)
                    return null;

                if (siblingPair[i].CheckLabelDirected(this, NodeLabel.Empty))
                {
                    return siblingPair[i];
                }

                return null;
            }


            Node GetDirectedChildByLabel(NodeLabel label)
            {
                Node n = _endMostChildren[0];

                if (n.CheckLabelDirected(null, label))
                    return n;

                if (_endMostChildren.Count > 1)
                {
                    n = _endMostChildren[1];

                    if (n.CheckLabelDirected(null, label))
                        return n;
                }

                return null;
            }

            /// <summary>
            /// Removes direction indicators directing to above qNode and absorbes this qNode's empty/partial limits.
            /// </summary>
            public void AbsorbPartialChild(Node qNode)
            {
                // Callers check that the partial child's full children are end-most before this
                // call.
                if (qNode.Type != NodeType.QNode)
                    return;

                if (qNode.Label != NodeLabel.Partial)
                    return;

                Node fullSibling = qNode.GetFullDirSibling(0);
                if (fullSibling == null)
                    fullSibling = qNode.GetFullDirSibling(1);

                Node emptySibling = qNode.GetEmptyDirSibling(0);
                if (emptySibling == null)
                    emptySibling = qNode.GetEmptyDirSibling(1);

                Node dirNodeFull = qNode.GetDirectedChildByLabel(NodeLabel.Full);
                Node dirNodeEmpty = qNode.GetDirectedChildByLabel(NodeLabel.Empty);

                // No full neighbour means qNode was an end on that side, so its full end becomes
                // an end of this node.
                if (fullSibling == null)
                {
                    _endMostChildren.Remove(qNode);
                    dirNodeFull.Parent = this;
                    _endMostChildren.Add(dirNodeFull);
                }
                else
                {
                    // Otherwise the full end takes qNode's place next to this node's full
                    // neighbour.
                    dirNodeFull.siblingPair.Add(fullSibling);
                    fullSibling.siblingPair.Replace(qNode, dirNodeFull);
                }

                if (emptySibling == null)
                {
                    _endMostChildren.Remove(qNode);
                    dirNodeEmpty.Parent = this;
                    _endMostChildren.Add(dirNodeEmpty);
                }
                else
                {
                    dirNodeEmpty.siblingPair.Add(emptySibling);
                    emptySibling.siblingPair.Replace(qNode, dirNodeEmpty);
                }

                if (qNode._fullChildren > 0)
                {
                    // MOVE FULL CHILDREN OVER TO NEW PARENT:
                    Node curNode = qNode._fullLink;
                    Node fnextNode;
                    do
                    {
                        fnextNode = curNode._fullNext;

                        qNode.RemoveChild(curNode, false);

                        // Only list membership and parent change; the full children keep their
                        // sibling links, which now continue this node's sequence.
                        this.AddChild(curNode, false);
                        curNode._parent = this;

                        // Read before removal; a one-element ring points to itself, which marks
                        // the last full child.
                        if (ReferenceEquals(fnextNode, curNode))
                            break;
                        else
                            curNode = fnextNode;
                    } while (qNode._fullLink != null); // go until linked list is empty of pChildren
                }

                // qNode leaves only this node's full or partial list, because its sibling links
                // were already replaced above.
                RemoveChild(qNode, false);

                qNode.Destroy();
            }

            /// <summary>
            /// Replace all full children with a node and attach this node's immediate sibling way to it.
            /// </summary>
            public void ReplaceFullChildrenWith(Node node)
            {
                if (_fullChildren == 0)
                    return;

                var leaves = new List<Node>();

                Node from = GetFullLeavesFrom();
                if (from != null)
                    leaves.Add(from);

                Node to = GetFullLeavesTo();
                if (to != null)
                    leaves.Add(to);

                if (leaves.Count == 0)
                {
                    _endMostChildren = new NodePair();
                    _endMostChildren.Add(node);
                }
                else if (leaves.Count == 1)
                {
                    for (int i = 0; i < _endMostChildren.Count; i++)
                    {
                        Node psuedoEndMostNeighbor = null;

                        if (_pseudoRoot)
                        {

                            // for pseudo root, step back one node to check if node is end-most to {this}
                            psuedoEndMostNeighbor = _endMostChildren[i];
                            NodePair nextTwoChildren = psuedoEndMostNeighbor.siblingPair;
                            if (nextTwoChildren[0] != null && !ReferenceEquals(nextTwoChildren[0].Parent, this))
                            {
                                psuedoEndMostNeighbor = nextTwoChildren[0];
                            }
                            else if (nextTwoChildren[1] != null && !ReferenceEquals(nextTwoChildren[1].Parent, this))
                            {
                                psuedoEndMostNeighbor = nextTwoChildren[1];
                            }
                        }

                        if (_endMostChildren[i].CheckLabelDirected(psuedoEndMostNeighbor, NodeLabel.Full))
                        {
                            _endMostChildren.RemoveAt(i);
                            break;
                        }
                    }

                    _endMostChildren.Add(node);
                }

                node.siblingPair = leaves.Count > 0 ? new NodePair() : null;
                for (int i = 0; i < leaves.Count; i++)
                {
                    Node leafNode = leaves[i];
                    NodePair nextTwoNodes = leafNode.siblingPair;

                    for (int j = 0; j <= 1; j++)
                    {
                        if (nextTwoNodes[j] != null && nextTwoNodes[j].CheckLabelDirected(leafNode, NodeLabel.Full))
                        {
                            nextTwoNodes.Replace(nextTwoNodes[j], node);
                            node.siblingPair.Add(leafNode);
                            break;
                        }
                    }
                }

                node.Parent = this;

                while (_fullLink != null)
                {
                    Node toBeRemoved = _fullLink;
                    RemoveChild(toBeRemoved, false);
                    toBeRemoved._label = NodeLabel.Empty;
                }
            }

            /// <summary>
            /// Makes this node become the specificed child node. Destroys the child node passed in.
            /// </summary>
            public void BecomeChild(Node theChild)
            {
                // This node keeps its own parent, label and siblings but takes the child's lists,
                // counts, type and data.
                _childLink = theChild._childLink;
                _fullLink = theChild._fullLink;
                _partialLink = theChild._partialLink;

                _endMostChildren = theChild._endMostChildren;
                _children = theChild._children;
                _partialChildren = theChild._partialChildren;
                _fullChildren = theChild._fullChildren;

                _pertinentChildCount = theChild._pertinentChildCount;
                _pertinentLeafCount = theChild._pertinentLeafCount;

                _type = theChild._type;
                _data = theChild._data;

                _destroyed = theChild._destroyed;
                _pseudoRoot = theChild._pseudoRoot;

                if (_type == NodeType.QNode)
                {
                    // Set new parent of all children
                    for (int i = 0; i < _endMostChildren.Count; i++)
                    {
                        // In a Q-node only the ends and the full children are reparented here.
                        _endMostChildren[i]._parent = this;
                    }

                    if (_fullChildren > 0)
                    {
                        Node curNode = _fullLink;
                        do
                        {
                            Node next = curNode._fullNext;

                            curNode._parent = this;

                            if (ReferenceEquals(next, curNode))
                                break;
                            else
                                curNode = next;
                        } while (!ReferenceEquals(curNode, _fullLink));
                    }
                }

                // Destroyed after the copy, since Destroy clears the fields read above.
                theChild.Destroy();
            }

            /// <summary>
            /// Moves all full child subtrees from this to the specified node.
            /// </summary>
            public void MoveFullChildrenTo(Node newParent)
            {
                if (_fullChildren > 0)
                {
                    if (_type == NodeType.PNode)
                    {
                        // P-node: each full child is removed and added in full, so it leaves this
                        // ring and joins newParent's structure.
                        Node curNode = _fullLink;
                        Node nextNode;

                        do
                        {
                            // Read before RemoveChild clears the full links.
                            nextNode = curNode._fullNext;
                            RemoveChild(curNode);
                            newParent.AddChild(curNode);

                            curNode = nextNode;
                        } while (_fullLink != null); // go until linked list is empty of pChildren
                    }

                    if (_type == NodeType.QNode)
                    {
                        // Q-node: only list membership and parent move; sibling links stay, so the
                        // full run keeps its place in the sequence.
                        Node curNode = _fullLink;
                        Node fnextNode;
                        do
                        {
                            fnextNode = curNode._fullNext;

                            RemoveChild(curNode, false);

                            newParent.AddChild(curNode, false);
                            curNode._parent = newParent;

                            // REMEMBER: If single-node, next link is node!
                            if (ReferenceEquals(fnextNode, curNode))
                                break;
                            else
                                curNode = fnextNode;
                        } while (_fullLink != null); // go until linked list is empty of pChildren
                    }
                }
            }

            /// <summary>
            /// Test whether node has the specified label. If the node is a direction indicator node, the neighboring node's label is returned.
            /// </summary>
            public bool CheckLabelDirected(Node node, NodeLabel nodeLabel)
            {
                if (_type == NodeType.DirectionIndicator)
                {
                    // An indicator reads the label of the node on its far side from node. With
                    // null, an indicator with one neighbour reads that neighbour; with two
                    // neighbours it matches no label.
                    var directedNode = siblingPair.GetOther(node);
                    return directedNode != null && directedNode.CheckLabelDirected(this, nodeLabel);
                }

                return _label == nodeLabel;
            }

            /// <summary>
            /// Returns true if node has child nodes.
            /// </summary>
            public bool HasChildren()
            {
                if (_type == NodeType.PNode)
                    return _children > 0;

                if (_type == NodeType.QNode)
                    return _endMostChildren.Count > 0;

                // Direction indicators have no children.
                return false;
            }

            /// <summary>
            /// Returns the leaves below the two end-most children of this node.
            /// </summary>
            public Node[] GetEndmostLeaves()
            {
                // Needs two end-most children.
                return new Node[2] 
            {
                _endMostChildren[0].GetLeaf(), 
                _endMostChildren[1].GetLeaf() 
            };
            }

            internal void CollectNodesOfType(List<Node> list, NodeType typeFilter)
            {
                // Pre-order: the node comes before its children. P-children follow ring order from
                // _childLink, Q-children follow sequence order.
                if (_type == typeFilter)
                {
                    list.Add(this);
                }

                if (_type == NodeType.PNode)
                {
                    if (HasChildren())
                    {
                        Node child = _childLink;

                        do
                        {
                            child.CollectNodesOfType(list, typeFilter);

                            child = child.NextPSibling;
                        } while (!ReferenceEquals(child, _childLink));
                    }
                }

                if (_type == NodeType.QNode)
                {
                    var children = GetOrderedChildren();
                    foreach (var child in children)
                    {
                        child.CollectNodesOfType(list, typeFilter);
                    }
                }
            }

            internal List<Node> GetOrderedChildren()
            {
                var childList = new List<Node>();

                if (HasChildren())
                {
                    Node node = null;   // prior node
                    // Walks sibling links from the first end; indicators are included in the
                    // result.
                    Node child = _endMostChildren[0];
                    Node end = null;

                    // if this is a psuedoroot, start and end at the siblings outside of this node.
                    if (_pseudoRoot)
                    {
                        // For a pseudo node, the outside neighbour serves as the first
                        // predecessor, so the walk goes inward. The outside neighbour beyond the
                        // second end is where it stops.
                        if (child.siblingPair[0] != null && !ReferenceEquals(child.siblingPair[0].Parent, this))
                        {
                            node = child.siblingPair[0];
                        }
                        else if (child.siblingPair[1] != null && !ReferenceEquals(child.siblingPair[1].Parent, this))
                        {
                            node = child.siblingPair[1];
                        }

                        if (_endMostChildren.Count > 1)
                        {
                            Node last = _endMostChildren[1];

                            if (last.siblingPair[0] != null && !ReferenceEquals(last.siblingPair[0].Parent, this))
                            {
                                end = last.siblingPair[0];
                            }
                            else if (last.siblingPair[1] != null && !ReferenceEquals(last.siblingPair[1].Parent, this))
                            {
                                end = last.siblingPair[1];
                            }
                        }
                    }

                    // For a real Q-node end stays null, and the walk stops when the chain runs
                    // out.
                    do
                    {
                        childList.Add(child);

                        Node priorNode = child.siblingPair.GetOther(node);
                        node = child; // node is prior node.
                        child = priorNode;

                    } while (!ReferenceEquals(child, end));
                }

                return childList;
            }

            /// <summary>
            /// Find actual endmost leaf node. Leaf node is node without children.
            /// </summary>
            /// <remarks>Might return null if leaf is not found.</remarks>
            public Node GetLeaf()
            {
                if (!HasChildren())
                {
                    return this;
                }

                if (_type == NodeType.PNode)
                    return _childLink.GetLeaf();

                if (_type == NodeType.QNode)
                {
                    return _endMostChildren[0].GetLeaf();
                }

                return null;
            }

            /// <summary>
            /// Checks if this node is an immediate sibling of the specified node.
            /// </summary>
            public bool SiblingOf(Node node)
            {
                // Direct neighbours must list each other.
                if (siblingPair.Contains(node))
                    if (node.siblingPair.Contains(this))
                        return true;

                // Q node! Check for end-most direction nodes (not found in immediate sibling list directly)
                // look for following conditions: end-most node that connects with a direction indicator that 
                // reaches 'node'.
                if (siblingPair[0] != null)
                {
                    // One direction indicator between the two still counts as adjacency.
                    if (siblingPair[0].Type == NodeType.DirectionIndicator &&
                        siblingPair[0].siblingPair.GetOther(this) == node)
                        return true;
                }

                if (siblingPair[1] != null &&
                    siblingPair[1].Type == NodeType.DirectionIndicator &&
                    siblingPair[1].siblingPair.GetOther(this) == node)
                        return true;


                return false;
            }

            /// <summary>
            /// Find full leaves after an infinite direction indicator or non-dir element.
            /// </summary>
            public Node GetFullLeavesFrom()
            {
                // Requires at least one full child.
                Node node = _fullLink;
                Node nodeToReturn = null;
                Node prior = null;

                do
                {
                    // look for a full node with a sibling that is not full.
                    if (node.siblingPair[0] == null || (node.siblingPair[0] != null
                        && !node.siblingPair[0].CheckLabelDirected(node, NodeLabel.Full)))
                    {
                        // The first full child found with a missing or non-full neighbour marks an
                        // edge of the full run. The result is that neighbour, or null when the run
                        // reaches the end of the sequence.
                        nodeToReturn = node.siblingPair[0];
                        prior = node;
                        break;
                    }

                    if (node.siblingPair[1] == null || (node.siblingPair[1] != null
                         && !node.siblingPair[1].CheckLabelDirected(node, NodeLabel.Full)))
                    {
                        nodeToReturn = node.siblingPair[1];
                        prior = node;
                        break;
                    }

                    node = node._fullNext;
                } while (!ReferenceEquals(node, _fullLink));


                // Indicators beyond the run are skipped up to the first real node after them.
                if (nodeToReturn != null && nodeToReturn.Type == NodeType.DirectionIndicator)
                {
                    Node priorDirNode = nodeToReturn;
                    Node priorNode = prior;

                    // direction loop:
                    while (priorDirNode != null && priorDirNode.Type == NodeType.DirectionIndicator)
                    {
                        Node temp = priorDirNode;
                        priorDirNode = priorDirNode.siblingPair.GetOther(priorNode);
                        priorNode = temp;
                    }

                    nodeToReturn = priorDirNode;
                }

                return nodeToReturn;
            }

            /// <summary>
            /// Find full node nearest to the pseudoRoot of this node.
            /// </summary>
            public Node GetFullLeavesTo()
            {
                Node realNodeWithFullChild = GetFullLeavesFrom();

                Node realNode = null;
                Node child = null;

                if (realNodeWithFullChild != null)
                {
                    // Steps back into the full run from the outside node, then walks through full
                    // nodes and indicators to the first node beyond the run's other edge.
                    if (realNodeWithFullChild.siblingPair[0] != null && realNodeWithFullChild.siblingPair[0].CheckLabelDirected(realNodeWithFullChild, NodeLabel.Full))
                    {
                        child = realNodeWithFullChild.siblingPair[0];
                    }
                    else if (realNodeWithFullChild.siblingPair[1] != null && realNodeWithFullChild.siblingPair[1].CheckLabelDirected(realNodeWithFullChild, NodeLabel.Full))
                    {
                        child = realNodeWithFullChild.siblingPair[1];
                    }

                    realNode = child;

                    Node priorNode = realNodeWithFullChild;

                    // now step towards eventual empty-link:
                    do
                    {
                        Node oldRealNode = realNode;
                        realNode = realNode.siblingPair.GetOther(priorNode);
                        priorNode = oldRealNode;

                        if (realNode == null)
                            break; // will need if direction ring terminates.

                    } while (realNode.CheckLabelDirected(priorNode, NodeLabel.Full) || realNode.Type == NodeType.DirectionIndicator);
                }
                else
                {
                    // The full run reaches an end of the sequence, so the search starts from a
                    // full child whose neighbour is not full.
                    child = _fullLink;

                    do
                    {
                        if (child.siblingPair[0] != null && !child.siblingPair[0].CheckLabelDirected(child, NodeLabel.Full))
                        {
                            realNode = child.siblingPair[0];
                            realNodeWithFullChild = child;
                            break;
                        }
                        else if (child.siblingPair[1] != null && !child.siblingPair[1].CheckLabelDirected(child, NodeLabel.Full))
                        {
                            realNode = child.siblingPair[1];
                            realNodeWithFullChild = child;
                            break;
                        }

                        child = child._fullNext;
                    } while (!ReferenceEquals(child, _fullLink));

                    // now step towards eventual empty-link:
                    if (realNode != null)
                    {
                        if (realNode.Type == NodeType.DirectionIndicator)
                        {
                            do // needs to be do-while- b/c it could already be on real node: go over at least once
                            {
                                Node oldRealNode = realNode;
                                realNode = realNode.siblingPair.GetOther(realNodeWithFullChild);
                                realNodeWithFullChild = oldRealNode;

                            } while (realNode != null && realNode.Type == NodeType.DirectionIndicator);
                        }
                    }
                }

                return realNode;
            }

            /// <summary>
            /// Find full nodes below qNode.
            /// </summary>
            /// <remarks>
            /// Get the node's full leaf nodes when the node is strictly read. Meaning the node is considered able to be full only between directions.
            /// use this after a bubble algo has run to find limits for full sub-nodes.
            /// </remarks>
            public List<Node> GetFullLeaves()
            {
                List<Node> outList = new List<Node>();

                if (_type == NodeType.QNode)
                {
                    if (HasChildren())
                    {
                        // Requires full children; the walk starts at a full child on one edge of
                        // the run.
                        Node root = _fullLink;
                        Node realNodeWithFullChild = null, realNode = null;

                        do
                        {
                            // find endmost full node; same test as in GetFullLeavesFrom

                            if (root.siblingPair[0] == null || (root.siblingPair[0] != null
                              && !root.siblingPair[0].CheckLabelDirected(root, NodeLabel.Full)))
                            {
                                realNode = root.siblingPair[0];
                                realNodeWithFullChild = root;
                                break;
                            }
                            else if (root.siblingPair[1] == null || (root.siblingPair[1] != null
                                 && !root.siblingPair[1].CheckLabelDirected(root, NodeLabel.Full)))
                            {
                                realNode = root.siblingPair[1];
                                realNodeWithFullChild = root;
                                break;
                            }


                            root = root._fullNext;
                        } while (!ReferenceEquals(root, _fullLink));


                        if (realNode != null && realNode.Type == NodeType.DirectionIndicator)
                        {

                            // Indicators outside this edge are walked away from the run and then
                            // listed in reverse, so they come before the run in the output. Their
                            // reading flag therefore uses the opposite sense to the walk below.
                            List<Node> reverseList = new List<Node>();

                            Node dirNode = realNode;
                            Node dirPrior = realNodeWithFullChild;

                            while (dirNode != null && dirNode.Type == NodeType.DirectionIndicator)
                            {
                                if (ReferenceEquals(dirPrior, dirNode.Direction))
                                {
                                    dirNode.ReadInReverseDirection = false;
                                }
                                else if (ReferenceEquals(dirNode.siblingPair.GetOther(dirPrior), dirNode.Direction))
                                {
                                    dirNode.ReadInReverseDirection = true;
                                }

                                reverseList.Add(dirNode);

                                Node oldNext = dirNode;
                                dirNode = dirNode.siblingPair.GetOther(dirPrior);
                                dirPrior = oldNext;
                            }

                            // Add items in reverse order.
                            for (int i = reverseList.Count; i > 0; i--)
                                outList.Add(reverseList[i - 1]);
                        }

                        Node next = realNodeWithFullChild;
                        Node prior = realNode;

                        // Populate pertinent leafs in order
                        do
                        {
                            if (next.Type == NodeType.DirectionIndicator)
                            {
                                if (ReferenceEquals(prior, next.Direction))
                                {
                                    // Arriving from the node an indicator points to means it is
                                    // read against its direction.
                                    next.ReadInReverseDirection = true;
                                }
                                else if (ReferenceEquals(next.siblingPair.GetOther(prior), next.Direction))
                                {
                                    next.ReadInReverseDirection = false;
                                }
                            }
                            // An indicator has no children, so it lists itself; that is how
                            // indicators inside the run appear in the output.
                            List<Node> subNodes = next.GetFullLeaves();

                            outList.AddRange(subNodes);

                            Node oldProp = next;

                            next = next.siblingPair.GetOther(prior);
                            prior = oldProp;

                            if (next == null)
                                break;
                        } while (next.CheckLabelDirected(prior, NodeLabel.Full)
                          || next.Type == NodeType.DirectionIndicator);
                    }
                }
                else
                {
                    if (HasChildren())
                    {
                        // P-node: full children are read in ring order, and a childless node lists
                        // itself.
                        Node node = _fullLink;
                        do
                        {
                            List<Node> subNodes = node.GetFullLeaves();

                            outList.AddRange(subNodes);
                            node = node._fullNext;
                        } while (!ReferenceEquals(node, _fullLink));
                    }
                    else
                    {
                        outList.Add(this);
                    }
                }

                return outList;
            }

            public void Print()
            {
            }

            /// <summary>
            /// Returns a text representation of this node.
            /// </summary>
            public override string ToString()
            {
                if (_data != null)
                    return _data.ToString();

                if (_type == NodeType.QNode)
                    return LocalizedStrings.GetString(21359);

                if (_type == NodeType.PNode)
                    return LocalizedStrings.GetString(21348);

                return "";
            }

            /// <summary>
            /// Gets or sets the type of this node.
            /// </summary>
            public NodeType Type
            {
                get { return _type; }
                set
                {
                    if (_type != value)
                    {
                        // Any earlier end-most pair is discarded.
                        if (value == NodeType.QNode)
                        {
                            _endMostChildren = new NodePair();
                        }

                        if (value == NodeType.PNode)
                        {
                            // Turning a Q-node into a P-node expects exactly two end children and
                            // builds a two-child ring from them.
                            Node first = _endMostChildren[0];
                            Node second = _endMostChildren[1];

                            _type = NodeType.PNode;
                            _childLink = first;
                            _children = 2;

                            first.siblingPair = null;
                            first._priorPSibling = second;
                            first._nextPSibling = second;

                            second.siblingPair = null;
                            second._priorPSibling = first;
                            second._nextPSibling = first;

                            _endMostChildren = null;
                        }

                        _type = value;
                    }
                }
            }

            /// <summary>
            /// Gets the data associated with this node.
            /// </summary>
            public T Data { get { return _data; } }

            /// <summary>
            /// Gets or sets the parent of this node.
            /// </summary>
            public Node Parent { get { return _parent; } set { _parent = value; } }

            /// <summary>
            /// Gets the next sibling in the parent P-node's circular list of children.
            /// </summary>
            public Node NextPSibling { get { return _nextPSibling; } }

            /// <summary>
            /// Gets the list of immediate siblings.
            /// </summary>
            public NodePair ImmediateSiblings
            {
                get { return siblingPair; }
            }

            /// <summary>
            /// Gets the list containing up to two end-most children of this node.
            /// </summary>
            public NodePair EndMostChildren
            {
                get { return _endMostChildren; }
            }

            /// <summary>
            /// Gets the circular linked list of child nodes.
            /// </summary>
            public Node ChildLink
            {
                get
                {
                    return _childLink;
                }
            }

            /// <summary>
            /// Gets the number of child nodes.
            /// </summary>
            public int Children
            {
                get { return _children; }
            }

            /// <summary>
            /// Gets the number of fully labeled child nodes.
            /// </summary>
            /// <remarks>Used in P node tree structures.</remarks>
            public int FullChildren
            {
                get { return _fullChildren; }
            }

            /// <summary>
            /// Gets the number of partially labeled child nodes.
            /// </summary>
            /// <remarks>Used in Q node tree structures.</remarks>
            public int PartialChildren
            {
                get { return _partialChildren; }
            }

            /// <summary>
            /// Gets the number of empty child nodes.
            /// </summary>
            /// <remarks>Used in P node tree structures.</remarks>
            public int EmptyChildren
            {
                get { return _children - _fullChildren - _partialChildren; }
            }

            /// <summary>
            /// Gets or sets the number of pertinent child nodes.
            /// </summary>
            /// <remarks>Used by the Bubble() method.</remarks>
            public int PertinentChildCount
            {
                get { return _pertinentChildCount; }
                set { _pertinentChildCount = value; }
            }

            /// <summary>
            /// Gets or sets the number of pertinent leaf nodes.
            /// </summary>
            /// <remarks>Used by the Bubble() method.</remarks>
            public int PertinentLeafCount
            {
                get { return _pertinentLeafCount; }
                set { _pertinentLeafCount = value; }
            }

            /// <summary>
            /// Gets or sets the label of this tree node.
            /// </summary>
            public NodeLabel Label
            {
                get { return _label; }
                set
                {
                    // A label change moves the node between its parent's full and partial lists.
                    // Only list membership changes, not sibling links, and this keeps the parent's
                    // FullChildren, PartialChildren and EmptyChildren in step. A node without a
                    // parent just takes the new label.
                    if (_label != value)
                    {
                        if (_parent != null)
                        {
                            _parent.RemoveChild(this, false);
                        }
                        _label = value;
                        if (_parent != null)
                        {
                            _parent.AddChild(this, false);
                        }
                    }
                }
            }

            /// <summary>
            /// Gets a value indicating whether this tree node is unmarked.
            /// </summary>
            public bool Unmarked { get { return !_blocked && !_queued; } }

            /// <summary>
            /// Gets a value indicating whether this tree node is blocked.
            /// </summary>
            public bool Blocked { get { return _blocked; } }

            /// <summary>
            /// Gets a value indicating whether this tree node is queued.
            /// </summary>
            public bool Queued { get { return _queued; } }

            /// <summary>
            /// Gets a value indicating whether this tree node is a pseudo-root.
            /// </summary>
            public bool PseudoRoot
            {
                get { return _pseudoRoot; }
            }

            /// <summary>
            /// Gets or sets a value indicating whether this tree node should be read in reverse direction, used when reading full-leaf nodes.
            /// </summary>
            public bool ReadInReverseDirection
            {
                get { return _readInReverseDirection; }
                set { _readInReverseDirection = value; }
            }

            /// <summary>
            /// Gets or sets the direction associated with this tree node.
            /// </summary>
            /// <remarks>The associated node must be an immediate sibling of this tree node.</remarks>
            public Node Direction
            {
                get { return siblingPair.Direction; }
                set
                {
                    // NOTE: non-found nodes will be silently ignored in this assignment!
                    if (siblingPair.Contains(value))
                        siblingPair.Direction = value;
                }
            }

            /// <summary>
            /// Gets a value indicating whether this tree node has been destroyed.
            /// </summary>
            public bool Destroyed { get { return _destroyed; } }
        }
        #endregion
    #region NodePair Helper Class
        /// <summary>
        /// Represents a list of up to two PQ-Tree nodes.
        /// </summary>
        public class NodePair
        {
            /// <summary>
            /// At most two nodes; the indexer returns null past the end, which callers use to
            /// detect a missing neighbour.
            /// </summary>
            List<Node> nodes;
            bool hasDirection; // true if this pair tracks a direction
            /// <summary>
            /// Index of the node this pair points to, -1 when none; used only when hasDirection is
            /// set.
            /// </summary>
            int padIndex;

            #region Constructors
            /// <summary>
            /// Constructs a new NodePair object that does not contain any direction indicators.
            /// </summary>
            public NodePair()
            {
                nodes = new List<Node>();
                hasDirection = false;
            }

            /// <summary>
            /// Constructs a new NodePair object that contains direction indicators.
            /// </summary>
            public NodePair(int directionIndex) :
            this()
            {
                hasDirection = true;
                padIndex = directionIndex;
            }
            #endregion Constructors

            #region Methods

            /// <summary>
            /// Adds the specified node to this node pair.
            /// </summary>
            /// <remarks>Two nodes at a time can be added to a node pair object.</remarks>
            public virtual void Add(Node node)
            {
                // A third node is dropped without notice.
                if (nodes.Count < 2)
                {
                    nodes.Add(node);
                }

                if (hasDirection)
                {
                    // Example: a pair built with -1 gets index 0 on its first Add, so its first
                    // node becomes the direction.
                    if (padIndex == -1)
                    {
                        padIndex = IndexOf(node);
                    }
                }
            }

            /// <summary>
            /// Removes the specified node from this node pair.
            /// </summary>
            public virtual bool Remove(Node node)
            {

                if (hasDirection)
                {
                    // Removing the node before the direction shifts the direction down one slot,
                    // and removing the direction node leaves none. Example: [a, b] directed at b;
                    // Remove(a) leaves [b] with index 0, still b.
                    if (padIndex == 1 && IndexOf(node) == 0)
                    {
                        padIndex = 0;
                    }
                    else if (IndexOf(node) == padIndex)
                    {
                        padIndex = -1;
                    }
                }
                return nodes.Remove(node);
            }

            /// <summary>
            /// Removes the item at the specified index. Same as List.RemoveAt.
            /// </summary>
            public bool RemoveAt(int index)
            {
                // Leaves the direction index unchanged.
                if (index >= nodes.Count)
                    return false;

                nodes.RemoveAt(index);
                return true;
            }

            /// <summary>
            /// Returns the node of this pair that is not the specified one.
            /// </summary>
            public Node GetOther(Node node)
            {
                // With one node, null returns that node and the node itself returns null; with two
                // nodes, null returns null. Single-neighbour lookups and CheckLabelDirected(null,
                // ...) rely on this.
                if (nodes.Count == 1)
                {
                    if (node == null)
                        return nodes[0];


                    if (ReferenceEquals(node, nodes[0]))
                        return null;
                }

                if (nodes.Count == 2)
                {
                    if (ReferenceEquals(node, nodes[0]))
                        return nodes[1];

                    if (ReferenceEquals(node, nodes[1]))
                        return nodes[0];
                }

                return null;
            }

            /// <summary>
            /// Replaces the specified old node with the new one.
            /// </summary>
            public void Replace(Node oldNode, Node newNode)
            {
                // find location of oldNode, replace it.

                for (int i = 0; i < nodes.Count; i++)
                {
                    // Only the first match is replaced; a node not in the pair is ignored.
                    if (ReferenceEquals(nodes[i], oldNode))
                    {
                        nodes[i] = newNode;
                        break;
                    }
                }
            }

            /// <summary>
            /// Returns the index of the specified node object.
            /// </summary>
            public int IndexOf(Node node)
            {
                return nodes.IndexOf(node);
            }

            /// <summary>
            /// Tests whether this tnode pair contains the passed in node.
            /// </summary>
            public bool Contains(Node node)
            {
                return nodes.Contains(node);
            }

            /// <summary>
            /// Gets the node at the specified index.
            /// </summary>
            public Node this[int index]
            {
                get
                {
                    // Out-of-range reads give null, so [1] on a one-neighbour node reads as no
                    // neighbour.
                    if (index < nodes.Count)
                        return nodes[index];
                    else
                        return null;
                }
            }

            /// <summary>
            /// Gets the number of nodes in this pair.
            /// </summary>
            public int Count
            {
                get { return nodes.Count; }
            }

            /// <summary>
            /// Gets or sets the node this pair is directed to.
            /// </summary>
            public Node Direction
            {
                get
                {
                    if (padIndex == -1)
                        return null;

                    return this[padIndex];
                }
                set
                {
                    if (value == null)
                    {
                        padIndex = -1;
                        return;
                    }

                    if (Contains(value))
                    {
                        // Assigning a node outside the pair clears the direction.
                        padIndex = IndexOf(value);
                    }
                    else
                    {
                        padIndex = -1;
                    }
                }
            }
            #endregion

        }
        #endregion
    }
}
