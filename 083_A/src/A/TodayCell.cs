/*
 * A day cell for a single date whose presenter gets the "todayCell" style key and IsToday set to
 * true. It assumes the base ContentElement returns a CellPresenter.
 */
using System;
using System.Windows;
using IxvoTran.Scheduling.Wpf;

namespace A
{
    internal class TodayCell : CellInfo
    {
        public TodayCell(IxvoTran.Scheduling.Wpf.Calendar calendar, ICalendarLayout parent, DateTime date)
                : base(calendar, parent, date, null, TimeUnit.Day)
        {
        }

        public override FrameworkElement ContentElement()
        {
            CellPresenter presenter = base.ContentElement() as CellPresenter;
            presenter.StyleKey = "todayCell";
            presenter.IsToday = true;
            return presenter;
        }
    }
}
