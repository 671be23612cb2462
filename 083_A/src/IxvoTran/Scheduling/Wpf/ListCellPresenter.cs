using System;
using System.Windows;

namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// Shows the list view: a column (or row) of cells for each resource of the grouping, each
	/// with its items.
	/// </summary>
	public class ListCellPresenter : CellGridPresenter
	{
		internal ListCellPresenter(Calendar calendar, ListViewCellGroup group)
			: base(calendar, group)
		{
		}

		internal void OnListViewSettingsChanged()
		{
			Refresh();
		}

		/// <summary>
		/// Passes a change on to the column presenters, which arrange their own items.
		/// </summary>
		internal void OnItemChanged(LayoutChangeKind kind, object item)
		{
			if (kind == LayoutChangeKind.DateRange || kind == LayoutChangeKind.Full)
				BuildCells();
			foreach (FrameworkElement element in ChildrenElements)
			{
				ListColumnCellPresenter column = element as ListColumnCellPresenter;
				if (column != null)
					column.UpdateCells(kind, item);
			}
		}

		internal override void ArrangeItems(LayoutChangeKind kind, object value)
		{
			OnItemChanged(kind, value);
		}

		/// <summary>
		/// Scrolls the list so that the cell holding the date is in view.
		/// </summary>
		internal void itemDragger_MouseDown(DateTime date, Resource resource)
		{
			ListViewSettings settings = Calendar.ListViewSettings;
			TimeSpan cell = TimelineScaling.AddUnits(View.FirstVisibleDate(), settings.CellUnits, 1) - View.FirstVisibleDate();
			if (cell.Ticks <= 0)
				return;
			int index = (int)((date - View.FirstVisibleDate()).Ticks / cell.Ticks);
			if (settings.Orientation == System.Windows.Controls.Orientation.Horizontal)
				Calendar.HScrollPos = index;
			else
				Calendar.VScrollPos = index;
			OnItemChanged(LayoutChangeKind.HScroll, null);
		}
	}
}
