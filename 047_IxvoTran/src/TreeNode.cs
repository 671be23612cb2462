/*
 * A NodeBox specialised as a tree node. It records parent, children, depth, sibling order,
 * assistant type and side, and has no edge lists of its own. Its center is always computed from
 * Bounds. Depth starts at the parent's depth plus one, and TreeLayoutEngine can reset it through
 * GetData.
 */
using System.Collections.Generic;
using Microsoft.Maui.Graphics;

internal class TreeNode : NodeBox
{
    private int depth;

    private TreeNode parent;

    private List<TreeNode> children;

    private int order;

    private IxvoTran.Layout.AssistantType assistant;

    private Corner side;

    private object payload;

    public int Depth => this.depth;

    public TreeNode Parent => this.parent;

    public List<TreeNode> Children => this.children;

    /// <summary>
    /// Links exist only through Children, so these lists are null; a BoxEdge built on a TreeNode
    /// would throw on them.
    /// </summary>
    public override List<BoxEdge> Incoming => null;

    public override List<BoxEdge> Outgoing => null;

    public override int EdgeCount => 0;

    public override Point Center
    {
        get
        {
            return new Point(base.Bounds.Left + base.Bounds.Width / (double)2, base.Bounds.Top + base.Bounds.Height / (double)2);
        }
        set
        {
            // Shifts Bounds by the move, and the base Bounds setter keeps the stored center in
            // step.
            Point center = this.Center;
            base.Bounds = base.Bounds.Offset(value.X - center.X, value.Y - center.Y);
        }
    }

    public int Order
    {
        get
        {
            return this.order;
        }
        set
        {
            this.order = value;
        }
    }

    public IxvoTran.Layout.AssistantType Assistant => this.assistant;

    public Corner Side
    {
        get
        {
            return this.side;
        }
        set
        {
            this.side = value;
        }
    }

    public bool HasAssistantChild
    {
        get
        {
            if (this.children.Count == 0)
            {
                return false;
            }
            // Checks only the first child, relying on AddChildren to sort assistants first.
            return this.children[0].Assistant != IxvoTran.Layout.AssistantType.None;
        }
    }

    public object Payload
    {
        get
        {
            return this.payload;
        }
        set
        {
            this.payload = value;
        }
    }

    public TreeNode(TreeNode parent, ITreeMapNode node, bool normalize) : base(node)
    {
        Rect bounds = base.Bounds;
        if (normalize)
        {
            // Moves the rectangle to the origin but keeps its size, so (30,40,10,5) becomes
            // (0,0,10,5).
            bounds = bounds.Offset(-bounds.Left, -bounds.Top);
        }
        base.Bounds = bounds;
        this.parent = parent;
        if (this.parent == null)
        {
            this.depth = 0;
        }
        else
        {
            this.depth = this.parent.Depth + 1;
        }
        this.children = new List<TreeNode>();
        this.assistant = IxvoTran.Layout.AssistantType.None;
        if (node.tags.Contains(IxvoTran.Layout.TreeLayoutTraits.Assistant))
        {
            object item = node.tags[IxvoTran.Layout.TreeLayoutTraits.Assistant];
            if (item is bool)
            {
                this.assistant = ((bool)item ? IxvoTran.Layout.AssistantType.Normal : IxvoTran.Layout.AssistantType.None);
            }
            else if (item is int)
            {
                this.assistant = (IxvoTran.Layout.AssistantType)((int)item);
            }
            else if (item is IxvoTran.Layout.AssistantType)
            {
                this.assistant = (IxvoTran.Layout.AssistantType)item;
            }
        }
        // TopLeft marks a side not yet assigned; AssignSides gives a different side only to
        // assistants.
        this.side = Corner.TopLeft;
    }

    public void GetData(int level)
    {
        // Sets depth directly; descendants keep their old depths until they are set as well.
        this.depth = level;
    }
}
