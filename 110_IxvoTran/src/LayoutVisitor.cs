/*
 * Walks calendar elements and re-runs layout for each element whose mapped cell-type flag is in
 * the mask. It uses the same flag-to-element mapping as the flag visitor, except for resource
 * rows. Matching elements go through TargetFound, which skips any element that its parent reports
 * as not visible and otherwise calls UpdateLayout.
 */
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;

internal class LayoutVisitor : ElementVisitor {
    /// <summary>
    /// Bit mask of CellTypeFlags tested by every Visit method, fixed after construction.
    /// </summary>
    private CellTypeFlags targets;
    public LayoutVisitor(CellTypeFlags targets) {
        this.targets = targets;
    }

    public void VisitDayView(CalendarCell view) {
        if ((targets & CellTypeFlags.AllDayArea) > 0)
            TargetFound(view);
    }
    
    public void VisitMonth(DayOverlayItem view) {
        if ((targets & CellTypeFlags.ForwardArrow) > 0)
            TargetFound(view);
    }
    
    public void VisitSingleMonth(MonthView view) {
        if ((targets & CellTypeFlags.HeaderArea) > 0)
            TargetFound(view);
    }
    
    public void VisitYear(WeekRangeView2 view) {
        if ((targets & CellTypeFlags.TimeRuler) > 0)
            TargetFound(view);
    }
    
    public void VisitWeekRange(WeekRangeView view) {
        if ((targets & CellTypeFlags.TimeFrame) > 0)
            TargetFound(view);
    }
    
    public void VisitMonthRange(MonthRangeView view) {
        if ((targets & CellTypeFlags.TimeTable) > 0)
            TargetFound(view);
    }
    
    public void VisitList(ListViewSection view) {
        if ((targets & CellTypeFlags.List) > 0)
            TargetFound(view);
    }
    
    public void VisitTimetable(TimetableView view) {
        if ((targets & CellTypeFlags.Timetable) > 0)
            TargetFound(view);
    }
    
    public void VisitDayHeader(TimetableDayColumn view) {
        if ((targets & CellTypeFlags.TimetableGridHeader) > 0)
            TargetFound(view);
    }
    
    public void VisitResourceView(ResourceView2 view) {
        if ((targets & CellTypeFlags.ResourceView) > 0)
            TargetFound(view);
    }
    
    /// <summary>
    /// Resource rows are laid out whenever ResourceTimeRuler is set, even when ResourceView is also
    /// in the mask.
    /// </summary>
    public void VisitAgenda(ResourceRow view) {
        if ((targets & CellTypeFlags.ResourceTimeRuler) > 0)
            TargetFound(view);
    }
    
    public void VisitTimeline(ListViewGroup view) {
        if ((targets & CellTypeFlags.TimeSlotColumn) > 0)
            TargetFound(view);
    }

    /// <summary>
    /// An element with no parent is always laid out. A child is laid out only if its parent's
    /// IsChildVisible accepts it; for ViewElementBase parents, that answer depends on the visible
    /// range cached by their last traversal.
    /// </summary>
    private void TargetFound(ViewElement visitee) {
        if (visitee.Parent != null && !visitee.Parent.IsChildVisible(visitee))
            return;
        
            visitee.UpdateLayout();
    }
}
