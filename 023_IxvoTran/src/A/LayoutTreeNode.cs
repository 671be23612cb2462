/*
 * Holds one vertex of a layout tree with its child nodes, a position, a radius, an angle and an
 * allowed angle range. It has no behavior, and callers fill every field.
 */
using System.Collections.Generic;
using IxvoTran.Graphs;

namespace A
{
    class LayoutTreeNode
    {
        internal Vertex vertex;
        internal List<LayoutTreeNode> children;

        internal double x;
        internal double y;
        internal double radius;
        internal double angle;
        internal double minAngle;
        internal double maxAngle;
    }
}
