using System;

namespace IxvoTran.Diagramming;

/// <summary>
/// Provides data for the Diagram.EditNodeText event.
/// </summary>
public class EditNodeTextEventArgs : EventArgs
{
    /// <summary>
    /// Not set by the constructor, so it stays null until the code raising the event assigns it;
    /// handlers should check for null before using it.
    /// </summary>
    private NodeLabel label;
    private DiagramNode node;
    private string oldText;
    private string newText;

    /// <summary>
    /// Initializes a new instance of the EditNodeTextEventArgs class.
    /// </summary>
    /// <param name="node">A node.</param>
    /// <param name="oldText">The old text of the node.</param>
    /// <param name="newText">The new text.</param>
    public EditNodeTextEventArgs(DiagramNode node, string oldText, string newText)
    {
        // The three values are stored as passed, with no null checks, so OldText or NewText may be
        // null if the caller supplies null.
        this.node    = node;
        this.oldText = oldText;
        this.newText = newText;
    }

    /// <summary>
    /// Gets the old text.
    /// </summary>
    public string OldText
    {
        get { return oldText; }
    }

    /// <summary>
    /// Gets new text.
    /// </summary>
    public string NewText
    {
        get { return newText; }
    }

    /// <summary>
    /// Gets the node.
    /// </summary>
    public DiagramNode Node
    {
        get { return node; }
    }

    /// <summary>
    /// Gets the node label that is being edited.
    /// </summary>
    /// <remarks>
    /// Once the event has been raised, you can use this NodeLabel instance to alter the
    /// editing behavior of the label. For example, setting the NodeLabel.MultiLine to
    /// false will prevent the label from accepting an unlimited number of Enter key presses.
    /// </remarks>
    public NodeLabel Label
    {
        // Handlers read this to change editing behavior, so the raiser must assign it before
        // raising the event.
        get { return label; }
        set { label = value; }
    }
}
