using System;
using System.Drawing;

namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/Diagramming/Args.cs (Silverlight copy: the cell, its column
	// and row and the mouse position), with the WinForms mouse button its subclass
	// CellValidationEventArgs passes.
	/// <summary>
	/// Provides data for the events raised for table cells.
	/// </summary>
	public class CellEventArgs : EventArgs
	{
		private TableNode.Cell cell;
		private MouseButton mouseButton;
		private PointF mousePosition;
		private int column;
		private int row;

		/// <summary>
		/// Initializes a new instance of the CellEventArgs class.
		/// </summary>
		public CellEventArgs(TableNode.Cell cell, MouseButton mouseButton, PointF mousePosition, int column, int row)
		{
			this.cell = cell;
			this.mouseButton = mouseButton;
			this.mousePosition = mousePosition;
			this.column = column;
			this.row = row;
		}

		/// <summary>
		/// Gets the cell.
		/// </summary>
		public TableNode.Cell Cell
		{
			get { return cell; }
		}

		/// <summary>
		/// Gets the table the cell belongs to.
		/// </summary>
		public TableNode Table
		{
			get { return cell != null ? cell.Table : null; }
		}

		/// <summary>
		/// Gets the mouse button that was pressed.
		/// </summary>
		public MouseButton MouseButton
		{
			get { return mouseButton; }
		}

		/// <summary>
		/// Gets the position of the mouse, in diagram coordinates.
		/// </summary>
		public PointF MousePosition
		{
			get { return mousePosition; }
		}

		/// <summary>
		/// Gets the column of the cell.
		/// </summary>
		public int Column
		{
			get { return column; }
		}

		/// <summary>
		/// Gets the row of the cell.
		/// </summary>
		public int Row
		{
			get { return row; }
		}
	}
}
