using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// Shows a view layout that lays its child layouts out in a grid (and is the common part of the
	/// presenters of such layouts): it shows the content element of each child in the grid of the
	/// layout's rows and columns and places the items over them through a lane layout.
	/// </summary>
	public class CellGridPresenter : ContentControl
	{
		internal CellGridPresenter(Calendar calendar, CalendarViewBase view)
		{
			Calendar = calendar;
			View = view;
			IsTabStop = false;
			HorizontalContentAlignment = HorizontalAlignment.Stretch;
			VerticalContentAlignment = VerticalAlignment.Stretch;
			ChildrenGrid = new Grid();
			ChildrenElements = new List<FrameworkElement>();
			ItemCollection = new List<FrameworkElement>();
			HiddenItemCollection = new List<FrameworkElement>();
			ItemProcessor = new LaneLayout();
			Content = ChildrenGrid;
			Loaded += (s, e) => Refresh();
		}

		/// <summary>
		/// Rebuilds the cells and the items.
		/// </summary>
		internal void Refresh()
		{
			ApplyViewAction(LayoutChangeKind.DateRange, null);
		}

		/// <summary>
		/// Refreshes what the change affects: the cells are rebuilt on a change of the date range or
		/// a full refresh, the items are arranged again, and the cells follow the selection.
		/// </summary>
		internal virtual void ApplyViewAction(LayoutChangeKind kind, object value)
		{
			if (Calendar.blockCount != 0)
				return;

			if (kind == LayoutChangeKind.DateRange || kind == LayoutChangeKind.Full ||
				kind == LayoutChangeKind.Reset || kind == LayoutChangeKind.UpdateAll)
				BuildCells();

			if (kind == LayoutChangeKind.UpdateSelection)
			{
				foreach (FrameworkElement element in ChildrenElements)
				{
					CellPresenter cell = element as CellPresenter;
					if (cell != null)
						cell.UpdateSelection();
				}
				ItemProcessor.RefreshItemSelection(Calendar, ref itemCollection);
				return;
			}

			ArrangeItems(kind, value);
		}

		/// <summary>
		/// Places the items of the view's time range over the cells.
		/// </summary>
		internal virtual void ArrangeItems(LayoutChangeKind kind, object value)
		{
			if (Calendar.ItemSettings.ItemsVisible)
				ItemProcessor.ArrangeItemPresenters(Calendar, View, value, false, kind);
			else
				ItemProcessor.RemoveItemPresenters(ItemCollection, ChildrenGrid, Calendar);
		}

		/// <summary>
		/// Fills the grid with the content elements of the view's children, row by row.
		/// </summary>
		protected virtual void BuildCells()
		{
			foreach (FrameworkElement element in ChildrenElements)
				ChildrenGrid.Children.Remove(element);
			ChildrenElements.Clear();

			View.Arrange();
			int columns = System.Math.Max(1, View.ColumnCount);
			int rows = System.Math.Max(1, View.RowCount);
			ControlExtensions.AddGridDefinitions(ResetDefinitions(ChildrenGrid), columns, rows);

			List<ICalendarLayout> children = View.Children;
			if (children == null)
				return;
			for (int i = 0; i < children.Count; i++)
			{
				FrameworkElement element = children[i].ContentElement();
				if (element == null)
					continue;
				if (element.Tag == null)
					element.Tag = children[i];
				ControlExtensions.SetGridRow(element, System.Math.Min(i / columns, rows - 1));
				ControlExtensions.SetGridColumn(element, i % columns);
				ChildrenGrid.Children.Add(element);
				ChildrenElements.Add(element);
			}
		}

		private static Grid ResetDefinitions(Grid grid)
		{
			grid.RowDefinitions.Clear();
			grid.ColumnDefinitions.Clear();
			return grid;
		}

		/// <summary>
		/// Gets the calendar the presenter belongs to.
		/// </summary>
		public Calendar Calendar { get; private set; }

		internal CalendarViewBase View { get; private set; }
		internal Grid ChildrenGrid { get; private set; }
		internal List<FrameworkElement> ChildrenElements { get; private set; }
		internal List<FrameworkElement> ItemCollection
		{
			get { return itemCollection; }
			private set { itemCollection = value; }
		}
		internal List<FrameworkElement> HiddenItemCollection { get; private set; }
		internal LaneLayout ItemProcessor { get; private set; }

		private List<FrameworkElement> itemCollection;
	}
}
