/*
 * Draws eight small square handles over a decorated element: one at each corner and one at the
 * midpoint of each edge. Their size, fill and border come from three dependency properties, each
 * flagged AffectsRender so that any change redraws them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using IxvoTran.ChartTypes;
using IxvoTran.Common.Wpf;
using IxvoTran.Common.Wpf.Utilities;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using IxvoTran.Spreadsheet.Wpf.Expressions.Calculation;
using IxvoTran.Spreadsheet.Wpf.Expressions.Calculation.Functions;
using IxvoTran.Spreadsheet.Wpf.Formats;
namespace A
{
    internal class HandlesDecorator : Decorator
    {
        public HandlesDecorator()
        {
        }
        /// <summary>
        /// Defaults: a 7-unit handle, a white fill and a black border.
        /// </summary>
        public static readonly DependencyProperty HandleSizeProperty = DependencyProperty.Register(AMV.K(33047), typeof(double), typeof(HandlesDecorator), new FrameworkPropertyMetadata(7d, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty HandleBackgroundProperty = DependencyProperty.Register(AMV.K(33068), typeof(Brush), typeof(HandlesDecorator), new FrameworkPropertyMetadata(Brushes.White, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty HandleBorderBrushProperty = DependencyProperty.Register(AMV.K(33101), typeof(Brush), typeof(HandlesDecorator), new FrameworkPropertyMetadata(Brushes.Black, FrameworkPropertyMetadataOptions.AffectsRender));
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // The points are taken from the actual rendered size, so they follow every layout
            // pass.
            Point[] handlePoints = new Point[]
            {
                new Point(0, 0),
                new Point(0, this.ActualHeight / 2),
                new Point(0, this.ActualHeight),
                new Point(this.ActualWidth / 2, 0),
                new Point(this.ActualWidth / 2, this.ActualHeight),
                new Point(this.ActualWidth, 0),
                new Point(this.ActualWidth, this.ActualHeight / 2),
                new Point(this.ActualWidth, this.ActualHeight)
            };
            // Half the size, so each square is centred on its point. With size 7 a square spans
            // ±3.5, which puts half of each handle outside the element's bounds.
            double handleSize = this.HandleSize / 2;
            // A one-unit-wide outline in the border brush, shared by all eight squares.
            Pen handleBrush = new Pen(this.HandleBorderBrush, 1);
            foreach (Point point in handlePoints)
            {
                drawingContext.DrawRectangle(this.HandleBackground, handleBrush, new Rect(point.X - handleSize, point.Y - handleSize, this.HandleSize, this.HandleSize));
            }
        }
        /// <summary>
        /// Writing this property causes a redraw through the AffectsRender metadata.
        /// </summary>
        public double HandleSize
        {
            get
            {
                return (double)this.GetValue(HandleSizeProperty);
            }
            set
            {
                this.SetValue(HandleSizeProperty, value);
            }
        }
        public Brush HandleBackground
        {
            get
            {
                return (Brush)this.GetValue(HandleBackgroundProperty);
            }
            set
            {
                this.SetValue(HandleBackgroundProperty, value);
            }
        }
        public Brush HandleBorderBrush
        {
            get
            {
                return (Brush)this.GetValue(HandleBorderBrushProperty);
            }
            set
            {
                this.SetValue(HandleBorderBrushProperty, value);
            }
        }
    }
}
