/*
 * Visitor that hands a visited layout to its parent through NotifyParent when the layout's kind is
 * set in the CalendarFeatures mask. Its flag tests match FlagInvoker one for one, so the same mask
 * selects the same layout kinds. Accept on each layout chooses which Visit method runs. The
 * visitor does not walk children itself, so the caller decides which nodes are visited.
 */
using IxvoTran.Scheduling;
using System.Windows;

namespace A
{
    internal class FlagNotifier : ILayoutVisitor
    {
        /// <summary>
        /// The mask is set once and read by every Visit method.
        /// </summary>
        private CalendarFeatures flags;

        public FlagNotifier(CalendarFeatures flags)
        {
            this.flags = flags;
        }

        public void VisitCellLayout(CellInfo view)
        {
            // Each Visit method tests only its own bit, so a layout is passed on only when its
            // kind is in the mask.
            if ((flags & CalendarFeatures.CellLayout) > 0)
				NotifyParent(view);
        }

        public void VisitRowLayout(PaddingDay view)
        {
            if ((flags & CalendarFeatures.RowLayout) > 0)
				NotifyParent(view);
        }

        public void VisitColumnLayout(MonthLayout view)
        {
            if ((flags & CalendarFeatures.ColumnLayout) > 0)
				NotifyParent(view);
        }
        
        public void VisitItemLayout(ResourceWeekRow view)
        {
            if ((flags & CalendarFeatures.ItemLayout) > 0)
				NotifyParent(view);
        }
        
        public void VisitGroupLayout(ResourceWeekGroup view)
        {
            if ((flags & CalendarFeatures.GroupLayout) > 0)
				NotifyParent(view);
        }

        public void VisitHeaderLayout(MonthRangeView view)
        {
            if ((flags & CalendarFeatures.HeaderLayout) > 0)
				NotifyParent(view);
        }

        public void VisitTaskLayout(ListViewCellGroup view)
        {
            if ((flags & CalendarFeatures.TaskLayout) > 0)
				NotifyParent(view);
        }

        public void VisitTimetableLayout(TimetableLayout view)
        {
            if ((flags & CalendarFeatures.TimetableLayout) > 0)
				NotifyParent(view);
        }
        
        public void VisitDayLayout(AllDayHost view)
        {
            if ((flags & CalendarFeatures.DayLayout) > 0)
				NotifyParent(view);
        }
        
        public void VisitMonthLayout(ResourceRow2 view)
        {
            if ((flags & CalendarFeatures.MonthLayout) > 0)
				NotifyParent(view);
        }
        
        public void VisitWeekLayout(ResourceRow view)
        {
            if ((flags & CalendarFeatures.WeekLayout) > 0)
				NotifyParent(view);
        }
        
        public void VisitResourceLayout(ListColumnCell view)
        {
            if ((flags & CalendarFeatures.ResourceLayout) > 0)
                NotifyParent(view);
        }

        /// <summary>
        /// Calls IsAncestorOf on the view's parent, passing the view itself. A layout without a
        /// parent, such as the root, is skipped.
        /// </summary>
        private void NotifyParent(ICalendarLayout view)
        {
            if (view.Parent != null)
            {
                view.Parent.IsAncestorOf(view);
            }
        }
    }
}
