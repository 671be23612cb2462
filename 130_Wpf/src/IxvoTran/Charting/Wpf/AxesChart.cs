using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// Base of the charts drawn against X and Y axes (line, bar, bubble). Each layout reads the
	/// series' data, works out the axes' ranges and the plot area, draws the grid and the axes,
	/// then lets the chart type prepare and draw its series in steps it overrides.
	/// </summary>
	[TemplatePart(Name = "PART_GridCanvas", Type = typeof(Canvas))]
	[TemplatePart(Name = "PART_PlotAreaCanvas", Type = typeof(Canvas))]
	public partial class AxesChart : Chart
	{
		public static readonly DependencyProperty LineTypeProperty = DependencyProperty.Register(
			"LineType", typeof(LineType), typeof(AxesChart), new PropertyMetadata(LineType.Line, OnDataChanged));
		public static readonly DependencyProperty BarTypeProperty = DependencyProperty.Register(
			"BarType", typeof(BarType), typeof(AxesChart), new PropertyMetadata(BarType.Vertical, OnDataChanged));
		public static readonly DependencyProperty BehaviorProperty = DependencyProperty.Register(
			"Behavior", typeof(Behavior), typeof(AxesChart), new PropertyMetadata(Behavior.None, OnBehaviorChanged));
		public static readonly DependencyProperty ChartEffectProperty = DependencyProperty.Register(
			"ChartEffect", typeof(ChartEffect), typeof(AxesChart), new PropertyMetadata(ChartEffect.None, OnDataChanged));
		public static readonly DependencyProperty ClipToPlotAreaProperty = DependencyProperty.Register(
			"ClipToPlotArea", typeof(bool), typeof(AxesChart), new PropertyMetadata(false, OnDataChanged));
		public static readonly DependencyProperty GridTypeProperty = DependencyProperty.Register(
			"GridType", typeof(GridType), typeof(AxesChart), new PropertyMetadata(GridType.Horizontal, OnDataChanged));
		public static readonly DependencyProperty GridStrokeThicknessProperty = DependencyProperty.Register(
			"GridStrokeThickness", typeof(double), typeof(AxesChart), new PropertyMetadata(1.0, OnDataChanged));

		internal Canvas _plotAreaCanvas;
		Canvas _gridCanvas;

		/// <summary>
		/// The plot area within the plot canvas.
		/// </summary>
		internal Rect _plotAreaRect;

		/// <summary>
		/// Where the axes cross, in data values of the first X and Y axes.
		/// </summary>
		internal Point _axesCrossPoint;

		/// <summary>
		/// The rectangle shown while a zoom area is dragged.
		/// </summary>
		internal Rectangle rect;

		AxesChartMouseHandler mouseHandler;
		bool updating;

		public AxesChart()
		{
			XAxes = NewAxes();
			YAxes = NewAxes();
			X2Axes = NewAxes();
			Y2Axes = NewAxes();
			XAxes.Add(new Axis());
			YAxes.Add(new Axis());
			GridStrokes = new BrushCollection { Brushes.LightGray };
			Template = CreateTemplate();
			SizeChanged += (sender, e) => UpdateChart();
		}

		#region Properties

		public ObservableCollection<Axis> XAxes { get; private set; }
		public ObservableCollection<Axis> YAxes { get; private set; }
		public ObservableCollection<Axis> X2Axes { get; private set; }
		public ObservableCollection<Axis> Y2Axes { get; private set; }

		public LineType LineType
		{
			get { return (LineType)GetValue(LineTypeProperty); }
			set { SetValue(LineTypeProperty, value); }
		}

		public BarType BarType
		{
			get { return (BarType)GetValue(BarTypeProperty); }
			set { SetValue(BarTypeProperty, value); }
		}

		/// <summary>
		/// Gets or sets what the mouse does on the chart: drag line points or zoom.
		/// </summary>
		public Behavior Behavior
		{
			get { return (Behavior)GetValue(BehaviorProperty); }
			set { SetValue(BehaviorProperty, value); }
		}

		public ChartEffect ChartEffect
		{
			get { return (ChartEffect)GetValue(ChartEffectProperty); }
			set { SetValue(ChartEffectProperty, value); }
		}

		public bool ClipToPlotArea
		{
			get { return (bool)GetValue(ClipToPlotAreaProperty); }
			set { SetValue(ClipToPlotAreaProperty, value); }
		}

		public GridType GridType
		{
			get { return (GridType)GetValue(GridTypeProperty); }
			set { SetValue(GridTypeProperty, value); }
		}

		public double GridStrokeThickness
		{
			get { return (double)GetValue(GridStrokeThicknessProperty); }
			set { SetValue(GridStrokeThicknessProperty, value); }
		}

		/// <summary>
		/// Gets or sets the fills of the bands between grid lines, used in turn.
		/// </summary>
		public List<Brush> GridFills { get; set; }

		/// <summary>
		/// Gets or sets the strokes of the grid lines, used in turn.
		/// </summary>
		public BrushCollection GridStrokes { get; set; }

		/// <summary>
		/// Gets whether the chart's values run along the X axis (horizontal bars).
		/// </summary>
		internal bool Horizontal => IsHorizontal();

		/// <summary>
		/// Gets the first X axis, or null.
		/// </summary>
		internal Axis HorizontalAxis => XAxes.Count > 0 ? XAxes[0] : null;

		#endregion

		#region Layout

		/// <summary>
		/// Reads the data, lays out the axes and draws the chart.
		/// </summary>
		public override void UpdateChart()
		{
			if (_plotAreaCanvas == null || updating)
				return;
			double width = _plotAreaCanvas.ActualWidth;
			double height = _plotAreaCanvas.ActualHeight;
			if (width <= 0 || height <= 0)
				return;

			updating = true;
			try
			{
				_gridCanvas.Children.Clear();
				_plotAreaCanvas.Children.Clear();
				foreach (AxesSeries series in Series.OfType<AxesSeries>())
				{
					series.ResetSeriesData();
					series.LoadData(this);
				}
				LoadSeriesProgress();
				UpdateSeriesLabels();
				CalculateAxes(width, height);
				ArrangeAxesAndGrid();
				DrawPlotArea();
				ArrangeSeriesOrder();
				RedrawBubbles();

				if (rect == null)
					rect = new Rectangle
					{
						Stroke = Brushes.SteelBlue,
						Fill = new SolidColorBrush(Color.FromArgb(40, 70, 130, 180)),
						Visibility = Visibility.Collapsed,
						IsHitTestVisible = false
					};
				_plotAreaCanvas.Children.Add(rect);
			}
			finally
			{
				updating = false;
			}
		}

		/// <summary>
		/// Reads per-bar data of the series (progress) from the data source.
		/// </summary>
		internal virtual void LoadSeriesProgress()
		{
		}

		/// <summary>
		/// Reads the label texts of the line series: from the data source through LabelPath, or
		/// from their Labels.
		/// </summary>
		internal virtual void UpdateSeriesLabels()
		{
			foreach (LineSeries series in Series.OfType<LineSeries>())
			{
				if (DataSource != null && !string.IsNullOrEmpty(series.LabelPath))
					Utilities.ReadDataBoundLineLabels(this, series);
				else
					series.LoadLabelTexts();
			}
		}

		/// <summary>
		/// Draws the grid and the axes around the plot area.
		/// </summary>
		internal virtual void ArrangeAxesAndGrid()
		{
			DrawGrid();
			foreach (Axis axis in XAxes)
				DrawAxis(axis, true, _plotAreaRect.Bottom, 1);
			foreach (Axis axis in X2Axes)
				DrawAxis(axis, true, _plotAreaRect.Top, -1);
			foreach (Axis axis in YAxes)
				DrawAxis(axis, false, _plotAreaRect.Left, -1);
			foreach (Axis axis in Y2Axes)
				DrawAxis(axis, false, _plotAreaRect.Right, 1);
		}

		/// <summary>
		/// Prepares the series' elements in data space, in the order they are layered.
		/// </summary>
		internal virtual void ArrangeSeriesOrder()
		{
		}

		/// <summary>
		/// Draws the series elements of the chart type; the line series are drawn by
		/// <see cref="RedrawBubbles"/>.
		/// </summary>
		internal virtual void DrawSeries()
		{
		}

		/// <summary>
		/// Clears the series elements from the plot area.
		/// </summary>
		internal virtual void ResetLayout()
		{
			_plotAreaCanvas.Children.Clear();
		}

		/// <summary>
		/// Draws the plot area's content: the series elements of the chart type, then the lines,
		/// markers and labels of the line series.
		/// </summary>
		internal virtual void RedrawBubbles()
		{
			ResetLayout();
			DrawSeries();
			Utilities.PrepareLineElements(this);
			Utilities.CreateLineSeriesElements(this);
			Utilities.CreateLineSeriesScatters(this);
			Utilities.CreateLineLabels(this);
		}

		/// <summary>
		/// Gets the upper end of the values of an axis; values is sorted.
		/// </summary>
		internal virtual double GetMaximumValue(List<double> values, StackingMode axisType)
		{
			return values.Count == 0 ? 0 : values[values.Count - 1];
		}

		/// <summary>
		/// Gets the lower end of the values of an axis; values is sorted.
		/// </summary>
		internal virtual double GetMinimumValue(List<double> values, StackingMode axisType)
		{
			return values.Count == 0 ? 0 : values[0];
		}

		internal virtual bool IsHorizontal()
		{
			return false;
		}

		/// <summary>
		/// Works out each axis' range, interval and labels, the plot area left inside the axes,
		/// and the point where the axes cross.
		/// </summary>
		void CalculateAxes(double width, double height)
		{
			foreach (Axis axis in XAxes.Concat(X2Axes))
				CalculateAxis(axis, true);
			foreach (Axis axis in YAxes.Concat(Y2Axes))
				CalculateAxis(axis, false);

			double left = YAxes.Sum(a => a.LayoutSpace);
			double right = Y2Axes.Sum(a => a.LayoutSpace);
			double bottom = XAxes.Sum(a => a.LayoutSpace);
			double top = X2Axes.Sum(a => a.LayoutSpace);
			_plotAreaRect = new Rect(left, top, Math.Max(1, width - left - right), Math.Max(1, height - top - bottom));

			_axesCrossPoint = new Point(
				XAxes.Count > 0 ? CrossValue(XAxes[0], YAxes.Count > 0 ? YAxes[0].AxisCrossingPoint : double.NaN) : 0,
				YAxes.Count > 0 ? CrossValue(YAxes[0], XAxes.Count > 0 ? XAxes[0].AxisCrossingPoint : double.NaN) : 0);
		}

		/// <summary>
		/// The value of an axis at which the other axis crosses it: the crossing point that is set,
		/// else zero, kept within the axis' range.
		/// </summary>
		static double CrossValue(Axis axis, double crossing)
		{
			double value = double.IsNaN(crossing) ? 0 : crossing;
			return Math.Min(Math.Max(value, axis.calculatedMinValue), axis.calculatedMaxValue);
		}

		void CalculateAxis(Axis axis, bool horizontal)
		{
			List<double> values = new List<double>();
			bool hasBars = false;
			foreach (AxesSeries series in Series.OfType<AxesSeries>())
			{
				if (series.Visibility == Visibility.Collapsed)
					continue;
				if (horizontal ? series.ActualXAxis(this) != axis : series.ActualYAxis(this) != axis)
					continue;
				values.AddRange(horizontal ? series.xData : series.yData);
				if (series is CandlestickSeries candles && !horizontal && candles.Values != null)
					foreach (StockPrice price in candles.Values)
					{
						values.Add(price.Low);
						values.Add(price.High);
					}
				hasBars |= series is BarSeries || series is CandlestickSeries;
			}
			values.Sort();

			// Bars stand on categories numbered 1, 2, 3... along the category axis, each in the
			// interval before its number; their values start at the crossing axis.
			bool categoryAxis = hasBars && horizontal != Horizontal;
			StackingMode mode = horizontal ? StackingMode.Horizontal : StackingMode.Vertical;
			double min = GetMinimumValue(values, mode);
			double max = GetMaximumValue(values, mode);
			if (categoryAxis)
				min -= 1;
			else if (hasBars)
			{
				min = Math.Min(min, 0);
				max = Math.Max(max, 0);
			}
			if (!double.IsNaN(axis.MinValue))
				min = axis.MinValue;
			if (!double.IsNaN(axis.MaxValue))
				max = axis.MaxValue;
			if (!(max > min))
				max = min + 1;

			double interval = axis.Interval;
			if (double.IsNaN(interval) || interval <= 0)
			{
				int count = axis.IntervalCount > 0 ? axis.IntervalCount : 5;
				interval = categoryAxis ? 1 : Utilities.CalculateBiggerRoundNumber((max - min) / count);
				if (interval <= 0)
					interval = (max - min) / count;
			}
			if (double.IsNaN(axis.MinValue))
				min = Math.Floor(min / interval) * interval;
			if (double.IsNaN(axis.MaxValue))
				max = Math.Ceiling(max / interval) * interval;

			axis.calculatedMinValue = min;
			axis.calculatedMaxValue = max;
			axis.calculatedInterval = interval;
			axis.labelValues.Clear();
			axis.labelTexts.Clear();
			axis.labelTextBlocks.Clear();
			IList labels = AxisLabels(axis);
			for (int i = 0; min + i * interval <= max + interval / 1000 && i <= 1000; i++)
			{
				double value = min + i * interval;
				axis.labelValues.Add(value);
				string text;
				if (labels != null)
				{
					int index = categoryAxis ? (int)Math.Round(value) - 1 : i;
					text = index >= 0 && index < labels.Count ? Convert.ToString(labels[index], CultureInfo.CurrentCulture) : string.Empty;
				}
				else if (axis.LabelType == LabelType.Empty)
					text = string.Empty;
				else if (axis.ValueFormat == ValueFormat.DateTime)
					text = Utilities.FormatDateTime(value, axis.LabelFormat);
				else
					text = string.Format(CultureInfo.CurrentCulture, axis.LabelFormat, value);
				axis.labelTexts.Add(text);
				axis.labelTextBlocks.Add(Utilities.CreateLabel(text, axis.LabelFontFamily, axis.LabelFontSize,
					axis.LabelFontStyle, axis.LabelFontWeight, axis.LabelStroke));
			}

			double size = 0;
			foreach (TextBlock block in axis.labelTextBlocks)
			{
				Size labelSize = Utilities.CalculateLabelSize(block);
				size = Math.Max(size, horizontal ? labelSize.Height : labelSize.Width);
			}
			axis.LabelSize = new Size(size, size);
			axis.LayoutSpace = axis.Visibility == Visibility.Visible ? size + axis.Tick + axis.LabelOffset + axis.AxisOffset : 0;
		}

		/// <summary>
		/// The custom labels of an axis: read from the data source through LabelPath, or its
		/// Labels; null when it shows values.
		/// </summary>
		IList AxisLabels(Axis axis)
		{
			if (DataSource != null && !string.IsNullOrEmpty(axis.LabelPath))
			{
				ArrayList labels = new ArrayList();
				CollectionView view = CollectionViewSource.GetDefaultView(DataSource) as CollectionView;
				if (view != null)
					foreach (object item in view)
						labels.Add(GetValue(item, axis.LabelPath));
				return labels;
			}
			if (axis.LabelType == LabelType.CustomText && axis.Labels != null && axis.Labels.Count > 0)
				return axis.Labels;
			return null;
		}

		void DrawGrid()
		{
			Axis xAxis = HorizontalAxis;
			Axis yAxis = YAxes.Count > 0 ? YAxes[0] : null;
			if (xAxis == null || yAxis == null)
				return;

			if (GridFills != null && GridFills.Count > 0)
			{
				List<double> bands = Horizontal ? xAxis.labelValues : yAxis.labelValues;
				for (int i = 0; i + 1 < bands.Count; i++)
				{
					Rect band = Horizontal
						? new Rect(NormalizePoint(new Point(bands[i], yAxis.calculatedMaxValue), xAxis, yAxis), NormalizePoint(new Point(bands[i + 1], yAxis.calculatedMinValue), xAxis, yAxis))
						: new Rect(NormalizePoint(new Point(xAxis.calculatedMinValue, bands[i + 1]), xAxis, yAxis), NormalizePoint(new Point(xAxis.calculatedMaxValue, bands[i]), xAxis, yAxis));
					Rectangle fill = new Rectangle { Width = band.Width, Height = band.Height, Fill = GridFills[i % GridFills.Count] };
					AddTo(_gridCanvas, fill, band.X, band.Y);
				}
			}

			int index = 0;
			if (GridType == GridType.Vertical || GridType == GridType.Both)
				foreach (double value in xAxis.labelValues)
				{
					double x = _plotAreaRect.Left + NormalizeDouble(value, xAxis);
					AddLine(_gridCanvas, x, _plotAreaRect.Top, x, _plotAreaRect.Bottom, Utilities.GetStroke(GridStrokes, index++), GridStrokeThickness);
				}
			index = 0;
			if (GridType == GridType.Horizontal || GridType == GridType.Both)
				foreach (double value in yAxis.labelValues)
				{
					double y = _plotAreaRect.Top + NormalizeDouble(value, yAxis);
					AddLine(_gridCanvas, _plotAreaRect.Left, y, _plotAreaRect.Right, y, Utilities.GetStroke(GridStrokes, index++), GridStrokeThickness);
				}
		}

		/// <summary>
		/// Draws an axis line at <paramref name="position"/>, its ticks and labels on the side
		/// given by <paramref name="side"/> (1: below or right, -1: above or left) and its title.
		/// </summary>
		void DrawAxis(Axis axis, bool horizontal, double position, int side)
		{
			if (axis.Visibility != Visibility.Visible || axis.labelValues.Count == 0)
				return;
			Brush stroke = axis.Stroke ?? Brushes.Black;
			if (horizontal)
				AddLine(_gridCanvas, _plotAreaRect.Left, position, _plotAreaRect.Right, position, stroke, axis.StrokeThickness);
			else
				AddLine(_gridCanvas, position, _plotAreaRect.Top, position, _plotAreaRect.Bottom, stroke, axis.StrokeThickness);

			for (int i = 0; i < axis.labelValues.Count; i++)
			{
				double offset = NormalizeDouble(axis.labelValues[i], axis);
				double along = horizontal ? _plotAreaRect.Left + offset : _plotAreaRect.Top + offset;
				if (horizontal)
					AddLine(_gridCanvas, along, position, along, position + side * axis.Tick, stroke, axis.StrokeThickness);
				else
					AddLine(_gridCanvas, position, along, position + side * axis.Tick, along, stroke, axis.StrokeThickness);

				TextBlock label = axis.labelTextBlocks[i];
				Size size = Utilities.CalculateLabelSize(label);
				double distance = axis.Tick + axis.LabelOffset;
				if (horizontal)
					AddTo(_gridCanvas, label, along - size.Width / 2, side > 0 ? position + distance : position - distance - size.Height);
				else
					AddTo(_gridCanvas, label, side > 0 ? position + distance : position - distance - size.Width, along - size.Height / 2);
			}

			if (!string.IsNullOrEmpty(axis.Title))
			{
				TextBlock title = Utilities.CreateLabel(axis.Title, axis.TitleFontFamily, axis.TitleFontSize,
					axis.TitleFontStyle, axis.TitleFontWeight, axis.TitleStroke);
				Size size = Utilities.CalculateLabelSize(title);
				if (horizontal)
					AddTo(_gridCanvas, title, _plotAreaRect.Left + (_plotAreaRect.Width - size.Width) / 2,
						side > 0 ? position + axis.LayoutSpace - size.Height : position - axis.LayoutSpace);
				else
				{
					title.LayoutTransform = new RotateTransform(-90);
					AddTo(_gridCanvas, title, side > 0 ? position + axis.LayoutSpace - size.Height : position - axis.LayoutSpace,
						_plotAreaRect.Top + (_plotAreaRect.Height - size.Width) / 2);
				}
			}
		}

		static void AddLine(Canvas canvas, double x1, double y1, double x2, double y2, Brush stroke, double thickness)
		{
			canvas.Children.Add(new System.Windows.Shapes.Line { X1 = x1, Y1 = y1, X2 = x2, Y2 = y2, Stroke = stroke, StrokeThickness = thickness });
		}

		static void AddTo(Canvas canvas, UIElement element, double x, double y)
		{
			Canvas.SetLeft(element, x);
			Canvas.SetTop(element, y);
			canvas.Children.Add(element);
		}

		/// <summary>
		/// Places an element of the series on the plot canvas.
		/// </summary>
		internal void AddFrameworkElement(FrameworkElement element, double x, double y)
		{
			AddTo(_plotAreaCanvas, element, x, y);
		}

		#endregion

		#region Coordinates

		bool IsHorizontalAxis(Axis axis)
		{
			return XAxes.Contains(axis) || X2Axes.Contains(axis);
		}

		/// <summary>
		/// Maps a value of an axis to its offset in the plot area: from the left for the X axes,
		/// from the top for the Y axes.
		/// </summary>
		internal double NormalizeDouble(double value, Axis axis)
		{
			double range = axis.calculatedMaxValue - axis.calculatedMinValue;
			double share = range == 0 ? 0 : (value - axis.calculatedMinValue) / range;
			return IsHorizontalAxis(axis) ? share * _plotAreaRect.Width : _plotAreaRect.Height - share * _plotAreaRect.Height;
		}

		/// <summary>
		/// Maps a point in data values to the plot canvas.
		/// </summary>
		internal Point NormalizePoint(Point value, Axis xAxis, Axis yAxis)
		{
			return new Point(_plotAreaRect.Left + NormalizeDouble(value.X, xAxis), _plotAreaRect.Top + NormalizeDouble(value.Y, yAxis));
		}

		/// <summary>
		/// Gets the value of an X axis at a horizontal position of the plot canvas.
		/// </summary>
		internal double GetXValueForOffset(double x, Axis axis)
		{
			double share = (x - _plotAreaRect.Left) / _plotAreaRect.Width;
			return axis.calculatedMinValue + share * (axis.calculatedMaxValue - axis.calculatedMinValue);
		}

		/// <summary>
		/// Gets the value of a Y axis at a vertical position of the plot canvas.
		/// </summary>
		internal double GetYValueForOffset(double y, Axis axis)
		{
			double share = (_plotAreaRect.Bottom - y) / _plotAreaRect.Height;
			return axis.calculatedMinValue + share * (axis.calculatedMaxValue - axis.calculatedMinValue);
		}

		internal double ValueFromX(double x, int xAxis, int yAxis)
		{
			return GetXValueForOffset(x, XAxes[xAxis]);
		}

		internal double ValueFromY(double y, int xAxis, int yAxis)
		{
			return GetYValueForOffset(y, YAxes[yAxis]);
		}

		internal bool IsInPlotAreaRect(Point point)
		{
			return _plotAreaRect.Contains(point);
		}

		/// <summary>
		/// Gets the elements of the series under a point of the chart.
		/// </summary>
		internal List<ChartElement> HitTest(Point point)
		{
			List<ChartElement> elements = new List<ChartElement>();
			if (_plotAreaCanvas == null)
				return elements;
			VisualTreeHelper.HitTest(_plotAreaCanvas, null, hit =>
			{
				if (hit.VisualHit is FrameworkElement element && element.Tag is ChartElement chartElement)
					elements.Add(chartElement);
				return HitTestResultBehavior.Continue;
			}, new PointHitTestParameters(TranslatePoint(point, _plotAreaCanvas)));
			return elements;
		}

		/// <summary>
		/// Gets the value of a property of a data source item, as text.
		/// </summary>
		internal static string GetValue(object item, string path)
		{
			return Utilities.GetLineLabelPathValue(item, path);
		}

		#endregion

		#region Mouse

		static void OnBehaviorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			AxesChart chart = d as AxesChart;
			Behavior behavior = (Behavior)e.NewValue;
			if ((behavior & Behavior.ZoomChart) != 0)
				chart.mouseHandler = new ZoomSelectionTool(chart);
			else if ((behavior & (Behavior.AllowXDrag | Behavior.AllowYDrag)) != 0)
				chart.mouseHandler = new ChartDragBehavior(chart);
			else
				chart.mouseHandler = null;
			chart.UpdateChart();
		}

		/// <summary>
		/// The line point nearest to a point of the canvas: its series and index.
		/// </summary>
		LineSeries NearestLinePoint(Point location, out int index)
		{
			LineSeries nearest = null;
			index = -1;
			double best = double.PositiveInfinity;
			foreach (LineSeries series in Series.OfType<LineSeries>())
			{
				Axis xAxis = series.ActualXAxis(this);
				Axis yAxis = series.ActualYAxis(this);
				for (int i = 0; i < series.MinCountOfDataPairs; i++)
				{
					Vector distance = NormalizePoint(new Point(series.xData[i], series.yData[i]), xAxis, yAxis) - location;
					if (distance.Length < best)
					{
						best = distance.Length;
						nearest = series;
						index = i;
					}
				}
			}
			return nearest;
		}

		Point? NeighbourPoint(Point location, int step)
		{
			LineSeries series = NearestLinePoint(location, out int index);
			if (series == null || index + step < 0 || index + step >= series.MinCountOfDataPairs)
				return null;
			return NormalizePoint(new Point(series.xData[index + step], series.yData[index + step]),
				series.ActualXAxis(this), series.ActualYAxis(this));
		}

		/// <summary>
		/// Gets, on the canvas, the line point before the one nearest to a location.
		/// </summary>
		internal Point? GetDataPoint(Point location)
		{
			return NeighbourPoint(location, -1);
		}

		/// <summary>
		/// Gets, on the canvas, the line point after the one nearest to a location.
		/// </summary>
		internal Point? GetOppositeScreenPoint(Point location)
		{
			return NeighbourPoint(location, 1);
		}

		/// <summary>
		/// Moves the line point nearest to <paramref name="from"/> to the values at
		/// <paramref name="to"/>, along the directions the Behavior allows.
		/// </summary>
		internal void OnSetNewLineCoordinates(Point from, Point to)
		{
			LineSeries series = NearestLinePoint(from, out int index);
			if (series == null)
				return;
			if ((Behavior & Behavior.AllowXDrag) != 0 && series.XData != null && index < series.XData.Count)
				series.XData[index] = GetXValueForOffset(to.X, series.ActualXAxis(this));
			if ((Behavior & Behavior.AllowYDrag) != 0 && series.YData != null && index < series.YData.Count)
				series.YData[index] = GetYValueForOffset(to.Y, series.ActualYAxis(this));
		}

		/// <summary>
		/// Shows the values within the rectangle between two points of the canvas.
		/// </summary>
		internal void Zoom(Point from, Point to)
		{
			foreach (Axis axis in XAxes.Concat(X2Axes))
			{
				double a = GetXValueForOffset(from.X, axis), b = GetXValueForOffset(to.X, axis);
				axis.MinValue = Math.Min(a, b);
				axis.MaxValue = Math.Max(a, b);
			}
			foreach (Axis axis in YAxes.Concat(Y2Axes))
			{
				double a = GetYValueForOffset(from.Y, axis), b = GetYValueForOffset(to.Y, axis);
				axis.MinValue = Math.Min(a, b);
				axis.MaxValue = Math.Max(a, b);
			}
			UpdateChart();
		}

		protected override void OnMouseDown(MouseButtonEventArgs e)
		{
			base.OnMouseDown(e);
			mouseHandler?.BeginDrag(e.GetPosition(_plotAreaCanvas), e.ChangedButton);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (mouseHandler != null)
			{
				mouseHandler.OnPointerMove(e.GetPosition(_plotAreaCanvas));
				mouseHandler.HandleMouseMove(e);
			}
		}

		protected override void OnMouseUp(MouseButtonEventArgs e)
		{
			base.OnMouseUp(e);
			mouseHandler?.EndDrag(e.GetPosition(_plotAreaCanvas), e.ChangedButton);
		}

		protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			mouseHandler?.OnMouseDoubleClick(e);
		}

		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);
			mouseHandler?.HandleMouseLeave(e);
		}

		#endregion

		#region Template

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			_gridCanvas = GetTemplateChild("PART_GridCanvas") as Canvas;
			_plotAreaCanvas = GetTemplateChild("PART_PlotAreaCanvas") as Canvas;
			UpdateChart();
		}

		/// <summary>
		/// The chart's look: its frame (border and title) around the grid canvas, under the plot canvas.
		/// </summary>
		static ControlTemplate CreateTemplate()
		{
			FrameworkElementFactory grid = new FrameworkElementFactory(typeof(Grid));
			grid.AppendChild(new FrameworkElementFactory(typeof(Canvas), "PART_GridCanvas"));
			grid.AppendChild(new FrameworkElementFactory(typeof(Canvas), "PART_PlotAreaCanvas"));
			return new ControlTemplate(typeof(AxesChart)) { VisualTree = CreateFrame(grid) };
		}

		ObservableCollection<Axis> NewAxes()
		{
			ObservableCollection<Axis> axes = new ObservableCollection<Axis>();
			axes.CollectionChanged += (sender, e) =>
			{
				if (e.OldItems != null)
					foreach (Axis axis in e.OldItems)
						axis.InnerValueChanged -= OnAxisChanged;
				if (e.NewItems != null)
					foreach (Axis axis in e.NewItems)
						axis.InnerValueChanged += OnAxisChanged;
				UpdateChart();
			};
			return axes;
		}

		void OnAxisChanged(object sender, EventArgs e)
		{
			UpdateChart();
		}

		#endregion
	}
}
