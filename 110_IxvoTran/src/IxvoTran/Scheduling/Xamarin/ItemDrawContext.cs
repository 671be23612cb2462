#if XAMARIN
using IxvoTran.Drawing;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// What an item viewer (IItemViewer.Draw) is handed to draw an item: the calendar, the item,
    /// the graphics, the item's bounds and its style.
    /// </summary>
    public class ItemDrawContext
    {
        internal ItemDrawContext(Calendar calendar, Item item, IGraphics graphics,
            Xamarin.Forms.Rectangle bounds, Style style)
        {
            Calendar = calendar;
            Item = item;
            Graphics = graphics;
            Bounds = bounds;
            Style = style;
        }

        public Calendar Calendar { get; }

        public Item Item { get; }

        public IGraphics Graphics { get; }

        public Xamarin.Forms.Rectangle Bounds { get; }

        public Style Style { get; }
    }
}
#endif
