namespace IxvoTran.Diagramming.Wpf.Lanes
{
	/// <summary>
	/// Represents a styled lane grid cell.
	/// </summary>
	public interface ICell
	{
		/// <summary>
		/// Has a setter, so a cell's Style can be replaced after construction.
		/// </summary>
		Style Style { get; set; }
	}
}
