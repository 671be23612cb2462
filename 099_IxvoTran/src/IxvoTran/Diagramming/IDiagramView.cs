namespace IxvoTran.Diagramming
{
	/// <summary>
	/// A view that shows a diagram.
	/// </summary>
	/// <remarks>
	/// Written from its callers: the percent unit of <see cref="MeasureUnit"/> converts through
	/// the size of the view's diagram, and the WinForms DiagramView implements it.
	/// </remarks>
	public interface IDiagramView
	{
		/// <summary>
		/// Gets the diagram shown in the view.
		/// </summary>
		Diagram Diagram { get; }
	}
}
