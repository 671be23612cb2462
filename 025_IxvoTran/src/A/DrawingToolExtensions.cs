/*
 * Wraps DrawingContext.DrawRectangle so a rectangle can be drawn as an outline only or as a fill
 * only. The Rect overload of DrawRectangle unpacks the rectangle and forwards it to the coordinate
 * overload, which passes a null brush. FillRectangle passes a null pen instead.
 */
using System.Windows.Media;
using System.Windows;

namespace A
{
    /// <summary>
    /// Provides extension methods for <see cref="DrawingContext"/> objects
    /// </summary>
    internal static class DrawingToolExtensions
    {
        public static void DrawRectangle(DrawingContext drawing, Pen pen, Rect rect)
        {
            DrawingToolExtensions.DrawRectangle(drawing, pen, rect.X, rect.Y, rect.Width, rect.Height);
        }

        public static void FillRectangle(DrawingContext drawing, Brush brush, Rect rect)
        {
            drawing.DrawRectangle(
                brush,
                null, // do not draw an outline
                rect);
        }

        /// <summary>
        /// Width and height go unchanged into a new Rect, whose constructor throws for negative
        /// values.
        /// </summary>
        public static void DrawRectangle(DrawingContext graphics, Pen pen, double left, double top, double width, double height)
        {
            graphics.DrawRectangle(
                null, // do not add fill
                pen,
                new Rect(
                    left,
                    top,
                    width,
                    height));
        }
    }
}
