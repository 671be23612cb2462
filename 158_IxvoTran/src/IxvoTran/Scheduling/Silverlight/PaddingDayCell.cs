/*
 * A day-long unit cell covering its whole date that reports itself as padding, a flag Render
 * passes to its presenter.
 */
using System;

namespace IxvoTran.Scheduling.Silverlight
{
    internal class PaddingDayCell : UnitCell
    {
        public PaddingDayCell(Calendar calendar, ICell parent, DateTime date)
            : base(calendar, parent, date, null, TimeUnit.Day)
        {
        }

        public override bool IsPadding
        {
            get
            {
                return true;
            }
        }
    }
}
