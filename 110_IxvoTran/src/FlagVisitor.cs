/*
 * Visits calendar elements and calls Visit on each one whose mapped cell-type flag is in the mask
 * given at construction. Each Visit method tests one flag with a bitwise AND and acts only when
 * the result is positive. Elements whose flag is absent are left untouched.
 */
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;

internal class FlagVisitor : ElementVisitor {
    /// <summary>
    /// Bit mask of CellTypeFlags chosen by the caller, fixed after construction and read by every
    /// Visit method.
    /// </summary>
    private CellTypeFlags targets;
    public FlagVisitor(CellTypeFlags targets) {
        this.targets = targets;
    }

    public void VisitDayView(CalendarCell view) {
        if ((targets & CellTypeFlags.AllDayArea) > 0)
            view.Visit();
    }
    
    public void VisitMonth(DayOverlayItem view) {
        if ((targets & CellTypeFlags.ForwardArrow) > 0)
            view.Visit();
    }
    
    public void VisitSingleMonth(MonthView view) {
        if ((targets & CellTypeFlags.HeaderArea) > 0)
            view.Visit();
    }
    
    public void VisitYear(WeekRangeView2 view) {
        if ((targets & CellTypeFlags.TimeRuler) > 0)
            view.Visit();
    }
    
    public void VisitWeekRange(WeekRangeView view) {
        if ((targets & CellTypeFlags.TimeFrame) > 0)
            view.Visit();
    }
    
    public void VisitMonthRange(MonthRangeView view) {
        if ((targets & CellTypeFlags.TimeTable) > 0)
            view.Visit();
    }
    
    public void VisitList(ListViewSection view) {
        if ((targets & CellTypeFlags.List) > 0)
            view.Visit();
    }
    
    public void VisitTimetable(TimetableView view) {
        if ((targets & CellTypeFlags.Timetable) > 0)
            view.Visit();
    }
    
    public void VisitDayHeader(TimetableDayColumn view) {
        if ((targets & CellTypeFlags.TimetableGridHeader) > 0)
            view.Visit();
    }
    
    public void VisitResourceView(ResourceView2 view) {
        if ((targets & CellTypeFlags.ResourceView) > 0)
            view.Visit();
    }
    
    /// <summary>
    /// Unlike the other methods, this one also requires ResourceView to be absent. A mask holding
    /// both ResourceTimeRuler and ResourceView therefore skips the row here.
    /// </summary>
    public void VisitAgenda(ResourceRow view) {
        if ((targets & CellTypeFlags.ResourceTimeRuler) > 0)
            if ((targets & CellTypeFlags.ResourceView) == 0)
                view.Visit();
    }
    
    public void VisitTimeline(ListViewGroup view) {
        if ((targets & CellTypeFlags.TimeSlotColumn) > 0)
            view.Visit();
    }
}
