using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.RealTimeCharting.Wpf
{
    /// <summary>
    /// One data series of the chart: its points (in X order, as they arrive), the Y axis they are
    /// plotted against and how they look. Points are added to Data and drawn by
    /// RealTimeChart.Commit.
    /// </summary>
    public class Series
    {
        private const double SYMBOL_SIZE = 6;

        public Series()
        {
            Data = new List<Point>();
            Title = "";
            TitleFontFamily = new FontFamily("Segoe UI");
            TitleFontSize = 12;
            Stroke = Brushes.Black;
            TooltipBackground = Brushes.White;
        }

        public List<Point> Data { get; private set; }

        /// <summary>
        /// The axis the points are plotted against; null plots them against the chart's grid axis.
        /// </summary>
        public Axis YAxis { get; set; }

        public string Title { get; set; }

        public FontFamily TitleFontFamily { get; set; }

        public double TitleFontSize { get; set; }

        public Brush Stroke { get; set; }

        public Brush Fill { get; set; }

        public Brush ScatterStroke { get; set; }

        public ScatterType ScatterType { get; set; }

        public Brush TooltipBackground { get; set; }

        /// <summary>
        /// Null falls back to Stroke, then to ScatterStroke.
        /// </summary>
        public Brush TooltipStroke { get; set; }

        /// <summary>
        /// The index of the last point at or left of x, or -1 when every point is right of it.
        /// </summary>
        internal int FindDataIndex(double x)
        {
            int nLow = 0;
            int nHigh = Data.Count - 1;
            int nFound = -1;
            while (nLow <= nHigh)
            {
                int nMiddle = (nLow + nHigh) / 2;
                if (Data[nMiddle].X <= x)
                {
                    nFound = nMiddle;
                    nLow = nMiddle + 1;
                }
                else
                    nHigh = nMiddle - 1;
            }
            return nFound;
        }

        /// <summary>
        /// Draws the points from minAddedX (from the point before it, so the line runs into the
        /// redrawn strip) to the right edge, origin + maxScrollWidth.
        /// </summary>
        internal void DrawSeries(PlotArea plotArea, DrawingContext context, bool scrolled, double minAddedX, double maxScrollWidth)
        {
            DrawPoints(plotArea, context, Math.Max(FindDataIndex(minAddedX), 0), plotArea.XAxis.Origin + maxScrollWidth);
        }

        /// <summary>
        /// Draws the points from startIndex on.
        /// </summary>
        internal void DrawSeries(PlotArea plotArea, DrawingContext context, int startIndex)
        {
            DrawPoints(plotArea, context, Math.Max(startIndex, 0), double.MaxValue);
        }

        private void DrawPoints(PlotArea plotArea, DrawingContext context, int startIndex, double maxX)
        {
            Axis axis = YAxis ?? plotArea.Chart.GetGridAxis();
            if (axis == null)
                return;

            Pen linePen = (Stroke != null) ? new Pen(Stroke, 1) : null;
            Pen symbolPen = new Pen(ScatterStroke ?? Stroke, 1);
            Point previous = new Point();
            for (int i = startIndex; i < Data.Count; i++)
            {
                Point screen = plotArea.GetScreenPoint(Data[i], axis);
                if (linePen != null && i > startIndex)
                    context.DrawLine(linePen, previous, screen);
                if (ScatterType != ScatterType.None)
                    context.DrawGeometry(Fill, symbolPen, SymbolGeometry(screen));
                previous = screen;

                // The first point past the right edge ends the line there.
                if (Data[i].X > maxX)
                    break;
            }
        }

        private Geometry SymbolGeometry(Point center)
        {
            double half = SYMBOL_SIZE / 2;
            switch (ScatterType)
            {
                case ScatterType.Circle:
                    return new EllipseGeometry(center, half, half);
                case ScatterType.Square:
                    return new RectangleGeometry(new Rect(center.X - half, center.Y - half, SYMBOL_SIZE, SYMBOL_SIZE));
                case ScatterType.Diamond:
                    return Polygon(new Point(center.X - half, center.Y), new Point(center.X, center.Y - half),
                        new Point(center.X + half, center.Y), new Point(center.X, center.Y + half));
                default:
                    return Polygon(new Point(center.X - half, center.Y + half), new Point(center.X, center.Y - half),
                        new Point(center.X + half, center.Y + half));
            }
        }

        private static Geometry Polygon(params Point[] points)
        {
            PathFigure figure = new PathFigure();
            figure.StartPoint = points[0];
            figure.IsClosed = true;
            for (int i = 1; i < points.Length; i++)
                figure.Segments.Add(new LineSegment(points[i], true));
            PathGeometry geometry = new PathGeometry();
            geometry.Figures.Add(figure);
            return geometry;
        }
    }
}
