using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// Shows one calendar cell (a time unit of a day, a day of a month, a list cell): its background
	/// and border, its header with the formatted date, the selection and the cue for items that do
	/// not fit. The cell's style comes from the cell settings of the current view.
	/// </summary>
	public class CellPresenter : ContentControl
	{
		/// <summary>
		/// Initializes a new instance of the CellPresenter class for the calendar.
		/// </summary>
		public CellPresenter(Calendar calendar)
		{
			this.calendar = calendar;
			IsTabStop = false;
			HorizontalContentAlignment = HorizontalAlignment.Stretch;
			VerticalContentAlignment = VerticalAlignment.Stretch;

			header = new TextBlock();
			header.TextTrimming = TextTrimming.CharacterEllipsis;
			moreItemsCue = new TextBlock();
			moreItemsCue.Text = "...";
			moreItemsCue.HorizontalAlignment = HorizontalAlignment.Right;
			moreItemsCue.VerticalAlignment = VerticalAlignment.Bottom;
			moreItemsCue.Visibility = Visibility.Collapsed;
			selectionBorder = new Border();
			selectionBorder.Visibility = Visibility.Collapsed;

			Grid grid = new Grid();
			grid.Children.Add(selectionBorder);
			grid.Children.Add(header);
			grid.Children.Add(moreItemsCue);
			border = new Border();
			border.Child = grid;
			Content = border;
		}

		/// <summary>
		/// Any point inside the cell is a hit, as for ItemPresenter, so that the calendar's hit
		/// test reports the cell (its drawn border and header are not tagged with it).
		/// </summary>
		protected override HitTestResult HitTestCore(PointHitTestParameters hitTestParameters)
		{
			return new Rect(RenderSize).Contains(hitTestParameters.HitPoint) ? new PointHitTestResult(this, hitTestParameters.HitPoint) : null;
		}

		/// <summary>
		/// Binds the presenter to another cell of the same view, as scrolling reuses presenters.
		/// </summary>
		internal void SetCell(ICalendarLayout layout)
		{
			CalendarViewBase newCell = layout as CalendarViewBase;
			if (newCell == null)
				return;

			StartTime = newCell.FirstVisibleDate();
			EndTime = newCell.LastVisibleDate();
			Resource = newCell.GetResource();
			if (newCell.Parent != null)
				ParentStartTime = newCell.Parent.FirstVisibleDate();
			IsPadding = newCell is PaddingDay;
			IsTodayCell = DateTime.Now >= StartTime && DateTime.Now < EndTime;
			Cell = newCell;
			Tag = newCell;
			CellInfo info = newCell as CellInfo;
			if (info != null)
				info.Presenter = this;

			InitializeState();
		}

		/// <summary>
		/// Applies the styles, header and selection once the cell's values are set.
		/// </summary>
		internal void InitializeState()
		{
			UpdateStyles();
			UpdateHeader();
			UpdateSelection();
		}

		/// <summary>
		/// Applies the cell style of the current view (the padding style to padding days).
		/// </summary>
		internal void UpdateStyles()
		{
			CalendarStyle cellStyle = null;
			CalendarStyle headerStyle = null;
			CellSettings settings = CellSettings;
			if (settings != null)
			{
				cellStyle = settings.CalendarStyle;
				headerStyle = settings.HeaderStyle;
				if (IsPadding && calendar.CurrentView == CalendarView.SingleMonth)
				{
					cellStyle = calendar.MonthSettings.PaddingDaysStyle;
					headerStyle = calendar.MonthSettings.PaddingDaysHeaderStyle;
				}
			}
			else if (calendar.CurrentView == CalendarView.Timetable)
			{
				cellStyle = IsAllDayCell ? calendar.TimetableSettings.SubHeaderStyle : calendar.TimetableSettings.CellStyle;
				if (!IsAllDayCell && calendar.TimetableSettings.ShowWorkTime && IsWorkTime())
					cellStyle = calendar.TimetableSettings.WorkTimeCellStyle;
			}
			else if (calendar.CurrentView == CalendarView.ResourceView)
			{
				cellStyle = calendar.ResourceViewSettings.CellStyle;
			}

			if (cellStyle != null)
				ControlExtensions.BindBorderStyle(border, cellStyle);
			if (headerStyle != null)
				ControlExtensions.BindTextBlockStyle(header, headerStyle);
		}

		/// <summary>
		/// Places the header as the cell settings say and formats its text.
		/// </summary>
		internal void UpdateHeader()
		{
			CellSettings settings = CellSettings;
			if (settings == null)
			{
				header.Visibility = Visibility.Collapsed;
				return;
			}

			Position position = settings.HeaderPosition;
			header.Visibility = position == Position.None ? Visibility.Collapsed : Visibility.Visible;
			header.VerticalAlignment = position == Position.Bottom ? VerticalAlignment.Bottom :
				(position == Position.Left || position == Position.Right ? VerticalAlignment.Stretch : VerticalAlignment.Top);
			header.HorizontalAlignment = position == Position.Left ? HorizontalAlignment.Left :
				(position == Position.Right ? HorizontalAlignment.Right : HorizontalAlignment.Stretch);
			if (settings.HeaderSize > 0)
			{
				if (position == Position.Left || position == Position.Right)
					header.Width = settings.HeaderSize;
				else
					header.Height = settings.HeaderSize;
			}
			header.Text = HeaderText;
		}

		/// <summary>
		/// Shows the cell as selected when the calendar's selection covers it.
		/// </summary>
		internal void UpdateSelection()
		{
			Selection selection = calendar.Selection;
			bool selected = false;
			for (int i = 0; i + 1 < selection.TimeRanges.Count; i += 2)
			{
				if (selection.TimeRanges[i] < EndTime && StartTime < selection.TimeRanges[i + 1] &&
					(Resource == null || selection.Resource == null || Resource == selection.Resource))
					selected = true;
			}

			CalendarStyle style = SelectedElementsStyle;
			if (selected && style != null)
				selectionBorder.Background = style.Background;
			selectionBorder.Visibility = selected ? Visibility.Visible : Visibility.Collapsed;
		}

		/// <summary>
		/// Releases the bindings to the cell styles.
		/// </summary>
		internal void TryDispose()
		{
			System.Windows.Data.BindingOperations.ClearAllBindings(border);
			System.Windows.Data.BindingOperations.ClearAllBindings(header);
		}

		private bool IsWorkTime()
		{
			TimeSpan time = StartTime.TimeOfDay;
			return time >= calendar.TimetableSettings.WorkTimeStart && time < calendar.TimetableSettings.WorkTimeEnd;
		}

		private CalendarStyle SelectedElementsStyle
		{
			get
			{
				switch (calendar.CurrentView)
				{
					case CalendarView.MonthRange:
					case CalendarView.SingleMonth: return calendar.MonthSettings.SelectedElementsStyle;
					case CalendarView.WeekRange: return calendar.WeekRangeSettings.SelectedElementsStyle;
					case CalendarView.List: return calendar.ListViewSettings.SelectedElementsStyle;
					case CalendarView.Timetable: return calendar.TimetableSettings.SelectedElementsStyle;
					case CalendarView.ResourceView: return calendar.ResourceViewSettings.SelectedElementsStyle;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the cell settings of the current view; the timetable and resource view have none.
		/// </summary>
		internal CellSettings CellSettings
		{
			get { return ItemVisibility.GetCellSettings(calendar); }
		}

		/// <summary>
		/// Gets or sets the text of the cell's header.
		/// </summary>
		public string HeaderText
		{
			get { return headerText; }
			set
			{
				headerText = value;
				header.Text = value;
			}
		}

		/// <summary>
		/// Gets or sets whether a cue shows that the cell holds more items than are shown.
		/// </summary>
		internal bool HasHiddenItems
		{
			get { return moreItemsCue.Visibility == Visibility.Visible; }
			set
			{
				bool show = value && calendar.ItemSettings.ShowMoreItemsCue;
				moreItemsCue.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Gets the calendar the cell belongs to.
		/// </summary>
		public Calendar Calendar
		{
			get { return calendar; }
		}

		/// <summary>
		/// Gets the start of the cell.
		/// </summary>
		public DateTime StartTime { get; internal set; }

		/// <summary>
		/// Gets the end of the cell.
		/// </summary>
		public DateTime EndTime { get; internal set; }

		/// <summary>
		/// Gets the resource of the cell.
		/// </summary>
		public Resource Resource { get; internal set; }

		internal DateTime ParentStartTime { get; set; }
		internal bool IsPadding { get; set; }
		internal bool IsAllDayCell { get; set; }
		internal bool IsTodayCell { get; set; }
		internal string StyleKey { get; set; }
		internal CalendarViewBase Cell { get; set; }

		private readonly Calendar calendar;
		private readonly Border border;
		private readonly Border selectionBorder;
		private readonly TextBlock header;
		private readonly TextBlock moreItemsCue;
		private string headerText;
	}
}
