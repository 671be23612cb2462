/*
 * Visitor over the cell types, with one method per cell class. IViewElement.Accept takes a
 * visitor, so each element can call the method that matches its own class without any type checks.
 */
namespace App.MultiCalendarCells
{
	internal interface ICellVisitor
	{
		void VisitUnitCell(UnitCell cell);
		void VisitPaddingDayCell(PaddingDay cell);
		void VisitMonthCell(MonthCell cell);
		void VisitCalendarCell(WeekRangeCell cell);
		void VisitMultiCalendarCell(MultiCalendarCell cell);
		void VisitYearCell(YearCell cell);
		void VisitListCell(ListCell cell);
		void VisitScheduleCell(TimetableCell cell);
		void VisitScheduleColumnCell(ScheduleColumn cell);
		void VisitResourceViewCell(ResourceViewCell cell);
		void VisitResourceRowCell(ResourceRow cell);
		void VisitListColumnCell(ListCell2 cell);
	}
}
