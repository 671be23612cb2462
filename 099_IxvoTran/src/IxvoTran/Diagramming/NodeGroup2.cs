/*
 * Holds a list of layout nodes and, on every access, derives from it the rectangle enclosing all
 * of them and that rectangle's midpoint. Nothing is cached, so changes to NodeArray show up at
 * once.
 */
using System;
using System.Collections;
using System.Drawing;

namespace IxvoTran.Diagramming;

internal class NodeGroup2
{
    ArrayList nodeArray;

    public NodeGroup2()
    {
        nodeArray = new ArrayList();
    }

    public RectangleF ComputeBounds()
    {
        float right = 0;
        float bottom = 0;
        float left = 0;
        float top = 0;
        // Seeding from the first node keeps the zero defaults from stretching the box toward the
        // origin. An empty group yields an all-zero rectangle.
        if (NodeArray.Count > 0)
        {
            ILayoutNode firstNode = (ILayoutNode)NodeArray[0];
            right = firstNode.Bounds.Right;
            bottom = firstNode.Bounds.Bottom;
            left = firstNode.Bounds.Left;
            top = firstNode.Bounds.Top;
        }

        for (int i = 0; i < NodeArray.Count; i++)
        {
            ILayoutNode node = (ILayoutNode)NodeArray[i];
            if (right < node.Bounds.Right)
                right = node.Bounds.Right;

            if (bottom < node.Bounds.Bottom)
                bottom = node.Bounds.Bottom;

            if (left > node.Bounds.Left)
                left = node.Bounds.Left;

            if (top > node.Bounds.Top)
                top = node.Bounds.Top;
        }

        // For example, nodes at (0,0,10,10) and (20,5,10,10) give left 0, top 0, right 30 and
        // bottom 15, which is the rectangle (0,0,30,15).
        return new RectangleF(left, top, Math.Abs(right - left), Math.Abs(bottom - top));
    }

    public ArrayList NodeArray
    {
        get { return nodeArray; }
        set { nodeArray = value; }
    }

    public RectangleF Bounds => ComputeBounds();

    public PointF Center
    {
        get
        {
            RectangleF rect = Bounds;
            // Midpoint of the enclosing box, which is rebuilt from NodeArray on each read.
            return new PointF(rect.Left + (rect.Width / 2), rect.Top + (rect.Height / 2));
        }
    }
}
