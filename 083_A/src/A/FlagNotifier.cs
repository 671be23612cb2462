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
        private IEJ flags;

        public FlagNotifier(IEJ flags)
        {
            this.flags = flags;
        }

        public void J(CellInfo view)
        {
            if ((flags & IEJ.I) > 0)
				NotifyParent(view);
        }

        public void V(PaddingDay view)
        {
            if ((flags & IEJ.V) > 0)
				NotifyParent(view);
        }

        public void W(MonthLayout view)
        {
            if ((flags & IEJ.W) > 0)
				NotifyParent(view);
        }
        
        public void K(ResourceWeekRow view)
        {
            if ((flags & IEJ.K) > 0)
				NotifyParent(view);
        }
        
        public void P(ResourceWeekGroup view)
        {
            if ((flags & IEJ.P) > 0)
				NotifyParent(view);
        }

        public void U(XZJ view)
        {
            if ((flags & IEJ.U) > 0)
				NotifyParent(view);
        }

        public void O(ListViewCellGroup view)
        {
            if ((flags & IEJ.O) > 0)
				NotifyParent(view);
        }

        public void IJ(SEJ view)
        {
            if ((flags & IEJ.IJ) > 0)
				NotifyParent(view);
        }
        
        public void JJ(ZEJ view)
        {
            if ((flags & IEJ.JJ) > 0)
				NotifyParent(view);
        }
        
        public void FJ(ResourceRow2 view)
        {
            if ((flags & IEJ.FJ) > 0)
				NotifyParent(view);
        }
        
        public void BJ(ResourceRow view)
        {
            if ((flags & IEJ.BJ) > 0)
				NotifyParent(view);
        }
        
        public void AJ(ListColumnCell view)
        {
            if ((flags & IEJ.AJ) > 0)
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
