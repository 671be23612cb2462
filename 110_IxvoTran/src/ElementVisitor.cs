using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;

/// <summary>
/// Visits the elements of a view tree, one method per element class (see FlagVisitor and
/// LayoutVisitor); each element's Accept calls the method for its class.
/// </summary>
internal interface ElementVisitor
{
    void VisitDayView(CalendarCell view);
    void VisitMonth(DayOverlayItem view);
    void VisitSingleMonth(MonthView view);
    void VisitYear(WeekRangeView2 view);
    void VisitWeekRange(WeekRangeView view);
    void VisitMonthRange(MonthRangeView view);
    void VisitList(ListViewSection view);
    void VisitTimetable(TimetableView view);
    void VisitDayHeader(TimetableDayColumn view);
    void VisitResourceView(ResourceView2 view);
    void VisitAgenda(ResourceRow view);
    void VisitTimeline(ListViewGroup view);
}
