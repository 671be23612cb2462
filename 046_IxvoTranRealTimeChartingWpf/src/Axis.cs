using System;
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.RealTimeCharting.Wpf
{
    /// <summary>
    /// The settings of one chart axis: its range (Origin to Origin + Length), labels and title,
    /// its A and B cursors, and its zoom viewport (fractions of the axis; an empty viewport shows
    /// the whole axis). The same class serves the X axis and the Y axes. It is a plain object, so
    /// one instance can be the registered default of a dependency property.
    /// </summary>
    public class Axis
    {
        public Axis()
        {
            Length = 100;
            LabelFontFamily = new FontFamily("Segoe UI");
            LabelFontSize = 12;
            LabelOffset = 5;
            Title = "";
            TitleFontFamily = new FontFamily("Segoe UI");
            TitleFontSize = 12;
            TitleOffset = 5;
            VerticalAlignment = VerticalAlignment.Bottom;
            Interval = double.NaN;
            LabelOrigin = double.NaN;
            DrawLabels = true;
            ForegroundColor = Brushes.Black;
            IndicatorTextColor = Brushes.White;
            CursorLineThickness = 1;
            OverlayChannels = true;
        }

        public double Origin { get; set; }

        public double Length { get; set; }

        /// <summary>
        /// The series whose Y axis this is.
        /// </summary>
        public int SeriesId { get; set; }

        public FontFamily LabelFontFamily { get; set; }

        public double LabelFontSize { get; set; }

        public double LabelOffset { get; set; }

        public string LabelFormat { get; set; }

        public IFormatProvider LabelFormatProvider { get; set; }

        /// <summary>
        /// Distance between labels in axis units; NaN gives ten labels over the axis.
        /// </summary>
        public double Interval { get; set; }

        /// <summary>
        /// The value the labels are counted from; NaN counts from 0.
        /// </summary>
        public double LabelOrigin { get; set; }

        public bool DrawLabels { get; set; }

        /// <summary>
        /// Labels stay at fixed places while their values scroll with the data.
        /// </summary>
        public bool PinLabels { get; set; }

        public AxisLabelAlignment LabelHorizontalAlignment { get; set; }

        /// <summary>
        /// Top puts the X axis above the plot area, Bottom below it.
        /// </summary>
        public VerticalAlignment VerticalAlignment { get; set; }

        public string Title { get; set; }

        public FontFamily TitleFontFamily { get; set; }

        public double TitleFontSize { get; set; }

        public double TitleOffset { get; set; }

        public double TitleRotationAngle { get; set; }

        public Brush ForegroundColor { get; set; }

        /// <summary>
        /// Colour of the A and B letters on the cursor icons; a SolidColorBrush.
        /// </summary>
        public Brush IndicatorTextColor { get; set; }

        public bool ShowCursorA { get; set; }

        public bool ShowCursorB { get; set; }

        public double CursorAPos { get; set; }

        public double CursorBPos { get; set; }

        public LineStyle CursorALineStyle { get; set; }

        public LineStyle CursorBLineStyle { get; set; }

        public double CursorLineThickness { get; set; }

        public Rect ZoomViewport { get; set; }

        /// <summary>
        /// Follows the chart's OverlayChannels: false when each channel has its own band, given
        /// by StackedModeVerticalOffset and StackedModeVerticalHeight in pixels.
        /// </summary>
        public bool OverlayChannels { get; set; }

        public double StackedModeVerticalOffset { get; set; }

        public double StackedModeVerticalHeight { get; set; }

        /// <summary>
        /// Shifts the plotted values by this part of the axis length.
        /// </summary>
        public double PlotOffsetPcnt { get; set; }

        public double PlotOffsetUnits
        {
            get { return Length * PlotOffsetPcnt; }
        }
    }
}
