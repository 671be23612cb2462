using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Shapes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace IxvoTran.Charting.Wpf
{
	internal static class Utilities
	{
		/// <summary>
		/// Builds a 100×100 drawing of the base brush with a white-to-transparent sheen over a
		/// curved region. The sheen hugs the left edge for Vertical and the top edge for
		/// Horizontal, and its gradient runs across that edge. The DrawingBrush stretches the
		/// drawing over any element.
		/// </summary>
		public static DrawingBrush CreateDrawingBrush(Brush brush, Orientation orientation)
		{
			DrawingGroup drawingGroup = new DrawingGroup();

			GeometryDrawing geometryDrawing = new GeometryDrawing();
			geometryDrawing.Brush = brush;
			geometryDrawing.Geometry = new RectangleGeometry(new Rect(0, 0, 100, 100));

			drawingGroup.Children.Add(geometryDrawing);

			// Glass Top Left
			PathFigure topLeftFigure;
			if (orientation == Orientation.Vertical)
			{
				topLeftFigure = new PathFigure()
				{
					StartPoint = new Point(0, 100)
				};
				topLeftFigure.Segments.Add(new LineSegment()
				{
					Point = new Point(70, 100)
				});
				topLeftFigure.Segments.Add(new BezierSegment()
				{
					Point1 = new Point(35, 77),
					Point2 = new Point(20, 33),
					Point3 = new Point(35, 0)
				});
				topLeftFigure.Segments.Add(new LineSegment()
				{
					Point = new Point(0, 0)
				});
			}
			else
			{
				topLeftFigure = new PathFigure()
				{
					StartPoint = new Point(0, 0)
				};
				topLeftFigure.Segments.Add(new LineSegment()
				{
					Point = new Point(0, 70)
				});
				topLeftFigure.Segments.Add(new BezierSegment()
				{
					Point1 = new Point(33, 35),
					Point2 = new Point(66, 20),
					Point3 = new Point(100, 35)
				});
				topLeftFigure.Segments.Add(new LineSegment()
				{
					Point = new Point(100, 0)
				});
			}

			PathGeometry glassHalfGeometry = new PathGeometry();
			glassHalfGeometry.Figures.Add(topLeftFigure);


			GeometryDrawing glassHalfDrawing = new GeometryDrawing();
			// The gradient runs perpendicular to the glass band and fades fully out at 70%.
			glassHalfDrawing.Brush = GetLinearGradientBrush(orientation == Orientation.Vertical ? Orientation.Horizontal : Orientation.Vertical,
				new Color[] { Colors.White, Colors.Transparent },	new double[] { 0, 0.7 });
			glassHalfDrawing.Geometry = glassHalfGeometry;
			drawingGroup.Children.Add(glassHalfDrawing);

			return new DrawingBrush()
			{
				Drawing = drawingGroup
			};
		}

		/// <summary>
		/// colors and positions are paired by index, and positions needs at least as many entries
		/// as colors. The gradient runs left to right or top to bottom in relative units.
		/// </summary>
		private static LinearGradientBrush GetLinearGradientBrush(Orientation orientation, Color[] colors, double[] positions)
		{
			LinearGradientBrush brush = new LinearGradientBrush();

			for (int i = 0; i < colors.Length; i++)
			{
				GradientStop gradientStop = new GradientStop(colors[i], positions[i]);
				brush.GradientStops.Add(gradientStop);
			}

			brush.StartPoint = new Point(0, 0);
			if (orientation == Orientation.Horizontal)
				brush.EndPoint = new Point(1, 0);
			else
				brush.EndPoint = new Point(0, 1);

			return brush;
		}

		/// <summary>
		/// colors and positions are paired the same way. Radii, origin and centre are in the
		/// brush's relative units.
		/// </summary>
		private static RadialGradientBrush GetRadialGradientBrush(double rX, double rY, Point origin, Point center, Color[] colors, double[] positions)
		{
			RadialGradientBrush brush = new RadialGradientBrush();

			for (int i = 0; i < colors.Length; i++)
			{
				GradientStop gradientStop = new GradientStop(colors[i], positions[i]);
				brush.GradientStops.Add(gradientStop);
			}

			brush.GradientOrigin = origin;
			brush.Center = center;
			brush.RadiusX = rX;
			brush.RadiusY = rY;
			return brush;
		}

		/// <summary>
		/// Adds each series' labels to the chart, centred on their data point. Each label is
		/// wrapped in a bordered box and lifted by half the marker size plus LabelOffset. TBLabels
		/// must already be filled by the Prepare methods, with Tag holding the unconverted data
		/// point.
		/// </summary>
		internal static void CreateLineLabels(AxesChart chart)
		{
			IList<LineSeries> series = chart.Series.OfType<LineSeries>().ToList();

			for (int i = 0; i < series.Count; i++)
			{
				LineSeries theSeries = series[i];
				// Stacked areas are handled in reverse so the processing order matches how the
				// stacked area shapes are painted.
				if (chart.LineType == LineType.Area2DStack)
					theSeries = series[series.Count - 1 - i];
				Axis xAxis = theSeries.ActualXAxis(chart);
				Axis yAxis = theSeries.ActualYAxis(chart);

				for (int j = 0; j < theSeries.LabelBlocks.Count; j++)
				{
					TextBlock tbLabel = theSeries.LabelBlocks[j];
					Point p = chart.NormalizePoint((Point)tbLabel.Tag, xAxis, yAxis);
					Size size = Utilities.CalculateLabelSize(tbLabel);

					// Moves from the centre point to the top-left of the box. The 2 matches the
					// border's horizontal padding.
					p.X -= size.Width / 2 + 2 + theSeries.LabelBorderThickness.Left;
					p.Y -= size.Height / 2 + 2 + theSeries.LabelBorderThickness.Top;

					double scatterOffset = theSeries.ScatterType == ScatterType.None ? 0 : theSeries.ScatterSize / 2;
					scatterOffset += theSeries.LabelOffset;

					Border border = new Border()
					{
						Background = theSeries.LabelBackground,
						BorderBrush = theSeries.LabelBorderBrush,
						BorderThickness = theSeries.LabelBorderThickness,
						Padding = new Thickness(2, 0, 2, 0)
					};

					// When zooming, labels whose anchor falls outside the plot area are not
					// parented at all.
					if (chart.Behavior == Behavior.ZoomChart)
					{
						// doesn't visualize outside the plot area's rect
						if (new RectangleGeometry { Rect = chart._plotAreaRect }.FillContains(p))
						{
							border.Child = tbLabel;

							if (theSeries.Visibility == Visibility.Visible)
								chart.AddFrameworkElement(border, p.X, p.Y - scatterOffset);
						}
					}
					else
					{
						border.Child = tbLabel;

						if (theSeries.Visibility == Visibility.Visible)
							chart.AddFrameworkElement(border, p.X, p.Y - scatterOffset);
					}

					// Measured even when not added, so DesiredSize stays available.
					border.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

					Size s = border.DesiredSize;
					if (chart.ClipToPlotArea)
					{
						// With clipping on, a label is shown or hidden with the marker at the same
						// index. This relies on labels and scatters sharing indices, both being
						// built from cartPoints.
						if (theSeries.Scatters != null && theSeries.Scatters.Count > j)
						{
							if (theSeries.Scatters[j].clipVisible)
								border.Visibility = Visibility.Visible;
							else
								border.Visibility = Visibility.Collapsed;
						}
					}
				}
			}
		}

		/// <summary>
		/// Creates the marker shapes of each line series and places them at their converted
		/// centres. _seriesIndex records the loop position, which for stacked areas follows the
		/// reversed order.
		/// </summary>
		internal static void CreateLineSeriesScatters(AxesChart chart)
		{
			IList<LineSeries> series = chart.Series.OfType<LineSeries>().ToList();

			for (int i = 0; i < series.Count; i++)
			{
				LineSeries theSeries = series[i];
				if (chart.LineType == LineType.Area2DStack)
					theSeries = series[series.Count - 1 - i];
				Axis xAxis = theSeries.ActualXAxis(chart);
				Axis yAxis = theSeries.ActualYAxis(chart);

				if (!theSeries.ScatterIsEmpty)
				{
					for (int j = 0; j < theSeries.Scatters.Count; j++)
					{
						Scatter scatter = theSeries.Scatters[j];
						scatter._scatterIndex = j;
						scatter._seriesIndex = i;
						scatter.Effect = theSeries.Effect;
						if (chart.ChartEffect == ChartEffect.Glass)
						{
							// Glass effect: the marker's own fill is wrapped in the glass overlay
							// and frozen, which a brush needs before it can be shared or used
							// across threads.
							scatter._fill = Utilities.CreateDrawingBrush(theSeries.GetScatterFill(j), Orientation.Horizontal);
							scatter._fill.Freeze();
						}

						FrameworkElement fe = scatter.CreateShape();

						if (theSeries.ToolTipType == ToolTipType.ChartData)
						{
							// Tooltips are set only when x and y values exist for this index.
							// Custom text has no such check, so ToolTipText must cover every
							// marker.
							if (theSeries.xData.Count > j && theSeries.yData.Count > j)
							{
								string x = "X=" + theSeries.xData[j].ToString("0.##");
								string y = "Y=" + theSeries.yData[j].ToString("0.##");
								fe.ToolTip = x + "   " + y;
							}
						}
						if (theSeries.ToolTipType == ToolTipType.CustomText)
						{
							fe.ToolTip = theSeries.ToolTipText[j];
						}

						Point normalPoint = chart.NormalizePoint(scatter.Center, xAxis, yAxis);

						// if effect, normalpoint must have integers coords only
						// to avoid blurring the scatters
						if (theSeries.Effect != null)
						{
							normalPoint.X = Math.Round(normalPoint.X);
							normalPoint.Y = Math.Round(normalPoint.Y);
						}

						if (theSeries.Visibility == Visibility.Visible)
						{
							// Markers are dropped, not clipped, when their centre is outside the
							// plot area, so a half-visible marker is never drawn.
							if (chart.ClipToPlotArea || chart.Behavior == Behavior.ZoomChart)
							{
								// Scatters can't be out of the plotArea
								var g = new RectangleGeometry(chart._plotAreaRect);
								if (g.FillContains(normalPoint))
									chart.AddFrameworkElement(fe, normalPoint.X, normalPoint.Y);
							}
							else
								chart.AddFrameworkElement(fe, normalPoint.X, normalPoint.Y);
						}
					}
				}
			}
		}

		/// <summary>
		/// A point counts as visible if it lies within the axis range widened by one interval on
		/// each side. Example: x axis 0..10 with interval 2 keeps x from -2 to 12. The extra margin
		/// lets lines run on towards the edge instead of stopping at the last in-range point. Both
		/// axes need at least one interval entry.
		/// </summary>
		static bool PointIsOut(Point p, Axis xAxis, Axis yAxis)
		{
			double xd = xAxis.calculatedInterval;
			double yd = yAxis.calculatedInterval;
			// return false if the point is visible
			if (p.X >= xAxis.labelValues[0] - xd &&
					p.X <= xAxis.labelValues[xAxis.labelValues.Count - 1] + xd &&
					p.Y >= yAxis.labelValues[0] - yd &&
					p.Y <= yAxis.labelValues[yAxis.labelValues.Count - 1] + yd)
				return false;
			else
				return true;
		}

		/// <summary>
		/// Builds the line or area shape for each series. The polygon lists the top points left to
		/// right and then the bottom points, which the Prepare methods store right to left, so
		/// together they close the area.
		/// </summary>
		internal static void CreateLineSeriesElements(AxesChart chart)
		{
			IList<LineSeries> series = chart.Series.OfType<LineSeries>().ToList();

			for (int i = 0; i < series.Count; i++)
			{
				LineSeries theSeries = series[i];
				if (chart.LineType == LineType.Area2DStack)
					theSeries = series[series.Count - 1 - i];
				Axis xAxis = theSeries.ActualXAxis(chart);
				Axis yAxis = theSeries.ActualYAxis(chart);

				Line line = new Line();
				line._stroke = theSeries.GetStroke(0);
				line.isSmooth = theSeries.Curve;
				// With any chart effect the fill is wrapped in the glass overlay.
				if (chart.ChartEffect == ChartEffect.None)
					line._fill = theSeries.GetFill(0);
				else
					line._fill = Utilities.CreateDrawingBrush(theSeries.GetFill(0), Orientation.Horizontal);
				line._strokeThickness = theSeries.StrokeThickness;

				line._strokeDashArray = theSeries.StrokeDashArray;
				line._strokeDashCap = theSeries.StrokeDashCap;
				line._strokeDashOffset = theSeries.StrokeDashOffset;
				line._strokeEndLineCap = theSeries.StrokeEndLineCap;
				line._strokeLineJoin = theSeries.StrokeLineJoin;
				line._strokeMiterLimit = theSeries.StrokeMiterLimit;
				line._strokeStartLineCap = theSeries.StrokeStartLineCap;

				line.seriesIndex = i;
				line.Effect = theSeries.Effect;

				line.bufferPoints = new PointCollection();
				// Capacity only. The counts are reserved up front, and the collections stay empty
				// until the loops below.
				PointCollection points = new PointCollection(theSeries.ValuePoints.Count + theSeries.DrawnPoints.Count);
				PointCollection topPoints = new PointCollection(theSeries.ValuePoints.Count);
				PointCollection bottomPoints = new PointCollection(theSeries.DrawnPoints.Count);

				for (int j = 0; j < theSeries.ValuePoints.Count; j++)
				{
					Point p = chart.NormalizePoint(theSeries.ValuePoints[j], xAxis, yAxis);
					points.Add(p);
					topPoints.Add(p);
				}
				for (int j = 0; j < theSeries.DrawnPoints.Count; j++)
				{
					Point p = chart.NormalizePoint(theSeries.DrawnPoints[j], xAxis, yAxis);
					points.Add(p);
					bottomPoints.Add(p);
				}

				line.pathPoints = new PointCollection(theSeries.ValuePoints);
				line.shapePoints = points;
				line.upperPoints = topPoints;
				line.lowerPoints = bottomPoints;
				line.lineType = chart.LineType;
				// The series keeps the converted outline for later use.
				theSeries.PointBuffer = points;

				// LineType.None still prepares the points but draws no line shape.
				if (chart.LineType != LineType.None)
				{
					FrameworkElement fe = line.CreateShape();

					if (chart.ClipToPlotArea || chart.Behavior == Behavior.ZoomChart)
						fe.Clip = new RectangleGeometry(chart._plotAreaRect);
					if (theSeries.Visibility == Visibility.Visible)
						chart._plotAreaCanvas.Children.Add(fe);
				}
			}
		}

		/// <summary>
		/// Fills cartPoints, cartBottomPoints, scatters and labels for every line series according
		/// to LineType. Only Area2D builds a baseline; scatter-only series still get points when
		/// LineType is not Line.
		/// </summary>
		internal static void PrepareLineElements(AxesChart chart)
		{
			IList<LineSeries> series = chart.Series.OfType<LineSeries>().ToList();
			if (series.Count <= 0)
				return;
			LineSeries theSeries = series[0];
			LineType type = chart.LineType;

			if (type == LineType.Area2DStack)
				PrepareStackedAreaPoints(chart);
			else
			{
				int index = 0;
				foreach (LineSeries item in series)
				{
					if (type == LineType.Area2D)
						PrepareAreaPoints(chart, index);
					else if (type == LineType.Line || !item.ScatterIsEmpty)
						PrepareLinePoints(chart, index);

					index++;
				}
			}
		}

		/// <summary>
		/// Maps the axes cross Y from the first Y axis's range onto yAxis's range, so series on
		/// secondary axes share the same baseline. Example: first axis 0..100 with cross at 25
		/// gives 25%; yAxis 10..50 then gives 20. With no Y axes the result is 0.
		/// </summary>
		private static double GetCrossY(AxesChart chart, Axis yAxis)
		{
			// Calculates y value of cross point
			if (chart.YAxes.Count > 0)
			{
				double yMinValue = chart.YAxes[0].labelValues[0];
				double yMaxValue = chart.YAxes[0].labelValues[chart.YAxes[0].labelValues.Count - 1];

				//  number between 0 and 1 depending on its position between min and max value
				double percent = (chart._axesCrossPoint.Y - yMinValue) / (yMaxValue - yMinValue);

				// the lowest y value of the series
				yMinValue = yAxis.labelValues[0];
				// the highest y value of the series
				yMaxValue = yAxis.labelValues[yAxis.labelValues.Count - 1];
				//the value of the cross in relative to the series

				return (yMaxValue - yMinValue) * percent + yMinValue;
			}
			return 0;
		}

		/// <summary>
		/// Same mapping as GetCrossY, done along X.
		/// </summary>
		private static double GetCrossX(AxesChart chart, Axis xAxis)
		{
			if (chart.XAxes.Count > 0)
			{
				double xMinValue = chart.XAxes[0].labelValues[0];
				double xMaxValue = chart.XAxes[0].labelValues[chart.XAxes[0].labelValues.Count - 1];

				double percent = (chart._axesCrossPoint.X - xMinValue) / (xMaxValue - xMinValue);

				xMinValue = xAxis.labelValues[0];
				xMaxValue = xAxis.labelValues[xAxis.labelValues.Count - 1];

				return (xMaxValue - xMinValue) * percent + xMinValue;
			}
			return 0;
		}

		/// <summary>
		/// Builds stacked areas. Each visible series' points are raised by the previous visible
		/// series, and that previous top edge becomes this series' bottom edge. Hidden series are
		/// skipped, so stacking closes up over them.
		/// </summary>
		internal static void PrepareStackedAreaPoints(AxesChart chart)
		{
			IList<LineSeries> series = chart.Series.OfType<LineSeries>().ToList();
			if (series.Count == 0)
				return;

			List<Point> prevCartPoints = new List<Point>();
			for (int i = 0; i < series.Count; i++)
			{
				LineSeries theSeries = series[i];
				if (theSeries.Visibility == Visibility.Collapsed)
				{
					// Hidden series don't influence stacking.
					continue;
				}

				Axis xAxis = theSeries.ActualXAxis(chart);
				Axis yAxis = theSeries.ActualYAxis(chart);

				double crossY = GetCrossY(chart, yAxis);

				// A series with no data pairs ends the whole stacking pass, so the series after it
				// are not prepared.
				if (theSeries.MinCountOfDataPairs == 0)
					return;

				theSeries.ValuePoints = new List<Point>();
				theSeries.DrawnPoints = new List<Point>();

				for (int j = 0; j < theSeries.MinCountOfDataPairs; j++)
				{
					Point p = new Point(theSeries.xData[j], theSeries.yData[j]);
					if (!PointIsOut(p, xAxis, yAxis))
						theSeries.ValuePoints.Add(p);
				}

				if (prevCartPoints.Count > 0)
				{ // Not the first serie

					// The previous top edge is added in reverse, so the polygon runs right to left
					// along the bottom. This indexes cartPoints by the previous series' positions,
					// so each series must keep at least as many in-range points as the one below
					// it.
					for (int j = prevCartPoints.Count - 1; j >= 0; j--)
					{ // going from down to up
						Point prevP = prevCartPoints[j];
						Point p1 = theSeries.ValuePoints[j];
						// Example: previous y 3 and own y 2 give a drawn y of 5.
						p1.Y += prevP.Y;
						theSeries.ValuePoints[j] = p1;
						theSeries.DrawnPoints.Add(prevP);
					}
				}
				else
				{ //the first serie
					// The first series closes down to the cross line. It uses the first and last
					// raw x values, not only the in-range ones, and adds last before first to keep
					// the right-to-left order.
					double first = theSeries.xData[0];
					double last = theSeries.xData[theSeries.xData.Count - 1];
					theSeries.DrawnPoints.Add(new Point(last, crossY));
					theSeries.DrawnPoints.Add(new Point(first, crossY));
				}

				// The list is shared, not copied. The next series reads these already stacked
				// points.
				prevCartPoints = theSeries.ValuePoints;
				theSeries.Scatters.Clear();
				// Create scatters - Each scatter represent a data point
				if (!theSeries.ScatterIsEmpty)
				{
					for (int j = 0; j < theSeries.ValuePoints.Count; j++)
					{
						Scatter s = new Scatter();

						Brush fill = theSeries.GetScatterFill(j);
						if (fill != null)
							s._fill = fill;

						Brush stroke = theSeries.GetScatterStroke(j);
						if (stroke != null)
							s._stroke = stroke;

						s._strokeThickness = theSeries.ScatterStrokeThickness;
						s._center = theSeries.ValuePoints[j];
						s._scatterSize = theSeries.ScatterSize;
						s._scatterType = theSeries.ScatterType;
						theSeries.Scatters.Add(s);
					}
				}

				theSeries.LabelBlocks.Clear();
				// Create texblocks - Each textbox represent a label
				if (theSeries.LabelTexts.Count > 0)
				{
					for (int j = 0; j < theSeries.ValuePoints.Count; j++)
					{
						if (theSeries.LabelTexts.Count <= j)
							break;

						TextBlock tbLabel = Utilities.CreateLabel(theSeries.LabelTexts[j].ToString(),
							theSeries.LabelFontFamily, theSeries.LabelFontSize,
							theSeries.LabelFontStyle, theSeries.LabelFontWeight,
							theSeries.LabelForeground);

						// Hold the geometry coordinates (without transformation)
						tbLabel.Tag = theSeries.ValuePoints[j];
						theSeries.LabelBlocks.Add(tbLabel);
					}
				}
			}
		}

		/// <summary>
		/// Filters a line series' data to the visible range and builds markers and labels from what
		/// remains. Hidden or out-of-range series leave their previous state untouched.
		/// </summary>
		internal static void PrepareLinePoints(AxesChart chart, int seriesIndex)
		{
			IList<LineSeries> series = chart.Series.OfType<LineSeries>().ToList();
			if (!(seriesIndex < series.Count))
				return;
			LineSeries theSeries = series[seriesIndex];
			if (theSeries.Visibility == Visibility.Collapsed)
				return;

			theSeries.ValuePoints = new List<Point>();
			theSeries.DrawnPoints = new List<Point>();

			Axis xAxis = theSeries.ActualXAxis(chart);
			Axis yAxis = theSeries.ActualYAxis(chart);

			for (int i = 0; i < theSeries.MinCountOfDataPairs; i++)
			{
				Point p = new Point(theSeries.xData[i], theSeries.yData[i]);
				if (!PointIsOut(p, xAxis, yAxis))
					theSeries.ValuePoints.Add(p);
			}

			if (!theSeries.ScatterIsEmpty)
				PrepareScatter(theSeries);
			if (theSeries.LabelTexts.Count > 0)
				PrepareLabels(theSeries);
		}

		/// <summary>
		/// Like PrepareLinePoints, but also adds a baseline at the cross Y under the first and last
		/// visible points, which closes the area. At least one point must survive the range filter,
		/// or cartPoints[0] fails.
		/// </summary>
		internal static void PrepareAreaPoints(AxesChart chart, int seriesIndex)
		{
			IList<LineSeries> series = chart.Series.OfType<LineSeries>().ToList();
			LineSeries theSeries = series[seriesIndex];
			if (theSeries.Visibility == Visibility.Collapsed)
				return;

			Axis xAxis = theSeries.ActualXAxis(chart);
			Axis yAxis = theSeries.ActualYAxis(chart);

			if (theSeries.MinCountOfDataPairs == 0)
				return;

			theSeries.ValuePoints = new List<Point>();
			theSeries.DrawnPoints = new List<Point>();

			for (int i = 0; i < theSeries.MinCountOfDataPairs; i++)
			{
				Point p = new Point(theSeries.xData[i], theSeries.yData[i]);
				if (!PointIsOut(p, xAxis, yAxis))
					theSeries.ValuePoints.Add(p);
			}

			LineSeries prevSeries = theSeries;
			if (seriesIndex > 0)
				prevSeries = series[seriesIndex - 1];
			double first = theSeries.ValuePoints[0].X;
			double last = theSeries.ValuePoints[theSeries.ValuePoints.Count - 1].X;

			// Calculates the vertical coordinate of the cross point in relation to the series
			double crossY = GetCrossY(chart, yAxis);

			// Last then first, so the outline returns right to left along the baseline.
			theSeries.DrawnPoints.Add(new Point(last, crossY));
			theSeries.DrawnPoints.Add(new Point(first, crossY));

			if (!theSeries.ScatterIsEmpty)
				PrepareScatter(theSeries);
			if (theSeries.LabelTexts.Count > 0)
				PrepareLabels(theSeries);
		}

		/// <summary>
		/// One marker per visible point. A null per-point fill or stroke leaves the Scatter's own
		/// default.
		/// </summary>
		internal static void PrepareScatter(LineSeries theSeries)
		{
			theSeries.Scatters.Clear();
			for (int i = 0; i < theSeries.ValuePoints.Count; i++)
			{
				Scatter s = new Scatter();
				Brush fill = theSeries.GetScatterFill(i);
				Brush stroke = theSeries.GetScatterStroke(i);

				if (fill != null)
					s._fill = fill;
				if (stroke != null)
					s._stroke = stroke;

				s._strokeThickness = theSeries.ScatterStrokeThickness;
				s._center = theSeries.ValuePoints[i];
				s._scatterSize = theSeries.ScatterSize;
				s._scatterType = theSeries.ScatterType;
				theSeries.Scatters.Add(s);
			}
		}

		/// <summary>
		/// One label per visible point, up to the number of label strings. The Tag keeps the
		/// data-space position so it can be converted again after a relayout.
		/// </summary>
		internal static void PrepareLabels(LineSeries theSeries)
		{
			theSeries.LabelBlocks.Clear();
			for (int i = 0; i < theSeries.ValuePoints.Count; i++)
			{
				if (theSeries.LabelTexts.Count <= i)
					break;

				TextBlock tbLabel = Utilities.CreateLabel(theSeries.LabelTexts[i].ToString(),
					theSeries.LabelFontFamily, theSeries.LabelFontSize,
					theSeries.LabelFontStyle, theSeries.LabelFontWeight,
					theSeries.LabelForeground);
				// Hold the geometry coordinates (without transformation)
				tbLabel.Tag = theSeries.ValuePoints[i];
				theSeries.LabelBlocks.Add(tbLabel);
			}
		}

		/// <summary>
		/// Computes a bounding box of the plot area united with every in-range label. The two
		/// branches of the yData check do the same thing.
		/// </summary>
		internal static void AddSeriesLabelsSize(AxesChart chart)
		{
			IList<LineSeries> series = chart.Series.OfType<LineSeries>().ToList();
			if (series.Count == 0)
				return;

			Rect labelsBBox = new Rect(chart._plotAreaRect.Location, chart._plotAreaRect.Size);
			foreach (LineSeries theSeries in series)
			{
				Axis xAxis = theSeries.ActualXAxis(chart);
				Axis yAxis = theSeries.ActualYAxis(chart);

				if (theSeries.LabelBlocks.Count > 0)
				{
					foreach (TextBlock tb in theSeries.LabelBlocks)
					{
						Point p = (Point)tb.Tag;
						if (p.X < xAxis.labelValues[0] || p.X > xAxis.labelValues[xAxis.labelValues.Count - 1] ||
								p.Y < yAxis.labelValues[0] || p.Y > yAxis.labelValues[yAxis.labelValues.Count - 1])
							continue;

						Point location = new Point(0, 0);
						if (theSeries.yData.Count > 0)
							location = chart.NormalizePoint((Point)tb.Tag, xAxis, yAxis);
						else
							location = chart.NormalizePoint((Point)tb.Tag, xAxis, yAxis);

						Size size = Utilities.CalculateLabelSize(tb);
						// The box sits above the point: centred horizontally, with its bottom at
						// the point, lifted further by half the marker size when markers are
						// shown.
						Rect r = new Rect(((location.X) - size.Width / 2), ((location.Y) - size.Height), size.Width, size.Height);
						if (!(theSeries.ScatterType == ScatterType.None))
							r.Y -= theSeries.ScatterSize / 2;

						labelsBBox = Rect.Union(r, labelsBBox);
					}
				}
			}
		}

		/// <summary>
		/// Reads one label per item of the bound data source through LabelPath, in collection view
		/// order. Labels are appended, not replaced.
		/// </summary>
		internal static void ReadDataBoundLineLabels(AxesChart chart, LineSeries series)
		{
			System.Windows.Data.CollectionView collectionView = (System.Windows.Data.CollectionView)System.Windows.Data.CollectionViewSource.GetDefaultView(chart.DataSource);

			if (collectionView == null)
				return;

			foreach (object item in collectionView)
			{
				if (series.LabelPath != string.Empty)
					series.LabelTexts.Add(Utilities.GetLineLabelPathValue(item, series.LabelPath));
			}
		}

		/// <summary>
		/// Reads a named property by TypeDescriptor, so it works for runtime-described properties
		/// as well as CLR ones. The property must exist and be non-null, or this throws.
		/// </summary>
		internal static string GetLineLabelPathValue(object item, string itemPath)
		{
			if (itemPath == string.Empty)
				return string.Empty;

			System.ComponentModel.PropertyDescriptorCollection properties = System.ComponentModel.TypeDescriptor.GetProperties(item);
			object value = properties[itemPath].GetValue(item);
			return value.ToString();
		}

		/// <summary>
		/// Turns the prepared data-space bar rects into shapes, with glass fills, progress bars,
		/// tooltips, clipping and annotations. Stacked types go in reverse series order, so the
		/// later series are added first.
		/// </summary>
		internal static void CreateBarSeriesElements(AxesChart chart)
		{
			IList<BarSeries> series = chart.Series.OfType<BarSeries>().ToList();
			int count = series.Count;
			if (count < 1)
				return;

			BarType type = chart.BarType;
			for (int i = 0; i < series.Count; i++)
			{
				BarSeries theSeries = series[i];
				if (chart.BarType == BarType.HorizontalStack ||
						chart.BarType == BarType.VerticalStack)
					// paint the series in reverse order
					theSeries = series[series.Count - 1 - i];
				if (theSeries.Visibility != Visibility.Visible)
					continue;

				Axis xAxis = theSeries.ActualXAxis(chart);
				Axis yAxis = theSeries.ActualYAxis(chart);

				theSeries.bars.Clear();
				int index = 0;

				// swap values if horizontal
				bool swap = false;
				if (type == BarType.Horizontal ||
					type == BarType.HorizontalOverlay ||
					type == BarType.HorizontalStack)
					swap = true;

				for (int j = 0; j < theSeries.barCartRects.Count; j++)
				{
					CRect r = theSeries.barCartRects[j];

					// The value is the bar's length along its own axis: X for horizontal bars, Y
					// for vertical ones.
					double value = swap ? theSeries.xData[j] : theSeries.yData[j];
					Point topLeftPoint = chart.NormalizePoint(r.TopLeft, xAxis, yAxis);
					Point bottomRightPoint = chart.NormalizePoint(r.BottomRight, xAxis, yAxis);

					double thickness = (theSeries.StrokeThickness);
					// Grows the rect by half the stroke on every side, so the stroke straddles the
					// true edge instead of eating into the bar. Example: thickness 2 adds 1 each
					// side.
					topLeftPoint = new Point(topLeftPoint.X - thickness / 2, topLeftPoint.Y - thickness / 2);
					bottomRightPoint = new Point(bottomRightPoint.X + thickness / 2, bottomRightPoint.Y + thickness / 2);

					// check Effect to avoid blurry effect
					if (theSeries.Effect != null)
					{
						topLeftPoint.X = Math.Round(topLeftPoint.X);
						topLeftPoint.Y = Math.Round(topLeftPoint.Y);
						bottomRightPoint.X = Math.Round(bottomRightPoint.X);
						bottomRightPoint.Y = Math.Round(bottomRightPoint.Y);
					}

					RectangleGeometry clipGeometry = new RectangleGeometry();
					if (chart.ClipToPlotArea || chart.Behavior == Behavior.ZoomChart)
					{
						// Clip rect for shapes placed at topLeftPoint. All four edges are measured
						// relative to the shape.
						double allowedLeft = chart._plotAreaRect.Left - topLeftPoint.X;
						double allowedTop = chart._plotAreaRect.Top - topLeftPoint.Y;
						double allowedRight = Math.Min(bottomRightPoint.X, chart._plotAreaRect.Right) - topLeftPoint.X;
						double allowedBottom = Math.Min(bottomRightPoint.Y, chart._plotAreaRect.Bottom) - topLeftPoint.Y;

						Rect clipWithinRect = new Rect(new Point(allowedLeft, allowedTop), new Point(allowedRight, allowedBottom));
						clipGeometry.Rect = clipWithinRect;
						// if the shape is out - don't draw it
						if (allowedRight < allowedLeft || allowedBottom < allowedTop)
							continue;
					}

					double width = Math.Abs(bottomRightPoint.X - topLeftPoint.X);
					double height = Math.Abs(bottomRightPoint.Y - topLeftPoint.Y);
					// Zero-size bars are skipped but do not advance index, so fills, strokes,
					// progress and annotations keep following drawn bars, not data positions.
					if (width == 0 && height == 0)
						continue;

					// if the Series is 3rdParty, implement here
					double progress = 0;
					if (theSeries._progress.Count > index)
						//clamp it from 0 to 1
						progress = Math.Min(1, Math.Max(0, theSeries._progress[index]));

					Bar bar = new Bar();
					bar._value = value;
					bar._seriesIndex = i;
					bar._barIndex = j;
					bar._width = Math.Abs(bottomRightPoint.X - topLeftPoint.X);
					bar._height = Math.Abs(bottomRightPoint.Y - topLeftPoint.Y);

					bar._stroke = theSeries.GetStroke(index);
					bar._strokeThickness = theSeries.StrokeThickness;

					Brush fill = theSeries.GetFill(index);

					// if the brush is visual, set its height and width
					// Visual brush is sizeing itself in relation to its height and width
					{
						// A visual brush used as a fill is resized to the bar's inner size, stroke
						// excluded, so its content scales to the bar. A negative size is clamped
						// to 0.
						if (fill is VisualBrush && ((fill as VisualBrush).Visual is FrameworkElement))
						{
							FrameworkElement element = (fill as VisualBrush).Visual as FrameworkElement;
							element.Width = Math.Max(0, bar.Width - bar._strokeThickness * 2);
							element.Height = Math.Max(0, bar.Height - bar._strokeThickness * 2);
						}
					}

					if (chart.ChartEffect == ChartEffect.None)
						bar._fill = fill;
					else
					{
						// The glass overlay runs along the bar's length, which is vertical for
						// column bars and horizontal for horizontal bars.
						if (!swap)
							bar._fill = Utilities.CreateDrawingBrush(fill, Orientation.Vertical);
						else
							bar._fill = Utilities.CreateDrawingBrush(fill, Orientation.Horizontal);
					}

					bar._layoutRect = new Rect(topLeftPoint.X, topLeftPoint.Y, bar.Width, bar.Height);

					bar._cRect = r;
					bar.Effect = theSeries.Effect;

					theSeries.bars.Add(bar);

					// reduce it to 1
					if (progress <= 0 || progress >= 1)
					{
						FrameworkElement fe = bar.CreateShape();
						if (theSeries.ToolTipType == ToolTipType.ChartData)
						{
							string x = "X=" + theSeries.xData[j].ToString("0.##");
							string y = "Y=" + theSeries.yData[j].ToString("0.##");
							fe.ToolTip = x + "   " + y;
						}
						if (theSeries.ToolTipType == ToolTipType.CustomText)
							fe.ToolTip = theSeries.ToolTipText[j];

						if (chart.ClipToPlotArea || chart.Behavior == Behavior.ZoomChart)
							fe.Clip = clipGeometry;
						chart.AddFrameworkElement(fe, topLeftPoint.X, topLeftPoint.Y);
					}
					else
					{   // draw progress

						Point crossPoint = chart.NormalizePoint(chart._axesCrossPoint, chart.XAxes[0], chart.YAxes[0]);

						bool positiveValue = false;
						// test if positive value
						if ((swap &&     // horisontal
								 topLeftPoint.X + bar._width / 2 >= crossPoint.X) ||
								(!swap &&     // vertical
								 topLeftPoint.Y + bar._height / 2 <= crossPoint.Y))
							positiveValue = true;

						bar._progress = progress;

						// paint progress
						Rectangle rect = bar.CreateProgressFilledPart(chart.BarType, progress);
						rect.Effect = theSeries.Effect;

						if (theSeries.ToolTipType == ToolTipType.ChartData)
						{
							string x = "X=" + theSeries.xData[j].ToString("0.##");
							string y = "Y=" + theSeries.yData[j].ToString("0.##");
							rect.ToolTip = x + "   " + y;
						}
						else if (theSeries.ToolTipType == ToolTipType.CustomText)
							rect.ToolTip = theSeries.ToolTipText[j];

						if (chart.ClipToPlotArea || chart.Behavior == Behavior.ZoomChart)
							rect.Clip = clipGeometry;
						// if horiz
						if (swap == true)
						{
							if (positiveValue)
								chart.AddFrameworkElement(rect, topLeftPoint.X, topLeftPoint.Y);
							else
								chart.AddFrameworkElement(rect, topLeftPoint.X + bar._width - rect.Width, topLeftPoint.Y);
						}
						// if vert
						else
						{
							if (positiveValue)
								chart.AddFrameworkElement(rect, topLeftPoint.X, topLeftPoint.Y + bar._height - rect.Height);
							else
								chart.AddFrameworkElement(rect, topLeftPoint.X, topLeftPoint.Y);
						}

						// paint outline
						FrameworkElement feOut = bar.CreateProgressOutline();
						if (chart.ClipToPlotArea || chart.Behavior == Behavior.ZoomChart)
							feOut.Clip = clipGeometry;
						chart.AddFrameworkElement(feOut, topLeftPoint.X, topLeftPoint.Y);
					}

					// Annotations match by drawn-bar index, not data index.
					foreach (Annotation annotation in theSeries.Annotations)
					{
						double barSize = bar._width;
						if (swap == true)
							barSize = bar._height;
						if (annotation.Index == index)
							Utilities.AddAnnotation(chart, r, barSize, annotation, swap, theSeries);
					}
					index++;
				}
			}
		}

		/// <summary>
		/// Draws one annotation on a bar: a point or stick marker at annotation.Value along the
		/// bar's length, plus an optional label. barWidth is the bar's thickness across its length
		/// and sets the stick length and label centring. Labels use the chart's FontStyle, not the
		/// series'.
		/// </summary>
		internal static void AddAnnotation(AxesChart chart, CRect rect, double barWidth, Annotation annotation,
							bool horizontal, BarSeries bSeries)
		{
			Axis xAxis = bSeries.ActualXAxis(chart);
			Axis yAxis = bSeries.ActualYAxis(chart);

			FontFamily fontFamily = bSeries.LabelFontFamily;
			double fontSize = bSeries.LabelFontSize;
			FontStyle fontStyle = bSeries.LabelFontStyle;
			FontWeight fontWeight = bSeries.LabelFontWeight;
			Point p = new Point();
			if (horizontal)
			{
				p = chart.NormalizePoint(new Point(annotation.Value, rect.Top), xAxis, yAxis);
				if (annotation.AnnotationType != AnnotationType.Empty)
				{
					Scatter scatter = new Scatter();
					scatter._center = p;
					scatter._fill = annotation.Fill;
					scatter._stroke = annotation.Stroke;
					scatter._strokeThickness = annotation.StrokeThickness;
					if (annotation.AnnotationType == AnnotationType.Point)
					{
						scatter._scatterType = ScatterType.Circle;
						scatter._scatterSize = annotation.Size;
						var fe = scatter.CreateShape();
						chart.AddFrameworkElement(fe, p.X, p.Y + annotation.Size / 2);
					}
					else
						if (annotation.AnnotationType == AnnotationType.Stick)
					{
						scatter._scatterType = ScatterType.VertStick;
						scatter._scatterSize = barWidth;
						var fe = scatter.CreateShape();
						chart.AddFrameworkElement(fe, p.X - annotation.StrokeThickness / 2, p.Y);
					}
				}
				if (annotation.Label.Length > 0)
				{
					var label = Utilities.CreateLabel(annotation.Label, fontFamily, fontSize, chart.FontStyle, fontWeight, null);
					var size = Utilities.CalculateLabelSize(label);
					// Centres the label across the bar. Example: bar thickness 20 and label height
					// 14 give an offset of 3.
					double offset = (barWidth - size.Height) / 2;
					if (annotation.AnnotationType == AnnotationType.Point)
						chart.AddFrameworkElement(label, p.X + annotation.Size, p.Y + offset);
					else
						if (annotation.AnnotationType == AnnotationType.Stick)
						chart.AddFrameworkElement(label, p.X + annotation.StrokeThickness, p.Y + offset);
					else
						chart.AddFrameworkElement(label, p.X, p.Y + offset);
				}
			}
			else
			{
				p = chart.NormalizePoint(new Point(rect.Left, annotation.Value), xAxis, yAxis);

				if (annotation.AnnotationType != AnnotationType.Empty)
				{
					Scatter scatter = new Scatter();
					scatter._center = p;
					scatter._fill = annotation.Fill;
					scatter._stroke = annotation.Stroke;
					scatter._strokeThickness = annotation.StrokeThickness;
					if (annotation.AnnotationType == AnnotationType.Point)
					{
						scatter._scatterType = ScatterType.Circle;
						scatter._scatterSize = annotation.Size;
						var fe = scatter.CreateShape();
						chart.AddFrameworkElement(fe, p.X + annotation.Size / 2, p.Y);
					}
					else
						if (annotation.AnnotationType == AnnotationType.Stick)
					{
						scatter._scatterType = ScatterType.HorStick;
						scatter._scatterSize = barWidth;
						var fe = scatter.CreateShape();
						chart.AddFrameworkElement(fe, p.X, p.Y - annotation.StrokeThickness / 2);
					}
				}
				if (annotation.Label.Length > 0)
				{
					var label = Utilities.CreateLabel(annotation.Label, fontFamily, fontSize, chart.FontStyle, fontWeight, null);
					var size = Utilities.CalculateLabelSize(label);
					// Same centring across the bar, using the label width because vertical bars
					// are thick along X.
					double offset = (barWidth - size.Width) / 2;
					if (annotation.AnnotationType == AnnotationType.Point)
						chart.AddFrameworkElement(label, p.X + offset, p.Y + annotation.Size);
					else
						if (annotation.AnnotationType == AnnotationType.Stick)
						chart.AddFrameworkElement(label, p.X + offset, p.Y + annotation.StrokeThickness);
					else
						chart.AddFrameworkElement(label, p.X + offset, p.Y);
				}
			}

		}

		/// <summary>
		/// Computes each visible bar's rect in data space for the chart's BarType. CRect Top is the
		/// upper value and Height extends downward from it. The cross point is the base for bars
		/// that start on the axis.
		/// </summary>
		internal static void PrepareBarRects(AxesChart chart)
		{
			// get the visible bar series
			List<BarSeries> series = chart.Series.OfType<BarSeries>().ToList();

			int count = 0;
			BarSeries anySeries = null;
			foreach (BarSeries bSeries in series)
			{
				if (bSeries.Visibility != Visibility.Collapsed)
				{
					count++;
					if (anySeries == null)
						anySeries = bSeries;
				}
			}
			if (count < 1)
				return;

			// Index is used for better bar placement
			int index = 0;

			// Fraction of one axis interval shared by the side-by-side bars of a category.
			// BarChart overrides it with SeriesWidth.
			double intervalFactor = 0.8; // value from 0 to 1
			if (chart is BarChart)
				intervalFactor = (chart as BarChart).SeriesWidth;

			BarType type = chart.BarType;

			// if vertical show only 1 series
			if (type == BarType.Vertical)
			{
				// A single visible series uses its own BarWidth fraction of the interval and
				// ignores intervalFactor.
				if (count == 1)
				{
					BarSeries theSeries = anySeries;

					if (theSeries.Visibility == Visibility.Collapsed)
						return;

					Axis xAxis = theSeries.ActualXAxis(chart);
					Axis yAxis = theSeries.ActualYAxis(chart);

					if (xAxis == null || yAxis == null)
						return;

					double intervalWith = theSeries.BarWidth * xAxis.calculatedInterval;

					theSeries.Index = index;
					theSeries.barCartRects.Clear();

					int maxCount = Math.Min(theSeries.xData.Count, theSeries.yData.Count);

					for (int i = 0; i < maxCount; i++)
					{
						CRect r = new CRect();
						double value = theSeries.yData[i];
						double x = theSeries.xData[i];
						// Bars are centred half an interval left of x. Example: x 3, interval 1
						// and width 0.8 give a left edge of 3 - 0.5 - 0.4 = 2.1.
						double left = x - xAxis.calculatedInterval / 2;
						left -= intervalWith / 2;
						r.Left = left;
						r.Width = intervalWith;

						Point crossPoint = chart.NormalizePoint(chart._axesCrossPoint, chart.XAxes[0], chart.YAxes[0]);
						Point p = chart.NormalizePoint(new Point(x, value), xAxis, yAxis);

						double baseValue = GetCrossY(chart, yAxis);
						// The rect's top is whichever end is higher. If the value is drawn below
						// the cross, the top is the base; otherwise the top is the value. The
						// height is the distance between them either way.
						r.Top = p.Y > crossPoint.Y ? baseValue : value;
						r.Height = Math.Abs(value - baseValue);

						theSeries.barCartRects.Add(r);
					}
				}
				else
				{// for each series
					foreach (BarSeries barSeries in series)
					{
						BarSeries theSeries = barSeries;
						if (theSeries.Visibility == Visibility.Collapsed)
							continue;

						Axis xAxis = theSeries.ActualXAxis(chart);
						Axis yAxis = theSeries.ActualYAxis(chart);

						if (xAxis == null || yAxis == null)
							continue;

						double intervalWith = intervalFactor * xAxis.calculatedInterval;

						// The group width is split evenly between the visible series.
						double signelBarWith = intervalWith / count;

						theSeries.Index = index;
						theSeries.barCartRects.Clear();

						double barWidth = theSeries.BarWidth * signelBarWith;

						int maxCount = Math.Min(theSeries.xData.Count, theSeries.yData.Count);

						for (int i = 0; i < maxCount; i++)
						{
							CRect r = new CRect();
							double x = theSeries.xData[i];
							double value = theSeries.yData[i];

							double indent = (signelBarWith - barWidth) / 2;

							double left = x - xAxis.calculatedInterval / 2;

							left = left - intervalWith / 2;
							// Example: interval 1, factor 0.8 and 2 series give slots of 0.4.
							// BarWidth 0.5 gives a 0.2 bar with a 0.1 indent, so series 1 at x 3
							// starts at 3 - 0.5 - 0.4 + 0.1 + 0.4 = 2.6.
							left = left + indent + theSeries.Index * signelBarWith;
							r.Left = left;
							r.Width = barWidth;

							Point crossPoint = chart.NormalizePoint(chart._axesCrossPoint, chart.XAxes[0], chart.YAxes[0]);
							Point p = chart.NormalizePoint(new Point(x, value), xAxis, yAxis);

							double baseValue = GetCrossY(chart, yAxis);
							r.Top = p.Y > crossPoint.Y ? baseValue : value;
							r.Height = Math.Abs(value - baseValue);

							theSeries.barCartRects.Add(r);
						}
						index++;
					}
				}
			}
			else
				// VerticalOverlay
				if (type == BarType.VerticalOverlay)
			{
				foreach (BarSeries barSeries in series)
				{
					BarSeries theSeries = barSeries;
					if (theSeries.Visibility == Visibility.Collapsed)
						continue;

					Axis xAxis = theSeries.ActualXAxis(chart);
					Axis yAxis = theSeries.ActualYAxis(chart);

					if (xAxis == null || yAxis == null)
						continue;

					theSeries.Index = index;
					theSeries.barCartRects.Clear();

					double barWidth = theSeries.BarWidth * xAxis.calculatedInterval;

					// check many times for overlaying 
					barWidth = barWidth / Math.Pow(2, theSeries.Index);

					int maxCount = Math.Min(theSeries.xData.Count, theSeries.yData.Count);

					for (int i = 0; i < maxCount; i++)
					{
						CRect r = new CRect();
						double value = theSeries.yData[i];
						double x = theSeries.xData[i];

						double left = x - xAxis.calculatedInterval / 2;

						r.Left = left - barWidth / 2;
						r.Width = barWidth;

						Point crossPoint = chart.NormalizePoint(chart._axesCrossPoint, chart.XAxes[0], chart.YAxes[0]);
						Point p = chart.NormalizePoint(new Point(x, value), xAxis, yAxis);

						double baseValue = GetCrossY(chart, yAxis);
						r.Top = p.Y > crossPoint.Y ? baseValue : value;
						r.Height = Math.Abs(value - baseValue);

						theSeries.barCartRects.Add(r);
					}
					index++;
				}

			}
			// Vertical Stacked
			if (type == BarType.VerticalStack)
			{
				// The running stack arrays are sized for the longest series. Each category index
				// keeps its own stack.
				int maxValueCount = 0;
				foreach (BarSeries barSeries in series)
				{
					BarSeries theSeries = barSeries;
					if (theSeries.yData.Count > maxValueCount)
						maxValueCount = theSeries.yData.Count;
				}

				double[] last_Y_interval = new double[maxValueCount];
				bool[] is_Different_AxisSide = new bool[maxValueCount];

				foreach (BarSeries barSeries in series)
				{
					BarSeries theSeries = barSeries;
					if (theSeries.Visibility == Visibility.Collapsed)
						continue;

					Axis xAxis = theSeries.ActualXAxis(chart);
					Axis yAxis = theSeries.ActualYAxis(chart);

					if (xAxis == null || yAxis == null)
						continue;

					double intervalWith = intervalFactor * xAxis.calculatedInterval;

					theSeries.Index = index;
					theSeries.barCartRects.Clear();

					double barWidth = intervalWith;

					int maxCount = Math.Min(theSeries.xData.Count, theSeries.yData.Count);

					for (int i = 0; i < maxCount; i++)
					{
						CRect r = new CRect();
						double value = theSeries.yData[i];
						double x = theSeries.xData[i];

						double left = x - xAxis.calculatedInterval / 2;

						r.Left = left - barWidth / 2;
						r.Width = barWidth;

						// The first visible series decides each category's side of the axis:
						// either growing up from the base, or from its value downward.
						if (index == 0)
						{
							Point crossPoint = chart.NormalizePoint(chart._axesCrossPoint, chart.XAxes[0], chart.YAxes[0]);
							Point p = chart.NormalizePoint(new Point(x, value), xAxis, yAxis);

							double baseValue = GetCrossY(chart, yAxis);
							if (p.Y > crossPoint.Y)
							{
								r.Top = baseValue;
								r.Height = Math.Abs(value - baseValue);
								last_Y_interval[i] = r.BottomLeft.Y;
							}
							else
							{
								r.Top = value;
								r.Height = Math.Abs(value - baseValue);
								last_Y_interval[i] = r.TopLeft.Y;
								is_Different_AxisSide[i] = true;
							}
						}
						else
						{
							if (is_Different_AxisSide[i] == false)
							{
								// Later series continue from the running edge using the value's
								// magnitude, so a negative value still adds height in the same
								// direction.
								r.Top = last_Y_interval[i];
								r.Height = Math.Abs(value);
								last_Y_interval[i] = r.BottomLeft.Y;
							}
							else
							{
								r.Top = last_Y_interval[i] + Math.Abs(value);
								r.Height = Math.Abs(value);
								last_Y_interval[i] = r.TopLeft.Y;
							}
						}

						theSeries.barCartRects.Add(r);
					}
					index++;
				}
			}

			// horizontal
			if (type == BarType.Horizontal)
			{
				if (count == 1)
				{
					BarSeries theSeries = anySeries;

					if (theSeries.Visibility == Visibility.Collapsed)
						return;

					Axis xAxis = theSeries.ActualXAxis(chart);
					Axis yAxis = theSeries.ActualYAxis(chart);

					if (xAxis == null || yAxis == null)
						return;

					// Horizontal bars use the Y interval for thickness and run along X from the
					// cross X.
					double intervalWith = theSeries.BarWidth * yAxis.calculatedInterval;

					theSeries.Index = index;
					theSeries.barCartRects.Clear();

					int maxCount = Math.Min(theSeries.xData.Count, theSeries.yData.Count);

					for (int i = 0; i < maxCount; i++)
					{
						CRect r = new CRect();
						double value = theSeries.yData[i];
						double x = theSeries.xData[i];
						double top = value - yAxis.calculatedInterval / 2;
						// Top in data space is the upper edge, so it lies above the centre line.
						// Example: y 3, interval 1 and thickness 0.8 give 3 - 0.5 + 0.4 = 2.9.
						top += intervalWith / 2;
						r.Top = top;
						r.Height = intervalWith;

						Point crossPoint = chart.NormalizePoint(chart._axesCrossPoint, chart.XAxes[0], chart.YAxes[0]);
						Point p = chart.NormalizePoint(new Point(x, value), xAxis, yAxis);

						double baseValue = GetCrossX(chart, xAxis);
						r.Left = p.X > crossPoint.X ? baseValue : x;
						r.Width = Math.Abs(x - baseValue);

						theSeries.barCartRects.Add(r);
					}
				}
				else
				{// for each series
					foreach (BarSeries barSeries in series)
					{
						BarSeries theSeries = barSeries;
						if (theSeries.Visibility == Visibility.Collapsed)
							continue;

						Axis xAxis = theSeries.ActualXAxis(chart);
						Axis yAxis = theSeries.ActualYAxis(chart);

						if (xAxis == null || yAxis == null)
							continue;
						double intervalWith = intervalFactor * yAxis.calculatedInterval;

						double signelBarWith = intervalWith / count;

						theSeries.Index = index;
						theSeries.barCartRects.Clear();

						double barWidth = theSeries.BarWidth * signelBarWith;

						int maxCount = Math.Min(theSeries.xData.Count, theSeries.yData.Count);

						for (int i = 0; i < maxCount; i++)
						{
							CRect r = new CRect();
							double x = theSeries.xData[i];
							double value = theSeries.yData[i];

							double indent = (signelBarWith - barWidth) / 2;

							double top = value - yAxis.calculatedInterval / 2;

							top = top + intervalWith / 2;
							// Series step downward in Y, mirroring the vertical layout's step to
							// the right.
							top = top - indent - theSeries.Index * signelBarWith;
							r.Top = top;
							r.Height = barWidth;

							Point crossPoint = chart.NormalizePoint(chart._axesCrossPoint, chart.XAxes[0], chart.YAxes[0]);
							Point p = chart.NormalizePoint(new Point(x, value), xAxis, yAxis);

							double baseValue = GetCrossX(chart, xAxis);
							r.Left = p.X > crossPoint.X ? baseValue : x;
							r.Width = Math.Abs(x - baseValue);

							theSeries.barCartRects.Add(r);
						}
						index++;
					}
				}
			}
			else
				// Horizontal Overlay
				if (type == BarType.HorizontalOverlay)
			{
				foreach (BarSeries barSeries in series)
				{
					BarSeries theSeries = barSeries;
					if (theSeries.Visibility == Visibility.Collapsed)
						continue;

					Axis xAxis = theSeries.ActualXAxis(chart);
					Axis yAxis = theSeries.ActualYAxis(chart);

					if (xAxis == null || yAxis == null)
						continue;

					theSeries.Index = index;
					theSeries.barCartRects.Clear();

					// x & y changed !!
					double barWidth = theSeries.BarWidth * yAxis.calculatedInterval;

					// check many times for overlaying 
					barWidth = barWidth / Math.Pow(2, theSeries.Index);

					int maxCount = Math.Min(theSeries.xData.Count, theSeries.yData.Count);

					for (int i = 0; i < maxCount; i++)
					{
						CRect r = new CRect();
						double value = theSeries.yData[i];
						double x = theSeries.xData[i];

						double top = value - yAxis.calculatedInterval / 2;

						r.Top = top + barWidth / 2;
						r.Height = barWidth;

						Point crossPoint = chart.NormalizePoint(chart._axesCrossPoint, chart.XAxes[0], chart.YAxes[0]);
						Point p = chart.NormalizePoint(new Point(x, value), xAxis, yAxis);

						double baseValue = GetCrossX(chart, xAxis);
						r.Left = p.X > crossPoint.X ? baseValue : x;
						r.Width = Math.Abs(x - baseValue);

						theSeries.barCartRects.Add(r);
					}
					index++;
				}

			}
			// Horizontal Stacked
			if (type == BarType.HorizontalStack)
			{
				int maxValueCount = 0;
				foreach (BarSeries barSeries in series)
				{
					BarSeries theSeries = barSeries;
					if (theSeries.xData.Count > maxValueCount)
						maxValueCount = theSeries.xData.Count;
				}

				double[] last_X_interval = new double[maxValueCount];
				bool[] is_Different_AxisSide = new bool[maxValueCount];

				foreach (BarSeries barSeries in series)
				{
					BarSeries theSeries = barSeries;
					if (theSeries.Visibility == Visibility.Collapsed)
						continue;

					Axis xAxis = theSeries.ActualXAxis(chart);
					Axis yAxis = theSeries.ActualYAxis(chart);

					if (xAxis == null || yAxis == null)
						continue;

					double intervalWith = intervalFactor * yAxis.calculatedInterval;

					theSeries.Index = index;
					theSeries.barCartRects.Clear();

					double barWidth = intervalWith;

					int maxCount = Math.Min(theSeries.xData.Count, theSeries.yData.Count);

					for (int i = 0; i < maxCount; i++)
					{
						CRect r = new CRect();
						double value = theSeries.yData[i];
						double x = theSeries.xData[i];

						double top = value - yAxis.calculatedInterval / 2;

						r.Top = top + barWidth / 2;
						r.Height = barWidth;

						if (index == 0)
						{
							Point crossPoint = chart.NormalizePoint(chart._axesCrossPoint, chart.XAxes[0], chart.YAxes[0]);
							Point p = chart.NormalizePoint(new Point(x, value), xAxis, yAxis);

							double baseValue = GetCrossX(chart, xAxis);
							// The stack direction is set by the first series: to the right of the
							// cross, or from its value leftward.
							if (p.X > crossPoint.X)
							{
								r.Left = baseValue;
								r.Width = Math.Abs(x - baseValue);
								last_X_interval[i] = r.TopRight.X;
								is_Different_AxisSide[i] = true;
							}
							else
							{
								r.Left = x;
								r.Width = Math.Abs(x - baseValue);
								last_X_interval[i] = r.TopLeft.X;
							}
						}
						else
						{
							if (is_Different_AxisSide[i] == true)
							{  // left side
								r.Left = last_X_interval[i];
								r.Width = Math.Abs(x);
								last_X_interval[i] = r.TopRight.X;
							}
							else
							{  // added to left
								// Growing leftward: the new left edge is the previous one minus
								// |x|.
								r.Left = last_X_interval[i] - Math.Abs(x);
								r.Width = Math.Abs(x);
								last_X_interval[i] = r.TopLeft.X;
							}
						}

						theSeries.barCartRects.Add(r);
					}
					index++;
				}
			}
		}

		/// <summary>
		/// Builds inner and top label text blocks for every bar and gathers their box with the plot
		/// area. Tags keep the data-space anchor.
		/// </summary>
		internal static void MeasureBarLabels(AxesChart chart)
		{
			IList<BarSeries> series = chart.Series.OfType<BarSeries>().ToList();
			if (series.Count == 0)
				return;

			Rect labelsBBox = new Rect(chart._plotAreaRect.TopLeft, chart._plotAreaRect.Size);
			foreach (BarSeries theSeries in series)
			{
				Axis xAxis = theSeries.ActualXAxis(chart);
				Axis yAxis = theSeries.ActualYAxis(chart);

				theSeries.innerLabelBlocks.Clear();
				theSeries.topLabelBlocks.Clear();

				for (int i = 0; i < theSeries.barCartRects.Count; i++)
				{
					if (theSeries.innerLabelTexts.Count > i)
					{
						CRect r = theSeries.barCartRects[i];
						// Inner anchor at the bar centre. Top minus half the height is the middle
						// because Top is the upper value.
						Point p = new Point(r.Left + r.Width / 2, r.Top - r.Height / 2);
						var innerLabel = CreateLabel(theSeries.innerLabelTexts[i],
							theSeries.LabelFontFamily,
							theSeries.LabelFontSize,
							theSeries.LabelFontStyle,
							theSeries.LabelFontWeight,
						theSeries.LabelForeground);
						innerLabel.Tag = p;

						theSeries.innerLabelBlocks.Add(innerLabel);

						Size size = Utilities.CalculateLabelSize(innerLabel);
						Point location = chart.NormalizePoint(p, xAxis, yAxis);
						location = LocateInnerBarLabel(chart.Horizontal, location, size);
						Rect innerBounds;
						if (chart.Horizontal)
							innerBounds = new Rect(location, size);
						else
							innerBounds = new Rect(location, new Size(size.Height, size.Width));

						labelsBBox = Rect.Union(innerBounds, labelsBBox);
					}

					if (theSeries.topLabelTexts.Count > i)
					{
						CRect r = theSeries.barCartRects[i];
						Point p = new Point();
						bool positiveValue = true;

						if (chart.Horizontal)
						{
							double baseX = GetCrossX(chart, xAxis);
							if (r.Left < baseX)
								positiveValue = false;
							if (positiveValue)
								p = new Point(r.Left + r.Width, r.Top - r.Height / 2);
							else
								p = new Point(r.Left, r.Top - r.Height / 2);
						}
						else
						{
							// For vertical bars, a bar ending below the cross line counts as
							// negative and gets its label under the bar.
							double baseY = GetCrossY(chart, yAxis) - 1;
							if (r.BottomRight.Y < baseY)
								positiveValue = false;
							if (positiveValue)
								p = new Point(r.Left + r.Width / 2, r.Top);
							else
								p = new Point(r.Left + r.Width / 2, r.BottomRight.Y);
						}
						var topLabel = CreateLabel(theSeries.topLabelTexts[i],
							theSeries.LabelFontFamily,
							theSeries.LabelFontSize,
							theSeries.LabelFontStyle,
							theSeries.LabelFontWeight,
							theSeries.LabelForeground);
						topLabel.Tag = p;
						theSeries.topLabelBlocks.Add(topLabel);

						Size size = Utilities.CalculateLabelSize(topLabel);
						Point location = chart.NormalizePoint(p, xAxis, yAxis);
						location = LocateTopBarLabel(chart.Horizontal, positiveValue, theSeries.TopLabelOffset, location, size);
						Rect topBounds = new Rect(location, size);
						labelsBBox = Rect.Union(topBounds, labelsBBox);
					}
				}
			}
		}

		/// <summary>
		/// Places prepared bar labels. A label is skipped when its final top-left corner falls
		/// outside the plot area, instead of clipping it.
		/// </summary>
		internal static void CreateBarLabels(AxesChart chart)
		{
			IList<BarSeries> series = chart.Series.OfType<BarSeries>().ToList();
			// not use RectangleGeometry for clip because it can ruin the graph when 
			// chart.ClipToPlotArea is false and there are top or inner labels

			var areaGeometry = new RectangleGeometry(chart._plotAreaRect);
			foreach (BarSeries theSeries in series)
			{
				if (theSeries.Visibility != Visibility.Visible)
					continue;

				Axis xAxis = theSeries.ActualXAxis(chart);
				Axis yAxis = theSeries.ActualYAxis(chart);

				foreach (TextBlock tbLabel in theSeries.innerLabelBlocks)
				{
					Point p = (Point)tbLabel.Tag;
					p = chart.NormalizePoint(p, xAxis, yAxis);

					if (chart.Behavior == Behavior.ZoomChart && !chart.Horizontal && !areaGeometry.FillContains(p))
						continue;

					Size size = Utilities.CalculateLabelSize(tbLabel);

					// if vertical - rotate label minus 90 deg.
					if (!chart.Horizontal)
					{
						// Rotated about the label's own centre, so LocateInnerBarLabel can still
						// centre it with the unrotated size.
						RotateTransform rt = new RotateTransform(-90, size.Width / 2, size.Height / 2);
						tbLabel.RenderTransform = rt;
					}

					p = LocateInnerBarLabel(chart.Horizontal, p, size);
					if (areaGeometry.FillContains(p))
						chart.AddFrameworkElement(tbLabel, p.X, p.Y);
				}

				foreach (TextBlock tbLabel in theSeries.topLabelBlocks)
				{
					Point p = (Point)tbLabel.Tag;

					bool positiveValue = true;
					// The sign is judged in data space against the cross point, before conversion.
					if (chart.Horizontal && p.X < chart._axesCrossPoint.X)
						positiveValue = false;
					if (!chart.Horizontal && p.Y < chart._axesCrossPoint.Y)
						positiveValue = false;

					p = chart.NormalizePoint(p, xAxis, yAxis);

					if (chart.Behavior == Behavior.ZoomChart && !chart.Horizontal && !areaGeometry.FillContains(p))
						continue;

					Size size = Utilities.CalculateLabelSize(tbLabel);

					p = LocateTopBarLabel(chart.Horizontal, positiveValue, theSeries.TopLabelOffset, p, size);

					// Wrap the label in a border
					Border border = new Border()
					{
						Background = theSeries.LabelBackground,
						BorderBrush = theSeries.LabelBorderBrush,
						BorderThickness = theSeries.LabelBorderThickness,
						Child = tbLabel,
						Padding = new Thickness(2, 0, 2, 0)
					};

					if ((chart.BarType == BarType.Horizontal ||
						chart.BarType == BarType.HorizontalStack ||
						chart.BarType == BarType.HorizontalOverlay))
					{
						p.Y = p.Y - theSeries.LabelBorderThickness.Top;
						p.X = p.X - theSeries.LabelBorderThickness.Left;
					}
					else
					{
						p.Y = p.Y - theSeries.LabelBorderThickness.Top;
						// The extra 2 matches the border's horizontal padding, so the text stays
						// centred on the bar.
						p.X = p.X - (theSeries.LabelBorderThickness.Left + 2);
					}

					if (areaGeometry.FillContains(p))
						chart.AddFrameworkElement(border, p.X, p.Y);
				}
			}
		}

		/// <summary>
		/// Chooses the label source. Bound data is used only for CustomText with a path and a data
		/// source; otherwise the series produces its own labels.
		/// </summary>
		internal static void CheckSeriesLabels(AxesChart chart, BarSeries series)
		{
			if (series.InnerLabelType != LabelType.Empty)
			{
				if (chart.DataSource != null &&
					!string.IsNullOrEmpty(series.InnerLabelPath) &&
					series.InnerLabelType == LabelType.CustomText)
					Utilities.ReadDataBoundInnerLabels(chart, series);
				else
					series.BuildInnerLabels(chart.BarType);
			}
			if (series.TopLabelType != LabelType.Empty)
			{
				if (chart.DataSource != null &&
				!string.IsNullOrEmpty(series.TopLabelPath) &&
				series.TopLabelType == LabelType.CustomText)
					Utilities.ReadDataBoundTopLabels(chart, series);
				else
					series.BuildTopLabels(chart.BarType);
			}
		}
		/// <summary>
		/// Replaces the inner labels with one value per data item, in collection view order.
		/// </summary>
		internal static void ReadDataBoundInnerLabels(AxesChart chart, BarSeries series)
		{
			series.innerLabelTexts.Clear();

			System.Windows.Data.CollectionView collectionView = (System.Windows.Data.CollectionView)System.Windows.Data.CollectionViewSource.GetDefaultView(chart.DataSource);

			if (collectionView == null)
				return;

			foreach (object item in collectionView)
				series.innerLabelTexts.Add(Utilities.GetInnerLabelPathValue(item, series));
		}

		internal static void ReadDataBoundInnerLabels(AxesChart chart, CandlestickSeries series)
		{
			series.innerLabelTexts.Clear();

			System.Windows.Data.CollectionView collectionView = (System.Windows.Data.CollectionView)System.Windows.Data.CollectionViewSource.GetDefaultView(chart.DataSource);

			if (collectionView == null)
				return;

			foreach (object item in collectionView)
				series.innerLabelTexts.Add(Utilities.GetInnerLabelPathValue(item, series));
		}

		/// <summary>
		/// The InnerLabelPath property must exist on each item and be non-null, or this throws.
		/// </summary>
		internal static string GetInnerLabelPathValue(object item, BarSeries series)
		{
			System.ComponentModel.PropertyDescriptorCollection properties = System.ComponentModel.TypeDescriptor.GetProperties(item);
			object value = properties[series.InnerLabelPath].GetValue(item);
			return value.ToString();
		}

		internal static string GetInnerLabelPathValue(object item, CandlestickSeries series)
		{
			System.ComponentModel.PropertyDescriptorCollection properties = System.ComponentModel.TypeDescriptor.GetProperties(item);
			object value = properties[series.InnerLabelPath].GetValue(item);
			return value.ToString();
		}

		internal static void ReadDataBoundTopLabels(AxesChart chart, BarSeries series)
		{
			series.topLabelTexts.Clear();

			System.Windows.Data.CollectionView collectionView = (System.Windows.Data.CollectionView)System.Windows.Data.CollectionViewSource.GetDefaultView(chart.DataSource);

			if (collectionView == null)
				return;

			foreach (object item in collectionView)
				series.topLabelTexts.Add(Utilities.GetTopLabelPathValue(item, series));
		}

		internal static void ReadDataBoundTopLabels(AxesChart chart, CandlestickSeries series)
		{
			series.topLabelTexts.Clear();

			System.Windows.Data.CollectionView collectionView = (System.Windows.Data.CollectionView)System.Windows.Data.CollectionViewSource.GetDefaultView(chart.DataSource);

			if (collectionView == null)
				return;

			foreach (object item in collectionView)
				series.topLabelTexts.Add(Utilities.GetTopLabelPathValue(item, series));
		}

		internal static string GetTopLabelPathValue(object item, BarSeries series)
		{
			System.ComponentModel.PropertyDescriptorCollection properties = System.ComponentModel.TypeDescriptor.GetProperties(item);
			object value = properties[series.TopLabelPath].GetValue(item);
			return value.ToString();
		}

		internal static string GetTopLabelPathValue(object item, CandlestickSeries series)
		{
			System.ComponentModel.PropertyDescriptorCollection properties = System.ComponentModel.TypeDescriptor.GetProperties(item);
			object value = properties[series.TopLabelPath].GetValue(item);
			return value.ToString();
		}

		#region Candlesticks

		/// <summary>
		/// Builds one candle rect per OHLC value of each visible series. A missing x value
		/// continues one axis interval after the previous x. Example: xData {5} and interval 1 give
		/// positions 5, 6, 7.
		/// </summary>
		internal static void PrepareCandlestickRects(AxesChart chart)
		{
			// get the visible candlestick series
			List<CandlestickSeries> series = chart.Series.OfType<CandlestickSeries>().ToList();

			int count = 0;
			CandlestickSeries anySeries = null;
			foreach (CandlestickSeries cSeries in series)
			{
				if (cSeries.Visibility != Visibility.Collapsed)
				{
					count++;
					if (anySeries == null)
						anySeries = cSeries;
				}
			}
			if (count < 1)
				return;

			int index = 0;

			foreach (CandlestickSeries theSeries in series)
			{
				if (theSeries.Visibility == Visibility.Collapsed)
					continue;

				Axis xAxis = theSeries.ActualXAxis(chart);
				Axis yAxis = theSeries.ActualYAxis(chart);

				if (xAxis == null || yAxis == null)
					continue;

				theSeries.Index = index;
				theSeries.candleElements.Clear();

				int countV = theSeries.Values == null ? 0 : theSeries.Values.Count;
				// Starting one interval before the first x lets the first missing position land on
				// the first x or on the axis start.
				double lastX = theSeries.xData.Count > 0 ? theSeries.xData[0] : xAxis.labelValues[0];
				lastX -= xAxis.calculatedInterval;
				for (int i = 0; i < countV; i++)
				{
					double x = theSeries.xData.Count > i ? theSeries.xData[i] : lastX + xAxis.calculatedInterval;

					CandleRect r = new CandleRect()
					{
						Position = x,      // overall xposition

						Low = theSeries.Values[i].Low,   // low value
						High = theSeries.Values[i].High,   // high value
						Open = theSeries.Values[i].Open,  // open value
						Close = theSeries.Values[i].Close
					};

					theSeries.candleElements.Add(r);
					lastX = x;
				}
				
				index++;
			}
		}

		/// <summary>
		/// Converts candle rects to screen shapes placed at 0,0. Their coordinates already include
		/// the plot area offset.
		/// </summary>
		internal static void CreateCandlestickElements(AxesChart chart)
		{
			IList<CandlestickSeries> series = chart.Series.OfType<CandlestickSeries>().ToList();
			int count = series.Count;
			if (count < 1)
				return;

			for (int i = 0; i < series.Count; i++)
			{
				CandlestickSeries theSeries = series[i];

				if (theSeries.Visibility != Visibility.Visible)
					continue;

				Axis xAxis = theSeries.ActualXAxis(chart);
				Axis yAxis = theSeries.ActualYAxis(chart);

				theSeries.renderedCandles.Clear();
				int index = 0;

				for (int j = 0; j < theSeries.candleElements.Count; j++)
				{
					CandleRect r = theSeries.candleElements[j];

					double left = chart._plotAreaRect.Left;
					double top = chart._plotAreaRect.Top;

					double tickWidth = xAxis.calculatedInterval * theSeries.CandleWidth;

					// Screen Y grows downward, so High gives the smaller Y (the top) and Low the
					// larger Y. Height is therefore low minus high.
					double tY_l = chart.NormalizeDouble(r.High, yAxis) + top; // take point from collection
					double tY_h = chart.NormalizeDouble(r.Low, yAxis) + top; // take point from collection
					double tY_o = chart.NormalizeDouble(r.Open, yAxis) + top; // take point from collection
					double tY_c = chart.NormalizeDouble(r.Close, yAxis) + top; // take point from collection

					// The candle's on-screen width is CandleWidth itself. tickWidth from the
					// interval does not feed into the shape.
					double distanceWidth = theSeries.CandleWidth;
					double tX = chart.NormalizeDouble(r.Position, xAxis) - distanceWidth / 2 + left;

					CandleVisual candle = new CandleVisual();
					candle.snapToPixel = chart.SnapsToDevicePixels;
					candle.open = tY_o;
					candle.close = tY_c;
					candle.low = tY_h;
					candle.high = tY_l;

					candle.seriesIndex = i;
					candle.barIndex = j;

					candle.width = distanceWidth;
					candle.height = tY_h - tY_l;

					candle._stroke = theSeries.GetStroke(index);
					candle._strokeThickness = theSeries.StrokeThickness;

					// Create fill for the tick
					if (theSeries.Fills != null && theSeries.Fills.Count > 0)
					{
						Brush fill = theSeries.GetFill(index);
						if (fill is VisualBrush && ((fill as VisualBrush).Visual is FrameworkElement))
						{
							FrameworkElement element = (fill as VisualBrush).Visual as FrameworkElement;
							element.Width = Math.Max(0, candle.Width - candle._strokeThickness * 2);
							element.Height = Math.Max(0, candle.Height - candle._strokeThickness * 2);
						}
						if (chart.ChartEffect == ChartEffect.None)
							candle._fill = fill;
						else
							candle._fill = Utilities.CreateDrawingBrush(fill, Orientation.Vertical);
					}
					else
					{
						// if the open value is lower than the close
						if (tY_o < tY_c) // apply the FallingPriceBrush
							candle._fill = theSeries.FallingPriceBrush;
						else // apply the RisingPriceBrush
							candle._fill = theSeries.RisingPriceBrush;
					}

					// Tick representation for setting labels
					Rect rect = new Rect(tX, tY_l, candle.width, candle.height);

					candle.layoutRect = rect;

					// horizontal position of the candle
					candle.position = tX;
					candle.cRect = r;
					candle.Effect = theSeries.Effect;

					theSeries.renderedCandles.Add(candle);

					FrameworkElement fe = candle.CreateShape();
					if (theSeries.ToolTipType == ToolTipType.ChartData)
					{
						string open = "Open=" + theSeries.Values[j].Open.ToString("0.##");
						string close = "Close=" + theSeries.Values[j].Close.ToString("0.##");
						fe.ToolTip = open + "   " + close;
					}
					else
						if (theSeries.ToolTipType == ToolTipType.CustomText)
						fe.ToolTip = theSeries.ToolTipText[j];

					if (chart.ClipToPlotArea || chart.Behavior == Behavior.ZoomChart)
					{
						RectangleGeometry areaGeometry = new RectangleGeometry(chart._plotAreaRect);
						fe.Clip = areaGeometry;
					}

					chart.AddFrameworkElement(fe, 0, 0);

					index++;
				}
			}
		}

		internal static void MeasureCandleLabels(AxesChart chart)
		{
			IList<CandlestickSeries> series = chart.Series.OfType<CandlestickSeries>().ToList();
			if (series.Count == 0)
				return;

			Rect labelsBBox = new Rect(chart._plotAreaRect.TopLeft, chart._plotAreaRect.Size);
			foreach (CandlestickSeries theSeries in series)
			{
				Axis xAxis = theSeries.ActualXAxis(chart);
				Axis yAxis = theSeries.ActualYAxis(chart);

				theSeries.innerLabelBlocks.Clear();
				theSeries.topLabelBlocks.Clear();

				for (int i = 0; i < theSeries.candleElements.Count; i++)
				{
					if (theSeries.innerLabelTexts.Count > i)
					{
						CandleRect r = theSeries.candleElements[i];
						// Inner label anchor midway between open and close.
						Point p = new Point(r.Position, r.Open + (r.Close - r.Open) / 2);
						var innerLabel = CreateLabel(theSeries.innerLabelTexts[i],
							theSeries.LabelFontFamily,
							theSeries.LabelFontSize,
							theSeries.LabelFontStyle,
							theSeries.LabelFontWeight,
							theSeries.LabelForeground);

						innerLabel.Tag = p;

						theSeries.innerLabelBlocks.Add(innerLabel);

						Size size = Utilities.CalculateLabelSize(innerLabel);
						Point location = chart.NormalizePoint(p, xAxis, yAxis);
						location = LocateInnerBarLabel(chart.Horizontal, location, size);
						Rect innerBounds;
						if (chart.Horizontal)
							innerBounds = new Rect(location, size);
						else
							innerBounds = new Rect(location, new Size(size.Height, size.Width));

						labelsBBox = Rect.Union(innerBounds, labelsBBox);
					}

					if (theSeries.topLabelTexts.Count > i)
					{
						CandleRect r = theSeries.candleElements[i];
						Point p = new Point(r.Position, r.High);

						var topLabel = CreateLabel(theSeries.topLabelTexts[i],
							theSeries.LabelFontFamily,
							theSeries.LabelFontSize,
							theSeries.LabelFontStyle,
							theSeries.LabelFontWeight,
						theSeries.LabelForeground);

						topLabel.Tag = p;
						theSeries.topLabelBlocks.Add(topLabel);

						Size size = Utilities.CalculateLabelSize(topLabel);
						Point location = chart.NormalizePoint(p, xAxis, yAxis);
						// Top labels always sit above the high, whatever the chart's orientation.
						location = LocateTopBarLabel(true, true, theSeries.TopLabelOffset, location, size);
						Rect topBounds = new Rect(location, size);
						labelsBBox = Rect.Union(topBounds, labelsBBox);
					}
				}
			}
		}

		/// <summary>
		/// Places candle labels like bar labels. Top labels are always treated as positive and are
		/// not dropped outside the plot area.
		/// </summary>
		internal static void CreateCandleLabels(AxesChart chart)
		{
			IList<CandlestickSeries> series = chart.Series.OfType<CandlestickSeries>().ToList();
			// not use RectangleGeometry for clip because it can ruin the graph when 
			// chart.ClipToPlotArea is false and there are top or inner labels

			var areaGeometry = new RectangleGeometry(chart._plotAreaRect);
			foreach (CandlestickSeries theSeries in series)
			{
				if (theSeries.Visibility != Visibility.Visible)
					continue;

				Axis xAxis = theSeries.ActualXAxis(chart);
				Axis yAxis = theSeries.ActualYAxis(chart);

				foreach (TextBlock tbLabel in theSeries.innerLabelBlocks)
				{
					Point p = (Point)tbLabel.Tag;
					p = chart.NormalizePoint(p, xAxis, yAxis);

					if (chart.Behavior == Behavior.ZoomChart && !chart.Horizontal && !areaGeometry.FillContains(p))
						continue;

					Size size = Utilities.CalculateLabelSize(tbLabel);

					// if vertical - rotate label minus 90 deg.
					if (!chart.Horizontal)
					{
						RotateTransform rt = new RotateTransform(-90, size.Width / 2, size.Height / 2);
						tbLabel.RenderTransform = rt;
					}



					p = LocateInnerBarLabel(chart.Horizontal, p, size);
					if (areaGeometry.FillContains(p))
						chart.AddFrameworkElement(tbLabel, p.X, p.Y);
				}

				foreach (TextBlock tbLabel in theSeries.topLabelBlocks)
				{
					Point p = (Point)tbLabel.Tag;
					bool positiveValue = true;

					p = chart.NormalizePoint(p, xAxis, yAxis);

					if (chart.Behavior == Behavior.ZoomChart && !chart.Horizontal && !areaGeometry.FillContains(p))
						continue;

					Size size = Utilities.CalculateLabelSize(tbLabel);

					p = LocateTopBarLabel(chart.Horizontal, positiveValue, theSeries.TopLabelOffset, p, size);

					// Wrap the label in a border
					Border border = new Border()
					{
						Background = theSeries.LabelBackground,
						BorderBrush = theSeries.LabelBorderBrush,
						BorderThickness = theSeries.LabelBorderThickness,
						Child = tbLabel,
						Padding = new Thickness(2, 0, 2, 0)
					};

					if ((chart.BarType == BarType.Horizontal ||
						chart.BarType == BarType.HorizontalStack ||
						chart.BarType == BarType.HorizontalOverlay))
					{
						p.Y = p.Y - theSeries.LabelBorderThickness.Top;
						p.X = p.X - theSeries.LabelBorderThickness.Left;
					}
					else
					{
						p.Y = p.Y - theSeries.LabelBorderThickness.Top;
						p.X = p.X - (theSeries.LabelBorderThickness.Left + 2);
					}

					chart.AddFrameworkElement(border, p.X, p.Y);
				}
			}
		}

		internal static void CheckSeriesLabels(AxesChart chart, CandlestickSeries series)
		{
			if (series.InnerLabelType != LabelType.Empty)
			{
				if (chart.DataSource != null &&
					!string.IsNullOrEmpty(series.InnerLabelPath) &&
					series.InnerLabelType == LabelType.CustomText)
					Utilities.ReadDataBoundInnerLabels(chart, series);
				else
					series.BuildInnerLabels(chart.BarType);
			}
			if (series.TopLabelType != LabelType.Empty)
			{
				if (chart.DataSource != null &&
				!string.IsNullOrEmpty(series.TopLabelPath) &&
				series.TopLabelType == LabelType.CustomText)
					Utilities.ReadDataBoundTopLabels(chart, series);
				else
					series.BuildTopLabels(chart.BarType);
			}
		}
		#endregion

		#region utilities
		/// <summary>
		/// Cycles through fills by index, so series or points beyond the list reuse its brushes.
		/// Example: 3 fills and index 7 give fills[1]. An empty or null list gives a light blue
		/// default. The index must not be negative.
		/// </summary>
		public static Brush GetFill(List<Brush> fills, int index)
		{
			if (fills == null || fills.Count == 0)
				return new SolidColorBrush(Color.FromArgb(255, 173, 216, 230)); // LightBlue

			// Repeated subtraction is index modulo Count for any non-negative index.
			while (index >= fills.Count)
				index = index - fills.Count;
			return fills[index];
		}
		/// <summary>
		/// Same cycling as GetFill. Missing strokes give a dark grey default.
		/// </summary>
		public static Brush GetStroke(List<Brush> strokes, int index)
		{
			if (strokes == null || strokes.Count == 0)
				return new SolidColorBrush(Color.FromArgb(255, 50, 50, 50));
			while (index >= strokes.Count)
				index = index - strokes.Count;
			return strokes[index];
		}
		public static Brush GetStroke(BrushCollection strokes, int index)
		{
			if (strokes == null || strokes.Count == 0)
				return new SolidColorBrush(Color.FromArgb(255, 50, 50, 50));
			while (index >= strokes.Count)
				index = index - strokes.Count;
			return strokes[index];
		}

		/// <summary>
		/// Cycles the same way. Only the fallback is semi-transparent (alpha 127 of 255); brushes
		/// from the list are returned unchanged.
		/// </summary>
		public static Brush GetTransparentFill(List<Brush> fills, int index)
		{
			if (fills == null || fills.Count == 0)
			{
				SolidColorBrush b = new SolidColorBrush(
					Color.FromArgb(127, Colors.LightBlue.R, Colors.LightBlue.G, Colors.LightBlue.B)); // LightBlue
				return b;
			}

			while (index >= fills.Count)
				index = index - fills.Count;
			return fills[index];
		}
		public static Brush GetTransparentFill(BrushCollection fills, int index)
		{
			if (fills == null || fills.Count == 0)
			{
				SolidColorBrush b = new SolidColorBrush(
					Color.FromArgb(127, Colors.LightBlue.R, Colors.LightBlue.G, Colors.LightBlue.B)); // LightBlue
				return b;
			}

			while (index >= fills.Count)
				index = index - fills.Count;
			return fills[index];
		}
		/// <summary>
		/// Same pattern. The fallback is the default dark grey at alpha 127.
		/// </summary>
		public static Brush GetTransparentStroke(List<Brush> strokes, int index)
		{
			if (strokes == null || strokes.Count == 0)
			{
				var color = Color.FromArgb(255, 50, 50, 50);
				return new SolidColorBrush(Color.FromArgb(127, color.R, color.G, color.B));
			}
			while (index >= strokes.Count)
				index = index - strokes.Count;
			return strokes[index];
		}
		public static Brush GetTransparentStroke(BrushCollection strokes, int index)
		{
			if (strokes == null || strokes.Count == 0)
			{
				var color = Color.FromArgb(255, 50, 50, 50);
				return new SolidColorBrush(Color.FromArgb(127, color.R, color.G, color.B));
			}
			while (index >= strokes.Count)
				index = index - strokes.Count;
			return strokes[index];
		}

		/// <summary>
		/// Returns number as numerator of 5 or 10
		/// </summary>
		public static double CalculateBiggerRoundNumber(double minValue)
		{
			double value = 0;
			minValue = Math.Abs(minValue);

			// Up to 10: round up to a whole number. Math.Round alone could round down, so 3.2
			// first becomes 3 and is then bumped to 4.
			if (minValue <= 10)
			{
				value = Math.Round(minValue);
				if (minValue > value)
					value++;
			}
			else if (minValue <= 100 && minValue % 10 != 0)
			{
				value = (int)(minValue / 10);
				if (minValue % 10 <= 5)
				{
					value *= 10;
					value += 5;
				}
				else
				{
					value++;
					value *= 10;
				}
			}
			else if (minValue <= 100 && minValue % 10 != 0)
			{
				value = (int)(minValue / 10);
				value++;
				value *= 10;
			}
			else if (minValue <= 100 && minValue % 10 == 0)
			{
				value = minValue;
			}
			else if (minValue > 100 && minValue % 100 != 0)
			{
				// Above 100: scale down by tens until the value is at most 100, truncate, add one
				// and scale back. Example: 1234 becomes 12.34 × 100, then 13 × 100 = 1300.
				int multiplier = 1;
				value = minValue;
				while (value > 100)
				{
					value /= 10;
					multiplier *= 10;
				}
				value = (int)value;
				value++;
				value *= multiplier;
			}
			else if (minValue > 100 && minValue % 100 == 0)
			{
				value = minValue;
			}

			return value;
		}

		/// <summary>
		/// Turns a polar angle in degrees into an offset with separate X and Y radii, for
		/// elliptical layouts. Y follows Sin directly, so it grows downward in screen coordinates.
		/// Example: angle 90 with radii (10,5) gives (0,5).
		/// </summary>
		public static Point ComputeCartesianCoordinate(double angle, double radiusX, double radiusY)
		{
			// Degrees to radians. 180 gives π.
			double rad = Math.PI / 180 * angle; //pi/180 in order to convert to radians

			double x = radiusX * Math.Cos(rad);
			double y = radiusY * Math.Sin(rad);

			return new Point(x, y);
		}

		/// <summary>
		/// Centres the label on the location. The angle does not affect the result.
		/// </summary>
		public static Point LocateInnerPieLabel(double angle, Size labelSize,
				Point location)
		{
			double xOffset = labelSize.Width / 2;

			location.Y -= labelSize.Height / 2;
			location.X -= xOffset;
			return location;
		}

		/// <summary>
		/// Centres the label on the bar's inner centre. Example: centre (50,40) with size 20×10
		/// gives (40,35).
		/// </summary>
		public static Point LocateInnerBarLabel(bool horizontal, Point barInnerCenter,
				Size labelSize)
		{
			Point bottomLeft = barInnerCenter;
			bottomLeft.X -= labelSize.Width / 2;
			bottomLeft.Y -= labelSize.Height / 2;
			return bottomLeft;
		}

		/// <summary>
		/// Puts the label just past the bar end: right or left for horizontal bars, above or below
		/// for vertical ones, separated by labelOffset and centred across the bar. Example:
		/// vertical and positive, top centre (50,100), offset 5, size 20×10 gives (40,85).
		/// </summary>
		public static Point LocateTopBarLabel(bool horizontal, bool positiveValue,
				double labelOffset, Point barTopCenter, Size labelSize)
		{
			Point location = barTopCenter;
			if (horizontal)
			{
				if (positiveValue)
					location.X += labelOffset;
				else
					location.X -= labelOffset + labelSize.Width;
				location.Y -= labelSize.Height / 2;
			}
			else
			{
				if (positiveValue)
					location.Y -= labelOffset + labelSize.Height;
				else
					location.Y += labelOffset;
				location.X -= labelSize.Width / 2;
			}
			return location;
		}

		/// <summary>
		/// Shifts a pie label outward by angle quadrant, in degrees. 45–135, 135–255, 255–285 and
		/// everything else, including angles from 285 through 360 and up to 45, each get their own
		/// placement.
		/// </summary>
		public static Point LocateOuterPieLabel(double angle, Size labelSize,
				double labelOffset, Point location)
		{
			// Right
			if (angle > 45 && angle <= 135)
			{
				location.Y += labelOffset;
				location.X += labelSize.Width / 2;
			}
			// Left
			else if (angle > 135 && angle <= 255)
			{
				location.X -= labelSize.Width;
				location.X -= labelOffset;
				location.Y -= labelSize.Height / 2;
			}
			// Down
			else if (angle > 255 && angle <= 285)
			{
				location.X -= labelSize.Width / 2;
				location.Y -= labelOffset;
				location.Y -= labelSize.Height;
			}
			// Upper
			else
			{
				location.Y -= labelSize.Height / 2;
				location.X += labelOffset;
			}

			return location;
		}

		/// <summary>
		/// Measures with unlimited space, giving the natural text size. This also leaves
		/// DesiredSize set on the block.
		/// </summary>
		public static Size CalculateLabelSize(TextBlock label)
		{
			label.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
			return label.DesiredSize;
		}

		/// <summary>
		/// A null font family or brush leaves the TextBlock's inherited value.
		/// </summary>
		public static TextBlock CreateLabel(string label, FontFamily fontFamily,
				double fontSize, FontStyle fontStyle, FontWeight fontWeight, Brush stroke)
		{
			TextBlock tb = new TextBlock();
			tb.Text = label;

			if (fontFamily != null)
				tb.FontFamily = fontFamily;
			tb.FontSize = fontSize;
			tb.FontStyle = fontStyle;
			tb.FontWeight = fontWeight;
			if (stroke != null)
				tb.Foreground = stroke;

			return tb;
		}

		/// <summary>
		/// Unlisted scatter types fall back to Circle.
		/// </summary>
		public static ShapeElementType ConvertToShapeElementType(ScatterType type)
		{
			switch (type)
			{
				case ScatterType.Circle:
				default:
					return ShapeElementType.Circle;
				case ScatterType.Cross:
					return ShapeElementType.Cross;
				case ScatterType.Diamond:
					return ShapeElementType.Diamond;
				case ScatterType.InvertedTriangle:
					return ShapeElementType.InvertedTriangle;
				case ScatterType.Plus:
					return ShapeElementType.Plus;
				case ScatterType.Square:
					return ShapeElementType.Square;
				case ScatterType.Star:
					return ShapeElementType.Star;
				case ScatterType.Triangle:
					return ShapeElementType.Triangle;
			}
		}

		/// <summary>
		/// The double is an OLE Automation date. 0 is 30 Dec 1899, and the fractional part is the
		/// time of day.
		/// </summary>
		public static string FormatDateTime(double representation, string format)
		{
			return DateTime.FromOADate(representation).ToString(format);
		}

		/// <summary>
		/// Turns a double, a long (as DateTime ticks) or a DateTime into an OLE Automation date.
		/// Other types give 0, and null throws.
		/// </summary>
		public static double ParseDateTimeValue(object data)
		{
			double value = 0;
			if (data.GetType() == typeof(double))
			{
				value = (double)data;
			}
			else if (data.GetType() == typeof(long))
			{
				DateTime dt = new DateTime((long)data);
				value = dt.ToOADate();
			}
			else if (data.GetType() == typeof(DateTime))
			{
				value = ((DateTime)data).ToOADate();
			}

			return value;
		}

		/// <summary>
		/// Polar to screen coordinates around coordCenter. Y is subtracted, so positive angles go
		/// upward on screen. Example: center (100,100), a 90 and radii 10 give (100,90).
		/// </summary>
		public static void PolarToCartesian(Point coordCenter, double a, double r1,
					double r2, ref Point point)
		{
			// A radius below float.Epsilon collapses the point onto the center, so a zero-size
			// slice gives no stray cos/sin result.
			if (Math.Abs(r1) < float.Epsilon || Math.Abs(r2) < float.Epsilon)
			{
				point = coordCenter;
				return;
			}

			point.X = coordCenter.X + (Math.Cos(((a * Math.PI) / 180)) * r1);
			point.Y = coordCenter.Y - (Math.Sin(((a * Math.PI) / 180)) * r2);
		}

		/// <summary>
		/// Returns null when the node is missing or is not an element.
		/// </summary>
		public static System.Xml.XmlElement SelectSingleNode(
			System.Xml.XmlNode parent, string name)
		{
			return parent.SelectSingleNode(name) as System.Xml.XmlElement;
		}

		/// <summary>
		/// Adds a quad and then, for the recognised axis names, a second copy of it. The copy is
		/// passed as p0,p3,p2,p1, which reverses the winding so it faces the opposite way. "X", "Y"
		/// and "Z" shift the copy by -offset on one coordinate, which gives the quad thickness. The
		/// "Small…" names instead set that coordinate to offset outright. An unknown axis string
		/// adds only the first quad.
		/// </summary>
		public static void FillMeshGeometry3D(object sender, System.Windows.Media.Media3D.Point3D p0,
			System.Windows.Media.Media3D.Point3D p1, System.Windows.Media.Media3D.Point3D p2,
			System.Windows.Media.Media3D.Point3D p3, System.Windows.Media.Media3D.MeshGeometry3D mesh,
			string axis, double offset, bool normalize)
		{

			FillMeshGeometry3D(sender, p0, p1, p2, p3, mesh, normalize);
			// "Z" moves the copy along X, not Z. The names pair with these coordinates exactly as
			// written.
			if (axis == "Z")
			{
				p0.X -= offset;
				p1.X -= offset;
				p2.X -= offset;
				p3.X -= offset;
				FillMeshGeometry3D(sender, p0, p3, p2, p1, mesh, normalize);
			}
			if (axis == "X")
			{
				p0.Z -= offset;
				p1.Z -= offset;
				p2.Z -= offset;
				p3.Z -= offset;
				FillMeshGeometry3D(sender, p0, p3, p2, p1, mesh, normalize);
			}
			if (axis == "Y")
			{
				p0.Y -= offset;
				p1.Y -= offset;
				p2.Y -= offset;
				p3.Y -= offset;
				FillMeshGeometry3D(sender, p0, p3, p2, p1, mesh, normalize);
			}
			// Absolute placement: every corner gets Z = offset whatever its earlier Z was.
			if (axis == "SmallX")
			{
				p0.Z = offset;
				p1.Z = offset;
				p2.Z = offset;
				p3.Z = offset;
				FillMeshGeometry3D(sender, p0, p3, p2, p1, mesh, normalize);
			}
			if (axis == "SmallZ")
			{
				p0.X = offset;
				p1.X = offset;
				p2.X = offset;
				p3.X = offset;
				FillMeshGeometry3D(sender, p0, p3, p2, p1, mesh, normalize);
			}
			if (axis == "SmallY")
			{
				p0.Y = offset;
				p1.Y = offset;
				p2.Y = offset;
				p3.Y = offset;
				FillMeshGeometry3D(sender, p0, p3, p2, p1, mesh, normalize);
			}
		}

		/// <summary>
		/// Appends one quad as two triangles, built from the four positions just added: (p0,p1,p2)
		/// and (p2,p3,p0). The order p0→p1→p2→p3 sets the winding, and so which side of the face
		/// WPF treats as the front. Texture coordinates take X and Z from each point, so the
		/// texture is projected onto the XZ plane.
		/// </summary>
		public static void FillMeshGeometry3D(object sender, System.Windows.Media.Media3D.Point3D p0,
			System.Windows.Media.Media3D.Point3D p1, System.Windows.Media.Media3D.Point3D p2,
			System.Windows.Media.Media3D.Point3D p3, System.Windows.Media.Media3D.MeshGeometry3D mesh,
			bool normalize)
		{
			if (normalize)
			{
				if (sender is BarChart3D)
				{
					BarChart3D barChart = sender as BarChart3D;
				}
			}
			mesh.Positions.Add(p0);
			mesh.Positions.Add(p1);
			mesh.Positions.Add(p2);
			mesh.Positions.Add(p3);

			// Indices are computed from Positions.Count after the four Adds. The positions must
			// therefore be appended first, and nothing else may be appended between them. Example:
			// a mesh with 8 positions grows to 12, giving triangles (8,9,10) and (10,11,8).
			mesh.TriangleIndices.Add(mesh.Positions.Count - 4);
			mesh.TriangleIndices.Add(mesh.Positions.Count - 3);
			mesh.TriangleIndices.Add(mesh.Positions.Count - 2);
			mesh.TriangleIndices.Add(mesh.Positions.Count - 2);
			mesh.TriangleIndices.Add(mesh.Positions.Count - 1);
			mesh.TriangleIndices.Add(mesh.Positions.Count - 4);

			// One texture coordinate per position, in the same order. MeshGeometry3D pairs them by
			// index.
			mesh.TextureCoordinates.Add(new Point(p0.X, p0.Z));
			mesh.TextureCoordinates.Add(new Point(p1.X, p1.Z));
			mesh.TextureCoordinates.Add(new Point(p2.X, p2.Z));
			mesh.TextureCoordinates.Add(new Point(p3.X, p3.Z));
		}

		/// <summary>
		/// Like the four-point overload, but back = true enters the points as p0,p3,p2,p1. That
		/// reverses the winding so the same corners give a face that looks the other way.
		/// </summary>
		public static void FillMeshGeometry3D(object sender, System.Windows.Media.Media3D.Point3D p0,
			System.Windows.Media.Media3D.Point3D p1, System.Windows.Media.Media3D.Point3D p2,
			System.Windows.Media.Media3D.Point3D p3, System.Windows.Media.Media3D.MeshGeometry3D mesh,
			bool normalize, bool back)
		{
			if (normalize)
			{
				if (sender is BarChart3D)
				{
					BarChart3D barChart = sender as BarChart3D;
				}
			}

			if (back)
			{
				mesh.Positions.Add(p0);
				mesh.Positions.Add(p3);
				mesh.Positions.Add(p2);
				mesh.Positions.Add(p1);

				mesh.TriangleIndices.Add(mesh.Positions.Count - 4);
				mesh.TriangleIndices.Add(mesh.Positions.Count - 3);
				mesh.TriangleIndices.Add(mesh.Positions.Count - 2);
				mesh.TriangleIndices.Add(mesh.Positions.Count - 2);
				mesh.TriangleIndices.Add(mesh.Positions.Count - 1);
				mesh.TriangleIndices.Add(mesh.Positions.Count - 4);

				mesh.TextureCoordinates.Add(new Point(p0.X, p0.Z));
				mesh.TextureCoordinates.Add(new Point(p3.X, p3.Z));
				mesh.TextureCoordinates.Add(new Point(p2.X, p2.Z));
				mesh.TextureCoordinates.Add(new Point(p1.X, p1.Z));
			}
			else
			{
				mesh.Positions.Add(p0);
				mesh.Positions.Add(p1);
				mesh.Positions.Add(p2);
				mesh.Positions.Add(p3);

				mesh.TriangleIndices.Add(mesh.Positions.Count - 4);
				mesh.TriangleIndices.Add(mesh.Positions.Count - 3);
				mesh.TriangleIndices.Add(mesh.Positions.Count - 2);
				mesh.TriangleIndices.Add(mesh.Positions.Count - 2);
				mesh.TriangleIndices.Add(mesh.Positions.Count - 1);
				mesh.TriangleIndices.Add(mesh.Positions.Count - 4);

				mesh.TextureCoordinates.Add(new Point(p0.X, p0.Z));
				mesh.TextureCoordinates.Add(new Point(p1.X, p1.Z));
				mesh.TextureCoordinates.Add(new Point(p2.X, p2.Z));
				mesh.TextureCoordinates.Add(new Point(p3.X, p3.Z));
			}
		}

		/// <summary>
		/// Optionally rotates the quad about center first (angle in degrees, axis chosen by
		/// orientation), then appends it as two triangles. A zero angle skips the four rotations.
		/// </summary>
		public static void RotateAndFillMeshGeometry3D(object sender, System.Windows.Media.Media3D.Point3D p0,
			System.Windows.Media.Media3D.Point3D p1, System.Windows.Media.Media3D.Point3D p2,
			System.Windows.Media.Media3D.Point3D p3, System.Windows.Media.Media3D.MeshGeometry3D mesh,
			bool normalize, System.Windows.Media.Media3D.Point3D center, double angle, Orientation orientation)
		{
			if (normalize)
			{
				if (sender is BarChart3D)
				{
					BarChart3D barChart = sender as BarChart3D;
				}
			}

			if (angle != 0)
			{
				p0 = Rotate3DPoint(p0, center, angle, orientation);
				p1 = Rotate3DPoint(p1, center, angle, orientation);
				p2 = Rotate3DPoint(p2, center, angle, orientation);
				p3 = Rotate3DPoint(p3, center, angle, orientation);
			}

			mesh.Positions.Add(p0);
			mesh.Positions.Add(p1);
			mesh.Positions.Add(p2);
			mesh.Positions.Add(p3);

			mesh.TriangleIndices.Add(mesh.Positions.Count - 4);
			mesh.TriangleIndices.Add(mesh.Positions.Count - 3);
			mesh.TriangleIndices.Add(mesh.Positions.Count - 2);
			mesh.TriangleIndices.Add(mesh.Positions.Count - 2);
			mesh.TriangleIndices.Add(mesh.Positions.Count - 1);
			mesh.TriangleIndices.Add(mesh.Positions.Count - 4);

			mesh.TextureCoordinates.Add(new Point(p0.X, p0.Z));
			mesh.TextureCoordinates.Add(new Point(p1.X, p1.Z));
			mesh.TextureCoordinates.Add(new Point(p2.X, p2.Z));
			mesh.TextureCoordinates.Add(new Point(p3.X, p3.Z));
		}

		public static void FillTriangleGeometry3D(object sender, System.Windows.Media.Media3D.Point3D p0,
			System.Windows.Media.Media3D.Point3D p1, System.Windows.Media.Media3D.Point3D p2,
			System.Windows.Media.Media3D.MeshGeometry3D mesh, bool normalize)
		{
			if (normalize)
			{
			}

			mesh.Positions.Add(p0);
			mesh.Positions.Add(p1);
			mesh.Positions.Add(p2);

			mesh.TriangleIndices.Add(mesh.Positions.Count - 3);
			mesh.TriangleIndices.Add(mesh.Positions.Count - 2);
			mesh.TriangleIndices.Add(mesh.Positions.Count - 1);

			mesh.TextureCoordinates.Add(new Point(p0.X, p0.Z));
			mesh.TextureCoordinates.Add(new Point(p1.X, p1.Z));
			mesh.TextureCoordinates.Add(new Point(p2.X, p2.Z));
		}

		/// <summary>
		/// Straight-line distance in 3D. Example: (0,0,0) to (1,2,2) gives 3.
		/// </summary>
		internal static double Get3DDistance(System.Windows.Media.Media3D.Point3D p1,
		System.Windows.Media.Media3D.Point3D p2)
		{
			return Math.Sqrt(Math.Pow(p1.X - p2.X, 2) + Math.Pow(p1.Y - p2.Y, 2)
				+ Math.Pow(p1.Z - p2.Z, 2));
		}

		/// <summary>
		/// Distance measured in the XZ plane only; Y is ignored. Example: (0,5,0) to (3,-1,4) gives
		/// 5.
		/// </summary>
		internal static double Get2DDistance(System.Windows.Media.Media3D.Point3D p1,
			System.Windows.Media.Media3D.Point3D p2)
		{
			return Math.Sqrt(Math.Pow(p1.X - p2.X, 2)
				+ Math.Pow(p1.Z - p2.Z, 2));
		}

		/// <summary>
		/// Builds the curved side of a cylinder slice as a strip of quads. The slice has radius
		/// radius, height size and covers angle degrees starting at startAngle. The segment count
		/// follows the arc length divided by meshFaceSize. Example: radius 10, angle 90 gives an
		/// arc of 2π·10·0.25 ≈ 15.7, so a face size of 2 gives 7 segments and 8 columns of points.
		/// </summary>
		internal static MeshGeometry3D SimplePieceMesh(object sender, Point3D center,
			double startAngle, double angle, double radius, double size,
			double meshFaceSize, System.Windows.Media.Media3D.MeshGeometry3D mesh, string orientation)
		{
			if (sender is BarChart3D)
			{
				BarChart3D barChart = sender as BarChart3D;
				// Calculated using 0.1 for the most smoothing edges
				meshFaceSize = (radius / 5) * barChart.MeshFaceSize;
			}

			double currentAngle;

			// Fraction of a full turn, not radians. 90 degrees gives 0.25.
			double radiansAngle = angle / 360;
			double circum = (2 * Math.PI) * radius * (radiansAngle);
			// At least one segment, so a tiny arc or a huge face size still produces a face. The
			// cast truncates, so 7.9 becomes 7.
			int meshes = Math.Max((int)(circum / meshFaceSize), 1);

			// Rows are angular steps (meshes + 1 edges). The two columns are the bottom and top of
			// the side.
			Point3D[,] points = new Point3D[meshes + 1, 2];

			if (orientation == "Y")
				for (int i = 0; i < points.GetLength(0); i++)
				{
					// Evenly spaced steps. Example: start 30, angle 90, 3 meshes gives 30, 60, 90,
					// 120.
					currentAngle = startAngle + angle / meshes * i;
					// Vertical side points
					for (int j = 0; j < points.GetLength(1); j++)
					{
						// The rotation centre sits on the axis at the column's height. The base
						// point is radius away on -X, and rotating it by currentAngle sweeps it
						// round the arc.
						Point3D p = new Point3D(center.X, center.Y + (j * size), center.Z);
						Point3D basePoint = new Point3D(center.X - radius,
							center.Y + (j * size), center.Z);

						points[i, j] = RotateSimple3DPoint(basePoint, p, currentAngle, orientation);
					}
				}
			else
				if (orientation == "Z")
				for (int i = 0; i < points.GetLength(0); i++)
				{
					currentAngle = startAngle + angle / meshes * i;
					// Vertical side points
					for (int j = 0; j < points.GetLength(1); j++)
					{
						Point3D p = new Point3D(center.X, center.Y,
							center.Z + (j * size));
						Point3D basePoint = new Point3D(center.X - radius,
							center.Y, center.Z + (j * size));

						points[i, j] = RotateSimple3DPoint(basePoint, p, currentAngle, orientation);
					}
				}
			else if (orientation == "X")
				for (int i = 0; i < points.GetLength(0); i++)
				{
					currentAngle = startAngle + angle / meshes * i;
					// Vertical side points
					for (int j = 0; j < points.GetLength(1); j++)
					{
						Point3D p = new Point3D(center.X + (j * size), center.Y,
							center.Z);
						Point3D basePoint = new Point3D(center.X + (j * size), center.Y,
							center.Z - radius);

						points[i, j] = RotateSimple3DPoint(basePoint, p, currentAngle, orientation);
					}
				}

			// Mesh
			Point3D[] pointMesh = new Point3D[4];

			// Each grid cell becomes one quad. The order (i,j)→(i,j+1)→(i+1,j+1)→(i+1,j) sets the
			// outward winding.
			for (int i = 0; i < points.GetLength(0) - 1; i++)
				for (int j = 0; j < points.GetLength(1) - 1; j++)
				{
					pointMesh[0] = points[i, j];
					pointMesh[1] = points[i, j + 1];
					pointMesh[2] = points[i + 1, j + 1];
					pointMesh[3] = points[i + 1, j];

					// A null sender with normalize false, so the quad is added as given.
					Utilities.FillMeshGeometry3D(null, pointMesh[0], pointMesh[1], pointMesh[2],
						pointMesh[3], mesh, false);
				}

			return mesh;
		}

		/// <summary>
		/// Same as Rotate3DPoint, but the axis is picked by the strings "X", "Y" and "Z". Any other
		/// string leaves a zero axis vector.
		/// </summary>
		internal static Point3D RotateSimple3DPoint(Point3D rotPoint, Point3D center,
			double angle, string orientation)
		{
			Vector3D axis = new Vector3D();

			if (orientation == "Y")
				axis = new Vector3D(0, 1, 0);
			else if (orientation == "Z")
				axis = new Vector3D(0, 0, 1);
			else if (orientation == "X")
				axis = new Vector3D(1, 0, 0);

			Quaternion q = new Quaternion(axis, -angle);
			matrix3D.RotateAt(q, center);

			rotPoint = matrix3D.Transform(rotPoint);
			// Restores identity so the next caller starts from a clean matrix.
			matrix3D.SetIdentity();

			return rotPoint;
		}

		/// <summary>
		/// Shared by every Rotate3DPoint and RotateSimple3DPoint call. Each call builds its
		/// rotation in this matrix, applies it and then resets it to identity, so the calls must
		/// not interleave. Any new user must also reset it, or the next rotation will compound with
		/// the leftover one.
		/// </summary>
		internal static Matrix3D matrix3D = new Matrix3D();
		/// <summary>
		/// Shared 2D scratch matrix for Rotate2DPoint. It is only left at identity between calls.
		/// </summary>
		internal static System.Windows.Media.Matrix matrix = new System.Windows.Media.Matrix();

#pragma warning disable
		/// <summary>
		/// Builds one pie or bar piece as a mesh. It covers the curved outer side, an optional
		/// inner wall when dntThickness &gt; 0, optional rounded top and bottom edges, flat caps,
		/// and the two flat end faces. Every quad is finally turned by counterAngle about center
		/// around the axis orr, which is perpendicular to orientation.
		/// </summary>
		internal static MeshGeometry3D PieceMesh(object sender, Point3D center,
			double startAngle, double angle, double counterAngle,
			double radius, RoundCornerType roundType, double cornerRadius,
			double dntThickness, double size,
			double meshFaceSize, System.Windows.Media.Media3D.MeshGeometry3D mesh, Orientation orientation)
		{
			// Perpendicular orientation. It is used both to bend the rounded corner profile and
			// for the final counterAngle rotation.
			Orientation orr = orientation == Orientation.Horizontal ? Orientation.Vertical : Orientation.Horizontal;

			// Calculate better mesh depend of radia
			bool halfRoundedCorners = true;
			bool inRoundedCorners = true;

			PieChart3D pieChart = null;
			if (sender is PieChart3D)
			{
				pieChart = sender as PieChart3D;
			}

			BarChart3D barChart = null;
			if (sender is BarChart3D)
			{
				barChart = sender as BarChart3D;

				// Calculated using 0.1 for the most smoothing edges
				meshFaceSize = (radius / 5) * barChart.MeshFaceSize;

				// Bar pieces skip the flat end faces and the side faces of the rounded corners. A
				// non-positive corner radius also drops the cap faces.
				halfRoundedCorners = false;

				if (cornerRadius <= 0)
					inRoundedCorners = false;
			}

			// Surface chart has no rounded corners (SurfaceChart stands in no part of this build)
#if SURFACE_CHART
			if (sender is SurfaceChart)
			{
				halfRoundedCorners = false;
				inRoundedCorners = false;
			}
#endif

			// LineChart3D value can be negative
			// and thuss radius
			radius = Math.Max(radius, cornerRadius);
			// Keeps the inner wall inside the rounded region. Example: radius 10, cornerRadius 2
			// and dntThickness 12 leave 8. A negative result, possible when radius equals
			// cornerRadius and dntThickness is small, disables the inner wall through the > 0
			// checks below.
			dntThickness = Math.Min(dntThickness, radius - cornerRadius);

			double currentAngle;

			double radiansAngle = angle / 360;
			double circum = (2 * Math.PI) * radius * (radiansAngle);
			// Same segment count rule as SimplePieceMesh: arc length over face size, with a
			// minimum of 1.
			int meshes = Math.Max((int)(circum / meshFaceSize), 1);

			Point3D[,] points = new Point3D[meshes + 1, 2];
			// The inner-wall grid only exists when there is a thickness. Elsewhere GetLength(0) >
			// 0 stands in for "has inner wall".
			Point3D[,] deenerPoints = ((dntThickness > 0) ?
				new Point3D[meshes + 1, 2] : new Point3D[0, 0]);
			Point3D[,] topHalfCornerPoints = new Point3D[0, 0];
			Point3D[,] botHalfCornerPoints = new Point3D[0, 0];

			// Create the rounded corners
			int rcPerimFaceCount = 0;

			// Each rounded corner is a quarter circle, split into rcPerimFaceCount steps.
			double rcAngle = 90;
			if (roundType != RoundCornerType.None)
			{
				radiansAngle = rcAngle / 360;
				circum = (2 * Math.PI) * cornerRadius * (radiansAngle);

				// Non-bar pieces use half-size faces along the corner arc for a smoother curve.
				// Example: cornerRadius 4 gives an arc of 6.28, so face size 1 gives 6 steps for a
				// bar and 12 otherwise.
				double perimFaceSize = sender is BarChart3D ? meshFaceSize :
					meshFaceSize / 2;

				rcPerimFaceCount = Math.Max((int)(circum / perimFaceSize), 1);

				// Create rounded corners curve points
				if (roundType == RoundCornerType.Top || roundType == RoundCornerType.All)
				{
					topHalfCornerPoints = new Point3D[meshes + 1, rcPerimFaceCount + 1];
				}

				// Create rounded corners curve points
				if (roundType == RoundCornerType.Bottom || roundType == RoundCornerType.All)
				{
					botHalfCornerPoints = new Point3D[meshes + 1, rcPerimFaceCount + 1];
				}
			}

			// The corner loops run over whichever corner grid is larger. Both grids share the same
			// dimensions when both exist.
			int maxCountHRC = Math.Max(topHalfCornerPoints.GetLength(0), botHalfCornerPoints.GetLength(0));
			int maxCountVRC = Math.Max(topHalfCornerPoints.GetLength(1), botHalfCornerPoints.GetLength(1));
			bool hasTopHalfCornerPoints = topHalfCornerPoints.GetLength(0) > 0;
			bool hasBotHalfCornerPoints = botHalfCornerPoints.GetLength(0) > 0;

			if (orientation == Orientation.Horizontal)
			{
				for (int i = 0; i < points.GetLength(0); i++)
				{
					currentAngle = startAngle + angle / meshes * i;

					// Vertical side points
					for (int j = 0; j < points.GetLength(1); j++)
					{
						Point3D p = new Point3D(center.X, center.Y + (j * size), center.Z);
						Point3D basePoint = new Point3D(center.X - radius, center.Y + (j * size), center.Z);

						if (roundType != RoundCornerType.None)
						{
							// With a rounded bottom or top, the straight side is shortened by
							// cornerRadius at that end. This leaves room for the quarter-circle
							// profile.
							if (j == 0 && (roundType == RoundCornerType.All || roundType == RoundCornerType.Bottom))
							{
								p.Y += cornerRadius;
								basePoint.Y += cornerRadius;
							}
							else if (j == points.GetLength(1) - 1 && (roundType == RoundCornerType.All || roundType == RoundCornerType.Top))
							{
								p.Y -= cornerRadius;
								basePoint.Y -= cornerRadius;
							}
						}

						points[i, j] = Rotate3DPoint(basePoint, p, currentAngle, orientation);

						if (dntThickness > 0)
						{
							p = new Point3D(center.X, center.Y + (j * size), center.Z);
							// The inner wall keeps the full height. It is trimmed by cornerRadius
							// later, while its quads are assembled.
							basePoint = new Point3D(center.X - dntThickness, center.Y + (j * size), center.Z);

							deenerPoints[i, j] = Rotate3DPoint(basePoint, p, currentAngle, orientation);
						}
					}
				}

				// Create half rounded corners on top and bottom on every point in the Mesh
				double sizePerRCPerimFace = cornerRadius / rcPerimFaceCount;
				if (roundType != RoundCornerType.None)
				{
					for (int i = 0; i < maxCountHRC; i++)
					{
						currentAngle = startAngle + angle / meshes * i;

						// The corner profile starts at the top edge when a top corner exists,
						// otherwise at the bottom edge.
						Point3D basePoint = roundType == RoundCornerType.Top || roundType == RoundCornerType.All ?
							points[i, 1] : points[i, 0];

						// Rounded corner
						for (int k = 0; k < maxCountVRC; k++)
						{
							// Basic 2D point
							// Its elevated in X and Y in the startpoint 
							double yOffSet = size - cornerRadius;
							// The profile is traced by rotating a point cornerRadius inward about
							// the side edge. It is then shifted back out by cornerRadius, so its
							// centre lies on the edge and its outer end meets the side.
							Point3D p = new Point3D(basePoint.X - cornerRadius, basePoint.Y, basePoint.Z);

							// Rotate 
							if (roundType == RoundCornerType.Top || roundType == RoundCornerType.All)
								p = Rotate3DPoint(p, basePoint, rcAngle / rcPerimFaceCount * k, orr);
							else
								p = Rotate3DPoint(p, basePoint, -(rcAngle / rcPerimFaceCount * k), orr);

							// Set the point
							// Translate the rounded corners plane
							p.X += cornerRadius;

							// Swept round the main axis by the column's angle, so every column of
							// the corner lines up with the side points.
							p = Rotate3DPoint(p, basePoint, currentAngle, orientation);

							if (roundType == RoundCornerType.Top || roundType == RoundCornerType.All)
							{
								if (hasTopHalfCornerPoints)
								{
									topHalfCornerPoints[i, k] = p;
								}
								if (hasBotHalfCornerPoints)
								{
									// For All, the bottom corner is the top corner mirrored about
									// the middle of the piece's height. Example: center.Y 0, size
									// 10 and p.Y 9 give diffOffset 1, so the mirrored Y is 9 - 10
									// + 2 = 1.
									double diffOffset = size + center.Y - p.Y;
									botHalfCornerPoints[i, k] = new Point3D(p.X, p.Y - size + (diffOffset * 2), p.Z);
								}
							}
							else
							{
								if (hasBotHalfCornerPoints)
								{
									botHalfCornerPoints[i, k] = p;
								}
								if (hasTopHalfCornerPoints)
								{
									// Mirror of the bottom profile onto the top. Example: center.Y
									// 0, size 10 and p.Y 1 give 1 + 10 - 2 = 9.
									double diffOffset = p.Y - center.Y;
									topHalfCornerPoints[i, k] = new Point3D(p.X, p.Y + size - (diffOffset * 2), p.Z);
								}
							}
						}
					}
				}
			}
			else
				if (orientation == Orientation.Vertical)
			{
				for (int i = 0; i < points.GetLength(0); i++)
				{
					currentAngle = startAngle + angle / meshes * i;

					// Vertical side points
					for (int j = 0; j < points.GetLength(1); j++)
					{
						Point3D p = new Point3D(center.X, center.Y, center.Z + (j * size));
						Point3D basePoint = new Point3D(center.X - radius, center.Y,
							center.Z + (j * size));

						if (roundType != RoundCornerType.None)
						{
							if (j == 0 && (roundType == RoundCornerType.All || roundType == RoundCornerType.Bottom))
							{
								p.Z += cornerRadius;
								basePoint.Z += cornerRadius;
							}
							else if (j == points.GetLength(1) - 1 && (roundType == RoundCornerType.All || roundType == RoundCornerType.Top))
							{
								p.Z -= cornerRadius;
								basePoint.Z -= cornerRadius;
							}
						}

						points[i, j] = Rotate3DPoint(basePoint, p, currentAngle, orientation);

						if (dntThickness > 0)
						{
							p = new Point3D(center.X, center.Y, center.Z + (j * size));
							basePoint = new Point3D(center.X - dntThickness, center.Y, center.Z + (j * size));

							deenerPoints[i, j] = Rotate3DPoint(basePoint, p, currentAngle, orientation);
						}
					}
				}

				// Create half rounded corners on top and bottom on every point in the Mesh
				double sizePerRCPerimFace = cornerRadius / rcPerimFaceCount;
				if (roundType != RoundCornerType.None)
				{
					for (int i = 0; i < maxCountHRC; i++)
					{
						currentAngle = startAngle + angle / meshes * i;

						Point3D basePoint = roundType == RoundCornerType.Top || roundType == RoundCornerType.All ?
							points[i, 1] : points[i, 0];

						// Rounded corner
						for (int k = 0; k < maxCountVRC; k++)
						{
							// Basic 2D point
							// Its elevated in X and Y in the startpoint 
							double yOffSet = size - cornerRadius;
							Point3D p = new Point3D(basePoint.X - cornerRadius, basePoint.Y, basePoint.Z);

							// Rotate 
							if (roundType == RoundCornerType.Top || roundType == RoundCornerType.All)
								p = Rotate3DPoint(p, basePoint, -(rcAngle / rcPerimFaceCount * k), orr);
							else
								p = Rotate3DPoint(p, basePoint, (rcAngle / rcPerimFaceCount * k), orr);

							// Set the point
							// Translate the rounded corners plane
							p.X += cornerRadius;

							p = Rotate3DPoint(p, basePoint, currentAngle, orientation);

							if (roundType == RoundCornerType.Top || roundType == RoundCornerType.All)
							{
								if (hasTopHalfCornerPoints)
								{
									topHalfCornerPoints[i, k] = p;
								}
								if (hasBotHalfCornerPoints)
								{
									// Same mirroring as the horizontal case, done on Z because the
									// piece's height runs along Z here.
									double diffOffset = size + center.Z - p.Z;
									botHalfCornerPoints[i, k] = new Point3D(p.X, p.Y, p.Z - size + (diffOffset * 2));
								}
							}
							else
							{
								if (hasBotHalfCornerPoints)
								{
									botHalfCornerPoints[i, k] = p;
								}
								if (hasTopHalfCornerPoints)
								{
									double diffOffset = p.Z - center.Z;
									topHalfCornerPoints[i, k] = new Point3D(p.X, p.Y, p.Z + size - (diffOffset * 2));
								}
							}
						}
					}
				}
			}

			// Mesh
			Point3D[] pointMesh = new Point3D[4];

			// Outer side quads, one per angular step. Each is rotated by counterAngle as it is
			// added.
			for (int i = 0; i < points.GetLength(0) - 1; i++)
				for (int j = 0; j < points.GetLength(1) - 1; j++)
				{
					pointMesh[0] = points[i, j];
					pointMesh[1] = points[i, j + 1];
					pointMesh[2] = points[i + 1, j + 1];
					pointMesh[3] = points[i + 1, j];

					Utilities.RotateAndFillMeshGeometry3D(sender, pointMesh[0], pointMesh[1], pointMesh[2],
						pointMesh[3], mesh, false, center, counterAngle, orr);

					// Fill deener parts of the pie
					{
						// Inner wall quads use the reverse corner order of the outer side, so they
						// face inward towards the hollow.
						if (deenerPoints.GetLength(0) > 0)
						{
							pointMesh[0] = deenerPoints[i, j];
							pointMesh[1] = deenerPoints[i + 1, j];
							pointMesh[2] = deenerPoints[i + 1, j + 1];
							pointMesh[3] = deenerPoints[i, j + 1];

							if (orientation == Orientation.Horizontal)
							{
								// Shortens the inner wall at each rounded end to match the outer
								// side. The test is "not the opposite end", so with None both ends
								// are pulled in by cornerRadius.
								if (roundType != RoundCornerType.Top)
								{
									pointMesh[0].Y += cornerRadius;
									pointMesh[1].Y += cornerRadius;
								}
								if (roundType != RoundCornerType.Bottom)
								{
									pointMesh[2].Y -= cornerRadius;
									pointMesh[3].Y -= cornerRadius;
								}
							}
							else
							{
								if (roundType != RoundCornerType.Top)
								{
									pointMesh[0].Z += cornerRadius;
									pointMesh[1].Z += cornerRadius;
								}
								if (roundType != RoundCornerType.Bottom)
								{
									pointMesh[2].Z -= cornerRadius;
									pointMesh[3].Z -= cornerRadius;
								}
							}

							Utilities.RotateAndFillMeshGeometry3D(sender, pointMesh[0], pointMesh[1], pointMesh[2],
								pointMesh[3], mesh, false, center, counterAngle, orr);
						}
					}

					// Create core of the pie but only if never is corner and rounded region
					if (inRoundedCorners)
					{
						// Flat top cap, drawn only when no top corner exists. It is a fan from the
						// axis, or a ring to the inner wall when hollow. Example: with hollowing,
						// core and core2 are the inner-wall tops of columns i and i+1.
						if (topHalfCornerPoints.GetLength(0) == 0)
						{
							Point3D core = orientation == Orientation.Horizontal ?
								new Point3D(center.X, center.Y + size, center.Z) :
								new Point3D(center.X, center.Y, center.Z + size);
							Point3D core2 = core;

							if (dntThickness > 0)
							{
								core = deenerPoints[i, 1];
								core2 = deenerPoints[i + 1, 1];
							}

							pointMesh[0] = points[i + 1, 1];
							pointMesh[1] = points[i, 1];
							pointMesh[2] = core;
							pointMesh[3] = core2;

							Utilities.RotateAndFillMeshGeometry3D(sender, pointMesh[0], pointMesh[1], pointMesh[2],
								pointMesh[3], mesh, false, center, counterAngle, orr);

						}
						// Flat bottom cap. Same as the top, but its corner order is reversed so it
						// faces downward.
						if (botHalfCornerPoints.GetLength(0) == 0)
						{
							Point3D core = center;
							Point3D core2 = center;

							if (dntThickness > 0)
							{
								core = deenerPoints[i + 1, 0];
								core2 = deenerPoints[i, 0];
							}

							pointMesh[0] = points[i + 1, 0];
							pointMesh[1] = core;
							pointMesh[2] = core2;
							pointMesh[3] = points[i, 0];

							Utilities.RotateAndFillMeshGeometry3D(sender, pointMesh[0], pointMesh[1], pointMesh[2],
								pointMesh[3], mesh, false, center, counterAngle, orr);
						}
					}
				}

			// Add the rounded corners
			if (roundType == RoundCornerType.Top || roundType == RoundCornerType.All)
				for (int i = 0; i < topHalfCornerPoints.GetLength(0) - 1; i++)
					for (int j = 0; j < topHalfCornerPoints.GetLength(1) - 1; j++)
					{
						pointMesh[0] = topHalfCornerPoints[i, j];
						pointMesh[1] = topHalfCornerPoints[i, j + 1];
						pointMesh[2] = topHalfCornerPoints[i + 1, j + 1];
						pointMesh[3] = topHalfCornerPoints[i + 1, j];

						Utilities.RotateAndFillMeshGeometry3D(sender, pointMesh[0], pointMesh[1], pointMesh[2],
							pointMesh[3], mesh, false, center, counterAngle, orr);

						// Fill deener parts of the pie
						{
							if (deenerPoints.GetLength(0) > 0)
							{
								if (orientation == Orientation.Horizontal)
								{
									// Inner wall strip along the top corner. It takes its heights
									// from the corner profile, so the hollow follows the rounded
									// edge.
									pointMesh[0] = new Point3D(deenerPoints[i, 1].X, topHalfCornerPoints[i, j + 1].Y, deenerPoints[i, 1].Z);
									pointMesh[1] = new Point3D(deenerPoints[i, 1].X, topHalfCornerPoints[i, j].Y, deenerPoints[i, 1].Z);
									pointMesh[2] = new Point3D(deenerPoints[i + 1, 1].X, topHalfCornerPoints[i + 1, j].Y, deenerPoints[i + 1, 1].Z);
									pointMesh[3] = new Point3D(deenerPoints[i + 1, 1].X, topHalfCornerPoints[i + 1, j + 1].Y, deenerPoints[i + 1, 1].Z);
								}
								else
								{
									pointMesh[0] = new Point3D(deenerPoints[i, 1].X, deenerPoints[i, 1].Y, topHalfCornerPoints[i, j + 1].Z);
									pointMesh[1] = new Point3D(deenerPoints[i, 1].X, deenerPoints[i, 1].Y, topHalfCornerPoints[i, j].Z);
									pointMesh[2] = new Point3D(deenerPoints[i + 1, 1].X, deenerPoints[i + 1, 1].Y, topHalfCornerPoints[i + 1, j].Z);
									pointMesh[3] = new Point3D(deenerPoints[i + 1, 1].X, deenerPoints[i + 1, 1].Y, topHalfCornerPoints[i + 1, j + 1].Z);
								}

								Utilities.RotateAndFillMeshGeometry3D(sender, pointMesh[0], pointMesh[1], pointMesh[2],
									pointMesh[3], mesh, false, center, counterAngle, orr);
							}
						}
						if (halfRoundedCorners)
						{
							// Left and Right sides
							if (i == 0)
							{
								// Side faces for the corner profile at the first and last angular
								// columns. They close the corner's cross-section at both ends of
								// the slice.
								for (int k = 0; k < 2; k++)
								{
									int index = k == 0 ? 0 : topHalfCornerPoints.GetLength(0) - 1;
									Point3D[,] curCPoints = topHalfCornerPoints;
									pointMesh[0] = curCPoints[index, j + 1];
									pointMesh[1] = curCPoints[index, j];

									if (orientation == Orientation.Horizontal)
									{
										pointMesh[2] = new Point3D(center.X, curCPoints[index, j].Y, center.Z);
										pointMesh[3] = new Point3D(center.X, curCPoints[index, j + 1].Y, center.Z);

										if (dntThickness > 0)
										{
											pointMesh[2] = new Point3D(deenerPoints[index, 0].X, curCPoints[index, j].Y, deenerPoints[index, 0].Z);
											pointMesh[3] = new Point3D(deenerPoints[index, 0].X, curCPoints[index, j + 1].Y, deenerPoints[index, 0].Z);
										}
									}
									else
									{
										pointMesh[2] = new Point3D(center.X, center.Y, curCPoints[index, j].Z);
										pointMesh[3] = new Point3D(center.X, center.Y, curCPoints[index, j + 1].Z);

										if (dntThickness > 0)
										{
											pointMesh[2] = new Point3D(deenerPoints[index, 0].X, deenerPoints[index, 0].Y, curCPoints[index, j].Z);
											pointMesh[3] = new Point3D(deenerPoints[index, 0].X, deenerPoints[index, 0].Y, curCPoints[index, j + 1].Z);
										}
									}

									// The last column's face is the mirror image of the first.
									// Swapping p1 and p3 reverses its winding so it faces the
									// other way.
									bool back = index != 0;
									if (back)
										Utilities.RotateAndFillMeshGeometry3D(sender, pointMesh[0], pointMesh[3], pointMesh[2],
											pointMesh[1], mesh, false, center, counterAngle, orr);
									else
										Utilities.RotateAndFillMeshGeometry3D(sender, pointMesh[0], pointMesh[1], pointMesh[2],
											pointMesh[3], mesh, false, center, counterAngle, orr);
								}
							}
						}

						if (inRoundedCorners)
						{
							// After the last profile step, the cap is joined from the corner's
							// inner end to the axis, or to the inner wall.
							if (j == topHalfCornerPoints.GetLength(1) - 2)
							{
								Point3D core = orientation == Orientation.Horizontal ?
									new Point3D(center.X, center.Y + size, center.Z) :
									new Point3D(center.X, center.Y, center.Z + size);
								Point3D core2 = core;

								if (dntThickness > 0)
								{
									core = deenerPoints[i, 1];
									core2 = deenerPoints[i + 1, 1];
								}

								pointMesh[0] = topHalfCornerPoints[i + 1, j + 1];
								pointMesh[1] = topHalfCornerPoints[i, j + 1];
								pointMesh[2] = core;
								pointMesh[3] = core2;

								Utilities.RotateAndFillMeshGeometry3D(sender, pointMesh[0], pointMesh[1], pointMesh[2],
									pointMesh[3], mesh, false, center, counterAngle, orr);
							}
						}
					}

			if (roundType == RoundCornerType.Bottom || roundType == RoundCornerType.All)
				for (int i = 0; i < botHalfCornerPoints.GetLength(0) - 1; i++)
					for (int j = 0; j < botHalfCornerPoints.GetLength(1) - 1; j++)
					{
						pointMesh[0] = botHalfCornerPoints[i, j];
						pointMesh[1] = botHalfCornerPoints[i + 1, j];
						pointMesh[2] = botHalfCornerPoints[i + 1, j + 1];
						pointMesh[3] = botHalfCornerPoints[i, j + 1];

						Utilities.RotateAndFillMeshGeometry3D(sender, pointMesh[0], pointMesh[1], pointMesh[2],
							pointMesh[3], mesh, false, center, counterAngle, orr);

						// Fill deener parts of the pie
						{
							if (deenerPoints.GetLength(0) > 0)
							{
								if (orientation == Orientation.Horizontal)
								{
									pointMesh[0] = new Point3D(deenerPoints[i, 1].X, botHalfCornerPoints[i, j + 1].Y, deenerPoints[i, 1].Z);
									pointMesh[1] = new Point3D(deenerPoints[i + 1, 1].X, botHalfCornerPoints[i + 1, j + 1].Y, deenerPoints[i + 1, 1].Z);
									pointMesh[2] = new Point3D(deenerPoints[i + 1, 1].X, botHalfCornerPoints[i + 1, j].Y, deenerPoints[i + 1, 1].Z);
									pointMesh[3] = new Point3D(deenerPoints[i, 1].X, botHalfCornerPoints[i, j].Y, deenerPoints[i, 1].Z);
								}
								else
								{
									pointMesh[0] = new Point3D(deenerPoints[i, 1].X, deenerPoints[i, 1].Y, botHalfCornerPoints[i, j + 1].Z);
									pointMesh[1] = new Point3D(deenerPoints[i + 1, 1].X, deenerPoints[i + 1, 1].Y, botHalfCornerPoints[i + 1, j + 1].Z);
									pointMesh[2] = new Point3D(deenerPoints[i + 1, 1].X, deenerPoints[i + 1, 1].Y, botHalfCornerPoints[i + 1, j].Z);
									pointMesh[3] = new Point3D(deenerPoints[i, 1].X, deenerPoints[i, 1].Y, botHalfCornerPoints[i, j].Z);
								}

								Utilities.RotateAndFillMeshGeometry3D(sender, pointMesh[0], pointMesh[1], pointMesh[2],
									pointMesh[3], mesh, false, center, counterAngle, orr);
							}
						}

						if (halfRoundedCorners)
						{
							// Left and Right sides
							if (i == 0)
							{
								for (int k = 0; k < 2; k++)
								{
									int index = k == 0 ? 0 : botHalfCornerPoints.GetLength(0) - 1;
									Point3D[,] curCPoints = botHalfCornerPoints;
									pointMesh[0] = curCPoints[index, j + 1];
									pointMesh[1] = curCPoints[index, j];

									if (orientation == Orientation.Horizontal)
									{
										pointMesh[2] = new Point3D(center.X, curCPoints[index, j].Y, center.Z);
										pointMesh[3] = new Point3D(center.X, curCPoints[index, j + 1].Y, center.Z);

										if (dntThickness > 0)
										{
											pointMesh[2] = new Point3D(deenerPoints[index, 0].X, curCPoints[index, j].Y, deenerPoints[index, 0].Z);
											pointMesh[3] = new Point3D(deenerPoints[index, 0].X, curCPoints[index, j + 1].Y, deenerPoints[index, 0].Z);
										}
									}
									else
									{
										pointMesh[2] = new Point3D(center.X, center.Y, curCPoints[index, j].Z);
										pointMesh[3] = new Point3D(center.X, center.Y, curCPoints[index, j + 1].Z);

										if (dntThickness > 0)
										{
											pointMesh[2] = new Point3D(deenerPoints[index, 0].X, deenerPoints[index, 0].Y, curCPoints[index, j].Z);
											pointMesh[3] = new Point3D(deenerPoints[index, 0].X, deenerPoints[index, 0].Y, curCPoints[index, j + 1].Z);
										}
									}

									// For the bottom corner the reversed face is at the first
									// column, the opposite of the top corner's choice. This
									// matches the bottom profile bending the other way.
									bool back = index == 0;
									if (back)
										Utilities.RotateAndFillMeshGeometry3D(sender, pointMesh[0], pointMesh[3], pointMesh[2],
											pointMesh[1], mesh, false, center, counterAngle, orr);
									else
										Utilities.RotateAndFillMeshGeometry3D(sender, pointMesh[0], pointMesh[1], pointMesh[2],
											pointMesh[3], mesh, false, center, counterAngle, orr);
								}
							}
						}

						if (inRoundedCorners)
						{
							if (j == botHalfCornerPoints.GetLength(1) - 2)
							{
								Point3D core = center;
								Point3D core2 = center;

								if (dntThickness > 0)
								{
									core = deenerPoints[i + 1, 0];
									core2 = deenerPoints[i, 0];
								}

								pointMesh[0] = botHalfCornerPoints[i + 1, j + 1];
								pointMesh[1] = core;
								pointMesh[2] = core2;
								pointMesh[3] = botHalfCornerPoints[i, j + 1];

								Utilities.RotateAndFillMeshGeometry3D(sender, pointMesh[0], pointMesh[1], pointMesh[2],
									pointMesh[3], mesh, false, center, counterAngle, orr);
							}
						}
					}

			// Add lefts and rights
			// Fabric only for rounded corners
			if (halfRoundedCorners)
			{
				// End faces of the slice: one at the first angular column and one at the last
				// (index i). They close the wedge between the axis or inner wall and the outer
				// side.
				int i = points.GetLength(0) - 1;

				if (roundType != RoundCornerType.None)
				{
					if (orientation == Orientation.Horizontal)
					{
						// Middle part
						pointMesh[0] = points[0, 0];
						pointMesh[1] = new Point3D(center.X, points[0, 0].Y, center.Z);

						if (dntThickness > 0)
							pointMesh[1] = new Point3D(deenerPoints[0, 0].X, points[0, 0].Y, deenerPoints[0, 0].Z);

						pointMesh[2] = new Point3D(center.X, points[0, 1].Y, center.Z);

						if (dntThickness > 0)
							pointMesh[2] = new Point3D(deenerPoints[0, 1].X, points[0, 1].Y, deenerPoints[0, 1].Z);

						pointMesh[3] = points[0, 1];
						Utilities.RotateAndFillMeshGeometry3D(sender, pointMesh[0], pointMesh[1],
							pointMesh[2], pointMesh[3], mesh, false, center, counterAngle, orr);

						pointMesh[0] = new Point3D(center.X, points[0, 1].Y, center.Z);

						if (dntThickness > 0)
							pointMesh[0] = new Point3D(deenerPoints[i, 1].X, points[0, 1].Y, deenerPoints[i, 1].Z);

						pointMesh[1] = new Point3D(center.X, points[0, 0].Y, center.Z);

						if (dntThickness > 0)
							pointMesh[1] = new Point3D(deenerPoints[i, 0].X, points[0, 0].Y, deenerPoints[i, 0].Z);

						pointMesh[2] = points[i, 0];
						pointMesh[3] = points[i, 1];

						Utilities.RotateAndFillMeshGeometry3D(sender, pointMesh[0], pointMesh[1],
							pointMesh[2], pointMesh[3], mesh, false, center, counterAngle, orr); ;
					}
					else
					{
						// Middle part
						pointMesh[0] = points[0, 0];
						pointMesh[1] = new Point3D(center.X, center.Y, points[0, 0].Z);

						if (dntThickness > 0)
							pointMesh[1] = new Point3D(deenerPoints[0, 0].X, deenerPoints[0, 0].Y, points[0, 0].Z);

						pointMesh[2] = new Point3D(center.X, center.Y, points[0, 1].Z);

						if (dntThickness > 0)
							pointMesh[2] = new Point3D(deenerPoints[0, 1].X, deenerPoints[0, 1].Y, points[0, 1].Z);

						pointMesh[3] = points[0, 1];
						Utilities.RotateAndFillMeshGeometry3D(sender, pointMesh[0], pointMesh[1],
							pointMesh[2], pointMesh[3], mesh, false, center, counterAngle, orr);

						pointMesh[0] = new Point3D(center.X, center.Y, points[0, 1].Z);

						if (dntThickness > 0)
							pointMesh[0] = new Point3D(deenerPoints[i, 1].X, deenerPoints[i, 1].Y, points[0, 1].Z);

						pointMesh[1] = new Point3D(center.X, center.Y, points[0, 0].Z);

						if (dntThickness > 0)
							pointMesh[1] = new Point3D(deenerPoints[i, 0].X, deenerPoints[i, 0].Y, points[0, 0].Z);

						pointMesh[2] = points[i, 0];
						pointMesh[3] = points[i, 1];

						Utilities.RotateAndFillMeshGeometry3D(sender, pointMesh[0], pointMesh[1],
							pointMesh[2], pointMesh[3], mesh, false, center, counterAngle, orr);
					}
				}
				else // Middle part all the way
				{
					// Without rounded corners the end face spans from center to center + size
					// along the height axis.
					pointMesh[0] = points[0, 0];
					pointMesh[1] = new Point3D(center.X, center.Y, center.Z);

					if (dntThickness > 0)
						pointMesh[1] = deenerPoints[0, 0];

					if (orientation == Orientation.Horizontal)
						pointMesh[2] = new Point3D(center.X, center.Y + size, center.Z);
					else
						pointMesh[2] = new Point3D(center.X, center.Y, center.Z + size);

					if (dntThickness > 0)
						pointMesh[2] = deenerPoints[0, 1];

					pointMesh[3] = points[0, 1];
					Utilities.RotateAndFillMeshGeometry3D(sender, pointMesh[0], pointMesh[1],
						pointMesh[2], pointMesh[3], mesh, false, center, counterAngle, orr);

					if (orientation == Orientation.Horizontal)
						pointMesh[0] = new Point3D(center.X, center.Y + size, center.Z);
					else
						pointMesh[0] = new Point3D(center.X, center.Y, center.Z + size);

					if (dntThickness > 0)
						pointMesh[0] = deenerPoints[i, 1];

					pointMesh[1] = new Point3D(center.X, center.Y, center.Z);

					if (dntThickness > 0)
						pointMesh[1] = deenerPoints[i, 0];

					pointMesh[2] = points[points.GetLength(0) - 1, 0];
					pointMesh[3] = points[points.GetLength(0) - 1, 1];

					Utilities.RotateAndFillMeshGeometry3D(sender, pointMesh[0], pointMesh[1],
						pointMesh[2], pointMesh[3], mesh, false, center, counterAngle, orr);
				}
			}

			return mesh;
		}
#pragma warning restore

		/// <summary>
		/// Rotates rotPoint around center by angle degrees. The axis is Y for Horizontal and Z for
		/// Vertical. The angle is negated before it becomes a quaternion, which flips the turning
		/// direction relative to the quaternion's own convention. The shared matrix is reset
		/// afterwards so that no rotation carries over into the next call.
		/// </summary>
		internal static Point3D Rotate3DPoint(Point3D rotPoint, Point3D center,
			double angle, Orientation orientation)
		{
			Vector3D axis = orientation == Orientation.Horizontal ?
				new Vector3D(0, 1, 0) : new Vector3D(0, 0, 1);
			// Quaternion(axis, angle) takes degrees, so angle is passed without converting to
			// radians.
			Quaternion q = new Quaternion(axis, -angle);
			matrix3D.RotateAt(q, center);

			rotPoint = matrix3D.Transform(rotPoint);
			// Resetting here is what keeps the static matrix stateless between calls. Without it,
			// RotateAt would multiply onto the previous rotation.
			matrix3D.SetIdentity();

			return rotPoint;
		}

		/// <summary>
		/// Rotates in 2D with the shared static Matrix. Clockwise rotates by +angle and any other
		/// direction by -angle, both in degrees. The matrix is reset after use, as with matrix3D.
		/// </summary>
		internal static Point Rotate2DPoint(Point rotPoint, Point center,
			double angle, SweepDirection direction)
		{
			if (direction == SweepDirection.Clockwise)
				matrix.RotateAt(angle, center.X, center.Y);
			else
				matrix.RotateAt(-angle, center.X, center.Y);

			rotPoint = matrix.Transform(rotPoint);
			matrix.SetIdentity();
			return rotPoint;
		}

		/// <summary>
		/// Attached Tag, so 3D models, which have no Tag property, can carry an arbitrary object.
		/// </summary>
		public static void SetTag(GeometryModel3D geometryModel3D, object tag)
		{
			SetTag((DependencyObject)geometryModel3D, tag);
		}
		public static object GetTag(GeometryModel3D geometryModel3D)
		{
			return GetTag((DependencyObject)geometryModel3D);
		}
		public static void SetTag(DependencyObject target, object value)
		{
			target.SetValue(TagProperty, value);
		}
		public static object GetTag(DependencyObject target)
		{
			return target.GetValue(TagProperty);
		}

		public static DependencyProperty TagProperty =
			DependencyProperty.RegisterAttached("Tag", typeof(object), typeof(Utilities),
			new PropertyMetadata(null));

		#endregion
	}
 }
