/*
 * Visitor that calls Arrange on a visited layout only when the CalendarFeatures bit for its visit
 * kind is set in the mask. Each layout's Accept chooses the matching Visit method;
 * ResourceWeekRow, for example, calls VisitItemLayout. A mask such as CellLayout | ItemLayout
 * therefore re-arranges only those kinds. The visitor does not descend into children itself, so
 * the caller must walk the tree.
 */
using IxvoTran.Scheduling;
using System.Windows;

namespace A
{
    internal class FlagInvoker : ILayoutVisitor
    {
        /// <summary>
        /// The mask is fixed at construction and each Visit method tests one bit of it.
        /// </summary>
        private CalendarFeatures flags;

        public FlagInvoker(CalendarFeatures flags)
        {
            this.flags = flags;
        }

        public void VisitCellLayout(CellInfo view)
        {
            // A nonzero AND means the bit is present, and only then does Arrange run. Every other
            // Visit method follows the same pattern with its own flag.
            if ((flags & CalendarFeatures.CellLayout) > 0)
				view.Arrange();
        }

        public void VisitRowLayout(PaddingDay view)
        {
            if ((flags & CalendarFeatures.RowLayout) > 0)
				view.Arrange();
        }

        public void VisitColumnLayout(MonthLayout view)
        {
            if ((flags & CalendarFeatures.ColumnLayout) > 0)
				view.Arrange();
        }
        
        public void VisitItemLayout(ResourceWeekRow view)
        {
            if ((flags & CalendarFeatures.ItemLayout) > 0)
				view.Arrange();
        }
        
        public void VisitGroupLayout(ResourceWeekGroup view)
        {
            if ((flags & CalendarFeatures.GroupLayout) > 0)
				view.Arrange();
        }

        public void VisitHeaderLayout(MonthRangeView view)
        {
            if ((flags & CalendarFeatures.HeaderLayout) > 0)
				view.Arrange();
        }

        public void VisitTaskLayout(ListViewCellGroup view)
        {
            if ((flags & CalendarFeatures.TaskLayout) > 0)
				view.Arrange();
        }

        public void VisitTimetableLayout(TimetableLayout view)
        {
            if ((flags & CalendarFeatures.TimetableLayout) > 0)
				view.Arrange();
        }
        
        public void VisitDayLayout(AllDayHost view)
        {
            if ((flags & CalendarFeatures.DayLayout) > 0)
				view.Arrange();
        }
        
        public void VisitMonthLayout(ResourceRow2 view)
        {
            if ((flags & CalendarFeatures.MonthLayout) > 0)
				view.Arrange();
        }
        
        public void VisitWeekLayout(ResourceRow view)
        {
            if ((flags & CalendarFeatures.WeekLayout) > 0)
				view.Arrange();
        }
        
        public void VisitResourceLayout(ListColumnCell view)
        {
            if ((flags & CalendarFeatures.ResourceLayout) > 0)
                view.Arrange();
        }
    }
}
