using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// A mouse operation of the calendar in progress (an item drag, a selection, a column or row
/// resize, a resource drag): the calendar passes it the mouse moves, completes or cancels it,
/// lets it draw its feedback and shows its cursor.
/// </summary>
internal interface CalendarTool
{
    /// <summary>Continues the operation at the hit-tested mouse position.</summary>
    void UpdateDrag(HitTestArgs args);

    /// <summary>Ends the operation at the specified point and raises Completed.</summary>
    void Complete(Point location);

    /// <summary>Ends the operation without applying it and raises Canceled.</summary>
    void Cancel();

    /// <summary>Draws the feedback of the operation.</summary>
    void Draw(IxvoTran.Drawing.IGraphics graphics);

    /// <summary>Gets whether the calendar is drawn again when the operation ends.</summary>
    bool RequiresRedraw { get; }

    /// <summary>Gets the cursor shown during the operation.</summary>
    Cursor Cursor { get; }

    event EventHandler Completed;
    event EventHandler Canceled;
}
