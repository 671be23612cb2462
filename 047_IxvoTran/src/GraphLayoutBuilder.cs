/*
 * Turns a diagram model into layout boxes. It makes one NodeBox per model node, stored both in a
 * map keyed by node and in a list, and one BoxEdge per link in model.layers, with the edge's ends
 * matched to those boxes. Each box's Level is then set to its list index. Static helpers size a
 * grid from the nodes' average side, and Scatter places boxes at random centers inside an area.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Maui.Graphics;

internal class GraphLayoutBuilder
{
    private Dictionary<ITreeMapNode, NodeBox> boxMap;

    private List<NodeBox> boxes;

    private List<BoxEdge> edgeBoxes;

    private Hashtable data;

    public List<NodeBox> Boxes => this.boxes;

    public List<BoxEdge> EdgeBoxes => this.edgeBoxes;

    internal Dictionary<ITreeMapNode, NodeBox> NodeBoxes => this.boxMap;

    public GraphLayoutBuilder(IDiagramModel model)
    {
        this.boxMap = new Dictionary<ITreeMapNode, NodeBox>();
        this.data = new Hashtable();
        this.boxes = new List<NodeBox>();
        this.edgeBoxes = new List<BoxEdge>();
        foreach (ITreeMapNode node in model.nodes)
        {
            NodeBox box = this.CreateBox(node);
            // A node listed twice overwrites its map entry, but the list keeps both boxes.
            this.boxMap[node] = box;
            this.boxes.Add(box);
        }
        foreach (IConnectorLink link in model.layers)
        {
            this.edgeBoxes.Add(this.CreateEdgeBox(link, this.boxes));
        }
        for (int i = 0; i < this.boxes.Count; i++)
        {
            this.boxes[i].Level = i;
        }
    }

    protected virtual NodeBox CreateBox(ITreeMapNode node)
    {
        return new NodeBox(node);
    }

    protected virtual BoxEdge CreateEdgeBox(IConnectorLink link, List<NodeBox> boxes)
    {
        // Each endpoint is found by a linear search using Equals on the box's node. If nothing
        // matches, the null box reaches BoxEdge's constructor, which throws when it reads Center.
        NodeBox source = null;
        NodeBox target = null;
        foreach (NodeBox box in boxes)
        {
            if (!box.Node.Equals(link.Origin))
            {
                continue;
            }
            source = box;
            break;
        }
        foreach (NodeBox box in boxes)
        {
            if (!box.Node.Equals(link.Destination))
            {
                continue;
            }
            target = box;
            break;
        }
        return new BoxEdge(link, source, target);
    }

    internal static double AverageSide(IDiagramModel model)
    {
        double sum = 0;
        // An empty model returns 0 instead of dividing by zero.
        if (model.nodes.Count == 0)
        {
            return sum;
        }
        foreach (ITreeMapNode node in model.nodes)
        {
            double area = node.Bounds.Width * node.Bounds.Height;
            // Zero-area nodes add nothing to the sum but still count in the divisor: a 4×4 node
            // and a 0×10 node average (4 + 0) / 2 = 2.
            if (area > 0)
            {
                sum += (double)Math.Sqrt(area);
            }
        }
        return sum / model.nodes.Count;
    }

    internal static Size ComputeGridSize(IDiagramModel model, double side, double aspectRatio, double scale)
    {
        // Allows enough cells for a square grid. Five nodes of side 10 give ceil(sqrt 5) = 3, so a
        // base of 30; an aspect ratio of 4 then gives width 60 and height 15 before scaling.
        double baseSide = side * Math.Ceiling(Math.Sqrt(model.nodes.Count));
        double width = baseSide * Math.Sqrt(aspectRatio);
        double height = baseSide / Math.Sqrt(aspectRatio);
        return new Size((double)width * scale, (double)height * scale);
    }

    internal void Scatter(Random random, bool all, Rect area)
    {
        foreach (NodeBox box in this.Boxes)
        {
            Rect bounds = box.Bounds;
            if (all || !area.Contains(bounds))
            {
                // The center is drawn between Left + w/2 and Right − w/2, so the whole box lands
                // inside the area. A box wider than the area gets a negative random term and
                // overhangs.
                double left = area.Left + bounds.Width / (double)2 + (double)random.NextDouble() * (area.Width - bounds.Width);
                double top = area.Top + bounds.Height / (double)2 + (double)random.NextDouble() * (area.Height - bounds.Height);
                box.Center = new Point(left, top);
            }
        }
    }

    public object GetData(int key)
    {
        return this.data[key];
    }

    public void SetData(int key, object value)
    {
        this.data[key] = value;
    }
}
