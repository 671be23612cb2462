/*
 * Lays out parts one after another along the depth axis. ZO sizes every part first, keeping the
 * largest ContentBreadth in O and the deepest J among the parts. CO then walks the parts in order
 * and places each unarranged one a layerDistance past the previous one. It re-spreads the links
 * that join consecutive parts and draws the loop links of VBO parts in lanes past the content. SO
 * and JO delegate to the last and first part, and EO appends children, so the list order is both
 * the placement order and the order these two read.
 */
namespace A
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    internal class SequenceLayoutPart : RBO
    {
        /// <summary>
        /// Kept in the order parts were added. SO and JO index the last and first entry, so the
        /// list must not be empty when they are called.
        /// </summary>
        private List<RBO> parts;

        internal SequenceLayoutPart(IBO layout)
            : base(layout)
        {
            parts = new List<RBO>();
        }

        /// <summary>
        /// Seeds the sequence with node as its first part, so JO delegates to node until other
        /// parts are inserted before it (EO only appends).
        /// </summary>
        internal SequenceLayoutPart(IBO layout, VBO node)
            : this(layout)
        {
            parts.Add(node);
        }

        internal override double ZO(double nodeSpacing, double loopPadding, YV orientation)
        {
            // J starts from this part's own LoopDepth, so the result is never below it even if no
            // child goes deeper.
            J = LoopDepth;
            this.O = 0;
            foreach (RBO part in parts)
            {
                // Each child's ZO runs before its ContentBreadth and J are read, so both maximums
                // use values computed in this pass.
                part.ZO(nodeSpacing, loopPadding, orientation);
                this.O = Math.Max(this.O, part.ContentBreadth);
                J = Math.Max(J, part.J);
            }

            // Example: children of breadth 40 and 60 with J = 2 and loopPadding 10 give O = 60 and
            // I = 60 + 2 * 10 = 80.
            this.I = this.O + J * loopPadding;
            return this.I;
        }

        internal override double CO(double center, double depth, double layerDistance, YV orientation)
        {
            RBO previous = null;
            double gap = 0;
            foreach (RBO part in parts)
            {
                // Already placed parts are not moved, but they still become previous, so the link
                // routing below can join the next part to them.
                if (part.Arranged)
                {
                    previous = part;
                    continue;
                }

                // A part reached by a link is centred on its origin's exit point along the sibling
                // axis, X when orientation is YV.O and Y otherwise. The new center carries over to
                // later parts too.
                if (part.IncomingLink != null)
                {
                    Point start = AxisGeometry.GetExitPoint(part.IncomingLink.Origin, orientation);
                    center = orientation == YV.O ? start.X : start.Y;
                }

                // gap is 0 for the first placed part and layerDistance afterwards. The part's CO
                // returns the depth it ends at, which becomes the start for the next part.
                depth += gap;
                depth = part.CO(center, depth, layerDistance, orientation);
                gap = layerDistance;

                if (previous != null)
                {
                    // When DO returns false, as SplitLayoutPart does when the next part's root is one of its
                    // merge nodes, the previous part's own routing is kept and these links are not
                    // redrawn.
                    if (previous.DO(part))
                    {
                        List<RL> outgoing = previous.SO();
                        if (outgoing != null)
                        {
                            List<RL> links = P.LO(outgoing);
                            if (links.Count > 0)
                            {
                                IL origin = links[0].Origin;
                                IL destination = links[0].Destination;
                                // Links are spread over the narrower of the two end nodes,
                                // starting half that width before the origin's sibling center, so
                                // no end point falls outside either node.
                                double width = Math.Min(AxisGeometry.GetBreadth(origin, orientation), AxisGeometry.GetBreadth(destination, orientation));
                                double left = AxisGeometry.GetSiblingCenter(origin, orientation) - width / 2;
                                for (int index = 0; index < links.Count; index++)
                                {
                                    RL link = links[index];
                                    if (orientation == YV.O)
                                    {
                                        // Example: three links over width 60 with left 100 land at
                                        // 115, 130 and 145, spaced width / (count + 1) apart with
                                        // equal margins at both ends.
                                        double position = left + ((index + 1) * width / (links.Count + 1));
                                        AxisGeometry.SetPoints(link, new Point(position, origin.Bounds.Bottom), new Point(position, destination.Bounds.Top));
                                    }
                                    else
                                    {
                                        double position = left + ((index + 1) * width / (links.Count + 1));
                                        AxisGeometry.SetPoints(link, new Point(origin.Bounds.Right, position), new Point(destination.Bounds.Left, position));
                                    }
                                }
                            }
                        }
                    }
                }

                previous = part;
            }

            // Loops are drawn only after every part is placed. The loop lane uses center, which at
            // this point holds the value left by the last part placed above.
            foreach (RBO part in parts)
            {
                if (!(part is VBO))
                {
                    continue;
                }

                List<RL> loops = NO(part.JO());
                loops.Sort(new FBO(orientation));
                for (int index = 0; index < loops.Count; index++)
                {
                    RL loop = loops[index];
                    Rect originBounds = loop.Origin.Bounds;
                    Rect destinationBounds = loop.Destination.Bounds;
                    double startSide = AxisGeometry.GetLevelCenter(loop.Origin, orientation);
                    double endSide = AxisGeometry.GetLevelCenter(loop.Destination, orientation);
                    // Lanes lie past the content, moving outward as index grows. Example: center
                    // 100, ContentBreadth 60, FullBreadth 80, LoopDepth 3, LinkPadding 10 give
                    // index 0 at 130 and index 2 at 150.
                    double side = center - ContentBreadth / 2 + FullBreadth - (part.LoopDepth - 1 - index) * P.LinkPadding;
                    if (orientation == YV.O)
                    {
                        // Each loop leaves the origin's right side at its level center, runs out
                        // to the lane, follows it, and comes back into the destination's right
                        // side.
                        AxisGeometry.SetPoints(loop, new Point(originBounds.Right, startSide), new Point(side, startSide), new Point(side, endSide), new Point(destinationBounds.Right, endSide));
                    }
                    else
                    {
                        AxisGeometry.SetPoints(loop, new Point(startSide, originBounds.Bottom), new Point(startSide, side), new Point(endSide, side), new Point(endSide, destinationBounds.Bottom));
                    }
                }
            }

            return depth;
        }

        internal override List<RL> SO()
        {
            // Links leaving the sequence are those of its last part. With an empty parts list this
            // index is out of range.
            return parts[parts.Count - 1].SO();
        }

        internal override List<RL> JO()
        {
            return parts[0].JO();
        }

        /// <summary>
        /// The child is appended, so it is placed after every existing part; the base call still
        /// runs afterwards.
        /// </summary>
        internal override void EO(RBO child)
        {
            parts.Add(child);
            base.EO(child);
        }
    }
}
