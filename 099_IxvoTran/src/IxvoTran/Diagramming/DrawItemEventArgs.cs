using IxvoTran.Drawing;
using System;

namespace IxvoTran.Diagramming;

/// <summary>
/// Provides information for the Diagram.DrawItem event.
/// </summary>
public class DrawItemEventArgs : EventArgs
{
    private IGraphics graphics;
    private DiagramItem item;

    /// <summary>
    /// Initializes a new instance of the DrawItemEventArgs class.
    /// </summary>
    /// <param name="graphics">The Graphics object to be used for drawing.</param>
    /// <param name="item">The item you'll draw.</param>
    public DrawItemEventArgs(IGraphics graphics, DiagramItem item)
    {
        // Both references are stored as passed; the graphics object belongs to the caller and is
        // not disposed here.
        this.graphics = graphics;
        this.item = item;
    }

    /// <summary>
    /// Gets the Graphics object that you'll use to draw a diagram item.
    /// </summary>
    public IGraphics Graphics
    {
        get { return graphics; }
    }

    /// <summary>
    /// Gets the item to draw.
    /// </summary>
    public DiagramItem Item
    {
        get { return item; }
    }
}
