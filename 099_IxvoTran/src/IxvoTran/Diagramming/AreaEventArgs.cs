using System;

namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/Diagramming/AreaEventArgs.cs (Silverlight copy): the arguments
	// of AreaEventHandler (EventHandlers.cs).
	/// <summary>
	/// Provides data for events raised for an area of an item, such as a cell of a table node
	/// or a part of a node identified by a tag.
	/// </summary>
	public class AreaEventArgs : EventArgs
	{
		private string areaTag;
		private DiagramItem item;
		private int column;
		private int row;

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
			// -1 marks that the area lies in no table cell.
			column = -1;
			row = -1;
		}

		/// <summary>
		/// Gets or sets the tag that identifies the area.
		/// </summary>
		public string AreaTag
		{
			get { return areaTag; }
			set { areaTag = value; }
		}

		/// <summary>
		/// Gets the item the area belongs to.
		/// </summary>
		public DiagramItem Item
		{
			get { return item; }
		}

		/// <summary>
		/// Gets the column of the table cell the area is in, or -1.
		/// </summary>
		public int Column
		{
			get { return column; }
		}

		/// <summary>
		/// Gets the row of the table cell the area is in, or -1.
		/// </summary>
		public int Row
		{
			get { return row; }
		}
	}
}
