using System;
using System.Windows;

namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// Shows a row of the week range view: the day cells of a week and the items over them.
	/// </summary>
	public class CalendarCellPresenter : CellGridPresenter
	{
		internal CalendarCellPresenter(Calendar calendar, ResourceWeekRow week)
			: base(calendar, week)
		{
		}

		/// <summary>
		/// Refreshes the row after a change.
		/// </summary>
		internal void Invalidate(LayoutChangeKind kind, object value)
		{
			ApplyViewAction(kind, value);
		}

		/// <summary>
		/// Fits the row's height to the lanes its items take.
		/// </summary>
		internal void UpdateHeight()
		{
			ItemSettings settings = Calendar.ItemSettings;
			CellSettings cells = Calendar.WeekRangeSettings.CellSettings;
			double lanes = ItemProcessor.MaxLane + 1;
			MinHeight = cells.HeaderSize + lanes * (settings.Size + settings.Padding.Top + settings.Padding.Bottom);
		}

		/// <summary>
		/// Brings the cells back when the date lies outside the days they show.
		/// </summary>
		internal void EnsureRowForStart(DateTime date)
		{
			if (date < View.FirstVisibleDate() || date >= View.LastVisibleDate())
				Refresh();
		}
	}
}
