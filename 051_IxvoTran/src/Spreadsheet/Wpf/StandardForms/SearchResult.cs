namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	/// <summary>
	/// Describes a single match found in a workbook.
	/// </summary>
	internal class SearchResult
	{
		private string book;
		private string sheet;
		private string cell;
		private string value;

		/// <summary>
		/// All four properties stay null until set.
		/// </summary>
		public SearchResult()
		{
		}

		/// <summary>
		/// Gets or sets the name of the workbook containing the match.
		/// </summary>
		public string Book
		{
			get { return book; }
			set { book = value; }
		}

		/// <summary>
		/// Gets or sets the name of the worksheet containing the match.
		/// </summary>
		public string Sheet
		{
			get { return sheet; }
			set { sheet = value; }
		}

		/// <summary>
		/// Gets or sets the cell containing the match.
		/// </summary>
		public string Cell
		{
			get { return cell; }
			set { cell = value; }
		}

		/// <summary>
		/// Gets or sets the value of the matching cell.
		/// </summary>
		public string Value
		{
			get { return this.value; }
			// The field shares the setter's parameter name, so this. is required; without it the
			// parameter is assigned to itself.
			set { this.value = value; }
		}
	}
}
