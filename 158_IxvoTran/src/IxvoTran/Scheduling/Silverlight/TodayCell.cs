/*
 * A day-long unit cell that renders normally, then switches its presenter to the Today cell type
 * and flags it as today, replacing the type the base chose.
 */
using System;
using System.Resources;
using System.Windows;

namespace IxvoTran.Scheduling.Silverlight
{
    internal class TodayCell : UnitCell
    {
		public TodayCell(Calendar calendar, ICell parent, DateTime date)
            : base(calendar, parent, date, null, TimeUnit.Day)
		{
		}

		public override FrameworkElement Render()
		{
			CellPresenter cp = base.Render() as CellPresenter;
			cp.CellType = CellType.Today;
			cp.IsToday = true;
			return cp;
		}
    }
}
