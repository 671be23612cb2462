namespace IxvoTran.Diagramming;

/// <summary>
/// Provides data for the Diagram.DiagramPageValidation events.
/// </summary>
/// <remarks>
/// Use the DiagramPage property to obtain the Diagram object that
/// is being validated. Set the Cancel property to true if you want
/// to cancel the diagram change. The DiagramPageValidation event is fired
/// during the Diagram.Load method and also when the Diagram is Undo'ed or
/// Redo'ed.
/// </remarks>
public class DiagramPageValidationEventArgs : DiagramPageEventArgs
{
	bool cancel;

    /// <summary>
    /// Initializes a new instance of the DiagramPageValidationEventArgs class.
    /// </summary>
    /// <param name="diagramPage">The underlying diagram.</param>
    public DiagramPageValidationEventArgs(DiagramPage diagramPage) : base(diagramPage)
	{
		// Set to false explicitly, though a bool field is false by default anyway; the operation
		// goes ahead unless a handler cancels it.
		cancel = false;
	}

	/// <summary>
	/// Gets or sets whether to cancel the operation.
	/// </summary>
	/// <remarks>
	/// Set this property to true to cancel the operation on the underlying diagram.
	/// </remarks>
	public bool Cancel
	{
		// The value left by the last handler is what the raiser reads after the event, since
		// handlers may overwrite each other.
		get { return cancel; }
		set { cancel = value; }
	}
}
