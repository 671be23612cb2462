#if XAMARIN
using System;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Is told when the Calendar's visible date range changes (Calendar.NotifyDateRangeChanged).
    /// </summary>
    internal interface IDateRangeListener
    {
        void DateRangeChanged(DateTime? start, DateTime? end);
    }
}
#endif
