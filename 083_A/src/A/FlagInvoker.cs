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
        private IEJ flags;

        public FlagInvoker(IEJ flags)
        {
            this.flags = flags;
        }

        public void J(CellInfo view)
        {
            if ((flags & IEJ.I) > 0)
				view.PF();
        }

        public void V(PaddingDay view)
        {
            if ((flags & IEJ.V) > 0)
				view.PF();
        }

        public void W(MonthLayout view)
        {
            if ((flags & IEJ.W) > 0)
				view.PF();
        }
        
        public void K(ResourceWeekRow view)
        {
            if ((flags & IEJ.K) > 0)
				view.PF();
        }
        
        public void P(ResourceWeekGroup view)
        {
            if ((flags & IEJ.P) > 0)
				view.PF();
        }

        public void U(XZJ view)
        {
            if ((flags & IEJ.U) > 0)
				view.PF();
        }

        public void O(ListViewCellGroup view)
        {
            if ((flags & IEJ.O) > 0)
				view.PF();
        }

        public void IJ(SEJ view)
        {
            if ((flags & IEJ.IJ) > 0)
				view.PF();
        }
        
        public void JJ(ZEJ view)
        {
            if ((flags & IEJ.JJ) > 0)
				view.PF();
        }
        
        public void FJ(ResourceRow2 view)
        {
            if ((flags & IEJ.FJ) > 0)
				view.PF();
        }
        
        public void BJ(ResourceRow view)
        {
            if ((flags & IEJ.BJ) > 0)
				view.PF();
        }
        
        public void AJ(ListColumnCell view)
        {
            if ((flags & IEJ.AJ) > 0)
                view.PF();
        }
    }
}
