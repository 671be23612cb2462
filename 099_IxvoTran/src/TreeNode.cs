/*
 * A tree-layout vertex that wraps a layout node and records its parent, depth, child list, weight,
 * assistant kind and an arbitrary tag. The constructor can move the node's bounds to the origin,
 * takes its depth from the parent, and reads the assistant trait. Tree shape is held in the parent
 * and children fields, so the graph-link members report no edges.
 */
using System.Collections.Generic;
using System.Drawing;
using IxvoTran.Layout;

[Access(LayoutMode.Internal)]
class TreeNode : LayoutVertex
{
    private int level;
    private TreeNode parent;
    private List<TreeNode> children;

    private int weight;

    private IxvoTran.Layout.AssistantType assistantType;
    private ZOrder assistantPosition;
    private object tag;

    public TreeNode(TreeNode parent, ILayoutNode node, bool moveToOrigin) : base(node)
    {
        RectangleF bounds = this.Bounds;
        // Only the position moves and the size stays the same: bounds at (10, 20) with size 50×30
        // become (0, 0) with size 50×30.
        if (moveToOrigin)
        {
           bounds.Offset((-bounds.Left), (-bounds.Top));
        }
        base.Bounds = bounds;
        this.parent = parent;
        if (this.parent == null)
        {
           this.level = 0;
        }
        else
        {
           // The depth is copied from the parent once, at construction, so a root is 0 and its
           // grandchild is 2.
           this.level = this.parent.Level + 1;
        }
        this.children = new List<TreeNode>();
        this.assistantType = AssistantType.None;
        if (node.Traits.Contains(IxvoTran.Layout.TreeLayoutTraits.Assistant))
        {
           object assistant = node.Traits[IxvoTran.Layout.TreeLayoutTraits.Assistant];
           // A trait value of true maps to Normal and false maps to None. An int is cast straight
           // to the enum. Any other value type leaves the node at None.
           if (assistant is bool)
           {
              this.assistantType = ((bool)assistant) ? AssistantType.Normal : AssistantType.None;
           }
           else if (assistant is int)
           {
              this.assistantType = (AssistantType)((int)assistant);
           }
           else if (assistant is AssistantType)
              this.assistantType = (AssistantType)assistant;
        }
        this.assistantPosition = default(ZOrder);
    }

    /// <summary>
    /// Only this node's depth changes. Existing children keep their stored levels.
    /// </summary>
    public void SetLevel(int level)
    {
        this.level = level;
    }

    public int Level
    {
        get
        {
           return this.level;
        }
    }

    public TreeNode Parent
    {
        get
        {
           return this.parent;
        }
    }

    public System.Collections.Generic.List<TreeNode> Children
    {
        get
        {
           return this.children;
        }
    }

    public override System.Collections.Generic.List<LayoutEdge> InLinks
    {
        get
        {
           // This returns null rather than an empty list, in line with LinkCount being 0.
           return null;
        }
    }

    public override System.Collections.Generic.List<LayoutEdge> OutLinks
    {
        get
        {
           return null;
        }
    }

    public override int LinkCount
    {
        get
        {
           return 0;
        }
    }

    public override PointF Center
    {
        get
        {
           return new System.Drawing.PointF(this.Bounds.Left + this.Bounds.Width / 2, this.Bounds.Top + this.Bounds.Height / 2);
        }
        set
        {
           PointF center = this.Center;
           RectangleF bounds = this.Bounds;
           // The bounds shift by the change in centre and keep their size. For example, a centre
           // of (25, 15) set to (100, 100) moves the bounds by (75, 85).
           bounds.Offset(value.X - center.X, value.Y - center.Y);
           this.Bounds = bounds;
        }
    }

    public int Weight
    {
        get
        {
           return this.weight;
        }

        set
        {
           this.weight = value;
        }
    }

    public AssistantType AssistantType
    {
        get
        {
           return this.assistantType;
        }
    }

    public ZOrder AssistantPosition
    {
        get
        {
           return this.assistantPosition;
        }

        set
        {
           this.assistantPosition = value;
        }
    }

    public bool HasAssistants
    {
        get
        {
           if (this.children.Count == 0)
           {
               return false;
           }
           // Only the first child is checked, so the result depends on whether the list starts
           // with an assistant.
           return this.children[0].AssistantType != AssistantType.None;
        }
    }

    public object Tag
    {
        get
        {
           return this.tag;
        }

        set
        {
           this.tag = value;
        }
    }
}
