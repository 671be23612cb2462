/*
 * Builds expression trees of Token-carrying nodes and walks them depth-first with a visitor.
 */
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
/// <summary>
/// Node implementation that represents the building block of the expression tree.
/// </summary>
internal class TreeNode
{
    private Token token;
    private List<TreeNode> children;
    private bool enclosed;

    /// <summary>
    /// Creates a node with no token.
    /// </summary>
    public TreeNode() : this(null)
    {
    }
    public TreeNode(Token token)
    {
        this.token = token;
        this.children = new List<TreeNode>();
    }

    /// <summary>
    /// OnNode decides whether children are visited, in list order; OnFinishNode runs for this node
    /// either way. A null child still gets an OnNode and OnFinishNode pair with null, so visitors
    /// see its position.
    /// </summary>
    public void Traverse(IPreOrderTraversal<TreeNode> action)
    {
        if (action.OnNode(this))
        {
            foreach (var child in children)
            {
                if (child == null)
                {
                    action.OnNode(null);
                    action.OnFinishNode(null);
                }
                else
                {
                    child.Traverse(action);
                }
            }
        }
        action.OnFinishNode(this);
    }

    public List<TreeNode> Children
    {
        get { return children; }
    }
    public Token Token
    {
        get { return token; }
    }
    public bool Enclosed
    {
        get { return enclosed; }
        set { enclosed = value; }
    } 
}
}
