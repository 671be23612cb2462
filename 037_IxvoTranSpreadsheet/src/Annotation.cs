namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Represents an annotation assigned to a Cell.
	/// </summary>
	public class Annotation : IInplaceEditable
	{
		private CellAnnotation cellAnnotation;

		internal Annotation(CellAnnotation cellAnnotation)
		{
			if (cellAnnotation == null)
				throw new System.ArgumentNullException();
			this.cellAnnotation = cellAnnotation;
		}

		/// <summary>
		/// Casts the annotation content to a string.
		/// </summary>
		/// <returns>The string representation of the annotation.</returns>
		public override string ToString()
		{
			return this.Text;
		}

		string IInplaceEditable.GetTextToEdit()
		{
			return this.Text;
		}

		void IInplaceEditable.SetEditedText(string text)
		{
			this.Text = text;
		}

		/// <summary>
		/// Removes the annotation from its Worksheet.
		/// </summary>
		public void Remove()
		{
			Cell containingCell = this.CellAnnotation.Worksheet.Cells[this.CellAnnotation.FromColumn, this.CellAnnotation.FromRow];
			if (containingCell != null)
				containingCell.RemoveAnnotation();
		}

		/// <include file='Help/IxvoTran.Spreadsheet.xml' path='//member[@name="P:IxvoTran.Spreadsheet.Annotation.ShowAlways"]/*' />
		public bool ShowAlways
		{
			get { return this.cellAnnotation.ShowAlways; }
			set { this.cellAnnotation.ShowAlways = value; }
		}

		/// <include file='Help/IxvoTran.Spreadsheet.xml' path='//member[@name="P:IxvoTran.Spreadsheet.Annotation.Text"]/*' />
		public string Text
		{
			get { return this.cellAnnotation.Text; }
			set { this.cellAnnotation.Text = value; }
		}

		/// <summary>
		/// Gets the CellAnnotation used for saving/loading the Annotation.
		/// </summary>
		public CellAnnotation CellAnnotation
		{
			get { return this.cellAnnotation; }
		}
	}
}
