#if XAMARIN
using Xamarin.Forms;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Follows the pointer on the Calendar (touch positions in document units). A press is handed
    /// to the Calendar's view controller; moves, releases and long presses have no receiver, as
    /// the view's interaction (item dragging, selection, taps on laid-out elements) stands in no
    /// part.
    /// </summary>
    internal sealed class TouchTracker
    {
        private readonly Calendar calendar;

        internal TouchTracker(Calendar calendar)
        {
            this.calendar = calendar;
        }

        internal void PointerDown(Point location)
        {
            calendar.HandlePointerDown(location, ItemClickedFlags.None);
        }

        internal void PointerMove(Point location)
        {
        }

        internal void PointerUp(Point location)
        {
        }

        internal void LongPress(Point location)
        {
        }
    }
}
#endif
