/*
 * Clicking toggles the expanded state of one table row and, if the node has a parent, reports the
 * new state through the parent's table-section event. The expander draws nothing and its HitTest
 * returns false.
 */
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Represents a manipulator for expanding/collapsing table rows.
	/// </summary>
	class TableSectionExpander : Manipulator
	{
		private int rowIndex;

		public TableSectionExpander(TableNode node, int rowIndex)
			: base(node)
		{
			this.rowIndex = rowIndex;
		}

		public override void Draw(DrawingContext graphics)
		{
		}

		public override void AddToRepaintRect(ref Rect rect)
		{
		}

		public override bool HitTest(Point point)
		{
			return false;
		}

		public override void OnClick(Point point)
		{
			// The cast requires the item to be a TableNode, and rowIndex must be a valid index
			// into its Rows.
			TableNode tableNode = (TableNode)Item;

			TableNode.Row row = tableNode.Rows[rowIndex];
			row.Expanded = !row.Expanded;

			if (Item.Parent != null)
				Item.Parent.RaiseTableSectionEvent(tableNode, rowIndex, row.Expanded);
		}

		public override bool SupportClipping()
		{
			return false;
		}
	}
}
