using IxvoTran.Scheduling;
using System.Windows;

namespace A
{
    /// <summary>
    /// Visitor that rebuilds views by calling PF, but only for view kinds whose flag is set in the
    /// mask.
    /// </summary>
    internal class FlagInvoker : ILayoutVisitor
    {
        private CalendarFeatures flags;

        public FlagInvoker(CalendarFeatures flags)
        {
            this.flags = flags;
        }

        public void J(CellInfo view)
        {
            if ((flags & CalendarFeatures.I) > 0)
				view.PF();
        }

        public void V(PaddingDay view)
        {
            if ((flags & CalendarFeatures.V) > 0)
				view.PF();
        }

        public void W(MonthLayout view)
        {
            if ((flags & CalendarFeatures.W) > 0)
				view.PF();
        }
        
        public void K(ResourceWeekRow view)
        {
            if ((flags & CalendarFeatures.K) > 0)
				view.PF();
        }
        
        public void P(ResourceWeekGroup view)
        {
            if ((flags & CalendarFeatures.P) > 0)
				view.PF();
        }

        public void U(MonthRangeView view)
        {
            if ((flags & CalendarFeatures.U) > 0)
				view.PF();
        }

        public void O(ListViewCellGroup view)
        {
            if ((flags & CalendarFeatures.O) > 0)
				view.PF();
        }

        public void IJ(TimetableLayout view)
        {
            if ((flags & CalendarFeatures.IJ) > 0)
				view.PF();
        }
        
        public void JJ(AllDayHost view)
        {
            if ((flags & CalendarFeatures.JJ) > 0)
				view.PF();
        }
        
        public void FJ(ResourceRow2 view)
        {
            if ((flags & CalendarFeatures.FJ) > 0)
				view.PF();
        }
        
        public void BJ(ResourceRow view)
        {
            if ((flags & CalendarFeatures.BJ) > 0)
				view.PF();
        }
        
        public void AJ(ListColumnCell view)
        {
            if ((flags & CalendarFeatures.AJ) > 0)
                view.PF();
        }
    }
}
