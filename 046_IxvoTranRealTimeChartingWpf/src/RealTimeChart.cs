using IxvoTran.Licensing;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

namespace IxvoTran.RealTimeCharting.Wpf
{
    /// <summary>
    /// Represents a control that displays data as a chart.
    /// </summary>
    /// <seealso cref="Axis"/>
    /// <seealso cref="PlotArea"/>
    /// <seealso cref="Series"/>
    /// <seealso cref="Plot"/>
    [ContentProperty("SeriesCollection")]
    [TemplatePart(Name = "legend", Type = typeof(Legend))]
    [TemplatePart(Name = "plotArea", Type = typeof(PlotArea))]
    [TemplatePart(Name = "toolTipPanel", Type = typeof(StackPanel))]
    public class RealTimeChart : Control
    {
        ReleaseDateAttribute releaseDate;
        internal bool IsLicensed
        {
            get
            {
                if (releaseDate == null)
                {
                    // Requires the executing assembly to carry a ReleaseDateAttribute. If it does
                    // not, attrs is empty and attrs[0] throws IndexOutOfRangeException.
                    object[] attrs = Assembly.GetExecutingAssembly().GetCustomAttributes(
                        typeof(IxvoTran.Licensing.ReleaseDateAttribute), false);
                    // The attribute is read once and cached. The licence check below still runs on
                    // every access of IsLicensed.
                    releaseDate = (ReleaseDateAttribute)(attrs[0]);
                }

                // True only when the licence manager reports KeyValidity.Valid for the release
                // date. Every other validity result counts as unlicensed.
                return IxvoTran.Licensing.LicenseManager.CheckLicense(
                    releaseDate.ToDateTime(), new string[] {
                      StringTable.Get(10289), StringTable.Get(10281), StringTable.Get(10245),
                      StringTable.Get(10362)}) == KeyValidity.Valid;
            }
        }
        internal bool IsDesignMode => isDesignMode;
        bool isDesignMode;

        /// <summary>
        /// Returns the inverse of IsLicensed: true means no valid licence was found.
        /// </summary>
        internal bool checkLicense()
        {
            return !IsLicensed;
        }

        /// <summary>
        /// Gets or sets the corner radius of the chart control's bounding rectangle.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The corner radius of the chart control's bounding rectangle.")]
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// Identifies the CornerRadius dependency property.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register(StringTable.Get(11903), typeof(CornerRadius), typeof(RealTimeChart),
            new PropertyMetadata(new CornerRadius(3.0)));


        /// <summary>
        /// Gets or sets whether the chart has a legend.
        /// </summary>
        [System.ComponentModel.Category("Legend")]
        [System.ComponentModel.Description("Gets or sets whether the chart has a legend.")]
        public bool ShowLegend
        {
            get { return (bool)GetValue(ShowLegendProperty); }
            set { SetValue(ShowLegendProperty, value); }
        }

        /// <summary>
        /// Identifies the ShowLegend dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowLegendProperty =
            DependencyProperty.Register(StringTable.Get(11887), typeof(bool), typeof(RealTimeChart),
                new PropertyMetadata(false));


        /// <summary>
        /// Gets or sets the width of the legend.
        /// </summary>
        [System.ComponentModel.Category("Legend")]
        [System.ComponentModel.Description("Gets or sets the width of the legend.")]
        public double LegendWidth
        {
            get { return (double)GetValue(LegendWidthProperty); }
            set { SetValue(LegendWidthProperty, value); }
        }

        /// <summary>
        /// Identifies the LegendWidth dependency property.
        /// </summary>
        public static readonly DependencyProperty LegendWidthProperty =
            DependencyProperty.Register(StringTable.Get(11868), typeof(double), typeof(RealTimeChart),
            new PropertyMetadata(double.NaN));


        /// <summary>
        /// Gets or sets the height of the legend.
        /// </summary>
        [System.ComponentModel.Category("Legend")]
        [System.ComponentModel.Description("Gets or sets the height of the legend.")]
        public double LegendHeight
        {
            get { return (double)GetValue(LegendHeightProperty); }
            set { SetValue(LegendHeightProperty, value); }
        }

        /// <summary>
        /// Identifies the LegendHeight dependency property.
        /// </summary>
        public static readonly DependencyProperty LegendHeightProperty =
            DependencyProperty.Register(StringTable.Get(12209), typeof(double), typeof(RealTimeChart),
                new PropertyMetadata(double.NaN));

        /// <summary>
        /// Gets or sets the orientation of the legend.
        /// </summary>
        [System.ComponentModel.Category("Legend")]
        [System.ComponentModel.Description("Gets or sets whether the chart has a legend.")]
        public Orientation LegendOrientation
        {
            get { return (Orientation)GetValue(LegendOrientationProperty); }
            set { SetValue(LegendOrientationProperty, value); }
        }

        /// <summary>
        /// Identifies the LegendOrientation dependency property.
        /// </summary>
        public static readonly DependencyProperty LegendOrientationProperty =
            DependencyProperty.Register(StringTable.Get(12194), typeof(Orientation), typeof(RealTimeChart),
                new PropertyMetadata(Orientation.Vertical));

        /// <summary>
        /// Gets or sets the collection of Series for the chart.
        /// </summary>
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Description("Gets or sets the collection of Series for the chart.")]
        public SeriesCollection SeriesCollection
        {
            get { return (SeriesCollection)GetValue(SeriesCollectionProperty); }
            set { SetValue(SeriesCollectionProperty, value); }
        }

        /// <summary>
        /// Identifies the SeriesCollection dependency property.
        /// </summary>
        public static readonly DependencyProperty SeriesCollectionProperty =
            DependencyProperty.Register(StringTable.Get(12073), typeof(SeriesCollection), typeof(RealTimeChart),
            new PropertyMetadata(new SeriesCollection()));


        /// <summary>
        /// Gets or sets the collection of YAxis-data for the chart.
        /// </summary>
        [System.ComponentModel.Category("Axes")]
        [System.ComponentModel.Description("Gets or sets the collection of YAxis-data for the chart.")]
        public YAxisCollection YAxisCollection
        {
            get { return (YAxisCollection)GetValue(YAxisCollectionProperty); }
            set { SetValue(YAxisCollectionProperty, value); }
        }

        /// <summary>
        /// Identifies the YAxisCollection dependency property.
        /// </summary>
        public static readonly DependencyProperty YAxisCollectionProperty =
            DependencyProperty.Register(StringTable.Get(12038), typeof(YAxisCollection), typeof(RealTimeChart),
            new PropertyMetadata(new YAxisCollection()));

        /// <summary>
        /// Gets or sets the collection of Y2Axis-data for the chart.
        /// </summary>
        [System.ComponentModel.Category("Axes")]
        [System.ComponentModel.Description("Gets or sets the collection of Y2Axis-data for the chart.")]
        public YAxisCollection Y2AxisCollection
        {
            get { return (YAxisCollection)GetValue(Y2AxisCollectionProperty); }
            set { SetValue(Y2AxisCollectionProperty, value); }
        }

        /// <summary>
        /// Identifies the Y2AxisCollection dependency property.
        /// </summary>
        public static readonly DependencyProperty Y2AxisCollectionProperty =
            DependencyProperty.Register(StringTable.Get(12152), typeof(YAxisCollection), typeof(RealTimeChart),
            new PropertyMetadata(new YAxisCollection()));

        /// <summary>
        /// Gets or sets the settings for the X-axis.
        /// </summary>
        [System.ComponentModel.Category("Axes")]
        [System.ComponentModel.Description("Gets or sets the settings for the X-axis.")]
        public Axis XAxis
        {
            get { return (Axis)GetValue(XAxisProperty); }
            set { SetValue(XAxisProperty, value); }
        }

        /// <summary>
        /// Identifies the XAxis dependency property.
        /// </summary>
        public static readonly DependencyProperty XAxisProperty =
            DependencyProperty.Register(StringTable.Get(11647), typeof(Axis), typeof(RealTimeChart),
            new PropertyMetadata(new Axis()));


        /// <summary>
        /// Gets or sets the YAxis used to calculate the coordinates shown in the tooltip.
        /// </summary>
        [System.ComponentModel.Category("Tooltip")]
        [System.ComponentModel.Description("Gets or sets the YAxis used to calculate the coordinates shown in the tooltip.")]
        public Axis TooltipAxis
        {
            get { return (Axis)GetValue(TooltipAxisProperty); }
            set { SetValue(TooltipAxisProperty, value); }
        }

        /// <summary>
        /// Identifies the TooltipAxis dependency property.
        /// </summary>
        public static readonly DependencyProperty TooltipAxisProperty =
            DependencyProperty.Register(StringTable.Get(11627), typeof(Axis), typeof(RealTimeChart),
            new PropertyMetadata((Axis)null));

        /// <summary>
        /// TooltipAxis defaults to null, so the first Y axis is used unless TooltipAxis has been
        /// set. With no Y axes as well, the result is null.
        /// </summary>
        internal Axis GetTooltipAxis()
        {
            Axis res = TooltipAxis;
            if (res == null)
            {
                if (YAxisCollection.Count > 0)
                    res = YAxisCollection[0];
            }
            return res;
        }

        int tooltipDistance;
        /// <summary>
        /// Plain field, not a dependency property, so it cannot be styled, animated or bound. The
        /// constructor sets it to 15.
        /// </summary>
        public int TooltipDistance {
            get { return tooltipDistance; }
            set { tooltipDistance = value; }
        }


        /// <summary>
        /// Gets or sets the YAxis used to calculate grid spacing.
        /// </summary>
        [System.ComponentModel.Category("Tooltip")]
        [System.ComponentModel.Description("Gets or sets the YAxis used to calculate grid spacing.")]
        public Axis GridAxis
        {
            get { return (Axis)GetValue(GridAxisProperty); }
            set { SetValue(GridAxisProperty, value); }
        }

        /// <summary>
        /// Identifies the GridAxis dependency property.
        /// </summary>
        public static readonly DependencyProperty GridAxisProperty =
            DependencyProperty.Register(StringTable.Get(11609), typeof(Axis), typeof(RealTimeChart),
            new PropertyMetadata((Axis)null));

        /// <summary>
        /// GridAxis defaults to null, so the first Y axis is used unless GridAxis has been set.
        /// Callers must handle a null result when YAxisCollection is also
        /// empty.
        /// </summary>
        internal Axis GetGridAxis()
        {
            Axis res = GridAxis;
            if (res == null)
            {
                if (YAxisCollection.Count > 0)
                    res = YAxisCollection[0];
            }
            return res;
        }


        /// <summary>
        /// Gets or sets the thickness of the left plot area frame.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Gets or sets the thickness of the left plot area frame.")]
        public double FrameLeftThickness
        {
            get { return (double)GetValue(FrameLeftThicknessProperty); }
            set { SetValue(FrameLeftThicknessProperty, value); }
        }

        /// <summary>
        /// Identifies the FrameLeftThickness dependency property.
        /// </summary>
        public static readonly DependencyProperty FrameLeftThicknessProperty =
            DependencyProperty.Register(StringTable.Get(10942), typeof(double), typeof(RealTimeChart),
            new PropertyMetadata(50.0));


        /// <summary>
        /// Gets or sets the thickness of the right plot area frame.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Gets or sets the thickness of the right plot area frame.")]
        public double FrameRightThickness
        {
            get { return (double)GetValue(FrameRightThicknessProperty); }
            set { SetValue(FrameRightThicknessProperty, value); }
        }

        /// <summary>
        /// Identifies the FrameRightThickness dependency property.
        /// </summary>
        public static readonly DependencyProperty FrameRightThicknessProperty =
            DependencyProperty.Register(StringTable.Get(10925), typeof(double), typeof(RealTimeChart),
            new PropertyMetadata(50.0));


        /// <summary>
        /// Gets or sets the thickness of the top plot area frame.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Gets or sets the thickness of the top plot area frame.")]
        public double FrameTopThickness
        {
            get { return (double)GetValue(FrameTopThicknessProperty); }
            set { SetValue(FrameTopThicknessProperty, value); }
        }

        /// <summary>
        /// Identifies the FrameTopThickness dependency property.
        /// </summary>
        public static readonly DependencyProperty FrameTopThicknessProperty =
            DependencyProperty.Register(StringTable.Get(10905), typeof(double), typeof(RealTimeChart),
            new PropertyMetadata(50.0));


        /// <summary>
        /// Gets or sets the thickness of the bottom plot area frame.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Gets or sets the thickness of the bottom plot area frame.")]
        public double FrameBottomThickness
        {
            get { return (double)GetValue(FrameBottomThicknessProperty); }
            set { SetValue(FrameBottomThicknessProperty, value); }
        }

        /// <summary>
        /// Identifies the FrameBottomThickness dependency property.
        /// </summary>
        public static readonly DependencyProperty FrameBottomThicknessProperty =
            DependencyProperty.Register(StringTable.Get(10999), typeof(double), typeof(RealTimeChart),
            new PropertyMetadata(50.0));


        /// <summary>
        /// Gets or sets the horizontal alignment of the legend.
        /// </summary>
        [System.ComponentModel.Category("Legend")]
        [System.ComponentModel.Description("Gets or sets the horizontal alignment of the legend.")]
        public HorizontalAlignment LegendHorizontalAlignment
        {
            get { return (HorizontalAlignment)GetValue(LegendHorizontalAlignmentProperty); }
            set { SetValue(LegendHorizontalAlignmentProperty, value); }
        }

        /// <summary>
        /// Identifies the LegendHorizontalAlignment dependency property.
        /// </summary>
        public static readonly DependencyProperty LegendHorizontalAlignmentProperty =
            DependencyProperty.Register(StringTable.Get(10976), typeof(HorizontalAlignment), typeof(RealTimeChart),
            new PropertyMetadata(HorizontalAlignment.Center));


        /// <summary>
        /// Gets or sets the vertical alignment of the legend.
        /// </summary>
        [System.ComponentModel.Category("Legend")]
        [System.ComponentModel.Description("Gets or sets the vertical alignment of the legend.")]
        public VerticalAlignment LegendVerticalAlignment
        {
            get { return (VerticalAlignment)GetValue(LegendVerticalAlignmentProperty); }
            set { SetValue(LegendVerticalAlignmentProperty, value); }
        }

        /// <summary>
        /// Identifies the LegendVerticalAlignment dependency property.
        /// </summary>
        public static readonly DependencyProperty LegendVerticalAlignmentProperty =
            DependencyProperty.Register(StringTable.Get(10950), typeof(VerticalAlignment), typeof(RealTimeChart),
            new PropertyMetadata(VerticalAlignment.Center));


        /// <summary>
        /// Gets or sets the font family of the chart.
        /// </summary>
        [System.ComponentModel.Category("Title")]
        [System.ComponentModel.Description("Gets or sets the font family of the chart.")]
        public FontFamily TitleFontFamily
        {
            get { return (FontFamily)GetValue(TitleFontFamilyProperty); }
            set { SetValue(TitleFontFamilyProperty, value); }
        }

        /// <summary>
        /// Identifies the TitleFontFamily dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleFontFamilyProperty =
            DependencyProperty.Register(StringTable.Get(10814), typeof(FontFamily), typeof(RealTimeChart),
            new PropertyMetadata(new FontFamily(StringTable.Get(10798))));


        /// <summary>
        /// Gets or sets the font size of the chart title.
        /// </summary>
        [System.ComponentModel.Category("Title")]
        [System.ComponentModel.Description("Gets or sets the font size of the chart title.")]
        public double TitleFontSize
        {
            get { return (double)GetValue(TitleFontSizeProperty); }
            set { SetValue(TitleFontSizeProperty, value); }
        }

        /// <summary>
        /// Identifies the TitleFontSize dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleFontSizeProperty =
            DependencyProperty.Register(StringTable.Get(10782), typeof(double), typeof(RealTimeChart),
            new PropertyMetadata(14.0));


        /// <summary>
        /// Gets or sets the horizontal alignment of the title.
        /// </summary>
        [System.ComponentModel.Category("Title")]
        [System.ComponentModel.Description("Gets or sets the horizontal alignment of the title.")]
        public HorizontalAlignment TitleHorizontalAlignment
        {
            get { return (HorizontalAlignment)GetValue(TitleHorizontalAlignmentProperty); }
            set { SetValue(TitleHorizontalAlignmentProperty, value); }
        }

        /// <summary>
        /// Identifies the TitleHorizontalAlignment dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleHorizontalAlignmentProperty =
            DependencyProperty.Register(StringTable.Get(10752), typeof(HorizontalAlignment), typeof(RealTimeChart),
            new PropertyMetadata(HorizontalAlignment.Center));


        /// <summary>
        /// Gets or sets the vertical alignment of the title.
        /// </summary>
        [System.ComponentModel.Category("Title")]
        [System.ComponentModel.Description("Gets or sets the vertical alignment of the title.")]
        public VerticalAlignment TitleVerticalAlignment
        {
            get { return (VerticalAlignment)GetValue(TitleVerticalAlignmentProperty); }
            set { SetValue(TitleVerticalAlignmentProperty, value); }
        }

        /// <summary>
        /// Identifies the TitleVerticalAlignment dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleVerticalAlignmentProperty =
            DependencyProperty.Register(StringTable.Get(10873), typeof(VerticalAlignment), typeof(RealTimeChart),
            new PropertyMetadata(VerticalAlignment.Center));


        /// <summary>
        /// Gets or sets the text of the chart title.
        /// </summary>
        [System.ComponentModel.Category("Title")]
        [System.ComponentModel.Description("Gets or sets the text of the chart title.")]
        public string TitleText
        {
            get { return (string)GetValue(TitleTextProperty); }
            set { SetValue(TitleTextProperty, value); }
        }

        /// <summary>
        /// Identifies the TitleText dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleTextProperty =
            DependencyProperty.Register(StringTable.Get(10832), typeof(string), typeof(RealTimeChart),
                new PropertyMetadata("RealTimeChart"));


        public double ScrollOffset
        {
            get { return (double)GetValue(ScrollOffsetProperty); }
            set { SetValue(ScrollOffsetProperty, value); }
        }
        /// <summary>
        /// Identifies the ScrollOffset dependency property.
        /// </summary>
        public static readonly DependencyProperty ScrollOffsetProperty =
            DependencyProperty.Register(StringTable.Get(10816), typeof(double), typeof(RealTimeChart),
                new PropertyMetadata(0.0));


        public int BitmapOffset
        {
            get { return (int)GetValue(BitmapOffsetProperty); }
            set { SetValue(BitmapOffsetProperty, value); }
        }
        /// <summary>
        /// Identifies the BitmapOffset dependency property.
        /// </summary>
        public static readonly DependencyProperty BitmapOffsetProperty =
            DependencyProperty.Register(StringTable.Get(11189), typeof(int), typeof(RealTimeChart),
                new PropertyMetadata(5));


        /// <summary>
        /// Gets or sets the major grid line spacing in X direction of the chart.
        /// </summary>
        public double MajorGridSizeX
        {
            get { return (double)GetValue(MajorGridSizeXProperty); }
            set { SetValue(MajorGridSizeXProperty, value); }
        }

        /// <summary>
        /// Identifies the MajorGridSizeX dependency property.
        /// </summary>
        public static readonly DependencyProperty MajorGridSizeXProperty =
            DependencyProperty.Register(StringTable.Get(11174), typeof(double), typeof(RealTimeChart),
                new PropertyMetadata(double.NaN));


        /// <summary>
        /// Gets or sets the minor grid line spacing in X direction of the chart.
        /// </summary>
        public double MinorGridSizeX
        {
            get { return (double)GetValue(MinorGridSizeXProperty); }
            set { SetValue(MinorGridSizeXProperty, value); }
        }

        /// <summary>
        /// Identifies the MinorGridSizeX dependency property.
        /// </summary>
        public static readonly DependencyProperty MinorGridSizeXProperty =
            DependencyProperty.Register(StringTable.Get(11177), typeof(double), typeof(RealTimeChart),
                new PropertyMetadata(double.NaN));


        /// <summary>
        /// Gets or sets the major grid line spacing in Y direction of the chart.
        /// </summary>
        public double MajorGridSizeY
        {
            get { return (double)GetValue(MajorGridSizeYProperty); }
            set { SetValue(MajorGridSizeYProperty, value); }
        }

        /// <summary>
        /// Identifies the MajorGridSizeY dependency property.
        /// </summary>
        public static readonly DependencyProperty MajorGridSizeYProperty =
            DependencyProperty.Register(StringTable.Get(11160), typeof(double), typeof(RealTimeChart),
                new PropertyMetadata(double.NaN));


        /// <summary>
        /// Gets or sets the minor grid line spacing in Y direction of the chart.
        /// </summary>
        public double MinorGridSizeY
        {
            get { return (double)GetValue(MinorGridSizeYProperty); }
            set { SetValue(MinorGridSizeYProperty, value); }
        }

        /// <summary>
        /// Identifies the MinorGridSizeY dependency property.
        /// </summary>
        public static readonly DependencyProperty MinorGridSizeYProperty =
            DependencyProperty.Register(StringTable.Get(11147), typeof(double), typeof(RealTimeChart),
                new PropertyMetadata(double.NaN));


        /// <summary>
        /// Gets or sets the stroke of the major grid lines.
        /// </summary>
        public Brush MajorGridStroke
        {
            get { return (Brush)GetValue(MajorGridStrokeProperty); }
            set { SetValue(MajorGridStrokeProperty, value); }
        }

        /// <summary>
        /// Identifies the MajorGridStroke dependency property.
        /// </summary>
        public static readonly DependencyProperty MajorGridStrokeProperty =
            DependencyProperty.Register(StringTable.Get(11258), typeof(Brush), typeof(RealTimeChart),
                new PropertyMetadata(System.Windows.Media.Brushes.LightGray));


        /// <summary>
        /// Gets or sets the stroke of the minor grid lines.
        /// </summary>
        public Brush MinorGridStroke
        {
            get { return (Brush)GetValue(MinorGridStrokeProperty); }
            set { SetValue(MinorGridStrokeProperty, value); }
        }

        /// <summary>
        /// Identifies the MinorGridStroke dependency property.
        /// </summary>
        public static readonly DependencyProperty MinorGridStrokeProperty =
            DependencyProperty.Register(StringTable.Get(11242), typeof(Brush), typeof(RealTimeChart),
                new PropertyMetadata(System.Windows.Media.Brushes.LightGray));


        /// <summary>
        /// Gets or sets the stroke thickness of the minor grid lines.
        /// </summary>
        public double MinorGridStrokeThickness
        {
            get { return (double)GetValue(MinorGridStrokeThicknessProperty); }
            set { SetValue(MinorGridStrokeThicknessProperty, value); }
        }

        /// <summary>
        /// Identifies the MinorGridStrokeThickness dependency property.
        /// </summary>
        public static readonly DependencyProperty MinorGridStrokeThicknessProperty =
            DependencyProperty.Register(StringTable.Get(11226), typeof(double), typeof(RealTimeChart),
                new PropertyMetadata(1.0));


        /// <summary>
        /// Gets or sets the stroke thickness of the major grid lines.
        /// </summary>
        public double MajorGridStrokeThickness
        {
            get { return (double)GetValue(MajorGridStrokeThicknessProperty); }
            set { SetValue(MajorGridStrokeThicknessProperty, value); }
        }

        /// <summary>
        /// Identifies the MajorGridStrokeThickness dependency property.
        /// </summary>
        public static readonly DependencyProperty MajorGridStrokeThicknessProperty =
            DependencyProperty.Register(StringTable.Get(11059), typeof(double), typeof(RealTimeChart),
                new PropertyMetadata(3.0));


        public Visibility TooltipVisibility
        {
            get { return (Visibility)GetValue(TooltipVisibilityProperty); }
            set { SetValue(TooltipVisibilityProperty, value); }
        }
        /// <summary>
        /// Identifies the TooltipVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty TooltipVisibilityProperty =
            DependencyProperty.Register(StringTable.Get(11048), typeof(Visibility), typeof(RealTimeChart),
                new PropertyMetadata(Visibility.Hidden));

        /// <summary>
        /// Reads and writes TooltipBackgroundProperty, whose default is White.
        /// </summary>
        public Brush FallbackTooltipBackground
        {
            get { return (Brush)GetValue(TooltipBackgroundProperty); }
            set { SetValue(TooltipBackgroundProperty, value); }
        }
        /// <summary>
        /// Identifies the TooltipBackground dependency property.
        /// </summary>
        public static readonly DependencyProperty TooltipBackgroundProperty =
            DependencyProperty.Register(StringTable.Get(11014), typeof(Brush), typeof(RealTimeChart),
                new PropertyMetadata(System.Windows.Media.Brushes.White));


        /// <summary>
        /// Gets or sets whether the tooltip is visible.
        /// </summary>
        /// <value>
        /// <c>true</c> if show tooltip; otherwise, <c>false</c>.
        /// </value>
        public bool ShowFallbackTooltip
        {
            // Backed by a plain field rather than a dependency property, so changes raise no
            // property-changed notification and cannot be bound. It starts as false.
            get { return tooltipVisible; }
            set { tooltipVisible = value; }
        }
        bool tooltipVisible;

        /// <summary>
        /// Registered without metadata, so the value is null until it is set, styled or bound.
        /// </summary>
        public Brush LegendBackground
        {
            get => (Brush)GetValue(LegendBackgroundProperty);
            set => SetValue(LegendBackgroundProperty, value);
        }
        public static readonly DependencyProperty LegendBackgroundProperty =
            DependencyProperty.Register(StringTable.Get(11132), typeof(Brush), typeof(RealTimeChart));

        /// <summary>
        /// Registered without metadata, so the value is null until it is set, styled or bound.
        /// </summary>
        public Brush LegendBorderBrush
        {
            get => (Brush)GetValue(LegendBorderBrushProperty);
            set => SetValue(LegendBorderBrushProperty, value);
        }
        public static readonly DependencyProperty LegendBorderBrushProperty =
            DependencyProperty.Register(StringTable.Get(11101), typeof(Brush), typeof(RealTimeChart));


        /// <summary>
        /// Gets or sets whether the crosshairs are visible.
        /// </summary>
        [System.ComponentModel.Category("Crosshairs")]
        [System.ComponentModel.Description("Gets or sets whether the crosshairs are visible.")]
        public bool ShowCrosshairs
        {
            get { return (bool)GetValue(ShowCrosshairsProperty); }
            set { SetValue(ShowCrosshairsProperty, value); }
        }

        /// <summary>
        /// Identifies the ShowCrosshairs dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowCrosshairsProperty =
            DependencyProperty.Register(StringTable.Get(10490), typeof(bool), typeof(RealTimeChart),
                new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets whether the chart should automatically scroll when
        /// provided data exceeds current max. value shown on axis.
        /// </summary>
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.Description("Gets or sets whether the chart should automatically scroll when provided data exceeds current max. value shown on axis.")]
        public bool FastScrollMode
        {
            get { return (bool)GetValue(FastScrollModeProperty); }
            // The cache is reset only when the value actually changes, and before the new value is
            // stored. A binding or a direct SetValue on FastScrollModeProperty bypasses this
            // setter and therefore skips the reset.
            set
            {
                if (value != FastScrollMode)
                {
                    // Before the template is applied, plotArea is null and there is no cache to
                    // reset.
                    if (plotArea != null)
                        plotArea.ResetCache();
                }

                SetValue(FastScrollModeProperty, value);
            }
        }
        /// <summary>
        /// Identifies the FastScrollMode dependency property.
        /// </summary>
        public static readonly DependencyProperty FastScrollModeProperty =
            DependencyProperty.Register(StringTable.Get(10477), typeof(bool), typeof(RealTimeChart),
            new PropertyMetadata(false));

        /// <summary>
        /// Backing delegate for YAxisClicked. It is null while there are no subscribers and is only
        /// changed through CompareExchange in the accessors.
        /// </summary>
        EventHandler<AxisEventArgs> axisClicked;

        /// <summary>
        /// Occurs when any YAxis is clicked.
        /// </summary>
        public event EventHandler<AxisEventArgs>YAxisClicked
        {
            // Lock-free subscribe: build the combined delegate from a snapshot and publish it only
            // if the field still holds that snapshot. If another thread swapped it in between,
            // CompareExchange returns the newer value and the loop retries on it.
            add
            {
                EventHandler<AxisEventArgs> eventHandler = axisClicked;
                while (true)
                {
                    EventHandler<AxisEventArgs> orig = eventHandler;
                    EventHandler<AxisEventArgs> val = (EventHandler<AxisEventArgs>)Delegate.Combine(orig, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref axisClicked, val, orig);
                    if (eventHandler == orig)
                        return;
                }
            }
            // Same retry scheme as add. Removing a handler that was never subscribed leaves the
            // field unchanged, and the first CompareExchange succeeds.
            remove
            {
                EventHandler<AxisEventArgs> eventHandler = axisClicked;
                while (true)
                {
                    EventHandler<AxisEventArgs> orig = eventHandler;
                    EventHandler<AxisEventArgs> val = (EventHandler<AxisEventArgs>)Delegate.Remove(orig, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref axisClicked, val, orig);
                    if (eventHandler == orig)
                        return;
                }
            }
        }

        /// <summary>
        /// Raises the PreviewMouseDown event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            // PreviewMouseDown tunnels from the chart down, so this runs before any child element
            // sees the press. The event is not marked handled, and the click still reaches the
            // axis renderer.
            base.OnPreviewMouseDown(e);

            // Only a press whose original source is the AxisRenderer itself counts as an axis
            // click. A press on an element nested inside the renderer has a different
            // OriginalSource and raises nothing.
            AxisRenderer axisRenderer = e.OriginalSource as AxisRenderer;
            if (axisRenderer != null)
            {
                // The event always reports the renderer's YAxis, whichever Y collection that axis
                // belongs to.
                if (axisClicked != null)
                    axisClicked(this, new AxisEventArgs() { Axis = axisRenderer.YAxis });
            }
        }

        /// <summary>
        /// With no Y axes, the length falls back to 100. Otherwise only the first Y axis is
        /// consulted, and Y2 axes never affect this value.
        /// </summary>
        internal double YLength
        {
            get
            {
                double result = 100;
                if (YAxisCollection.Count > 0)
                    result = YAxisCollection[0].Length;
                return result;
            }
        }

        /// <summary>
        /// Gets or sets whether all channels share one plot area (true) or each has its own band.
        /// Every Y axis follows the setting.
        /// </summary>
        public bool OverlayChannels
        {
            get { return (bool)GetValue(OverlayChannelsProperty); }
            set { SetValue(OverlayChannelsProperty, value); }
        }

        /// <summary>
        /// Identifies the OverlayChannels dependency property.
        /// </summary>
        public static readonly DependencyProperty OverlayChannelsProperty =
            DependencyProperty.Register("OverlayChannels", typeof(bool), typeof(RealTimeChart),
            new PropertyMetadata(true, OnOverlayChannelsChanged));

        private static void OnOverlayChannelsChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            foreach (Axis axis in ((RealTimeChart)source).YAxisCombinedCollection)
                axis.OverlayChannels = (bool)e.NewValue;
        }

        /// <summary>
        /// The Y axes followed by the Y2 axes, as stacked channels show them in one column.
        /// </summary>
        public YAxisCollection YAxisCombinedCollection
        {
            get
            {
                YAxisCollection axes = new YAxisCollection();
                foreach (Axis axis in YAxisCollection)
                    axes.Add(axis);
                foreach (Axis axis in Y2AxisCollection)
                    axes.Add(axis);
                return axes;
            }
        }

        /// <summary>
        /// The Direct3D render form drawing this chart's channels, when one is hosted with it; the
        /// area selection is made there.
        /// </summary>
        public PlotAreaRenderForm RenderForm { get; set; }

        public bool IsAreaSelectionActive
        {
            get { return (RenderForm != null) && RenderForm.IsAreaSelectionActive; }
        }

        public int AreaSelectionSeriesId
        {
            get { return (RenderForm != null) ? RenderForm.AreaSelectionSeriesId : 0; }
        }

        /// <summary>Initializes a new instance of the RealTimeChart class
        /// that is not bound to a control.
        /// </summary>
        public RealTimeChart()
            : base()
        {
            // Design mode is read once, at construction. IsDesignMode does not follow later
            // changes of the designer property.
            isDesignMode = System.ComponentModel.DesignerProperties.GetIsInDesignMode(this);

            XAxis = new Axis();
            YAxisCollection = new YAxisCollection();
            Y2AxisCollection = new YAxisCollection();
            // The registered defaults for these collections are single objects shared by every
            // RealTimeChart. Assigning fresh instances here gives each chart its own axes and
            // series, so adding to one chart never shows up in another.
            SeriesCollection = new SeriesCollection();

            // These are set as local values, which outrank style setters in WPF, so a Style or
            // theme cannot change the grid sizes, strokes or thicknesses below. Only an explicit
            // assignment or binding on the instance can.
            MajorGridSizeX = 200;
            MajorGridSizeY = 100;
            MinorGridSizeX = 20;
            MinorGridSizeY = 20;

            // Both strokes share the same frozen system brush, which already matches the
            // registered defaults but is now stored as a local value.
            MajorGridStroke = MinorGridStroke = System.Windows.Media.Brushes.LightGray;
            // Major lines are drawn at 3 and minor lines at 1, which repeats the registered
            // defaults as local values.
            MajorGridStrokeThickness = 3;
            MinorGridStrokeThickness = 1;
            TooltipDistance = 15;             
        }

        /// <summary>
        /// Overriding DefaultStyleKey makes WPF look up the theme style keyed by RealTimeChart.
        /// That style has to supply the template containing the legend, plotArea and toolTipPanel
        /// parts.
        /// </summary>
        static RealTimeChart()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RealTimeChart), new FrameworkPropertyMetadata(typeof(RealTimeChart)));
            // Background defaults to White for every chart unless a style or local value overrides
            // it.
            BackgroundProperty.OverrideMetadata(typeof(RealTimeChart), new FrameworkPropertyMetadata(Brushes.White));
        }

        /// <summary>
        /// Commits all pending data points to the chart.
        /// Can be used to forcibly draw data points that went past the visible area.
        /// </summary>
        /// <seealso cref="Plot.Add(double)"/>
        /// <seealso cref="Plot.Add(double, double)"/>
        public void Commit()
        {
            // Does nothing until the template has been applied and the plotArea part exists.
            if (plotArea != null)
                plotArea.Commit();
        }

        /// <summary>
        /// Like Commit(), but passes minAddedX on to the plot area. It is a no-op before the
        /// template is applied.
        /// </summary>
        public void Commit(double minAddedX)
        {
            if (plotArea != null)
                plotArea.Commit(minAddedX);
        }

        /// <summary>
        /// Commits from the X axis origin starting at startIndex, passing true for the third
        /// argument. It is a no-op before the template is applied.
        /// </summary>
        public void Commit(int startIndex)
        {
            if (plotArea != null)
                plotArea.Commit(XAxis.Origin, startIndex, true);
        }


        /// <summary>
        /// The cache is reset first and then recommitted from the X axis origin. Committing before
        /// the reset would redraw from stale cached content.
        /// </summary>
        public void ClearCache()
        {
            if (plotArea != null)
            {
                plotArea.ResetCache();
                // Uses -1 as the start index and false for the final argument, unlike Commit(int),
                // which passes the caller's index and true.
                plotArea.Commit(XAxis.Origin, -1, false);
            }
        }

        Legend legend;
        /// <summary>
        /// Null until OnApplyTemplate finds a PlotArea part named "plotArea". Every public
        /// operation that uses it checks for null first.
        /// </summary>
        PlotArea plotArea;

        /// <summary>
        /// Called when the template is applied to the chart.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Each part is looked up by name and cast with as. A missing part or one of the wrong
            // type leaves the field null, and every method that depends on plotArea then does
            // nothing.
            base.OnApplyTemplate();

            legend = GetTemplateChild("legend") as Legend;
            plotArea = GetTemplateChild("plotArea") as PlotArea;
            object toolTip = GetTemplateChild("toolTipPanel");
            // The plot area reaches chart settings through this back-reference, so it is set as
            // soon as the part is found.
            if (plotArea != null)
                plotArea.Chart = this;
        }
    }

    /// <summary>
    /// Carries the Y axis whose renderer received the mouse press in YAxisClicked.
    /// </summary>
    public class AxisEventArgs : EventArgs
    {
        public Axis Axis
        {
            get { return axis; }
            set { axis = value; }
        }
        Axis axis;
    }
}
