/*
 * Listener for TreeLayoutEngine.Traverse that forwards each node and link to optional handlers. It
 * passes itself to them so they can share state through its key-value table across calls.
 */
using System.Collections;

internal class VisitContext : IItemAddListener
{
    private NodeEventHandler nodeHandler;

    private LinkEventHandler linkHandler;

    private Hashtable values;

    public VisitContext(NodeEventHandler nodeHandler) : this(nodeHandler, null)
    {
    }

    public VisitContext(NodeEventHandler nodeHandler, LinkEventHandler linkHandler)
    {
        this.nodeHandler = nodeHandler;
        this.linkHandler = linkHandler;
        this.values = new Hashtable();
    }

    public virtual void OnItemAdded(TreeNode node)
    {
        if (this.nodeHandler != null)
        {
            this.nodeHandler(node, this);
        }
    }

    public virtual void OnLinkAdded(IConnectorLink link)
    {
        if (this.linkHandler != null)
        {
            this.linkHandler(link, this);
        }
    }

    public object GetValue(object key)
    {
        // An unset key returns null, so callers must set a key before casting the value they read
        // back.
        return this.values[key];
    }

    public void SetValue(object key, object value)
    {
        this.values[key] = value;
    }
}
