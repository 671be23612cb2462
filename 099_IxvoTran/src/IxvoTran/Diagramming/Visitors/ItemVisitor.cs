using System.ComponentModel;

namespace IxvoTran.Diagramming.Visitors
{
    /// <summary>
    /// Represents an visitor template that performs an action on all diagram items
    /// in the model (nodes and links). Descendant classes implement this action by overriding
    /// the <see cref="Accept">Accept</see> method.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ItemVisitor
    {
        /// <summary>
        /// Performs an action on a diagram item.
        /// </summary>
        /// <param name="item">Item to apply the visitor on.</param>
        public abstract void Accept(DiagramItem item);
    }
}
