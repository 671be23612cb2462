/*
 * Double-dispatch target for cell trees: each concrete cell's Accept calls the Visit method for
 * its own class, as ListCell calls VisitListCell.
 */
namespace IxvoTran.Scheduling.Silverlight
{
	internal interface ICellVisitor
	{
        void VisitUnitCell(UnitCell cell);
		void VisitPaddingDayCell(PaddingDayCell cell);
		void VisitMonthCell(MonthCell cell);
		void VisitCalendarCell(CalendarCell cell);
        void VisitMultiCalendarCell(MultiCalendarCell cell);
		void VisitYearCell(YearCell cell);
		void VisitListCell(ListCell cell);
        void VisitScheduleCell(ScheduleCell cell);
        void VisitScheduleColumnCell(ScheduleColumnCell cell);
        void VisitResourceViewCell(ResourceViewCell cell);
        void VisitResourceRowCell(ResourceRowCell cell);
        void VisitListColumnCell(ListColumnCell cell);
	}
}
