namespace IxvoTran.Diagramming;

/// <summary>
/// Provides data for the Diagram.LinkShapeValidation event.
/// </summary>
/// <remarks>
/// Use the Link property to obtain the DiagramLink whose shape is validated.
/// Set the Handled property to true if you build the shape used when
/// drawing the link.
/// Use the FixedShapeLength property to obtain fixed length of the link's arrow
/// shape. Use the FixedShapeBreadth property to obtain fixed width of the link's
/// arrow shape.
/// </remarks>
public class LinkShapeEventArgs : LinkEventArgs
{
	/// <summary>
	/// Starts false by default, so the diagram builds the link's shape itself unless a handler sets
	/// this to true.
	/// </summary>
	bool handled;

    /// <summary>
    /// Initializes a new instance of the LinkShapeEventArgs class.
    /// </summary>
    /// <param name="link">The link whose shape is validated.</param>
    public LinkShapeEventArgs(DiagramLink link) : base(link)
	{
	}

	/// <summary>
	/// Gets or sets if the validation of the link's shape is handled by the programmer.
	/// </summary>
	public bool Handled
	{
		get { return handled; }
		set { handled = value; }
	}
}
