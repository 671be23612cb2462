/*
 * Pairs a caller's tag with bounds; RectanglePacker returns copies with moved Bounds.
 */
using System.Windows;

namespace A
{
    internal struct PackItem
    {
        public object Tag;
        public Rect Bounds;

        public PackItem(object tag, Rect bounds)
        {
            this.Tag = tag;
            this.Bounds = bounds;
        }
    }
}
