/*
 * Draws each bubble series as ellipses on the plot-area canvas, with each diameter scaled from the
 * series' SizeData between the chart's minimum and maximum bubble sizes, and adds optional
 * tooltips and labels. RedrawBubbles resets the layout and then calls DrawBubbles, DrawLabels and
 * DrawSeries in that order. UpdateSeriesLabels fills each series' labelTexts, either from the
 * DataSource through LabelPath or from the series' Labels list, and DrawLabels reads those texts
 * for custom labels. Dragging shares the clickedBubble and dragBubble fields across four handlers.
 * A press creates a half-transparent copy that captures the mouse, moves keep the copy under the
 * pointer, and the release writes the copy's centre back into XData and YData.
 */
using System;
using System.Collections.Generic;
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
	/// Represents a bubble chart.
	/// </summary>
	public class BubbleChart : AxesChart
	{    
        #region Public API
        
        /// <summary>
        /// Identifies the MinBubbleSize dependency property.
        /// </summary>
        public static readonly DependencyProperty MinBubbleSizeProperty =
			DependencyProperty.Register(
				"MinBubbleSize", 
				typeof(double), 
				typeof(BubbleChart), 
				new PropertyMetadata(
                    double.NaN,
					new PropertyChangedCallback(Chart.OnDataChanged)));
        /// <summary>
        /// Gets or sets the minimum size of the bubbles.
        /// </summary>
        public double MinBubbleSize
		{
			// NaN, the default, makes DrawBubbles and DrawLabels use a minimum diameter of 20.
			get
			{
                return (double)GetValue(MinBubbleSizeProperty);
			}
			set
			{
				SetValue(MinBubbleSizeProperty, value);
			}
		}

        /// <summary>
        /// Identifies the MaxBubbleSize dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxBubbleSizeProperty =
            DependencyProperty.Register(
                "MaxBubbleSize",
                typeof(double),
                typeof(BubbleChart),
                new PropertyMetadata(
                    double.NaN,
                    new PropertyChangedCallback(Chart.OnDataChanged)));
        /// <summary>
        /// Gets or sets the maximum size of the bubbles.
        /// </summary>
        public double MaxBubbleSize
        {
            // NaN, the default, makes DrawBubbles and DrawLabels use a maximum diameter of 50.
            get
            {
                return (double)GetValue(MaxBubbleSizeProperty);
            }
            set
            {
                SetValue(MaxBubbleSizeProperty, value);
            }
        }


        /// <summary>
        /// Identifies the BubbleScaleType dependency property.
        /// </summary>
        public static readonly DependencyProperty BubbleScaleTypeProperty =
            DependencyProperty.Register(
                "BubbleScaleType",
                typeof(BubbleScaleType),
                typeof(BubbleChart),
                new PropertyMetadata(
                    BubbleScaleType.Linear,
                    new PropertyChangedCallback(Chart.OnDataChanged)));
        /// <summary>
        /// Gets or sets the method the chart should use to scale the bubbles.
        /// </summary>
        public BubbleScaleType BubbleScaleType
        {
            get
            {
                return (BubbleScaleType)GetValue(BubbleScaleTypeProperty);
            }
            set
            {
                SetValue(BubbleScaleTypeProperty, value);
            }
        }
        #endregion

        /// <summary>
        /// Creates a new instance of the BubbleChart class.
        /// </summary>
        public BubbleChart()
		{
		}

        /// <summary>
        /// Builds visual tree of the chart.
        /// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
            // The press handler is attached to the chart itself, so a press on any bubble reaches
            // it before the bubble shape sees the event.
            PreviewMouseDown += OnChartPreviewMouseDown;
		}

        Bubble dragBubble;
        Bubble clickedBubble;
		void OnChartPreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
            // A drag starts only when at least one of the AllowXDrag or AllowYDrag flags is set.
            if ((Behavior & Behavior.AllowXDrag) == Behavior.AllowXDrag || 
                (Behavior & Behavior.AllowYDrag) == Behavior.AllowYDrag)
            {
                // A non-null clickedBubble means a drag is still in progress, so a second press
                // starts nothing until the release or capture loss clears it.
                if (clickedBubble == null)
                {
                    var hitElements = HitTest(e.GetPosition(this));
                    if (hitElements.Count > 0)
                    {
                        // Only the topmost hit element is used; a hit on any other element type
                        // starts no drag.
                        clickedBubble = hitElements[0] as Bubble;
                        if (clickedBubble == null)
                            return;

                        // The current X and Y values are read from the series through the stored
                        // indices rather than taken from the clicked shape.
                        int xi = clickedBubble.XDataIndex;
                        int yi = clickedBubble.YDataIndex;
                        BubbleSeries bubbleSeries = Series[clickedBubble.SeriesIndex] as BubbleSeries;
                        // The copy takes the clicked bubble's look and indices, so
                        // OnDragBubbleMouseUp can find the data entries to write.
                        dragBubble = new Bubble
                        {
                            Point = clickedBubble.Point,
                            Value = new Point(
                                bubbleSeries.XData[xi],
                                bubbleSeries.YData[yi]),
                            SeriesIndex = clickedBubble.SeriesIndex,
                            Fill = clickedBubble.Fill,
                            Stroke = clickedBubble.Stroke,
                            StrokeThickness = clickedBubble.StrokeThickness,
                            Diameter = clickedBubble.Diameter,
                            XDataIndex = xi,
                            YDataIndex = yi,
                            Effect = bubbleSeries.Effect
                        };

                        Ellipse newBubble = dragBubble.CreateShape() as Ellipse;
                        newBubble.Opacity = 0.5;
                        // The copy starts exactly over the original bubble and moves only once the
                        // pointer moves.
                        Canvas.SetLeft(newBubble, Canvas.GetLeft(clickedBubble.Shape));
                        Canvas.SetTop(newBubble, Canvas.GetTop(clickedBubble.Shape));
                        // The handlers go on the copy rather than the chart because the copy holds
                        // mouse capture for the whole drag.
                        newBubble.MouseMove += OnDragBubbleMouseMove;
                        newBubble.MouseUp += OnDragBubbleMouseUp;
                        newBubble.LostMouseCapture += OnDragBubbleLostMouseCapture;

                        SetupShapeBehavior(newBubble);

                        _plotAreaCanvas.Children.Add(newBubble);
                        // Capture sends every later move and release to the copy, even when the
                        // pointer leaves it or the chart.
                        newBubble.CaptureMouse();
                    }
                }
            }
		}

        void OnDragBubbleMouseMove(object sender, MouseEventArgs e)
        {
            Ellipse ellipse = dragBubble.Shape as Ellipse;

            // Subtracting the radius keeps the copy centred on the pointer. For example, a
            // diameter of 40 with the pointer at (100, 80) gives left 80 and top 60.
            Canvas.SetLeft(ellipse, e.GetPosition(_plotAreaCanvas).X - dragBubble.Diameter / 2);
            Canvas.SetTop(ellipse, e.GetPosition(_plotAreaCanvas).Y - dragBubble.Diameter / 2);
        }

        void OnDragBubbleMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (clickedBubble == null)
                return;
            // The XData and YData writes below are grouped between BeginInit and EndInit.
            BeginInit();
            Ellipse ellipse = dragBubble.Shape as Ellipse;

            BubbleSeries bubbleSeries = (Series[clickedBubble.SeriesIndex] as BubbleSeries);
            int xAxis = bubbleSeries.GetXAxisIndex(this);
            int yAxis = bubbleSeries.GetYAxisIndex(this);

            // Adding the radius back gives the copy's centre in canvas coordinates, which is
            // converted to data values on the series' own axes.
            double x = ValueFromX(Canvas.GetLeft(ellipse) + dragBubble.Diameter / 2, xAxis, yAxis);
            double y = ValueFromY(Canvas.GetTop(ellipse) + dragBubble.Diameter / 2, xAxis, yAxis);

            // Only allowed axes are written, so with only AllowXDrag set the Y value stays as it
            // was, even though the copy moved vertically too.
            if ((Behavior & Behavior.AllowXDrag) == Behavior.AllowXDrag)
            {
                bubbleSeries.XData[clickedBubble.XDataIndex] = x;
            }

            if ((Behavior & Behavior.AllowYDrag) == Behavior.AllowYDrag)
            {
                bubbleSeries.YData[clickedBubble.YDataIndex] = y;
            }
            EndInit();

            // The handlers are removed before capture is released, so the release does not also
            // run OnDragBubbleLostMouseCapture.
            ellipse.MouseMove -= OnDragBubbleMouseMove;
            ellipse.MouseUp -= OnDragBubbleMouseUp;
            ellipse.LostMouseCapture -= OnDragBubbleLostMouseCapture;
            ellipse.ReleaseMouseCapture();
            _plotAreaCanvas.Children.Remove(ellipse);
            // Clearing clickedBubble lets the next press start a new drag.
            clickedBubble = null;
        }

        /// <summary>
        /// Removes the copy and ends the drag without changing data when capture is lost early.
        /// </summary>
        void OnDragBubbleLostMouseCapture(object sender, MouseEventArgs e)
        {
            // The sender is the translucent copy that held capture. No data is written here, so
            // the bubble keeps its old values.
            Ellipse ellipse = sender as Ellipse;
            if (ellipse == null)
                return;
            ellipse.MouseMove -= OnDragBubbleMouseMove;
            ellipse.MouseUp -= OnDragBubbleMouseUp;
            ellipse.LostMouseCapture -= OnDragBubbleLostMouseCapture;
            _plotAreaCanvas.Children.Remove(ellipse);
            clickedBubble = null;
        }

        void SetupShapeBehavior(Shape newBubble)
        {
            // The cursor shows the allowed drag direction: X only gives SizeWE, Y only gives
            // SizeNS, and both give SizeAll. The equality tests match only when Behavior holds
            // that single flag and no other.
            if ((Behavior & Behavior.AllowXDrag) != Behavior.AllowXDrag &&
                (Behavior & Behavior.AllowYDrag) != Behavior.AllowYDrag)
            {
            }
            else if (Behavior == Behavior.AllowXDrag)
            {
                newBubble.Cursor = Cursors.SizeWE;
            }
            else if (Behavior == Behavior.AllowYDrag)
            {
                newBubble.Cursor = Cursors.SizeNS;
            }
            else if ((Behavior & Behavior.AllowXDrag) == Behavior.AllowXDrag && 
                (Behavior & Behavior.AllowYDrag) == Behavior.AllowYDrag)
            {
                newBubble.Cursor = Cursors.SizeAll;
            }
        }

        internal override void ResetLayout()
        {
            base.ResetLayout();
        }

        internal override void RedrawBubbles()
        {
            // Nothing is drawn until the plot-area canvas exists.
            if (_plotAreaCanvas == null)    
                return;

            base.RedrawBubbles();
            ResetLayout();

            // Labels are added to the canvas after the bubbles, so they are drawn above them.
            DrawBubbles();
            DrawLabels();
            DrawSeries();
        }

        internal override void UpdateSeriesLabels()
        {
            base.UpdateSeriesLabels();

            // OfType keeps only the bubble series, in their order in Series.
            var allSeries = Series.OfType<BubbleSeries>().ToList();
            foreach (var series in allSeries)
            {
                if (series == null)
                    continue;

                // Texts are cleared before each refill, so repeated updates don't append
                // duplicates.
                series.labelTexts.Clear();
                // A non-empty LabelPath takes precedence, and the series' Labels list is then not
                // used for texts.
                if (!string.IsNullOrEmpty(series.LabelPath))
                {
                    QuerySeriesLabels(series);
                }
                else
                {
                    series.CollectLabels();
                }
            }
        }

        void QuerySeriesLabels(BubbleSeries series)
        {
            // The default view of DataSource gives one text per item, in view order, and
            // DrawLabels pairs these texts with data points by position.
            CollectionView cv = (CollectionView)CollectionViewSource.GetDefaultView(DataSource);
            if (cv == null)
                return;

            foreach (var item in cv)
            {
                if (series.LabelPath != String.Empty)
                    series.labelTexts.Add(GetValue(item, series.LabelPath));
            }
        }


        /// <summary>
        /// The size range a series' bubbles are scaled against. Without SizeData every point uses
        /// size 2 against a range of 1 to 3, which gives the mid diameter, 35 by default; equal
        /// sizes are widened by one on each side so they give the mid diameter too.
        /// </summary>
        static void GetSizeRange(BubbleSeries series, out double minSize, out double maxSize)
        {
            // Min and Max run over all of SizeData, including entries beyond the number of drawn
            // points.
            minSize = series.SizeData != null && series.SizeData.Count > 0 ? series.SizeData.Min() : 1;
            maxSize = series.SizeData != null && series.SizeData.Count > 0 ? series.SizeData.Max() : 3;
            if (maxSize == minSize)
            {
                minSize -= 1;
                maxSize += 1;
            }
        }

        void DrawBubbles()
        {
            // NaN sizes fall back to diameters from 20 to 50, matching DrawLabels, which must use
            // the same values so labels line up with bubbles.
            double minBubbleSize = double.IsNaN(MinBubbleSize) ? 20 : MinBubbleSize;
            double maxBubbleSize = double.IsNaN(MaxBubbleSize) ? 50 : MaxBubbleSize;
            // The loop index i is the series' position in Series. It picks the fill and stroke and
            // is stored as SeriesIndex so a drag can find the series again.
            for (int i = 0; i < Series.Count; i++)
            {
                if (Series[i] is BubbleSeries)
                {
                    BubbleSeries series = Series[i] as BubbleSeries;

                    Axis xAxis = series.ActualXAxis(this);
                    Axis yAxis = series.ActualYAxis(this);

                    // X and Y values pair up by position, so points beyond the shorter of XData
                    // and YData are not drawn.
                    int numPts = Math.Min(series.XData.Count, series.YData.Count);
                    if (numPts == 0)
                        continue;

                    double minSize, maxSize;
                    GetSizeRange(series, out minSize, out maxSize);

                    Rect bounds = _plotAreaRect;

                    Brush fill = series.GetFill(i);
                    Brush stroke = series.GetStroke(i);
                    for (int j = 0; j < numPts; j++)
                    {
                        // A point with no SizeData entry uses size 2. When SizeData exists but is
                        // shorter, 2 is scaled against that data's range.
                        double size = series.SizeData != null && series.SizeData.Count > j ?
                            series.SizeData[j] : 2;
                        double width = 0;
                        if (BubbleScaleType == BubbleScaleType.Linear)
                        {
                            // Maps size linearly onto diameter: with sizes 0 to 10 and diameters
                            // 20 to 50, size 5 gives 30/10*5+20 = 35. The size range is never zero
                            // here.
                            width = (maxBubbleSize - minBubbleSize) / (maxSize - minSize) * (size - minSize) + minBubbleSize;
                        }
                        else if (BubbleScaleType == BubbleScaleType.Area)
                        {
                            // Area scaling maps size linearly onto squared diameter. With sizes 0
                            // to 10 and diameters 20 to 50, size 5 gives sqrt(2100/10*5+400) =
                            // sqrt(1450), about 38.1.
                            width = Math.Sqrt((maxBubbleSize * maxBubbleSize - minBubbleSize * minBubbleSize) / (maxSize - minSize) * (size - minSize) + minBubbleSize * minBubbleSize);
                        }

                        // The data point is converted to a plot-area position on the series' axes,
                        // and that position is used to place the shape on the canvas.
                        Point point = NormalizePoint(
                            new Point(
                                series.XData[j], 
                                series.YData[j]), xAxis, yAxis);

                        // Both data indices are j because each bubble takes its X and Y from the
                        // same position.
                        Bubble bubble = new()
                        {
                            Point = point,
                            Value = new Point(
                                series.XData[j],
                                series.YData[j]),
                            SeriesIndex = i,
                            Fill = fill,
                            Stroke = stroke,
                            StrokeThickness = series.StrokeThickness,
                            Diameter = width,
                            XDataIndex = j,
                            YDataIndex = j,
                            Effect = series.Effect
                        };
                        Shape shape = bubble.CreateShape();

                        SetupShapeBehavior(shape);

                        // ChartData shows the values plus a resource text, and CustomText shows
                        // only an existing entry for this point. Any other type leaves no tooltip.
                        switch (series.ToolTipType)
                        {
                            case ToolTipType.ChartData:
                                shape.ToolTip =
                                    "X: " + series.XData[j].ToString("G") +
                                    "\nY: " + series.YData[j].ToString("G") +
                                    StringResources.GetResource(9153);
                                break;
                            case ToolTipType.CustomText:
                                if (series.ToolTipText != null && 
                                    series.ToolTipText.Count > j)
                                    shape.ToolTip = series.ToolTipText[j];
                                break;
                        }

                        double left = point.X;
                        // A non-finite X position puts the bubble at the plot area's right edge.
                        left = (double.IsNaN(left) || double.IsInfinity(left)) ?
                            bounds.Width : left;

                        // The shape's corner is offset by the radius so the bubble is centred on
                        // the point.
                        Canvas.SetLeft(shape, left - width / 2);

                        double top = point.Y;
                        // A non-finite Y position puts the bubble at the top edge.
                        top = (double.IsNaN(top) || double.IsInfinity(top)) ?
                            0 : top;

                        Canvas.SetTop(shape, top - width / 2);

                        _plotAreaCanvas.Children.Add(shape);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one bordered text per point and places it by the series' LabelPosition, using the
        /// bubble diameter that DrawBubbles would compute.
        /// </summary>
        void DrawLabels()
        {
            double minBubbleSize = double.IsNaN(MinBubbleSize) ? 20 : MinBubbleSize;
            double maxBubbleSize = double.IsNaN(MaxBubbleSize) ? 50 : MaxBubbleSize;
            for (int i = 0; i < Series.Count; i++)
            {
                if (Series[i] is BubbleSeries)
                {
                    BubbleSeries series = Series[i] as BubbleSeries;

                    // A series with a null Labels list gets no labels of any type, even Size or
                    // Location.
                    if (series.Labels == null)
                        continue;

                    int numPts = Math.Min(series.XData.Count, series.YData.Count);
                    // The Empty label type, which is the default, draws nothing for the series.
                    if (numPts == 0 || series.LabelType == BubbleLabelType.Empty)
                        continue;

                    double minSize, maxSize;
                    GetSizeRange(series, out minSize, out maxSize);
                    for (int j = 0; j < numPts; j++)
                    {
                        Axis xAxis = series.ActualXAxis(this);
                        Axis yAxis = series.ActualYAxis(this);

                        Point point = NormalizePoint(
                            new Point(
                                series.XData[j], 
                                series.YData[j]), xAxis, yAxis);

                        // Labels are not hit-test visible, so mouse input passes through them to
                        // the bubbles underneath.
                        TextBlock label = new TextBlock
                        {
                            Foreground = series.LabelForeground,
                            FontFamily = series.LabelFontFamily,
                            FontSize = series.LabelFontSize,
                            FontStyle = series.LabelFontStyle,
                            FontWeight = series.LabelFontWeight,
                            VerticalAlignment = VerticalAlignment.Center,
                            HorizontalAlignment = HorizontalAlignment.Center,
                            IsHitTestVisible = false
                        };

                        // A CustomText label with no matching text is still added, but it stays
                        // blank.
                        if (series.LabelType == BubbleLabelType.CustomText &&
                            series.labelTexts != null &&
                            series.labelTexts.Count > j)
                        {
                            label.Text = series.labelTexts[j];
                        }
                        else if (series.LabelType == BubbleLabelType.Size)
                        {
                            // A point with no matching SizeData entry gets no size label.
                            if (series.SizeData != null && series.SizeData.Count > j)
                                label.Text = series.SizeData[j].ToString("G");
                        }
                        else if (series.LabelType == BubbleLabelType.Location)
                        {
                            // For example, X 1.5 and Y 2 give "(1.5; 2)".
                            label.Text = "(" + series.XData[j].ToString("G") + "; " + series.YData[j].ToString("G") + ")";
                        }
                        
                        Border border = new Border
                                            {
                                                Child = label,
                                                Background = series.LabelBackground,
                                                BorderBrush = series.LabelBorderBrush,
                                                BorderThickness = series.LabelBorderThickness,
                                                IsHitTestVisible = false
                                            };

                        // Measuring with unlimited space gives the label's natural size, which is
                        // used to centre it.
                        border.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                        Size labelSize = border.DesiredSize;
                        
                        // Computes the same diameter as DrawBubbles, so the two calculations must
                        // be changed together.
                        double size = series.SizeData != null && series.SizeData.Count > j ?
                            series.SizeData[j] : 2;
                        double width = 0;
                        if (BubbleScaleType == BubbleScaleType.Linear)
                        {
                            width = (maxBubbleSize - minBubbleSize) / (maxSize - minSize) * (size - minSize) + minBubbleSize; 
                        }
                        else if (BubbleScaleType == BubbleScaleType.Area)
                        {
                            width = Math.Sqrt((maxBubbleSize * maxBubbleSize - minBubbleSize * minBubbleSize) / (maxSize - minSize) * (size - minSize) + minBubbleSize * minBubbleSize);
                        }

                        // Center puts the label's middle on the point, and Stretch sizes the
                        // border to the square around the bubble.
                        if (series.LabelPosition == VerticalAlignment.Center)
                        {
                            Canvas.SetLeft(border, point.X - labelSize.Width / 2); 
                            Canvas.SetTop(border, point.Y - labelSize.Height / 2);
                        }
                        else if (series.LabelPosition == VerticalAlignment.Stretch)
                        {
                            Canvas.SetLeft(border, point.X - width / 2);
                            Canvas.SetTop(border, point.Y - width / 2);
                            border.Width = width;
                            border.Height = width;
                        }
                        else if (series.LabelPosition == VerticalAlignment.Bottom)
                        {
                            Canvas.SetLeft(border, point.X - labelSize.Width / 2);
                            // Bottom places the label below the bubble with a gap of half its
                            // height. For example, diameter 40 and label height 16 give a top of
                            // Y+28, which is 8 below the bubble's bottom at Y+20.
                            Canvas.SetTop(border, point.Y - labelSize.Height / 2 + width / 2 + labelSize.Height);
                        }
                        else
                        {
                            // Any other position, such as Top, mirrors Bottom above the bubble.
                            // With the same numbers the label ends at Y-28, 8 above the bubble's
                            // top.
                            Canvas.SetLeft(border, point.X - labelSize.Width / 2);
                            Canvas.SetTop(border, point.Y - labelSize.Height / 2 - width / 2 - labelSize.Height);
                        }

                        _plotAreaCanvas.Children.Add(border);
                    }
                }
            }
        }
	}
}
