using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Drarotro.Look.Components
{
    /// <summary>
    /// Draws dashed lines over the chart panel where its pages break, every PageWidth across and
    /// every PageHeight down.
    /// </summary>
    public class PageBreakAdorner : Adorner
    {
        private static readonly Pen BreakPen = new Pen(Brushes.Gray, 1) { DashStyle = DashStyles.Dash };

        public PageBreakAdorner(UIElement adornedElement, double pageWidth, double pageHeight)
            : base(adornedElement)
        {
            PageWidth = pageWidth;
            PageHeight = pageHeight;
            IsHitTestVisible = false;
        }

        public double PageWidth { get; private set; }

        public double PageHeight { get; private set; }

        protected override void OnRender(DrawingContext drawingContext)
        {
            Size size = AdornedElement.RenderSize;
            if (PageWidth > 0)
            {
                for (double x = PageWidth; x < size.Width; x += PageWidth)
                {
                    drawingContext.DrawLine(BreakPen, new Point(x, 0), new Point(x, size.Height));
                }
            }
            if (PageHeight > 0)
            {
                for (double y = PageHeight; y < size.Height; y += PageHeight)
                {
                    drawingContext.DrawLine(BreakPen, new Point(0, y), new Point(size.Width, y));
                }
            }
        }
    }
}
