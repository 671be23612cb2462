namespace IxvoTran.Diagramming.Lanes
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/Lanes/ICell.cs (other platform's copy).
	/// <summary>
	/// Represents a styled lane grid cell.
	/// </summary>
	public interface ICell
	{
		/// <summary>
		/// Has a setter, so a cell's Style can be replaced after construction.
		/// </summary>
		Style Style { get; set; }

		/// <summary>
		/// Gets or sets the text of the cell.
		/// </summary>
		string Text { get; set; }
	}
}
