using System;

namespace IxvoTran.Diagramming;

/// <summary>
/// Provides data for the Diagram.EditLinkText event.
/// </summary>
public class EditLinkTextEventArgs : EventArgs
{
    /// <summary>
    /// Not set by the constructor, so it stays null until the code raising the event assigns it;
    /// handlers should check for null before using it.
    /// </summary>
    private LinkLabel label;
    private DiagramLink link;
    private string oldText;
    private string newText;

    /// <summary>
    /// Initializes a new instance of the EditLinkTextEventArgs class.
    /// </summary>
    /// <param name="link">A link.</param>
    /// <param name="oldText">The old text of the link.</param>
    /// <param name="newText">The new text.</param>
    public EditLinkTextEventArgs(DiagramLink link, string oldText, string newText)
    {
        // The three values are stored as passed, with no null checks, so OldText or NewText may be
        // null if the caller supplies null.
        this.link    = link;
        this.oldText = oldText;
        this.newText = newText;
    }

    /// <summary>
    /// Gets the old text of the link.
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
    /// Gets the link.
    /// </summary>
    public DiagramLink Link
    {
        get { return link; }
    }

    /// <summary>
    /// Gets the link label that is being edited.
    /// </summary>
    /// <remarks>
    /// Once the event has been raised, you can use this LinkLabel instance to alter the
    /// editing behavior of the label. For example, setting the LinkLabel.MultiLine to
    /// false will prevent the label from accepting an unlimited number of Enter key presses.
    /// </remarks>
    public LinkLabel Label
    {
        // Handlers read this to change editing behavior, so the raiser must assign it before
        // raising the event.
        get { return label; }
        set { label = value; }
    }
}
