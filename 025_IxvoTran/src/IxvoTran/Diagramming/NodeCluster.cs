/*
 * Groups layout nodes into rows and columns for alignment. NodeAligner sorts a node list, then
 * walks it in order. It starts a cluster at each unclaimed node and extends it while the following
 * nodes overlap that anchor node (BuildTensors) or share its aligned position within a tolerance
 * (GroupByCoordinate). Row clusters go to YNodeTensor and column clusters to XNodeTensor.
 * NodeCluster holds a cluster's members and derives its bounding box and center from them on
 * demand. TryFindXGroup and TryFindYGroup look up the cluster a node landed in, so they only find
 * one after a grouping method has run.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Scripting;
using System.Linq;


namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Members may be LayoutNode instances or boxed Rect values; any other item type makes
    /// UnionBounds throw on the cast.
    /// </summary>
    internal class NodeCluster
    {
        ArrayList nodeArray;

        public NodeCluster()
        {
            nodeArray = new ArrayList();
        }

        /// <summary>
        /// Returns the smallest rectangle covering every member, seeded from the first member and
        /// widened by each later one; an empty list yields a zero rectangle at the origin. Example:
        /// members (0,0,10,10) and (5,-2,10,4) give minX 0, minY -2, maxX 15, maxY 10, so
        /// Rect(0,-2,15,12).
        /// </summary>
        public Rect UnionBounds()
        {
            double minX = 0;
            double maxX = 0;
            double minY = 0;
            double maxY = 0;

            Rect rect;

            if (NodeArray.Count > 0)
            {
                if (NodeArray[0] is LayoutNode)
                    rect = LayoutExtensions.GetLayoutBounds(NodeArray[0] as LayoutNode);
                else
                    rect = (Rect)NodeArray[0];

                maxX = rect.Right;
                maxY = rect.Bottom;

                minX = rect.Left;
                minY = rect.Top;
            }

            for (int i = 1; i < NodeArray.Count; i++)
            {
                if (NodeArray[i] is LayoutNode)
                    rect = LayoutExtensions.GetLayoutBounds(NodeArray[i] as LayoutNode);
                else
                    rect = (Rect)NodeArray[i];

                if (maxX < rect.Right) maxX = rect.Right;

                if (maxY < rect.Bottom) maxY = rect.Bottom;

                if (minX > rect.Left) minX = rect.Left;

                if (minY > rect.Top) minY = rect.Top;
            }

            return new Rect(minX, minY, Math.Abs(maxX - minX), Math.Abs(maxY - minY));
        }

        public ArrayList NodeArray
        {
            get { return nodeArray; }
            set { nodeArray = value; }
        }

        /// <summary>
        /// Recomputed from the members on every read, so it reflects later changes to NodeArray or
        /// to node bounds.
        /// </summary>
        public Rect Bounds
        {
            get { return UnionBounds(); }
        }

        public Point Center
        {
            get
            {
                Rect bounds = Bounds;
                return new Point(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
            }
        }

        public int Index;
        public Lane2 Parent;
        public Size ClusterSize = new Size(0, 0);
    }



    internal class NodeAligner
    {
        ArrayList xNodeTensor;
        ArrayList yNodeTensor;

        public NodeAligner()
        {
            xNodeTensor = new ArrayList();
            yNodeTensor = new ArrayList();
        }

        public ArrayList XNodeTensor
        {
            get { return xNodeTensor; }
        }


        public ArrayList YNodeTensor
        {
            get { return yNodeTensor; }
        }


        /// <summary>
        /// The second sort restores the MixedBoundsComparer order, because BuildTensors leaves the
        /// list sorted by NodeAxisComparer2 after its column pass.
        /// </summary>
        private void SortAndBuildTensors(ArrayList nodes)
        {
            nodes.Sort(new MixedBoundsComparer());
            BuildTensors(nodes);

            nodes.Sort(new MixedBoundsComparer());
        }

        /// <summary>
        /// Appends to the existing cluster lists without clearing them; Regroup clears them first.
        /// </summary>
        internal void BuildTensors(ArrayList nodes)
        {
            int idx = 0;
            while (idx < nodes.Count)
            {
                NodeCluster nodeTensor = new NodeCluster();
                Rect srcRect; Rect intersectRect;
                LayoutNode node = (LayoutNode)nodes[idx];
                for (int i = idx; i < nodes.Count; i++)
                {
                    LayoutNode intersectNode = (LayoutNode)nodes[i];

                    // The test rectangle takes the candidate's X but the anchor's Y and size, so
                    // the intersection only checks vertical overlap with the anchor. Candidates
                    // are compared with the anchor, not with the previous member: with the anchor
                    // spanning Y 10 to 30, a node at 25 to 40 joins, but a following node at 35 to
                    // 50 ends the row even though it overlaps its neighbour.
                    srcRect = new Rect(LayoutExtensions.GetLayoutBounds(intersectNode).X, LayoutExtensions.GetLayoutBounds(node).Y,
                        LayoutExtensions.GetLayoutBounds(node).Width, LayoutExtensions.GetLayoutBounds(node).Height);
                    intersectRect = LayoutExtensions.GetLayoutBounds(intersectNode);

                    // Clusters are runs of the sorted order: the first non-overlapping node closes
                    // the cluster and becomes the next anchor.
                    if (!srcRect.IntersectsWith(intersectRect)) break;

                    nodeTensor.NodeArray.Add(intersectNode);
                    idx++;
                }
                if (nodeTensor.NodeArray.Count != 0) YNodeTensor.Add(nodeTensor);
            }

            idx = 0;
            // The row pass must finish before this re-sort, since it walks the order set by the
            // caller's sort.
            nodes.Sort(new NodeAxisComparer2());

            while (idx < nodes.Count)
            {
                NodeCluster nodeTensor = new NodeCluster();
                Rect srcRect; Rect intersectRect;
                LayoutNode node = (LayoutNode)nodes[idx];
                double savedX = LayoutExtensions.GetAlignedPosition(node).X;

                for (int i = idx; i < nodes.Count; i++)
                {
                    LayoutNode intersectNode = (LayoutNode)nodes[i];

                    // Mirror of the row test: anchor X and width with the candidate's Y, so only
                    // horizontal overlap with the anchor decides membership.
                    srcRect = new Rect(LayoutExtensions.GetLayoutBounds(node).X, LayoutExtensions.GetLayoutBounds(intersectNode).Y,
                        LayoutExtensions.GetLayoutBounds(node).Width, LayoutExtensions.GetLayoutBounds(node).Height);
                    intersectRect = LayoutExtensions.GetLayoutBounds(intersectNode);

                    if (!srcRect.IntersectsWith(intersectRect)) break;

                    nodeTensor.NodeArray.Add(intersectNode);
                    idx++;
                }

                if (nodeTensor.NodeArray.Count != 0) XNodeTensor.Add(nodeTensor);
            }
        }

        /// <summary>
        /// Discards earlier clusters, rebuilds rows and columns from overlap, and leaves nodes in
        /// MixedBoundsComparer order.
        /// </summary>
        public void Regroup(ArrayList nodes, string sortType)
        {
            XNodeTensor.Clear();
            YNodeTensor.Clear();

            SortAndBuildTensors(nodes);
        }

        /// <summary>
        /// Groups by aligned coordinates rather than overlap: a node joins the current row when its
        /// aligned Y lies within twice Tolerance.Epsilon of the first node's Y, and columns use
        /// aligned X the same way. Unlike Regroup it does not clear earlier clusters, and it leaves
        /// nodes sorted by NodeAxisComparer2.
        /// </summary>
        public void GroupByCoordinate(ArrayList nodes)
        {
            nodes.Sort(new MixedBoundsComparer());

            int idx = 0;

            while (idx < nodes.Count)
            {
                double top = LayoutExtensions.GetAlignedPosition((LayoutNode)nodes[idx]).Y;

                NodeCluster nodeTensor = new NodeCluster();

                for (int i = idx; i < nodes.Count; i++)
                {
                    LayoutNode node = (LayoutNode)nodes[i];
                    // Distance is measured from the run's first node, so gradually drifting values
                    // split into several clusters instead of chaining into one.
                    if (!(Math.Abs(LayoutExtensions.GetAlignedPosition(node).Y - top) <= 2 * Tolerance.Epsilon)) break;

                    nodeTensor.NodeArray.Add(node);
                    idx++;
                }

                if (nodeTensor.NodeArray.Count != 0) YNodeTensor.Add(nodeTensor);
            }

            nodes.Sort(new NodeAxisComparer2());

            idx = 0;

            while (idx < nodes.Count)
            {
                double left = LayoutExtensions.GetAlignedPosition((LayoutNode)nodes[idx]).X;

                NodeCluster nodeTensor = new NodeCluster();

                for (int i = idx; i < nodes.Count; i++)
                {
                    LayoutNode node = (LayoutNode)nodes[i];

                    if (!(Math.Abs(LayoutExtensions.GetAlignedPosition(node).X - left) <= 2 * Tolerance.Epsilon)) break;

                    nodeTensor.NodeArray.Add(node);
                    idx++;
                }

                if (nodeTensor.NodeArray.Count != 0) XNodeTensor.Add(nodeTensor);
            }
        }

        /// <summary>
        /// Linear search for the first column cluster whose members contain the node, using
        /// ArrayList.Contains and therefore Equals; when none matches it returns false with group
        /// set to a new empty cluster, not null.
        /// </summary>
        internal bool TryFindXGroup(LayoutNode node, out NodeCluster group)
        {
            group = new NodeCluster();
            NodeCluster nodeTensor = new NodeCluster();

            bool isOk = false;

            for (int i = 0; i < xNodeTensor.Count; i++)
            {
                nodeTensor = (NodeCluster)xNodeTensor[i];
                if (nodeTensor.NodeArray.Contains(node))
                {
                    group = nodeTensor;
                    isOk = true;
                    break;
                }
            }
            return isOk;
        }
        /// <summary>
        /// Same lookup over the row clusters, with the same empty-cluster result when the node is
        /// in none.
        /// </summary>
        internal bool TryFindYGroup(LayoutNode node, out NodeCluster group)
        {
            group = new NodeCluster();
            NodeCluster nodeTensor = new NodeCluster();

            bool isOk = false;

            for (int i = 0; i < yNodeTensor.Count; i++)
            {
                nodeTensor = (NodeCluster)yNodeTensor[i];
                if (nodeTensor.NodeArray.Contains(node))
                {
                    group = nodeTensor;
                    isOk = true;
                    break;
                }
            }
            return isOk;
        }
    }
}
