namespace IxvoTran.Spreadsheet.Wpf
{
	using System;

	/// <summary>
	/// Keeps the settings for a column.
	/// </summary>
	internal class ColumnStorage
		: IComparable<ColumnStorage>
	{
		#region Declarations

		private int index;
		private string title;
		private bool isCollapsed;
		private bool pageBreak;
		private object tag;

		#endregion

		#region Contructors

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="ColumnStorage"/> class.
		/// </summary>
		/// <param name="index">Index of the column.</param>
		public ColumnStorage(int index)
		{
			// The index can still be changed through the setter, which changes where the storage
			// sorts.
			Index = index;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Determines ordering of the column storages.
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		/// <see cref="IComparable{T}.CompareTo"/>
		public int CompareTo(ColumnStorage other)
		{
			// Sorting is by column index only, so two storages for the same index compare as
			// equal; a null argument throws here.
			return Index.CompareTo(other.Index);
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the index of the column.
		/// </summary>
		public int Index
		{
			get { return index; }
			set { index = value; }
		}

		/// <summary>
		/// Gets or sets the title of the column.
		/// </summary>
		public string Title
		{
			get { return title; }
			set { title = value; }
		}

		/// <summary>
		/// Gets or sets a value that indicates whether the column is collapsed.
		/// </summary>
		public bool IsCollapsed
		{
			get { return isCollapsed; }
			set { isCollapsed = value; }
		}

		/// <summary>
		/// Gets or sets a value that indicates whether the column has a page break.
		/// </summary>
		public bool PageBreak
		{
			get { return pageBreak; }
			set { pageBreak = value; }
		}

		/// <summary>
		/// Gets or sets a user defined value for the column.
		/// </summary>
		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		/// <summary>
		/// Determines whether the column has default settings.
		/// </summary>
		internal bool IsDefault
		{
			// A storage with no title, no collapse, no page break and no tag counts as default, so
			// it carries nothing a fresh storage would not.
			get { return Title == null && !IsCollapsed && !PageBreak && Tag == null; }
		}

		#endregion
	}
}
