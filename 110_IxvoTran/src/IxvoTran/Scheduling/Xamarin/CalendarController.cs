#if XAMARIN
using System;
using Xamarin.Forms;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Holds the Calendar's view state: the bounds it is laid out in, the scroll offsets, the
    /// visible date range and the context menu's size. The view's element tree (cells, headers,
    /// laid-out items), which it would build, draw and hit-test, stands in no part: it builds,
    /// draws and finds nothing.
    /// </summary>
    internal sealed class CalendarController
    {
        private readonly Calendar calendar;
        private DateTime startDate;
        private DateTime endDate;

        internal CalendarController(Calendar calendar)
        {
            this.calendar = calendar;
            startDate = calendar.Date;
            endDate = calendar.Date;
        }

        internal Rectangle ViewBounds { get; set; }

        /// <summary>
        /// The bounds of the view's contents: the whole view, as no headers are laid out.
        /// </summary>
        internal Rectangle ContentBounds => ViewBounds;

        internal int ScrollX { get; set; }

        internal int ScrollY { get; set; }

        internal int MenuSize { get; set; }

        internal void Rebuild()
        {
        }

        internal void RecalculateLayout(bool resetScroll)
        {
            if (resetScroll)
            {
                ScrollX = 0;
                ScrollY = 0;
            }
        }

        internal void Draw(RenderContext context)
        {
        }

        internal DateTime GetStartDate()
        {
            return startDate;
        }

        internal DateTime GetEndDate()
        {
            return endDate;
        }

        internal void SetVisibleRange(DateTime start, DateTime end)
        {
            startDate = start;
            endDate = end;
            calendar.NotifyDateRangeChanged(start, end);
        }

        internal void HandlePointerDown(Point point, ItemClickedFlags flags)
        {
        }

        internal Item GetItemAt(Point point)
        {
            return null;
        }

        internal DateTime GetDateAt(Point point)
        {
            return startDate;
        }

        internal Resource GetResourceAt(Point point)
        {
            return null;
        }
    }
}
#endif
