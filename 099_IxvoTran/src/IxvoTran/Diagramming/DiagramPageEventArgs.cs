using System;

namespace IxvoTran.Diagramming;

/// <summary>
/// Provides data for the Diagram.DiagramPageValidation and Diagram.DiagramPageChanged events.
/// </summary>
/// <remarks>
/// Use the DiagramPage property to obtain the Diagram object that
/// is being validated or that has been changed.
/// </remarks>
public class DiagramPageEventArgs : EventArgs
{
	/// <summary>
	/// Set only in the constructor and never changed, since the base type exposes it as read-only.
	/// </summary>
	DiagramPage diagramPage;

    /// <summary>
    /// Initializes a new instance of the DiagramPageEventArgs class.
    /// </summary>
    /// <param name="diagramPage">The diagram whose change is described by this event.</param>
    public DiagramPageEventArgs(DiagramPage diagramPage) : base()
	{
		// Stored as passed with no null check; the validation subclass relies on this base to hold
		// its page.
		this.diagramPage = diagramPage;
	}

    /// <summary>
    /// Gets the diagram whose change is described by this event.
    /// </summary>
    public DiagramPage DiagramPage
	{
		get { return diagramPage; }
	}
}
