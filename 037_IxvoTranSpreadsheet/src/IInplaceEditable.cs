namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// An item (a cell or an annotation) whose text can be edited in place by the grid view.
	/// </summary>
	public interface IInplaceEditable
	{
		/// <summary>
		/// Gets the text that the in-place editor starts with.
		/// </summary>
		string GetTextToEdit();

		/// <summary>
		/// Applies the text accepted in the in-place editor.
		/// </summary>
		void SetEditedText(string text);
	}
}
