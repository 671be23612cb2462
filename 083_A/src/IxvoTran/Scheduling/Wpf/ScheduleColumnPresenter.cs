using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// Shows one column of the timetable (a date, or a date and a resource): its time cells with the
	/// timed items over them, and the all-day cell (AllDayHolder) that the timetable shows in its
	/// day header, with the day items.
	/// </summary>
	public class ScheduleColumnPresenter : CellGridPresenter
	{
		internal ScheduleColumnPresenter(Calendar calendar, AllDayHost column)
			: base(calendar, column)
		{
			// One row and column, so that the pointer's date in the all-day cell is measured as in
			// the time cells.
			AllDayHolder = ControlExtensions.AddGridDefinitions(new Grid(), 1, 1);
			AllDayItemCollection = new List<FrameworkElement>();
			AllDayHiddenItemCollection = new List<FrameworkElement>();
			ProjectionCollection = new List<FrameworkElement>();
			HiddenProjectionCollection = new List<FrameworkElement>();
		}

		/// <summary>
		/// Refreshes the column after a change.
		/// </summary>
		internal void Update(LayoutChangeKind kind, object value)
		{
			ApplyViewAction(kind, value);
		}

		/// <summary>
		/// Lays the time cells out along the timetable's time axis and creates the all-day cell.
		/// </summary>
		protected override void BuildCells()
		{
			base.BuildCells();

			bool vertical = Calendar.TimetableSettings.IsVertical;
			ChildrenGrid.RowDefinitions.Clear();
			ChildrenGrid.ColumnDefinitions.Clear();
			ControlExtensions.AddGridDefinitions(ChildrenGrid, vertical ? 1 : ChildrenElements.Count, vertical ? ChildrenElements.Count : 1);
			for (int i = 0; i < ChildrenElements.Count; i++)
			{
				ControlExtensions.SetGridRow(ChildrenElements[i], vertical ? i : 0);
				ControlExtensions.SetGridColumn(ChildrenElements[i], vertical ? 0 : i);
				// Each cell spans the item lanes that the lane layout adds across it (the grid
				// clamps the span), so it stays under the items beside one another.
				ControlExtensions.SetGridColumnSpan(ChildrenElements[i], vertical ? int.MaxValue : 1);
				ControlExtensions.SetGridRowSpan(ChildrenElements[i], vertical ? 1 : int.MaxValue);
			}
			SetChildrenGridSize();

			AllDayHolder.Children.Clear();
			AllDayItemCollection.Clear();
			AllDayHiddenItemCollection.Clear();
			CellInfo day = new CellInfo(Calendar, View, Cell.GetDate(), Cell.Reference, TimeUnit.Day);
			FrameworkElement dayElement = day.ContentElement();
			AllDayHolder.Children.Add(dayElement);
		}

		internal override void ArrangeItems(LayoutChangeKind kind, object value)
		{
			base.ArrangeItems(kind, value);
			if (Calendar.ItemSettings.ItemsVisible && Calendar.TimetableSettings.EnableDayItems)
				ItemProcessor.ArrangeItemPresenters(Calendar, View, value, true, kind);
		}

		/// <summary>
		/// Gives each time cell the cell size of the timetable.
		/// </summary>
		internal void SetChildrenGridSize()
		{
			double size = ChildrenElements.Count * Calendar.TimetableSettings.CellSize;
			if (Calendar.TimetableSettings.IsVertical)
				ChildrenGrid.Height = size;
			else
				ChildrenGrid.Width = size;
		}

		internal AllDayHost Cell
		{
			get { return (AllDayHost)View; }
		}

		internal Grid AllDayHolder { get; private set; }
		internal List<FrameworkElement> AllDayItemCollection { get; private set; }
		internal List<FrameworkElement> AllDayHiddenItemCollection { get; private set; }
		internal List<FrameworkElement> ProjectionCollection { get; private set; }
		internal List<FrameworkElement> HiddenProjectionCollection { get; private set; }
	}
}
