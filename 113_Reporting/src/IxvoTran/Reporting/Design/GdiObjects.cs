/*
 * Shared brushes and pens for design-time drawing; the pens ending in 0 have width 0, which GDI+
 * draws one pixel wide at any zoom.
 */
using System.Drawing;

namespace IxvoTran.Reporting.Design
{
    static class GdiObjects
    {
        public static Brush BlackBrush = Brushes.Black;
        public static Brush WhiteBrush = Brushes.White;
        public static Pen BlackPen = Pens.Black;
        public static Pen WhitePen = Pens.White;
        public static Pen GrayPen = Pens.Gray;

        public static Pen BlackPen0 = new Pen(Color.Black, 0);
        public static Pen WhitePen0 = new Pen(Color.White, 0);
        public static Pen GrayPen0 = new Pen(Color.Gray, 0);
    }
}
