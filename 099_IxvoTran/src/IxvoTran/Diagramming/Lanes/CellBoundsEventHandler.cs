namespace IxvoTran.Diagramming.Lanes
{
	/// <summary>
	/// A method that handles <see cref="Lane.GetCellBounds"/> event.
	/// </summary>
	public delegate void CellBoundsEventHandler(object sender, CellBoundsEventArgs e);
}
