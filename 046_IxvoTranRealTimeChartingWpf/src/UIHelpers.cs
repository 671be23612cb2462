/*
 * Provides WPF helpers for a chart: observable collections of series and axes, a panel that splits
 * its width evenly among its children, and an element that draws one series' legend marker.
 * YAxisCollection finds an axis by series id with a linear scan. UniformStackPanell takes the
 * space it is offered in measure, then gives each child an equal full-height column in arrange.
 * LegendSymbolRenderer sizes itself to a square based on the series title's text height and draws
 * a line and/or marker scaled to its actual height.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls; // Added for Panel
using System; // Added for Math

namespace IxvoTran.RealTimeCharting.Wpf
{
    /// <summary>
    /// Represents an ObservableCollection of Series
    /// </summary>
    public class SeriesCollection : ObservableCollection<Series>
    {
        public SeriesCollection() { }
    }

    public class YAxisCollection : ObservableCollection<Axis>
    {
        public YAxisCollection() { }

        /// <summary>
        /// The axis of the given series, or null when none of these axes is its.
        /// </summary>
        public Axis GetYAxisFromSeriesID(int nSeriesId)
        {
            // The scan runs in collection order, so if two axes share a SeriesId the earlier one
            // is returned.
            foreach (Axis axis in this)
            {
                if (axis.SeriesId == nSeriesId)
                    return axis;
            }
            return null;
        }
    }

    public class UniformStackPanell : Panel
    {
        public UniformStackPanell()
        {
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            // WPF does not accept an infinite desired size, so an unbounded dimension (for example
            // inside a ScrollViewer) falls back to a fixed 100 by 100 request.
            if (double.IsPositiveInfinity(availableSize.Width) || double.IsPositiveInfinity(availableSize.Height))
            {
                return new Size(100, 100);
            }
            return availableSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Returning early here also keeps the width division below from dividing by zero.
            if (InternalChildren.Count == 0) return finalSize;

            // Each child gets an equal share of the width. For example, 300 wide with 3 children
            // gives columns of 100 starting at x 0, 100 and 200, each spanning the full height.
            double itemWidth = finalSize.Width / InternalChildren.Count;
            int currentPosition = 0;

            foreach (UIElement child in InternalChildren)
            {
                if (child != null)
                {
                    child.Arrange(new Rect(new Point(currentPosition * itemWidth, 0), new Size(itemWidth, finalSize.Height)));
                    currentPosition++;
                }
            }
            return finalSize;
        }
    }

    public class LegendSymbolRenderer : FrameworkElement
    {
        public Series Series
        {
            get { return (Series)GetValue(SeriesProperty); }
            set { SetValue(SeriesProperty, value); }
        }

        /// <summary>
        /// AffectsMeasure and AffectsRender make assigning a different series re-run
        /// MeasureOverride and OnRender.
        /// </summary>
        public static readonly DependencyProperty SeriesProperty =
            DependencyProperty.Register(
                nameof(Series),
                typeof(Series),
                typeof(LegendSymbolRenderer),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure));

        protected override Size MeasureOverride(Size availableSize)
        {
            if (Series == null) return new Size(0, 0);

            // Approximate the size of the legend symbol
            // Use the title text height as a reference
            double symbolHeight = Utilities.MeasureText(Series.Title, Series.TitleFontFamily, Series.TitleFontSize).Height; // Simplification
            // The result is a square whose side is the title text height. A title measuring 16
            // high requests 16 by 16.
            return new Size(symbolHeight, symbolHeight);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            var series = Series;
            if (series == null) return;
            // Only the height is used below, even for x positions, so the drawing stays within a
            // Height-by-Height square at the left edge.
            var bounds = new Size(ActualWidth, ActualHeight);

            // Draw the line if present
            if (series.Stroke != null)
            {
                var pen = new Pen(Series.Stroke, 1);
                 // The line runs across the vertical middle, from x 0 to x equal to the height.
                 drawingContext.DrawGeometry(null, pen, new LineGeometry(new Point(0, bounds.Height / 2), new Point(bounds.Height, bounds.Height / 2)));
            }

            // Draw the scatter symbol if present
            if (series.ScatterStroke != null || series.Stroke != null)
            {
                // This block runs when either stroke is set, so the pen always gets a brush:
                // ScatterStroke is preferred and Stroke is the fallback.
                var pen = new Pen(Series.ScatterStroke ?? Series.Stroke, 1); // Use ScatterStroke or Stroke
                switch (series.ScatterType)
                {
                    case ScatterType.None:
                        // No symbol to draw
                        break;
                    // The circle fills a half-size box centred in the square. At height 16 that
                    // box starts at (4,4) and is 8 by 8. If Fill is null, only the outline is
                    // drawn.
                    case ScatterType.Circle:
                        // Draw a circle
                        drawingContext.DrawGeometry(series.Fill, pen, new EllipseGeometry(new Rect(new Point(bounds.Height / 4, bounds.Height / 4), new Size(bounds.Height / 2, bounds.Height / 2))));
                        break;
                    case ScatterType.Diamond:
                        // Draw a diamond shape
                        var path = new PathGeometry();
                         var figure = new PathFigure();
                        // The diamond's corners are the left, top, right and bottom midpoints of
                        // the same centred box. The last segment returns to the start to close the
                        // shape.
                        figure.StartPoint = new Point(bounds.Height / 4, bounds.Height / 2);
                        figure.Segments.Add(new LineSegment(new Point(bounds.Height / 2, bounds.Height / 4), true));
                        figure.Segments.Add(new LineSegment(new Point(3 * bounds.Height / 4, bounds.Height / 2), true));
                         figure.Segments.Add(new LineSegment(new Point(bounds.Height / 2, 3 * bounds.Height / 4), true));
                        figure.Segments.Add(new LineSegment(new Point(bounds.Height / 4, bounds.Height / 2), true)); // Close path
                        path.Figures.Add(figure);
                        drawingContext.DrawGeometry(series.Fill, pen, path);
                        break;
                    case ScatterType.Square:
                         // Draw a square
                        drawingContext.DrawGeometry(series.Fill, pen, new RectangleGeometry(new Rect(new Point(bounds.Height / 4, bounds.Height / 4), new Size(bounds.Height / 2, bounds.Height / 2))));
                        break;
                     case ScatterType.Triangle:
                         // Draw a triangle
                        var trianglePath = new PathGeometry();
                        var triangleFigure = new PathFigure();
                        // The triangle's base lies along the bottom edge of the centred box, with
                        // its apex at the middle of the top edge.
                        triangleFigure.StartPoint = new Point(bounds.Height / 4, 3 * bounds.Height / 4);
                        triangleFigure.Segments.Add(new LineSegment(new Point(bounds.Height / 2, bounds.Height / 4), true));
                         triangleFigure.Segments.Add(new LineSegment(new Point(3 * bounds.Height / 4, 3 * bounds.Height / 4), true));
                        triangleFigure.Segments.Add(new LineSegment(new Point(bounds.Height / 4, 3 * bounds.Height / 4), true)); // Close path
                        trianglePath.Figures.Add(triangleFigure);
                        drawingContext.DrawGeometry(series.Fill, pen, trianglePath);
                        break;
                }
            }
        }
    }
}
