using IxvoTran.Scheduling;
using System.Windows;

namespace A
{
    /// <summary>
    /// Visitor that asks a view's parent to handle the view, but only for view kinds whose flag is
    /// set in the mask.
    /// </summary>
    internal class FlagNotifier : ILayoutVisitor
    {
        private CalendarFeatures flags;

        public FlagNotifier(CalendarFeatures flags)
        {
            this.flags = flags;
        }

        public void J(CellInfo view)
        {
            if ((flags & CalendarFeatures.I) > 0)
				NotifyParent(view);
        }

        public void V(PaddingDay view)
        {
            if ((flags & CalendarFeatures.V) > 0)
				NotifyParent(view);
        }

        public void W(MonthLayout view)
        {
            if ((flags & CalendarFeatures.W) > 0)
				NotifyParent(view);
        }
        
        public void K(ResourceWeekRow view)
        {
            if ((flags & CalendarFeatures.K) > 0)
				NotifyParent(view);
        }
        
        public void P(ResourceWeekGroup view)
        {
            if ((flags & CalendarFeatures.P) > 0)
				NotifyParent(view);
        }

        public void U(MonthRangeView view)
        {
            if ((flags & CalendarFeatures.U) > 0)
				NotifyParent(view);
        }

        public void O(ListViewCellGroup view)
        {
            if ((flags & CalendarFeatures.O) > 0)
				NotifyParent(view);
        }

        public void IJ(TimetableLayout view)
        {
            if ((flags & CalendarFeatures.IJ) > 0)
				NotifyParent(view);
        }
        
        public void JJ(AllDayHost view)
        {
            if ((flags & CalendarFeatures.JJ) > 0)
				NotifyParent(view);
        }
        
        public void FJ(ResourceRow2 view)
        {
            if ((flags & CalendarFeatures.FJ) > 0)
				NotifyParent(view);
        }
        
        public void BJ(ResourceRow view)
        {
            if ((flags & CalendarFeatures.BJ) > 0)
				NotifyParent(view);
        }
        
        public void AJ(ListColumnCell view)
        {
            if ((flags & CalendarFeatures.AJ) > 0)
                NotifyParent(view);
        }

        /// <summary>
        /// Root views have no parent and are skipped.
        /// </summary>
        private void NotifyParent(ICalendarLayout view)
        {
            if (view.Parent != null)
            {
                view.Parent.IB(view);
            }
        }
    }
}
