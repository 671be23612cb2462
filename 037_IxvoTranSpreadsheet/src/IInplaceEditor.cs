namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// An in-place edit control that edits a value other than text; the grid view reads and
	/// writes the cell data through Value.
	/// </summary>
	public interface IInplaceEditor
	{
		object Value { get; set; }
	}
}
