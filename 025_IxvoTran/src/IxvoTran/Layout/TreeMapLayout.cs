/*
 * Divides a rectangle into nested rectangles whose areas follow node weights. Arrange treats every
 * node without a Master as a root and computes weights bottom-up into a shared dictionary: leaves
 * use their own Weight, containers the sum of their subordinates. It then lays out the roots
 * either as squarified rows or as slice-and-dice strips. For each placed container, LayoutArea
 * gives an inner area minus header and padding, and the container's subordinates are laid out into
 * it recursively, with the container's weight as their total. The weights and info fields are set
 * at the start of each Arrange call and read by every helper.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Layout
{
    [Access(AccessType.Public)]
    internal class TreeMapLayoutInfo
    {
        #region Public members

        public TreeMapLayoutInfo()
        {

        }

        /// <summary>
        /// Used only when Squarify is false: it sets the direction of the top-level strips, and the
        /// direction alternates at each deeper level.
        /// </summary>
        public Orientation Orientation { get; set; }
        public bool Squarify { get; set; }
        public double Padding { get; set; }
        public Rect LayoutArea { get; set; }
        public double MinNodeSize { get; set; }
        public double ContainerPadding { get; set; }

        #endregion
    }

    [Access(AccessType.Public)]
    internal class TreeMapLayout
    {
        #region Public members

        public TreeMapLayout()
        {
        }

        public bool Arrange(IGraph graph, TreeMapLayoutInfo info)
        {
            return Arrange(graph, info, null);
        }

        public bool Arrange(IGraph igraph, TreeMapLayoutInfo info, LayoutProgress progress)
        {
            this.info = info;
            List<INode> roots = new List<INode>();
            double weight = 0, total_weight = 0;
            // The weight cache is rebuilt on every call.
            weights = new Dictionary<INode, double>();
            
            foreach (INode node in igraph.Nodes)
                if (node.Master == null)
                {
                    weight = CalcWeights(node);
                    total_weight += weight;
                    roots.Add(node);
                }

            if(info.Squarify)
                ArrangeSquare(new List<INode>(roots), info.LayoutArea, new List<INode>(), total_weight);
            else
                ArrangeSiblings(roots, info.LayoutArea, info.Orientation == Orientation.Horizontal, total_weight);

            return true;
        }

        #endregion

        #region Squarify

        private void ArrangeSquare(List<INode> nodes, Rect layoutArea, List<INode> row, double parentWeight)
        {
            // Sorted copy in descending weight; Squarify consumes it by removing its head.
            List<INode> sorted = new List<INode>(nodes);
            sorted.Sort(delegate(INode n1, INode n2)
            {
                return weights[n2].CompareTo(weights[n1]);
            });

            Squarify(sorted, layoutArea, row, parentWeight);
        }

        private void Squarify(List<INode> children, Rect layoutArea, List<INode> row, double parentWeight)
        {
            // A wide area gets its rows as columns at the left edge and a tall area as bands at
            // the top, so each row runs along the shorter side.
            bool vertical = layoutArea.Width > layoutArea.Height;
            double shortSideLen = Math.Min(layoutArea.Width, layoutArea.Height);
            double ratioBefore = 0.0, ratioAfter = 0.0;

            List<INode> newRow = new List<INode>(row);

            // list always has sorted, so the pushed child is the top
            if (children.Count > 0)
            {
                INode child = children[0];
                newRow.Add(child);

                double layoutAreaWeight = layoutArea.Width * layoutArea.Height;
                // A row's area is its share of this rectangle: the rectangle's area times the
                // row's weight over parentWeight, the weight still to be placed here. An empty row
                // scores 0, so the first child is always taken.
                ratioBefore = EvalRatio(row, shortSideLen, layoutAreaWeight * Weight(row) / parentWeight);
                ratioAfter = EvalRatio(newRow, shortSideLen, layoutAreaWeight * Weight(newRow) / parentWeight);
            }

            // recursive search for the best row
            if (children.Count > 0)
                if (ratioBefore == 0.0 || ratioBefore >= ratioAfter)
                {
                    // if we haven't arranged any rows or the ratio is improved
                    // push the next node
                    children.RemoveAt(0);
                    Squarify(children, layoutArea, newRow, parentWeight);
                    return;
                }

            // now - the row is the best we could find so arrange it
            double arrangedWidth = LayoutRow(layoutArea, row, !vertical, parentWeight);
            // When a child would make the ratio worse, or no children remain, the current row is
            // placed and the rejected child heads the next row. Subtracting the row's weight keeps
            // parentWeight matched to the shrunken area. Example: a 200 by 100 area with
            // parentWeight 60 and a row of weight 30 gets a column 100 wide, leaving 100 by 100
            // for weight 30.
            parentWeight -= Weight(row);

            // recalc the layout area and start again
            if (vertical)
            {
                layoutArea.X += arrangedWidth;
                layoutArea.Width = Math.Max(0, layoutArea.Width - arrangedWidth);
            }
            else
            {
                layoutArea.Y += arrangedWidth;
                layoutArea.Height = Math.Max(0, layoutArea.Height - arrangedWidth);
            }

            // also - arrange rest of the children, the new row is empty
            if (children.Count > 0)
                Squarify(children, layoutArea, new List<INode>(), parentWeight);
        }

        private double Weight(List<INode> row)
        {
            double weight = 0.0;
            
            foreach (INode node in row)
                weight += weights[node];

            return weight;
        }

        private void SubtractPadding(ref Rect rect)
        {
            // Shrinks by half of Padding on every side, so neighbours end up a full Padding apart;
            // MinNodeSize then grows the width or height from the top-left corner.
            double padding_amount = -info.Padding / 2;

            rect = Inflate(rect, padding_amount, padding_amount);
            double min_size = info.MinNodeSize;
            if (rect.Width < min_size)
                rect.Width = min_size;
            if (rect.Height < min_size)
                rect.Height = min_size;
        }

        private double LayoutRow(Rect layoutArea, List<INode> row, bool horizontal, double parentWeight)
        {
            // this method places the row nodes in the layout area
            // and returns the width of the placed nodes
            double layoutAreaWeight = layoutArea.Width * layoutArea.Height;
            // When horizontal, the row spans the area's width and its thickness runs down from the
            // top; otherwise, it spans the height from the left edge.
            double side = horizontal ? layoutArea.Width : layoutArea.Height;
            double rowWeight = 0.0;

            foreach (INode node in row)
                rowWeight += weights[node];

            // The row's thickness is its share of the area divided by the side it spans; a zero
            // parentWeight or side gives zero size instead of a division by zero.
            double thisRowWeight = parentWeight != 0 ? layoutAreaWeight * rowWeight / parentWeight : 0;
            double width = side != 0 ? thisRowWeight / side : 0;

            double offset = horizontal ? layoutArea.X : layoutArea.Y;
            foreach (INode node in row)
            {
                double nodeWeight = weights[node];
                // Each node's length is its share of the row area over the thickness, so the
                // lengths of a row add up to side.
                double extent = width != 0 ? thisRowWeight * nodeWeight / rowWeight / width : 0;
                Rect nodeRect = horizontal ?
                    new Rect(offset, layoutArea.Y, extent, width) :
                    new Rect(layoutArea.X, offset, width, extent);
                SubtractPadding(ref nodeRect);
                node.Bounds = nodeRect;

                // The offset advances by the unpadded extent, so padding does not accumulate along
                // the row.
                offset += extent;

                if (node.Subordinates != null)
                {
                    List<INode> sub_nodes = new List<INode>();

                    foreach (INode sub_node in node.Subordinates)
                        sub_nodes.Add(sub_node);
                    // Subordinates go inside the padded bounds just assigned, less the header and
                    // container padding and then padding again, and they are weighed against this
                    // node's total.
                    Rect subArea = LayoutArea(node);
                    SubtractPadding(ref subArea);
                    ArrangeSquare(sub_nodes, subArea, new List<INode>(), nodeWeight);
                }
            }

            return width;
        }

        private void ArrangeSiblings(List<INode> nodes, Rect layoutArea, bool horizontal, double totalWeight)
        {
            double offset = horizontal ? layoutArea.X : layoutArea.Y;
            double side = horizontal ? layoutArea.Width : layoutArea.Height;

            foreach (INode node in nodes)
            {
                // Each strip takes its weight's share of the side; because totalWeight is the
                // parent's weight, a container's children fill its inner area exactly.
                double width = side * weights[node] / totalWeight;
                Rect nodeRect = horizontal ?
                    new Rect(offset, layoutArea.Y, width, layoutArea.Height) :
                    new Rect(layoutArea.X, offset, layoutArea.Width, width);
                SubtractPadding(ref nodeRect);
                node.Bounds = nodeRect;

                if (node.Subordinates != null)
                {
                    List<INode> sub_nodes = new List<INode>();
                    foreach (INode sub_node in node.Subordinates)
                        sub_nodes.Add(sub_node);
                    Rect subArea = LayoutArea(node);
                    SubtractPadding(ref subArea);
                    // The strip direction flips at each level.
                    ArrangeSiblings(sub_nodes, subArea, !horizontal, weights[node]);
                }

                offset += width;
            }
        }

        /// <summary>
        /// Treats the row as a strip of area rowArea along a side of length sideLen, with thickness
        /// rowArea/sideLen, so a node of area a gets length a·sideLen/rowArea; the ratio is that
        /// length over the thickness. Example: sideLen 100 with one node filling rowArea 5000 gives
        /// max(2, 0.5) = 2. An empty row returns 0.
        /// </summary>
        private double EvalRatio(List<INode> row, double sideLen, double rowArea)
        {
            // as the goal is to achieve equal square aspect ratios
            // we'll prefer the most balanced row layout
            // i.e. eval max(w/h, h/w) for each node
            double rowMaxRatio = 0;
            double rowWeight = 0;

            foreach (INode node in row)
            {
                double nodeWeight = weights[node];
                rowWeight += nodeWeight;
            }

            foreach (INode node in row)
            {
                double nodeWeight = weights[node];
                // this is the area we have to layout inside the 
                double nodeArea = rowArea * nodeWeight / rowWeight;

                rowMaxRatio = Math.Max(rowMaxRatio, Math.Max( // w/h     
                    sideLen * sideLen * nodeArea / (rowArea * rowArea),
                    // h/w
                    rowArea * rowArea / (sideLen * sideLen * nodeArea)));

            }

            return rowMaxRatio;
        }

        #endregion

        #region Helper methods

        Dictionary<INode, double> weights;
        private TreeMapLayoutInfo info;

        private double CalcWeights(INode root)
        {
            // Memoised, so a node reached twice is computed once. A container with an empty
            // Subordinates collection weighs 0.
            if(weights.ContainsKey(root))
                return weights[root];

            if(root.Subordinates == null)
            {
                weights[root] = root.Weight;
                return root.Weight;
            }

            double weight = 0.0;

            foreach(INode node in root.Subordinates)
                weight += CalcWeights(node);

            weights[root] = weight;

            return weight;
        }

        private Rect LayoutArea(INode node)
        {
            Rect rect = node.Bounds;
            // The header takes its size off the top. If the header is as tall as the rectangle or
            // taller, the content gets the bottom half instead.
            if (node.Traits.Contains(TreeMapLayoutTraits.HeaderSize))
            {
                double header_size = (double)node.Traits[TreeMapLayoutTraits.HeaderSize];
                if (header_size < rect.Height)
                {
                    rect.Y += header_size;
                    rect.Height = Math.Max(0, rect.Height - header_size);
                }
                else
                {
                    rect.Y += rect.Height / 2;
                    rect.Height /= 2;
                }
            }

            if (node.Subordinates != null)
                rect = Inflate(rect, -info.ContainerPadding, -info.ContainerPadding);

            return rect;
        }

        private Rect Inflate(Rect rect, double hamount, double vamount)
        {
            // Negative amounts shrink each side by at most half the size, so the rectangle
            // collapses to zero size at its center instead of inverting; positive amounts grow it.
            // Example: a width of 10 shrunk by 8 per side gives w_diff -5 and a width of 0.
            double w_diff = -Math.Min(rect.Width / 2, -hamount);
            double h_diff = -Math.Min(rect.Height / 2, -vamount);
            rect.X -= w_diff;
            rect.Width = Math.Max(0, rect.Width + 2 * w_diff);
            rect.Y -= h_diff;
            rect.Height = Math.Max(0, rect.Height + 2 * h_diff);

            return rect;
        }

        #endregion
    }

}
