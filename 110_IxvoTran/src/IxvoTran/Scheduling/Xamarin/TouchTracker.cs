#if XAMARIN
using Xamarin.Forms;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Follows the pointer on the Calendar and hands presses, moves, releases and long presses on.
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
