namespace IxvoTran.Diagramming.WebForms
{
	/// <summary>
	/// A string in a <see cref="StringCollection"/>, written in markup as an element with a Text
	/// attribute (the ShapeListBox's ShapeFilter items). Written from its callers
	/// (ShapeListBoxConverter reads Text).
	/// </summary>
	public class StringItem
	{
		public StringItem()
		{
			Text = "";
		}

		public StringItem(string text)
		{
			Text = text ?? "";
		}

		/// <summary>
		/// Gets or sets the string.
		/// </summary>
		public string Text { get; set; }
	}
}
