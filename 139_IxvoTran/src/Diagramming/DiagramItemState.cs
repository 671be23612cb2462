using System.Collections.Generic;
using System.Windows;
using System.IO.IsolatedStorage;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Allows you to read and set the state of a diagram item.
	/// </summary>
	/// <remarks>
	/// Can be serialized independently of the containing diagram.
	/// </remarks>
	public class DiagramItemState
	{
		#region Fields

		/// <summary>
		/// The fields are internal and start at default values, so only this assembly fills or
		/// reads a snapshot.
		/// </summary>
		internal int zIndex;
		internal bool selected;
		internal bool locked;
		internal HandlesStyle handlesStyle;
		internal object toolTip;
		internal bool ignoreLayout;
		internal Dictionary<object, object> layoutTraits;
		internal object[] itemValues;
		internal bool visible;
		internal object id;

		public DiagramItemState()
		{
		}
		#endregion
	}

	/// <summary>
	/// Allows you to read and set the state of a diagram node.
	/// </summary>
	/// <remarks>
	/// Can be serialized independently of the containing diagram.
	/// </remarks>
	public class DiagramNodeState : DiagramItemState
	{
		#region Fields
		/// <summary>
		/// These node fields sit on top of the item fields.
		/// </summary>
		internal Rect bounds;
		internal AnchorPattern anchorPattern;
		internal bool expanded;
		internal bool expandable;
		internal AdjustmentHandles enabledHandles;
		internal bool obstacle;
		internal bool allowIncomingLinks;
		internal bool allowOutgoingLinks;
		internal NodeConstraints constraints;
		internal double rotationAngle;
		internal List<Attachment> attachments;
		
		public DiagramNodeState()
		{
		}
		#endregion
	}

	/// <summary>
	/// Snapshot of a table node: caption, cell, column and row lists, default sizes and the row
	/// anchor pattern, on top of node state.
	/// </summary>
	public class TableNodeState : DiagramNodeState
	{
		#region Fields

		internal string Caption;
		internal List<Cell> cells;
		internal List<Column> Columns;
		internal double ColumnWidth;
		internal AnchorPattern RowAnchorPattern;
		internal double RowHeight;
		internal List<Row> Rows;


		public TableNodeState()
		{
		}
		#endregion
	}
}
