using System.Drawing;

namespace IxvoTran.Diagramming;

/// <summary>
/// Provides information for the Diagram.SelectionValidation event.
/// </summary>
public class SelectionValidationEventArgs : SelectionEventArgs
{
    bool			cancel = false;
    /// <summary>
    /// Kept apart from cancel, so a handler can stop only the drag and still let the selection
    /// itself proceed.
    /// </summary>
    bool			noAdjustment = false;


    /// <summary>
	/// Initializes a new instance of the SelectionValidationEventArgs class.
	/// </summary>
	/// <param name="mousePosition">The position of the mouse.</param>
	/// <param name="adjustmentHandle">The handle on which the mouse is located.</param>
    public SelectionValidationEventArgs(PointF mousePosition, AdjustmentHandle adjustmentHandle) :
		base(mousePosition, adjustmentHandle)
	{
	}

    /// <summary>
    /// Cancels dragging of the selection.
    /// </summary>
    public void CancelDrag()
    {
        // There is no way to undo this here; once called, IsDragCancelled returns true for the
        // rest of this event's life.
        noAdjustment = true;
    }


    /// <summary>
    /// Internal so only the diagram reads the drag flag; handlers can set it through CancelDrag but
    /// cannot read it.
    /// </summary>
    internal bool IsDragCancelled()
    {
        return noAdjustment;
    }


    /// <summary>
    /// Gets or sets if the selection is cancelled.
    /// </summary>
    /// <remarks>
    /// Set this property to true to cancel the selection operation.
    /// </remarks>
    public bool Cancel
    {
        get { return cancel; }
        set { cancel = value; }
    }
}
