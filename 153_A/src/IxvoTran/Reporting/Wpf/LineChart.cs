using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using IxvoTran.Charting.Wpf;

namespace IxvoTran.Reporting.Wpf
{
	/// <summary>
	/// Represents a line chart that can be rendered in Wpf report.
	/// </summary>
	/// <remarks>
	/// Add a LineChart element to an existing Report object in the visual form designer
	/// to create a line chart. To load line chart instance from an xml file use the
	/// <see cref="Report.Load(string)"/> method. The example below may also help:
	/// <code><![CDATA[LineChart lineChart = new IxvoTran.Reporting.Wpf.LineChart();
	/// lineChart.DataSource = inventoryTable;
	/// 
	/// lineChart.Width = 8.5 % MeasureUnit.Inch;
	/// lineChart.Height = 2.4 % MeasureUnit.Inch;
	/// 
	/// lineChart.BorderStrokeThickness = new Thickness(0);
	/// lineChart.Margin = 0.2 % MeasureUnit.Inch;
	/// 
	/// lineChart.Title = "Products on Stock";
	/// lineChart.TitleVisibility = Visibility.Visible;
	/// lineChart.TitleMargin = new Thickness(0, 8, 0, 8);
	/// 
	/// lineChart.ChartStrokeThickness = 3;
	/// lineChart.ScatterSize = 10;
	/// 
	/// AxisSettings axisSettings = new AxisSettings();
	/// axisSettings.Stroke = new SolidColorBrush(Color.FromRgb(0x80, 0x80, 0x80));
	/// lineChart.XAxisSettings = axisSettings;
	/// lineChart.YAxisSettings = axisSettings;
	/// 
	/// System.Collections.Generic.List&lt;string&gt; legendLabels;
	/// legendLabels = new System.Collections.Generic.List&lt;string&gt;();
	/// legendLabels.Add("Drinks");
	/// legendLabels.Add("Bakery");
	/// legendLabels.Add("Beverages");
	/// legendLabels.Add("Fruits");
	/// legendLabels.Add("Confectionery");
	/// legendLabels.Add("Meat & Fish");
	/// lineChart.LegendLabels = legendLabels;
	/// 
	/// BrushCollection brushes = new BrushCollection();
	/// brushes.Add(new SolidColorBrush(Color.FromRgb(0x40, 0x40, 0x40)));
	/// brushes.Add(new SolidColorBrush(Color.FromRgb(0xA0, 0x80, 0x60)));
	/// brushes.Add(new SolidColorBrush(Color.FromRgb(0x20, 0x68, 0x80)));
	/// brushes.Add(new SolidColorBrush(Color.FromRgb(0x13, 0x60, 0x2D)));
	/// brushes.Add(new SolidColorBrush(Color.FromRgb(0xC2, 0x52, 0x1A)));
	/// brushes.Add(new SolidColorBrush(Color.FromRgb(0x98, 0x8A, 0x78)));
	/// lineChart.Brushes = brushes;
	/// 
	/// lineChart.XLabels = "Month";
	/// lineChart.YLabels = "Product";
	/// lineChart.XData = "Month";
	/// lineChart.YData = "Drinks, Bakery, Beverages, Fruits, Confectionery, Meat & Fish";
	/// 
	/// group1.Children.Add(lineChart);
	/// ]]></code>
	/// </remarks>
	public class LineChart : AxesChart
	{
		private static readonly Type tp = typeof(LineChart);

		/// <summary>
		/// Identifies the LineType dependency property.
		/// </summary>
		public static readonly DependencyProperty LineTypeProperty =
			DependencyProperty.Register("LineType", typeof(LineType), tp,
				new PropertyMetadata(LineType.Line));

		/// <summary>
		/// Identifies the ScatterType dependency property.
		/// </summary>
		public static readonly DependencyProperty ScatterTypeProperty =
			DependencyProperty.Register("ScatterType", typeof(ScatterType), tp,
				new PropertyMetadata(ScatterType.Circle));

		/// <summary>
		/// Identifies the ScatterSize dependency property.
		/// </summary>
		public static readonly DependencyProperty ScatterSizeProperty =
			DependencyProperty.Register("ScatterSize", typeof(double), tp,
				new PropertyMetadata(8d));

		/// <summary>
		/// Gets or sets the type of the line chart.
		/// </summary>
		[Category("Appearance"), Description("The type of the line chart.")]
		public LineType LineType
		{
			get { return (LineType)GetValue(LineTypeProperty); }
			set { SetValue(LineTypeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the scatter type of the line chart.
		/// </summary>
		[Category("Appearance"), Description("The scatter type of the line chart.")]
		public ScatterType ScatterType
		{
			get { return (ScatterType)GetValue(ScatterTypeProperty); }
			set { SetValue(ScatterTypeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the size of the scatter elements in the chart.
		/// </summary>
		[Category("Appearance"), Description("The size of the scatter elements in the chart.")]
		public double ScatterSize
		{
			get { return (double)GetValue(ScatterSizeProperty); }
			set { SetValue(ScatterSizeProperty, value); }
		}

		/// <summary>
		/// Identifies the PlotAreaMargin dependency property.
		/// </summary>
		public static readonly DependencyProperty PlotAreaMarginProperty =
			DependencyProperty.Register("PlotAreaMargin", typeof(Thickness), tp,
				new PropertyMetadata(new Thickness(0)));

		/// <summary>
		/// Gets or sets the thickness of the area around the chart's plot area.
		/// </summary>
		public Thickness PlotAreaMargin
		{
			get { return (Thickness)GetValue(PlotAreaMarginProperty); }
			set { SetValue(PlotAreaMarginProperty, value); }
		}

		/// <summary>
		/// Identifies the Foreground dependency property.
		/// </summary>
		public static readonly DependencyProperty ForegroundProperty =
			DependencyProperty.Register("Foreground", typeof(Brush), tp,
				new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets a brush that paints chart title and plot area title.
		/// </summary>
		public Brush Foreground
		{
			get { return (Brush)GetValue(ForegroundProperty); }
			set { SetValue(ForegroundProperty, value); }
		}

		/// <summary>
		/// Identifies the GridFill dependency property.
		/// </summary>
		public static readonly DependencyProperty GridFillProperty =
			DependencyProperty.Register("GridFill", typeof(Brush), tp,
			new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the filling of the grid.
		/// </summary>
		/// <remarks>
		/// The actual value applied to the line chart is omitted if it is null.
		/// </remarks>
		public Brush GridFill
		{
			get { return (Brush)GetValue(GridFillProperty); }
			set { SetValue(GridFillProperty, value); }
		}

		/// <summary>
		/// Identifies the GridStroke dependency property.
		/// </summary>
		public static readonly DependencyProperty GridStrokeProperty =
			DependencyProperty.Register("GridStroke", typeof(Brush), tp,
			new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the stroke of the grid.
		/// </summary>
		/// <remarks>
		/// The actual value applied to the line chart is omitted if it is null.
		/// </remarks>
		public Brush GridStroke
		{
			get { return (Brush)GetValue(GridStrokeProperty); }
			set { SetValue(GridStrokeProperty, value); }
		}

		/// <summary>
		/// Identifies the PlotAreaStroke dependency property.
		/// </summary>
		public static readonly DependencyProperty PlotAreaStrokeProperty =
			DependencyProperty.Register("PlotAreaStroke", typeof(Brush), tp,
			new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the brush that strokes the plot area.
		/// </summary>
		public Brush PlotAreaStroke
		{
			get { return (Brush)GetValue(PlotAreaStrokeProperty); }
			set { SetValue(PlotAreaStrokeProperty, value); }
		}

		/// <summary>
		/// Identifies the PlotAreaStrokeThickness dependency property.
		/// </summary>
		public static readonly DependencyProperty PlotAreaStrokeThicknessProperty =
			DependencyProperty.Register("PlotAreaStrokeThickness", typeof(Thickness), tp,
				new PropertyMetadata(new Thickness(0)));

		/// <summary>
		/// Gets or sets the thickness of the chart's plot area stroke.
		/// </summary>
		public Thickness PlotAreaStrokeThickness
		{
			get { return (Thickness)GetValue(PlotAreaStrokeThicknessProperty); }
			set { SetValue(PlotAreaStrokeThicknessProperty, value); }
		}

		/// <summary>
		/// Identifies the PlotAreaFill dependency property.
		/// </summary>
		public static readonly DependencyProperty PlotAreaFillProperty =
			DependencyProperty.Register("PlotAreaFill", typeof(Brush), tp,
				new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the brush that fills the plot area.
		/// </summary>
		public Brush PlotAreaFill
		{
			get { return (Brush)GetValue(PlotAreaFillProperty); }
			set { SetValue(PlotAreaFillProperty, value); }
		}

		/// <summary>
		/// Identifies the XAxisSettings dependency property.
		/// </summary>
		public static readonly DependencyProperty XAxisSettingsProperty =
			DependencyProperty.Register("XAxisSettings", typeof(AxisSettings), tp,
				new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets axis settings associated with line chart's X-Axis.
		/// </summary>
		public AxisSettings XAxisSettings
		{
			get { return (AxisSettings)GetValue(XAxisSettingsProperty); }
			set { SetValue(XAxisSettingsProperty, value); }
		}

		/// <summary>
		/// Identifies the YAxisSettings dependency property.
		/// </summary>
		public static readonly DependencyProperty YAxisSettingsProperty =
			DependencyProperty.Register("YAxisSettings", typeof(AxisSettings), tp,
				new PropertyMetadata(null));
		/// <summary>
		/// Gets or sets axis settings associated with line chart's Y-Axis.
		/// </summary>
		public AxisSettings YAxisSettings
		{
			get { return (AxisSettings)GetValue(YAxisSettingsProperty); }
			set { SetValue(YAxisSettingsProperty, value); }
		}

		/// <summary>
		/// Identifies the LegendLabels dependency property.
		/// </summary>
		public static readonly DependencyProperty LegendLabelsProperty =
			DependencyProperty.Register("LegendLabels", typeof(IList), tp,
				new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the collection of the names of the legend items in the line chart.
		/// </summary>
		public IList LegendLabels
		{
			// A null value leaves the legend labels unset when rendering.
			get { return (IList)GetValue(LegendLabelsProperty); }
			set { SetValue(LegendLabelsProperty, value); }
		}


		/// <summary>
		/// Identifies the LegendOrientation dependency property.
		/// </summary>
		public static readonly DependencyProperty LegendOrientationProperty =
			DependencyProperty.Register("LegendOrientation", typeof(Orientation), tp,
				new PropertyMetadata(Orientation.Vertical));

		/// <summary>
		/// Gets or sets the orientation of the legend items in the line chart.
		/// </summary>
		public Orientation LegendOrientation
		{
			get { return (Orientation)GetValue(LegendOrientationProperty); }
			set { SetValue(LegendOrientationProperty, value); }
		}

		/// <summary>
		/// Identifies the LegendDock dependency property.
		/// </summary>
		public static readonly DependencyProperty LegendDockProperty =
			DependencyProperty.Register("LegendDock", typeof(Dock?), tp,
				new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the dock of the legend items in the line chart.
		/// </summary>
		public Dock? LegendDock
		{
			// A null value leaves the legend dock unset when rendering.
			get { return (Dock?)GetValue(LegendDockProperty); }
			set { SetValue(LegendDockProperty, value); }
		}

		/// <summary>
		/// Creates default instance of the LineChart class.
		/// </summary>
		public LineChart()
			: base()
		{
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="e">The object to duplicate.</param>
		internal LineChart(LineChart e)
			: base(e)
		{
			// Copy all properties
			this.LineType = e.LineType;
			this.ScatterType = e.ScatterType;
			this.ScatterSize = e.ScatterSize;
			this.Foreground = e.Foreground;
			this.GridStroke = e.GridStroke;
			this.GridFill = e.GridFill;
			this.PlotAreaMargin = e.PlotAreaMargin;
			this.PlotAreaStroke = e.PlotAreaStroke;
			this.PlotAreaStrokeThickness = e.PlotAreaStrokeThickness;
			this.PlotAreaFill = e.PlotAreaFill;
			// Brushes, axis settings and legend labels are assigned by reference, so the copy
			// shares these objects with e.
			this.XAxisSettings = e.XAxisSettings;
			this.YAxisSettings = e.YAxisSettings;
			this.LegendLabels = e.LegendLabels;
			this.LegendOrientation = e.LegendOrientation;
			this.LegendDock = e.LegendDock;
		}

		/// <summary>
		/// Renders the line chart.
		/// </summary>
		/// <param name="bounds">The rectangle bounds of the chart report element.</param>
		/// <param name="context">The render context.</param>
		/// <remarks>
		/// The method renders the line chart within the specified bounds aka rectangle in the Report screen.
		/// </remarks>
		internal override void Render(Rect bounds, RenderTargetContext context)
		{
			// Only a CollectionView is accepted here. A data context whose default view is not a
			// CollectionView leaves items null, and the element draws nothing.
			CollectionView items = CollectionViewSource.GetDefaultView(DataContext) as CollectionView;

			if (items == null)
			{
				return;
			}

			// A new library chart is built on every render, so no state carries over between
			// renders.
			IxvoTran.Charting.Wpf.LineChart chart = new IxvoTran.Charting.Wpf.LineChart();

			chart.SnapsToDevicePixels = true;
			chart.DataSource = items;
			// The chart is sized to the element bounds so its layout matches the area it is later
			// rendered into.
			chart.Width = bounds.Width;
			chart.Height = bounds.Height;

			chart.Background = Background;
			chart.BorderBrush = BorderBrush;
			chart.BorderThickness = BorderThickness;

			// The inner chart's title is always cleared and collapsed, so this element's Title and
			// TitleVisibility settings are not applied here.
			chart.CornerRadius = new CornerRadius(0);
			chart.HorizontalContentAlignment = HorizontalAlignment.Center;
			chart.VerticalContentAlignment = VerticalAlignment.Center;
			chart.Title = "";
			chart.TitleVisibility = Visibility.Collapsed;
			chart.TitleMargin = new Thickness(0);

			chart.PlotAreaMargin = PlotAreaMargin;

			// When a brush property is null, the library chart keeps its own default for it.
			if (Foreground != null)
				chart.Foreground = Foreground;

			if (GridFill != null)
				chart.GridFills = new List<Brush>() { GridFill };

			if (GridStroke != null)
			{
				// Existing grid strokes are cleared so the single GridStroke brush is the only one
				// used.
				chart.GridStrokes.Clear();
				chart.GridStrokes.Add(GridStroke);
			}

			if (PlotAreaStroke != null)
				chart.PlotAreaStroke = PlotAreaStroke;
			// The thickness is applied even when PlotAreaStroke is null.
			chart.PlotAreaStrokeThickness = PlotAreaStrokeThickness;

			if (PlotAreaFill != null)
				chart.PlotAreaFill = PlotAreaFill;

			Axis xAxis = new Axis();
			xAxis.LabelPath = XLabels;
			xAxis.LabelType = XLabelType;
			xAxis.Interval = XInterval;

			xAxis.Title = "";

			// The axis range is overridden only when a limit is set. A null limit keeps the axis's
			// own default.
			if (XMinValue != null)
				xAxis.MinValue = (double)XMinValue;

			if (XMaxValue != null)
				xAxis.MaxValue = (double)XMaxValue;

			if (XAxisSettings != null)
			{
				xAxis.StrokeThickness = XAxisSettings.StrokeThickness;
				xAxis.Stroke = XAxisSettings.Stroke;
				xAxis.Tick = XAxisSettings.Tick;

				// Label alignments are copied only when set. The other settings below are copied
				// as they are, including null values.
				if (XAxisSettings.HorizontalLabelAlignment != null)
					xAxis.HorLabelAlignment = XAxisSettings.HorizontalLabelAlignment;

				if (XAxisSettings.VerticalLabelAlignment != null)
					xAxis.VertLabelAlignment = XAxisSettings.VerticalLabelAlignment;
				xAxis.CustomLabelPosition = XAxisSettings.CustomLabelPosition;
				xAxis.LabelFormat = XAxisSettings.LabelFormat;
				xAxis.LabelOffset = XAxisSettings.LabelOffset;
				xAxis.ValueFormat = XAxisSettings.ValueFormat;
			}

			// Label font comes from the report font settings resolved for this element, not from
			// the axis settings.
			xAxis.LabelFontFamily = Report.GetFontFamily(this);
			xAxis.LabelFontSize = Report.GetFontSize(this);

			// The default axes are replaced by exactly one X axis.
			chart.XAxes.Clear();
			chart.XAxes.Add(xAxis);

			Axis yAxis = new Axis();
			yAxis.LabelPath = YLabels;
			yAxis.LabelType = YLabelType;
			yAxis.Interval = YInterval;

			yAxis.Title = "";

			if (YMinValue != null)
				yAxis.MinValue = (double)YMinValue;

			if (YMaxValue != null)
				yAxis.MaxValue = (double)YMaxValue;

			if (YAxisSettings != null)
			{
				yAxis.StrokeThickness = YAxisSettings.StrokeThickness;
				yAxis.Stroke = YAxisSettings.Stroke;
				yAxis.Tick = YAxisSettings.Tick;

				if (YAxisSettings.HorizontalLabelAlignment != null)
					yAxis.HorLabelAlignment = YAxisSettings.HorizontalLabelAlignment;

				if (YAxisSettings.VerticalLabelAlignment != null)
					yAxis.VertLabelAlignment = YAxisSettings.VerticalLabelAlignment;
				yAxis.CustomLabelPosition = YAxisSettings.CustomLabelPosition;
				yAxis.LabelFormat = YAxisSettings.LabelFormat;
				yAxis.LabelOffset = YAxisSettings.LabelOffset;
				yAxis.ValueFormat = YAxisSettings.ValueFormat;
			}

			yAxis.LabelFontFamily = Report.GetFontFamily(this);
			yAxis.LabelFontSize = Report.GetFontSize(this);

			// The default axes are replaced by exactly one Y axis.
			chart.YAxes.Clear();
			chart.YAxes.Add(yAxis);

			// Clearing first means the chart holds only the series built below.
			chart.Series.Clear();

			// Prepare data
			List<double> xData;
			// Ordinal X positions start at 1. For example, 12 rows give 1, 2, …, 12. A series uses
			// these only when its X path is empty.
			xData = new List<double>();
			for (int i = 1; i <= items.Count; ++i)
				xData.Add((double)i);

			// yData holds the paths split from XData, and xDataPath holds the paths split from
			// YData. The number of series follows YData.
			List<string> yData;
			yData = new List<string>();
			// Paths may be separated by ',' or ';'. For example, "Drinks, Bakery;Fruits" gives
			// three entries. A null XData yields one empty path.
			if (XData != null)
				yData.AddRange(XData.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries));
			if (yData.Count == 0)
				yData.Add("");

			for (int i = 0; i < yData.Count; ++i)
			{
				// Trimming follows the split, so an entry made only of spaces survives
				// RemoveEmptyEntries and then becomes "".
				yData[i] = yData[i].Trim();
			}

			List<string> xDataPath;
			xDataPath = new List<string>();
			// A null YData yields one empty path, so there is always at least one series.
			if (YData != null)
				xDataPath.AddRange(YData.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries));
			else
				xDataPath.Add("");

			for (int i = 0; i < xDataPath.Count; ++i)
			{
				xDataPath[i] = xDataPath[i].Trim();
			}

			chart.LineType = LineType;
			for (int i = 0; i < xDataPath.Count; ++i)
			{
				// Add new line series
				IxvoTran.Charting.Wpf.LineSeries series;
				series = new IxvoTran.Charting.Wpf.LineSeries();

				// Add data to the series

				// Prepare x-data to pass to axes series
				series.XData.Clear();
				// Series i takes the i-th X path, or the first one when there are fewer X paths
				// than Y paths. With XData "Month" and six Y fields, all six series use "Month".
				series.XDataPath = (i < yData.Count) ? yData[i] : yData[0];
				// An empty X path means the series is plotted against the row ordinals instead of
				// a bound field.
				if (series.XDataPath == "")
					series.XData = new System.Windows.Media.DoubleCollection(xData);

				// Prepare y-data to pass to axes series
				series.YData.Clear();
				series.YDataPath = xDataPath[i];

				// Set the appearance properties of the series
				if (LineType == Charting.Wpf.LineType.Line)
				{
					// For curves each series gets a single stroke, and brushes are cycled by
					// index. With 6 series and 4 brushes, series 4 uses brush 0 and series 5 uses
					// brush 1. An empty or null Brushes falls back to ChartBrush.
					if (Brushes != null && Brushes.Count > 0)
						series.Strokes.Add((Brush)Brushes[i % Brushes.Count]);
					else
						series.Strokes.Add(ChartBrush);
				}
				else
				{
					// Set filling for the series
					if (Brushes != null)
					{
						// For other line types every brush is added as a fill to each series,
						// paired with one ChartStroke per brush so fills and strokes keep equal
						// counts. A non-null but empty Brushes adds neither.
						for (int brushIndex = 0; brushIndex < Brushes.Count; ++brushIndex)
						{
							series.Fills.Add((Brush)Brushes[brushIndex]);
							series.Strokes.Add(ChartStroke);
						}
					}
					else
					{
						series.Fills.Add(ChartBrush);
						series.Strokes.Add(ChartStroke);
					}
				}

				// Round caps and joins are applied to every series.
				series.StrokeStartLineCap = PenLineCap.Round;
				series.StrokeLineJoin = PenLineJoin.Round;
				series.StrokeEndLineCap = PenLineCap.Round;
				series.StrokeThickness = ChartStrokeThickness;

				series.LabelFontFamily = Reporting.Wpf.Report.GetFontFamily(this);
				series.LabelBackground = LabelBackground;

				series.ScatterType = ScatterType;
				series.ScatterSize = ScatterSize;
				// Scatter markers always use ChartBrush and ChartStroke, whatever brushes the
				// series lines use.
				series.ScatterFills = new BrushCollection();
				series.ScatterFills.Add(ChartBrush);
				series.ScatterStrokes = new BrushCollection();
				series.ScatterStrokes.Add(ChartStroke);
				series.ScatterStrokeThickness = ChartStrokeThickness;

				// Add the series to the chart
				chart.Series.Add(series);
			}

			// Set the appearance properties of the series legend
			SeriesLegend legend = new SeriesLegend();

			// Set the layout properties of the series legend
			if (LegendDock != null)
				LayoutPanel.SetDock(legend, (Dock)LegendDock);

			// The legend receives its own collection built from Brushes. A null Brushes gives an
			// empty legend brush list.
			BrushCollection brushes = new BrushCollection();
			if (Brushes != null)
			{
				foreach (Brush brush in Brushes)
					brushes.Add((Brush)brush);
			}

			legend.BrushesSource = brushes;
			// A null LegendLabels leaves the legend's label source unset.
			if (LegendLabels != null)
				legend.LabelsSource = LegendLabels;

			legend.HorizontalAlignment = HorizontalAlignment.Center;
			legend.VerticalContentAlignment = VerticalAlignment.Center;
			legend.Orientation = LegendOrientation;
			legend.FontFamily = Report.GetFontFamily(this);
			legend.FontSize = Report.GetFontSize(this);

			chart.Legends.Add(legend);

			bool render = true;
			// When the element belongs to a report, TryPrerender may swap the render target, and a
			// false result suppresses drawing. Without a report, the chart is rendered directly.
			UIElement renderTarget = chart;
			if (this.Report != null)
				render = this.Report.TryPrerender(this, renderTarget, RectExtensions.GetSize(bounds), out renderTarget);

			// The target is placed at the top-left corner of the bounds.
			if (render)
				context.RenderTarget.Render(renderTarget, bounds.Left, bounds.Top);
		}

		/// <summary>
		/// Creates deep copy of the regular chart element, including all properties.
		/// </summary>
		/// <returns>Returns deep copy of the element.</returns>
		internal override Chart CreateCopy()
		{
			// The copy is made through the copy constructor, so any property added to this class
			// must also be copied there.
			return new LineChart(this);
		}
	}

	/// <summary>
	/// Represents a geometric location in two-dimensional space.
	/// Replaces System.Drawing.Point as it is not available in WPF.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(LocationTypeConverter))]
	public struct Location
	{
		/// <summary>
		/// Represents an empty location.
		/// </summary>
		public static readonly Location Empty;

		static Location()
		{
			// Empty is the default value: zero coordinates and default(MeasureUnit) for both
			// units.
			Empty = new Location();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="IxvoTran.Reporting.Wpf.Location"/> structure.
		/// </summary>
		/// <param name="x">The x-coordinate of the Location.</param>
		/// <param name="y">The y-coordinate of the Location.</param>
		public Location(double x, double y)
		{
			this.x = x;
			// This constructor always uses WpfPoint as the unit for both coordinates.
			this.xUnit = MeasureUnit.WpfPoint;
			this.y = y;
			this.yUnit = MeasureUnit.WpfPoint;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="IxvoTran.Reporting.Wpf.Location"/> structure.
		/// </summary>
		/// <param name="x">The x-coordinate of the new location.</param>
		/// <param name="xUnit">The units of the x-coordinate.</param>
		/// <param name="y">The y-coordinate of the new location.</param>
		/// <param name="yUnit">The units of the y-coordinate.</param>
		public Location(double x, MeasureUnit xUnit, double y, MeasureUnit yUnit)
		{
			this.x = x;
			this.xUnit = xUnit;
			this.y = y;
			this.yUnit = yUnit;
		}

		/// <summary>
		/// Tests whether obj is a Location structure with the same x- and y-coordinates as this Location structure.
		/// </summary>
		/// <param name="obj">The Object to test.</param>
		/// <returns>This method returns true if obj is a Location structure and its X and Y properties are equal to the X and Y properties of this Location structure; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			if (!(obj is Location))
				return false;

			// Coordinates count as equal within 0.00001, so 1.000004 equals 1.0. Both units must
			// also match exactly.
			Location comp = (Location)obj;
			// Note value equality
			if (Math.Abs(comp.X - this.x) < 0.00001)
				if (Math.Abs(comp.Y - this.y) < 0.00001)
					if (comp.XUnit == this.xUnit && comp.YUnit == this.yUnit)
						return comp.GetType().Equals(this.GetType());
			return false;
		}

		/// <summary>
		/// Returns a hash code.
		/// </summary>
		/// <returns>A 32-bit signed integer hash code.</returns>
		public override int GetHashCode()
		{
			// Coordinates are compared with a tolerance in Equals, so only the units are hashed.
			return EqualityComparer<MeasureUnit>.Default.GetHashCode(xUnit) ^ (EqualityComparer<MeasureUnit>.Default.GetHashCode(yUnit) * 31);
		}

		/// <summary>
		/// Returns a System.String that represents the current Location.
		/// </summary>
		/// <returns>A System.String that represents the current Location.</returns>
		public override string ToString()
		{
			LocationTypeConverter converter = new LocationTypeConverter();
			if (converter != null)
				if (converter.CanConvertTo(typeof(string)))
					return converter.ConvertTo(this, typeof(string)) as string;
			return String.Format(System.Globalization.CultureInfo.InvariantCulture, "{X={0}, Y={1}}", new object[] { this.X, this.Y });
		}

		/// <summary>
		/// Translates a Location by a given Dimension.
		/// </summary>
		/// <param name="location">The Location to translate.</param>
		/// <param name="dimension">The Dimension that specifies the translation.</param>
		/// <returns>The translated Location.</returns>
		public static Location operator +(Location location, Dimension dimension)
		{
			return Location.Add(location, dimension);
		}

		/// <summary>
		/// Translates a Location by the negative of a given Dimension.
		/// </summary>
		/// <param name="location">The Location to translate.</param>
		/// <param name="dimension">The Dimension that specifies the translation.</param>
		/// <returns>The translated Location.</returns>
		public static Location operator -(Location location, Dimension dimension)
		{
			return Location.Subtract(location, dimension);
		}
		
		/// <summary>
		/// Tests whether two Location structures are equal.
		/// </summary>
		/// <param name="left">A Location to test for equality.</param>
		/// <param name="right">A Location to test for equality.</param>
		/// <returns>true if left and right are equal, otherwise false.</returns>
		public static bool operator ==(Location left, Location right)
		{
			// Unlike Equals, this operator compares coordinates only and ignores units. Locations
			// in different units with the same numbers compare equal here.
			return Math.Abs(left.X - right.X) < 0.00001 && Math.Abs(left.Y - right.Y) < 0.00001;
		}

		/// <summary>
		/// Tests whether two Location structures are different.
		/// </summary>
		/// <param name="left">A Location to test for inequality.</param>
		/// <param name="right">A Location to test for inequality.</param>
		/// <returns>true if left and right are different, otherwise false.</returns>
		public static bool operator !=(Location left, Location right)
		{
			return !(left == right);
		}

		/// <summary>
		/// Translates a Location by a given Dimension.
		/// </summary>
		/// <param name="location">The Location to translate.</param>
		/// <param name="dimension">The Dimension that specifies the translation.</param>
		/// <returns>The translated Location.</returns>
		public static Location Add(Location location, Dimension dimension)
		{
			// The result always uses WpfPoint units, whatever units the input had. The dimension's
			// Width and Height are added as raw numbers. For example, (2, 3) plus a 1 × 1
			// dimension gives (3, 4).
			return new Location(location.X + dimension.Width, location.Y + dimension.Height);
		}

		/// <summary>
		/// Translates a Location by the negative of a given Dimension.
		/// </summary>
		/// <param name="location">The Location to translate.</param>
		/// <param name="dimension">The Dimension that specifies the translation.</param>
		/// <returns>The translated Location.</returns>
		public static Location Subtract(Location location, Dimension dimension)
		{
			// As with Add, the result uses WpfPoint units. For example, (2, 3) minus a 1 × 1
			// dimension gives (1, 2).
			return new Location(location.X - dimension.Width, location.Y - dimension.Height);
		}

		///<summary>Performs implicit conversion to System.Windows.Point.</summary>
		///<returns>Point representation of current instance.</returns>
		public static implicit operator Point(Location location)
		{
			// The units are dropped and the coordinates pass through unchanged, so a location in
			// inches is treated as device-independent units.
			return new Point(location.X, location.Y);
		}

		/// <summary>
		/// Tests whether this Location structure has X- and Y-coordinates that are both 0.
		/// </summary>
		[Browsable(false)]
		public bool IsEmpty
		{
			// This is an exact comparison with zero, and units are ignored. It does not use the
			// tolerance applied by Equals.
			get { return x == 0 && y == 0; }
		}

		private double x;
		/// <summary>
		/// Gets or sets the x-coordinates of this Location structure.
		/// </summary>
		[Description("The x-coordinate of this location.")]
		public double X
		{
			get { return x; }
			set { x = value; }
		}

		private MeasureUnit xUnit;
		/// <summary>
		/// Gets or sets the x-measure unit of this Location structure.
		/// </summary>
		[Description("The units of measure of the x-coordinate of this Location.")]
		public MeasureUnit XUnit
		{
			get { return xUnit; }
			set { xUnit = value; }
		}

		private double y;
		/// <summary>
		/// Gets or sets the y-coordinates of this Location structure.
		/// </summary>
		[Description("The y-coordinate of this location.")]
		public double Y
		{
			get { return y; }
			set { y = value; }
		}

		private MeasureUnit yUnit;
		/// <summary>
		/// Gets or sets the y-measure unit of this Location structure.
		/// </summary>
		[Description("The units of measure of the y-coordinate of this Location.")]
		public MeasureUnit YUnit
		{
			get { return yUnit; }
			set { yUnit = value; }
		}
	}
}
