using System;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// Shows the timetable: the date headers, the resource sub-headers, the day header with the
	/// all-day cells, and the scrollable time columns beside the timeline.
	/// </summary>
	public class ScheduleCellPresenter : CellGridPresenter
	{
		internal ScheduleCellPresenter(Calendar calendar, TimetablePresenter timetable)
			: base(calendar, timetable)
		{
			HeaderGrid = new Grid();
			SubHeaderGrid = new Grid();
			AllDayGrid = new Grid();
			timeline = new Grid();

			Grid scrolled = new Grid();
			scrolled.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			scrolled.ColumnDefinitions.Add(new ColumnDefinition());
			scrolled.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			scrolled.RowDefinitions.Add(new RowDefinition());
			ControlExtensions.SetGridColumn(ChildrenGrid, 1);
			ControlExtensions.SetGridRow(ChildrenGrid, 1);
			// The hours sit beside the time cells, so that both scroll together.
			ControlExtensions.SetGridRow(timeline, 1);
			scrolled.Children.Add(timeline);
			// The base shows the grid as its content; it moves into the scrolled grid instead.
			Content = null;
			scrolled.Children.Add(ChildrenGrid);
			// The time axis scrolls by the calendar's scroll bars (ScrollTo); the viewer shows none,
			// and takes no focus, so that it leaves a press unhandled for the calendar.
			bool vertical = calendar.TimetableSettings.IsVertical;
			ScrollViewerVertical = new ScrollViewer { Content = scrolled, Focusable = false,
				VerticalScrollBarVisibility = vertical ? ScrollBarVisibility.Hidden : ScrollBarVisibility.Disabled,
				HorizontalScrollBarVisibility = vertical ? ScrollBarVisibility.Disabled : ScrollBarVisibility.Hidden };
			ScrollViewerHorizontal = ScrollViewerVertical;

			Grid root = new Grid();
			for (int i = 0; i < 4; i++)
				root.RowDefinitions.Add(new RowDefinition { Height = i < 3 ? GridLength.Auto : new GridLength(1, GridUnitType.Star) });
			ControlExtensions.SetGridRow(SubHeaderGrid, 1);
			ControlExtensions.SetGridRow(AllDayGrid, 2);
			ControlExtensions.SetGridRow(ScrollViewerVertical, 3);
			root.Children.Add(HeaderGrid);
			root.Children.Add(SubHeaderGrid);
			root.Children.Add(AllDayGrid);
			root.Children.Add(ScrollViewerVertical);
			Content = root;
		}

		/// <summary>
		/// Refreshes the cells, the scroll position and the headers on a rebuild after a change; the
		/// timetable passes the change on to each column (AllDayHost.NotifyChanged).
		/// </summary>
		internal override void ApplyViewAction(LayoutChangeKind kind, object value)
		{
			base.ApplyViewAction(kind, value);
			if (kind == LayoutChangeKind.UpdateScroll || kind == LayoutChangeKind.HScroll)
				ScrollTo(View.ScrollPosition);
			if (kind == LayoutChangeKind.DateRange || kind == LayoutChangeKind.Full ||
				kind == LayoutChangeKind.Reset || kind == LayoutChangeKind.UpdateAll)
				BuildHeaders();
		}

		internal override void ArrangeItems(LayoutChangeKind kind, object value)
		{
			// Each column arranges its own items.
		}

		/// <summary>
		/// Lays the columns out side by side across the time axis.
		/// </summary>
		protected override void BuildCells()
		{
			base.BuildCells();

			bool vertical = Calendar.TimetableSettings.IsVertical;
			ChildrenGrid.RowDefinitions.Clear();
			ChildrenGrid.ColumnDefinitions.Clear();
			ControlExtensions.AddGridDefinitions(ChildrenGrid, vertical ? ChildrenElements.Count : 1, vertical ? 1 : ChildrenElements.Count);
			for (int i = 0; i < ChildrenElements.Count; i++)
			{
				ControlExtensions.SetGridRow(ChildrenElements[i], vertical ? 0 : i);
				ControlExtensions.SetGridColumn(ChildrenElements[i], vertical ? i : 0);
			}
		}

		/// <summary>
		/// Shows the date and resource of each column over it, its all-day cell in the day header,
		/// and the hours along the timeline.
		/// </summary>
		private void BuildHeaders()
		{
			TimetableSettings settings = Calendar.TimetableSettings;
			Reset(HeaderGrid, ChildrenElements.Count);
			Reset(SubHeaderGrid, ChildrenElements.Count);
			Reset(AllDayGrid, ChildrenElements.Count);
			AllDayGrid.Visibility = settings.ShowDayHeader ? Visibility.Visible : Visibility.Collapsed;

			for (int i = 0; i < ChildrenElements.Count; i++)
			{
				ScheduleColumnPresenter column = ChildrenElements[i] as ScheduleColumnPresenter;
				if (column == null)
					continue;

				TextBlock date = new TextBlock();
				date.Text = column.Cell.GetDate().ToString(settings.HeaderDateFormat, Calendar.GetFormatInfo());
				date.Height = settings.MainHeaderSize;
				ControlExtensions.BindTextBlockStyle(date, settings.HeaderStyle);
				AddAt(HeaderGrid, date, i);

				if (column.Cell.Reference != null)
				{
					ContentControl resource = new ContentControl();
					resource.Content = column.Cell.Reference;
					resource.Height = settings.SubHeaderSize;
					ControlExtensions.BindContentControlStyle(resource, settings.HeaderStyle);
					AddAt(SubHeaderGrid, resource, i);
				}

				if (column.AllDayHolder.Parent != null)
					((Grid)column.AllDayHolder.Parent).Children.Remove(column.AllDayHolder);
				AddAt(AllDayGrid, column.AllDayHolder, i);
			}

			timeline.Children.Clear();
			timeline.RowDefinitions.Clear();
			int cells = (int)((TimeSpan.FromMinutes(settings.RealEndTime) - TimeSpan.FromMinutes(settings.StartTime)).Ticks / settings.CellTime.Ticks);
			DateTime day = DateTime.Today + TimeSpan.FromMinutes(settings.StartTime);
			for (int i = 0; i < cells; i++)
			{
				timeline.RowDefinitions.Add(new RowDefinition { Height = new GridLength(settings.CellSize) });
				TextBlock time = new TextBlock();
				time.Width = settings.TimelineSize;
				time.Text = (day + new TimeSpan(settings.CellTime.Ticks * i)).ToString(settings.GeneralFormat, Calendar.GetFormatInfo());
				ControlExtensions.BindTextBlockStyle(time, settings.TimelineStyle);
				ControlExtensions.SetGridRow(time, i);
				timeline.Children.Add(time);
			}
		}

		private static void Reset(Grid grid, int columns)
		{
			grid.Children.Clear();
			grid.ColumnDefinitions.Clear();
			for (int i = 0; i < columns; i++)
				grid.ColumnDefinitions.Add(new ColumnDefinition());
		}

		private static void AddAt(Grid grid, UIElement element, int column)
		{
			ControlExtensions.SetGridColumn(element, column);
			grid.Children.Add(element);
		}

		/// <summary>
		/// Lays the columns out again with their current sizes.
		/// </summary>
		internal void RealiseGridChildren()
		{
			foreach (FrameworkElement element in ChildrenElements)
			{
				ScheduleColumnPresenter column = element as ScheduleColumnPresenter;
				if (column != null)
					column.SetChildrenGridSize();
			}
		}

		/// <summary>
		/// Shows the time cells from the calendar's scroll position on: its row along a vertical
		/// timetable, its column along a horizontal one.
		/// </summary>
		private void ScrollTo(Point position)
		{
			double size = Calendar.TimetableSettings.CellSize;
			if (Calendar.TimetableSettings.IsVertical)
				ScrollViewerVertical.ScrollToVerticalOffset(position.Y * size);
			else
				ScrollViewerVertical.ScrollToHorizontalOffset(position.X * size);
		}

		/// <summary>
		/// Scrolls the timetable so that the element is in view.
		/// </summary>
		internal void ScrollIntoView(FrameworkElement element)
		{
			element.BringIntoView();
		}

		internal Grid HeaderGrid { get; private set; }
		internal Grid SubHeaderGrid { get; private set; }
		internal Grid AllDayGrid { get; private set; }
		internal ScrollViewer ScrollViewerVertical { get; private set; }
		internal ScrollViewer ScrollViewerHorizontal { get; private set; }

		private readonly Grid timeline;
	}
}
