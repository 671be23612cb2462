/*
 * A day cell with no resource: it renders through UnitCell.Render, then switches the returned
 * CellPresenter to the Today style and flags it as today, so the base must return a CellPresenter.
 */
using System;

namespace App.MultiCalendarCells
{
	internal class TodayCell : UnitCell
	{
		public TodayCell(IxvoTran.Scheduling.Silverlight.Calendar calendar, IViewElement parent, DateTime date) : base(calendar, parent, date, null, IxvoTran.Scheduling.Silverlight.TimeUnit.Day)
		{
		}

		public override System.Windows.FrameworkElement Render()
		{
			IxvoTran.Scheduling.Silverlight.CellPresenter cellPresenter = base.Render() as IxvoTran.Scheduling.Silverlight.CellPresenter;
			cellPresenter.CellType = CellStyle2.Today;
			cellPresenter.IsToday = true;
			return cellPresenter;
		}
	}
}
