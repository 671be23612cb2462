using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace IxvoTran.Scheduling.Silverlight
{
	/// <summary>
	/// Updates visible calendar cells.
	/// </summary>
	internal class CellUpdateVisitor : ICellVisitor
	{
		/// <summary>
		/// Updates all visible cells of specified types.
		/// </summary>
		/// <param name="types">Bitwise combination of cell types.</param>
		public CellUpdateVisitor(CellTypes types)
		{
			// The mask is only assigned here and never changed, so one instance applies the same
			// selection to every cell it visits. A zero mask makes every Visit method do nothing.
			_types = types;
		}

		/// <summary>
		/// Updates a UnitCell instance.
		/// </summary>
		public void VisitUnitCell(UnitCell cell)
		{
			// Each Visit method tests only its own flag. With types = Month | Day, month cells and
			// padding day cells pass, while unit and year cells are skipped.
			if ((_types & CellTypes.Unit) > 0)
				UpdateCell(cell);
		}

		/// <summary>
		/// Updates a PaddingDayCell instance.
		/// </summary>
		public void VisitPaddingDayCell(PaddingDayCell cell)
		{
			// Padding day cells are selected by the Day flag, so any mask that includes Day
			// reaches them.
			if ((_types & CellTypes.Day) > 0)
				UpdateCell(cell);
		}

		/// <summary>
		/// Updates a MonthCell instance.
		/// </summary>
		public void VisitMonthCell(MonthCell cell)
		{
			if ((_types & CellTypes.Month) > 0)
				UpdateCell(cell);
		}

		/// <summary>
		/// Updates a CalendarCell instance.
		/// </summary>
		public void VisitCalendarCell(CalendarCell cell)
		{
			if ((_types & CellTypes.Calendar) > 0)
				UpdateCell(cell);
		}

		/// <summary>
		/// Updates a MultiCalendarCell instance.
		/// </summary>
		public void VisitMultiCalendarCell(MultiCalendarCell cell)
		{
			if ((_types & CellTypes.MultiCalendar) > 0)
				UpdateCell(cell);
		}

		/// <summary>
		/// Updates a YearCell instance.
		/// </summary>
		public void VisitYearCell(YearCell cell)
		{
			if ((_types & CellTypes.Year) > 0)
				UpdateCell(cell);
		}

		/// <summary>
		/// Updates a ListCell instance.
		/// </summary>
		public void VisitListCell(ListCell cell)
		{
			if ((_types & CellTypes.List) > 0)
				UpdateCell(cell);
		}

		/// <summary>
		/// Updates a ScheduleCell instance.
		/// </summary>
		public void VisitScheduleCell(ScheduleCell cell)
		{
			if ((_types & CellTypes.Schedule) > 0)
				UpdateCell(cell);
		}

		/// <summary>
		/// Updates a ScheduleColumnCell instance.
		/// </summary>
		public void VisitScheduleColumnCell(ScheduleColumnCell cell)
		{
			if ((_types & CellTypes.ScheduleColumn) > 0)
				UpdateCell(cell);
		}

		/// <summary>
		/// Updates a ResourceViewCell instance.
		/// </summary>
		public void VisitResourceViewCell(ResourceViewCell cell)
		{
			if ((_types & CellTypes.ResourceView) > 0)
				UpdateCell(cell);
		}

		/// <summary>
		/// Updates a ResourceRowCell instance.
		/// </summary>
		public void VisitResourceRowCell(ResourceRowCell cell)
		{
			if ((_types & CellTypes.ResourceRow) > 0)
				UpdateCell(cell);
		}

		/// <summary>
		/// Updates a ListColumnCell instance.
		/// </summary>
		public void VisitListColumnCell(ListColumnCell cell)
		{
			if ((_types & CellTypes.ListColumn) > 0)
				UpdateCell(cell);
		}

		private void UpdateCell(ICell cell)
		{
			// A cell with no parent has nothing to ask about visibility and is treated as visible.
			if (cell.Parent != null)
			{
				// The parent decides whether the cell is shown. Hidden cells are left alone.
				if (cell.Parent.IsVisible(cell) == false)
					return;
			}
		}

		private CellTypes _types;
	}
}
