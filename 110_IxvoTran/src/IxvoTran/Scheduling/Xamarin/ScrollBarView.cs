#if XAMARIN
using IxvoTran.Drawing;
using Xamarin.Forms;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// A scroll bar view of the Calendar, drawn by the platform renderers through the shared
    /// graphics layer.
    /// </summary>
    public class ScrollBarView : View
    {
        /// <summary>
        /// Fills the given bounds with the view's background color.
        /// </summary>
        public void Draw(IGraphics graphics, Rectangle bounds)
        {
            graphics.FillRectangle(new SolidBrush(BackgroundColor), bounds);
        }
    }
}
#endif
