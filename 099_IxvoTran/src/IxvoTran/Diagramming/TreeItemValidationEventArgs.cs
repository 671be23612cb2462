using System.Drawing;
namespace IxvoTran.Diagramming;

/// <summary>
/// Provides data for the Diagram.ItemMouseDown and Diagram.ItemMouseUp events
/// that occur for the TreeView diagram.
/// </summary>
public class TreeItemValidationEventArgs : TreeItemEventArgs
{
    /// <summary>
    /// Starts false; a handler sets it to true to cancel the mouse down or mouse up handling for
    /// the item.
    /// </summary>
    bool cancel = false;

    /// <summary>
    /// Initializes a new instance of the TreeItemValidationEventArgs class.
    /// </summary>
    /// <param name="item">The item thaw was clicked.</param>
    /// <param name="mouseButton">The mouse button that was pressed.</param>
    /// <param name="mousePosition">The position of the mouse.</param>
    public TreeItemValidationEventArgs(TreeViewItem item, MouseButton mouseButton,
        PointF mousePosition) : base(item, mouseButton, mousePosition)
    {
    }

    /// <summary>
    /// Gets or sets if the event is cancelled.
    /// </summary>
    public bool Cancel
    {
        get { return cancel; }
        set { cancel = value; }
    }
}
