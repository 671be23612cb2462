using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace IxvoTran.Scheduling.Silverlight
{
	/// <summary>
	/// Rebuilds the children collection of cells of given type.
	/// </summary>
	internal class CellRebuildVisitor : ICellVisitor
	{
		/// <summary>
		/// Rebuilds cells of specified types.
		/// </summary>
		/// <param name="types">Bitwise combination of cell types.</param>
		public CellRebuildVisitor(CellTypes types)
		{
			// The mask is fixed for this instance. A zero mask makes every Visit method skip its
			// cell.
			_types = types;
		}

		/// <summary>
		/// Calls BuildChildren for UnitCell instance.
		/// </summary>
		public void VisitUnitCell(UnitCell cell)
		{
			// No visibility check is made here, unlike CellUpdateVisitor, so matching cells are
			// rebuilt whether shown or not. Only the visited cell is rebuilt; this method does not
			// descend into its children itself.
			if ((_types & CellTypes.Unit) > 0)
				cell.BuildChildren();
		}

		/// <summary>
		/// Calls BuildChildren for PaddingDayCell instance.
		/// </summary>
		public void VisitPaddingDayCell(PaddingDayCell cell)
		{
			// As in CellUpdateVisitor, padding day cells follow the Day flag.
			if ((_types & CellTypes.Day) > 0)
				cell.BuildChildren();
		}

		/// <summary>
		/// Calls BuildChildren for MonthCell instance.
		/// </summary>
		public void VisitMonthCell(MonthCell cell)
		{
			if ((_types & CellTypes.Month) > 0)
				cell.BuildChildren();
		}

		/// <summary>
		/// Calls BuildChildren for CalendarCell instance.
		/// </summary>
		public void VisitCalendarCell(CalendarCell cell)
		{
			// With types = Calendar | Month, only calendar and month cells are rebuilt; all other
			// kinds pass through untouched.
			if ((_types & CellTypes.Calendar) > 0)
				cell.BuildChildren();
		}

		/// <summary>
		/// Calls BuildChildren for MultiCalendarCell instance.
		/// </summary>
		public void VisitMultiCalendarCell(MultiCalendarCell cell)
		{
			if ((_types & CellTypes.MultiCalendar) > 0)
				cell.BuildChildren();
		}

		/// <summary>
		/// Calls BuildChildren for YearCell instance.
		/// </summary>
		public void VisitYearCell(YearCell cell)
		{
			if ((_types & CellTypes.Year) > 0)
				cell.BuildChildren();
		}

		/// <summary>
		/// Calls BuildChildren for ListCell instance.
		/// </summary>
		public void VisitListCell(ListCell cell)
		{
			if ((_types & CellTypes.List) > 0)
				cell.BuildChildren();
		}

		/// <summary>
		/// Calls BuildChildren for ScheduleCell instance.
		/// </summary>
		public void VisitScheduleCell(ScheduleCell cell)
		{
			if ((_types & CellTypes.Schedule) > 0)
				cell.BuildChildren();
		}

		/// <summary>
		/// Calls BuildChildren for ScheduleColumnCell instance.
		/// </summary>
		public void VisitScheduleColumnCell(ScheduleColumnCell cell)
		{
			if ((_types & CellTypes.ScheduleColumn) > 0)
				cell.BuildChildren();
		}

		/// <summary>
		/// Calls BuildChildren for ResourceViewCell instance.
		/// </summary>
		public void VisitResourceViewCell(ResourceViewCell cell)
		{
			if ((_types & CellTypes.ResourceView) > 0)
				cell.BuildChildren();
		}

		/// <summary>
		/// Calls BuildChildren for ResourceRowCell instance.
		/// </summary>
		public void VisitResourceRowCell(ResourceRowCell cell)
		{
			if ((_types & CellTypes.ResourceRow) > 0)
				cell.BuildChildren();
		}

		/// <summary>
		/// Calls BuildChildren for ListColumnCell instance.
		/// </summary>
		public void VisitListColumnCell(ListColumnCell cell)
		{
			if ((_types & CellTypes.ListColumn) > 0)
				cell.BuildChildren();
		}

		private CellTypes _types;
	}
}
