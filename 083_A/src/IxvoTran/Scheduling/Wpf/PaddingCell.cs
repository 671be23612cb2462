using System;
using IxvoTran.Scheduling;

namespace IxvoTran.Scheduling.Wpf
{
    /// <summary>
    /// A day cell used to pad a calendar row.
    /// </summary>
    internal class PaddingCell : TimetableCell
    {
        /// <summary>
        /// Always a whole-day cell with no resource.
        /// </summary>
        public PaddingCell(Calendar owner, Cell parent, DateTime day)
            : base(owner, parent, day, null, TimeUnit.Day)
        {
        }

        public override bool IsPadding
        {
            get { return true; }
        }
    }
}
