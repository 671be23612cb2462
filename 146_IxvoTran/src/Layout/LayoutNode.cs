/*
 * Holds one vertex's layout circle: radius, centre offset, children, and its angle, span and
 * distance in its parent's ring.
 */
using System.Collections.Generic;
using IxvoTran.Graphs;

namespace Layout
{
    internal class LayoutNode
    {
        internal Vertex GraphVertex;
        internal List<LayoutNode> Children;
        internal double OffsetX, OffsetY;
        internal double Radius;
        internal double Distance;
        internal double Angle;
        internal double Span;
    }
}
