using System;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents arguments, passed to the AreaClicked event, provided by a Diagram.
	/// </summary>
    public class AreaEventArgs : EventArgs
	{
		/// <summary>
		/// Handlers may change AreaTag, while the item, column and row are fixed at construction.
		/// </summary>
		string areaTag;
		DiagramItem item;
		int column;
		int row;

		internal AreaEventArgs(string areaTag, DiagramItem item, int column, int row)
		{
			this.areaTag = areaTag;
			this.item = item;
			this.column = column;
			this.row = row;
		}

		internal AreaEventArgs(string areaTag, DiagramItem item)
		{
			this.areaTag = areaTag;
			this.item = item;
			// -1 marks that the hit lies in no table cell.
			column = -1;
			row = -1;
		}

		/// <summary>
		/// Gets or sets the name of the area.
		/// </summary>
		public string AreaTag
		{
			get { return areaTag; }
			set { areaTag = value; }
		}

		/// <summary>
		/// Gets the item that contains the area.
		/// </summary>
		public DiagramItem Item
		{
			get { return item; }
		}
        

		/// <summary>
		/// Gets the column of the table cell in which the hit is (only applicable for table nodes).
		/// </summary>
		public int Column
		{
			get { return column; }
		}

		/// <summary>
		/// Gets the row of the table cell in which the hit is (only applicable for table nodes).
		/// </summary>
		public int Row
		{
			get { return row; }
		}
	}
}
