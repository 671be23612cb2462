/*
 * Lays out and draws the text around an axes chart: data and custom labels, auto-scale numbers,
 * summary values, zero labels with their tick marks, and the title and division captions of the X,
 * Y and Y2 axes. The painter keeps a reference to the chart and reads its graphics object, axis
 * settings, start coordinates, computed axis lengths and text measurer. Its only own state is the
 * caption anchor points. Every drawing method builds GDI brushes from the chart's brush settings,
 * finds a point by offsetting or mirroring item coordinates against an axis line, and draws the
 * text, mostly through drawLabel, which rotates about that point when the angle is positive.
 * Captions go through drawAxesExplLabels, which runs one Calc method per axis; each measures both
 * captions with calcLabelsSize, shifts their anchors, then draws them with the orientation-aware
 * drawLabel overload. The chart's coordinates and lengths must already be computed, since every
 * position here is derived from them.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Used by the AxesChart for drawing axes labels.
	/// </summary>
	internal class AxesLabelsPainter
	{
		/// <summary>
		/// Source of everything drawn here: chart.g is the target Graphics, and the axis settings,
		/// start coordinates, yAxisLengthCalc/xAxisLengthCalc and ChartMeasurer drive all
		/// placement.
		/// </summary>
		private AxesChart chart;
		/// <summary>
		/// Top-left anchors of the X axis title caption and its division caption, rebuilt on each
		/// CalcXPositions call and passed to the orientation-aware drawLabel.
		/// </summary>
		private PointF xLabelPoint;
		private PointF xDivPoint;
		/// <summary>
		/// Y axis caption anchors, assigned in every branch of CalcYPositions before they are
		/// drawn.
		/// </summary>
		private PointF yLabelPoint;
		private PointF yDivPoint;
		/// <summary>
		/// Y2 axis caption anchors, assigned in every branch of CalcY2Positions before they are
		/// drawn.
		/// </summary>
		private PointF y2LabelPoint;
		private PointF y2DivPoint;

		/// <summary>
		/// The caption anchors set here are overwritten by the Calc methods before any drawing, so
		/// these starting values never reach the output.
		/// </summary>
		public AxesLabelsPainter(AxesChart theChart)
		{
			this.chart = theChart;
			xLabelPoint = PointF.Empty;
			xDivPoint = PointF.Empty;
			yLabelPoint = PointF.Empty;
			yDivPoint = PointF.Empty;
		}

		/// <summary>
		/// Returns true when xCoord lies more than 0.001 before the X axis start or past its end,
		/// so tiny float errors at the two ends still count as inside. Example: start 50, length
		/// 400: 49.9995 is inside, 450.002 is outside.
		/// </summary>
		private bool outsideXAxis(float xCoord)
		{
			if ((chart.XAxis_StartCoord.X - xCoord > 0.001))
			{
				return true;
			}

			// End of the X axis: start X plus the computed length.
			float xAxisEndCoord = chart.XAxis_StartCoord.X + chart.xAxisLengthCalc;
			if (xCoord - xAxisEndCoord > 0.001)
			{
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Y counterpart of outsideXAxis: the inside range runs from YAxis_StartCoord.Y to that
		/// value plus yAxisLengthCalc, with the same 0.001 tolerance at both ends.
		/// </summary>
		private bool outsideYAxis(float yCoord)
		{
			if ((chart.YAxis_StartCoord.Y - yCoord > 0.001))
			{
				return true;
			}

			float yAxisEndCoord = chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc;
			if ((yCoord - yAxisEndCoord > 0.001))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Draws the data values on axes.
		/// </summary>
        internal virtual void DrawAxisTextData()
        {
			// Format shared by the Y and Y2 loops. It starts Far-aligned, so a label ends at its
			// point, and vertically centered on it. The Near branches change Alignment and the
			// change carries over to later items and axes, which is why it is set again before the
			// Y2 loop.
			StringFormat lblFormat = new StringFormat();
			lblFormat.Alignment = StringAlignment.Far;
			lblFormat.LineAlignment = StringAlignment.Center;

			PointF labelLoc = PointF.Empty;

			// Centered both ways, so each X label is centered on its computed point and the
			// rotation in drawLabel turns it about its middle.
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Center;

			Brush brush;
			float angleCoord;

			// draw x axis labels
			if (chart.XAxisSettings.LabelType == AxisLabelType.CustomText
				|| chart.XAxisSettings.LabelType == AxisLabelType.ChartData)
			{
				// Per-item brushes come from the item when MultiColoredLabels is set, otherwise
				// from the X axis label brush. Both are sized to the chart rectangle, so gradients
				// span the whole chart rather than one label.
				foreach (AxisData item in chart.XAxisData)
				{
					// create the brush for the data label
					if (chart.MultiColoredLabels)
					{
						brush = item.AxisDataBrush.CreateGdiBrush(chart.ChartRect);
					}
					else
					{
						brush = chart.XAxisSettings.LabelBrush.CreateGdiBrush(chart.ChartRect);
					}
					labelLoc = item.Coordinate;

					// Items whose X lies beyond the axis ends are not drawn.
					if (!outsideXAxis(labelLoc.X))
					{
                        // angleCoord is how far half the text width reaches vertically once
                        // rotated: width/2 * sin(angle). Example: 40 px wide gives 20 at 90
                        // degrees, 10 at 30 degrees and 0 when unrotated, so unrotated labels get
                        // no extra shift.
                        SizeF itemSize = chart.ChartMeasurer.CalculateTextSize(item.Text, chart.XAxisSettings.LabelFont);
						angleCoord = (itemSize.Width / 2);
						angleCoord = (float)(angleCoord * Math.Sin(chart.XAxisSettings.RotationAngle * Math.PI / 180));

						// Near alignment puts the label on the other side of the baseline: the
						// item's distance below the baseline is reflected above it. The label is
						// then lifted further by the rotated half-width and half a font line, so
						// its whole box clears the line.
						if (chart.XAxisSettings.LabelAlignment == StringAlignment.Near)
						{
							float lineLength = 0.0f;
							if (chart.XAxisSettings.LabelAtTheAxis)
							{
								// With LabelAtTheAxis the baseline is the X axis itself.
								lineLength = item.Coordinate.Y - chart.XAxis_StartCoord.Y;
								labelLoc.Y = chart.XAxis_StartCoord.Y;
							}
							else
							{
								// Otherwise the baseline is the far end of the Y axis,
								// YAxis_StartCoord.Y + yAxisLengthCalc.
								lineLength = item.Coordinate.Y - chart.YAxis_StartCoord.Y - chart.yAxisLengthCalc;
								labelLoc.Y = chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc;
							}

							// Worked case: baseline 300, item Y 315, angle 90, width 40, font
							// height 12: lineLength 15, so Y becomes 300-15-20-6 = 259.
							labelLoc.Y -= lineLength;
							labelLoc.Y -= angleCoord;
							labelLoc.Y -= chart.XAxisSettings.LabelFont.GetHeight() / 2.0f;
						}
						else
						{
							// Far or Center alignment keeps the item's own Y and moves down by
							// half a line plus the rotated half-width, so a centered, rotated
							// label does not overlap the point above it.
							labelLoc.Y += chart.XAxisSettings.LabelFont.GetHeight() / 2.0f;
							labelLoc.Y += angleCoord;
						}

						drawLabel(item.Text, labelLoc, format, brush, chart.XAxisSettings.RotationAngle,
                            chart.XAxisSettings.LabelFont);
					}
					// Each label gets its own brush, so the brush is disposed here, for drawn
					// and skipped items alike.
					brush.Dispose();
				}
			}

			// draw y axis labels
			if (chart.YAxisSettings.LabelType == AxisLabelType.CustomText
				|| chart.YAxisSettings.LabelType == AxisLabelType.ChartData)
			{
				// Without MultiColoredLabels the Y labels use the chart-level LabelBrush, not the
				// Y axis settings brush used elsewhere.
				foreach (AxisData item in chart.YAxisData)
				{
					// create the brush for the data label
					if (chart.MultiColoredLabels)
					{
						brush = item.AxisDataBrush.CreateGdiBrush(chart.ChartRect);
					}
					else
					{
						brush = chart.LabelBrush.CreateGdiBrush(chart.ChartRect);
					}
					labelLoc = item.Coordinate;

					// Only items whose Y lies within the Y axis range are drawn.
					if (!outsideYAxis(labelLoc.Y))
					{
						// Near alignment mirrors the label's X about the vertical reference line
						// and switches to Near alignment, so the text starts at the mirrored
						// point. Example: reference X 60, item X 52: offset -8, so X becomes 68.
						if (chart.YAxisSettings.LabelAlignment == StringAlignment.Near)
						{
							float yAxisOffset = 0.0f;
							lblFormat.Alignment = StringAlignment.Near;
							if (chart.YAxisSettings.LabelAtTheAxis)
							{
								yAxisOffset = item.Coordinate.X - chart.YAxis_StartCoord.X;
								labelLoc.X = chart.YAxis_StartCoord.X - yAxisOffset;
							}
							else
							{
								yAxisOffset = item.Coordinate.X - chart.XAxis_StartCoord.X;
								labelLoc.X = chart.XAxis_StartCoord.X - yAxisOffset;
							}
						}

						// Y labels are never rotated.
						drawLabel(item.Text, labelLoc, lblFormat, brush, 0f, chart.YAxisSettings.LabelFont);
					}
					brush.Dispose();
				}
			}

			// draw identification axis labels
			lblFormat.Alignment = StringAlignment.Near;
			// Y2 items get no range check: every item in Y2AxisData is drawn.
			if (chart.Y2AxisSettings.LabelType == AxisLabelType.CustomText
				|| chart.Y2AxisSettings.LabelType == AxisLabelType.ChartData)
			{
				foreach (AxisData item in chart.Y2AxisData)
				{
					// create the brush for the data label
					if (chart.MultiColoredLabels)
					{
						brush = item.AxisDataBrush.CreateGdiBrush(chart.ChartRect);
					}
					else
					{
						brush = chart.Y2AxisSettings.LabelBrush.CreateGdiBrush(chart.ChartRect);
					}
					labelLoc = item.Coordinate;

					// Near alignment mirrors X about the Y2 axis start and switches to Far
					// alignment, so the text ends at the mirrored point, on the side away from
					// where Near Y labels go.
					if (chart.Y2AxisSettings.LabelAlignment == StringAlignment.Near)
					{
						float yAxisOffset = 0.0f;
						yAxisOffset = item.Coordinate.X - chart.Y2Axis_StartCoord.X;
						labelLoc.X = chart.Y2Axis_StartCoord.X - yAxisOffset;
						lblFormat.Alignment = StringAlignment.Far;
					}

					drawLabel(item.Text, labelLoc, lblFormat, brush, 0f,
                        chart.Y2AxisSettings.LabelFont);
					brush.Dispose();
				}
			}
        }

        /// <summary>
        /// Draws the autocalculated numerical values on axes.
        /// </summary>
        internal void DrawAutoScaleData()
        {
			// draw the x axis auto-scale text
			StringFormat lblFormat = new StringFormat();
			// Same Far/center start value as in DrawAxisTextData, changed the same way by the Near
			// branches below.
			lblFormat.Alignment = StringAlignment.Far;
			lblFormat.LineAlignment = StringAlignment.Center;

			PointF labelLoc = PointF.Empty;

			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Center;

			Brush brush;
			float angleCoord;
			// In auto-scale mode one brush per axis is made before the loop and disposed after it,
			// since every scale number uses the same axis brush.
			if (chart.XAxisSettings.LabelType == AxisLabelType.AutoScale)
			{
				brush = chart.XAxisSettings.LabelBrush.CreateGdiBrush(chart.ChartRect);
				foreach (AxisData item in chart.XAxis_AxisData)
				{
					// Items whose Number is 0 are skipped here; DrawZeroNumber draws a zero label
					// at the axes cross point.
					if (item.Number != 0)
					{
                        // Same rotated half-width lift as in DrawAxisTextData: (width/2) *
                        // sin(RotationAngle).
                        SizeF itemSize = chart.ChartMeasurer.CalculateTextSize(item.Text, chart.XAxisSettings.LabelFont);
						angleCoord = (itemSize.Width / 2);
						angleCoord = (float)(angleCoord * Math.Sin(chart.XAxisSettings.RotationAngle * Math.PI / 180));

						labelLoc = item.Coordinate;

						// Near alignment reflects the item's Y across the chosen baseline in one
						// step, then lifts by half a line and the rotated half-width; the result
						// matches the Near branch of DrawAxisTextData.
						if (chart.XAxisSettings.LabelAlignment == StringAlignment.Near)
						{
							float lineLength = 0.0f;
							if (chart.XAxisSettings.LabelAtTheAxis)
							{
								lineLength = item.Coordinate.Y - chart.XAxis_StartCoord.Y;
								labelLoc.Y = chart.XAxis_StartCoord.Y - lineLength;
							}
							else
							{
								lineLength = item.Coordinate.Y - chart.YAxis_StartCoord.Y - chart.yAxisLengthCalc;
								labelLoc.Y = chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc - lineLength;
							}

							labelLoc.Y -= chart.XAxisSettings.LabelFont.GetHeight() / 2.0f;
							labelLoc.Y -= angleCoord;
						}
						else
						{
							// Other alignments drop the label below its point by half a line plus
							// the rotated half-width.
							labelLoc.Y += chart.XAxisSettings.LabelFont.GetHeight() / 2.0f;
							labelLoc.Y += angleCoord;
						}

						drawLabel(item.Text, labelLoc, format, brush,
                            chart.XAxisSettings.RotationAngle, chart.XAxisSettings.LabelFont);
					}
				}
				brush.Dispose();
			}

			// draw the y axis auto scale text
			if (chart.YAxisSettings.LabelType == AxisLabelType.AutoScale)
			{
				brush = chart.YAxisSettings.LabelBrush.CreateGdiBrush(chart.ChartRect);
				// Unlike DrawAxisTextData, no range check is applied to auto-scale items on any
				// axis.
				foreach (AxisData item in chart.YAxis_AxisData)
				{
					if (item.Number != 0)
					{
						labelLoc = item.Coordinate;
						if (chart.YAxisSettings.LabelAlignment == StringAlignment.Near)
						{
							float yAxisOffset = 0.0f;
							lblFormat.Alignment = StringAlignment.Near;
							// The offset is taken the other way round here (start minus item), so
							// adding it gives the same mirror. Example: start X 60, item X 52:
							// offset 8, X becomes 68.
							if (chart.YAxisSettings.LabelAtTheAxis)
							{
								yAxisOffset = chart.YAxis_StartCoord.X - item.Coordinate.X;
								labelLoc.X = chart.YAxis_StartCoord.X + yAxisOffset;
							}
							else
							{
								yAxisOffset = chart.XAxis_StartCoord.X - item.Coordinate.X;
								labelLoc.X = chart.XAxis_StartCoord.X + yAxisOffset;
							}
						}

						drawLabel(item.Text, labelLoc, lblFormat, brush, 0f, chart.YAxisSettings.LabelFont);
					}
				}
				brush.Dispose();
			}

			// draw the identification axis auto-scale text
			lblFormat.Alignment = StringAlignment.Near;
			// The Y2 loop does not skip Number 0 items, unlike the X and Y loops.
			if (chart.Y2AxisSettings.LabelType == AxisLabelType.AutoScale)
			{
				brush = chart.Y2AxisSettings.LabelBrush.CreateGdiBrush(chart.ChartRect);
				foreach (AxisData item in chart.Y2Axis_AxisData)
				{
					labelLoc = item.Coordinate;
					if (chart.Y2AxisSettings.LabelAlignment == StringAlignment.Near)
					{
						// Near alignment mirrors about the Y2 axis start and makes the text end at
						// the mirrored point.
						lblFormat.Alignment = StringAlignment.Far;
						float yAxisOffset = item.Coordinate.X - chart.Y2Axis_StartCoord.X;
						labelLoc.X = chart.Y2Axis_StartCoord.X - yAxisOffset;
					}
					drawLabel(item.Text, labelLoc, lblFormat, brush, 0f, chart.Y2AxisSettings.LabelFont);
				}
				brush.Dispose();
			}
        }

		/// <summary>
		/// Draws a text label, rotated by the specified angle.
		/// </summary>
		internal void drawLabel(string label,
			PointF location,
			StringFormat format,
			Brush brush,
			float angle,
            Font font)
		{
			// A positive angle rotates the drawing about the label location: translate there,
			// rotate, translate back. The saved state is restored so later draws are not rotated.
			// Zero or negative angles draw straight.
			if (angle > 0)
			{
				GraphicsState state = null;

				state = chart.g.Save();
				chart.g.TranslateTransform(location.X, location.Y);
				chart.g.RotateTransform(angle);
				chart.g.TranslateTransform(-location.X, -location.Y);
                chart.g.DrawString(label, font, brush, location,
				    format);
				chart.g.Restore(state);
			}
			else
			{
                chart.g.DrawString(label, font, brush, location, format);
			}
		}

		/// <summary>
		/// Calculates the width and height of a data label.
		/// </summary>
        private SizeF calcLabelsSize(string label,
            LabelOrientation orientation,
			float angle,
			Font labelFont)
		{
			// Vertical orientations and InColumn are measured with fixed flags and no angle. Every
			// other orientation is measured at the given angle. Only the measured width and height
			// are returned.
			RectangleF size = RectangleF.Empty;
			if (orientation == LabelOrientation.BottomToTop
				|| orientation == LabelOrientation.TopToBottom)
			{
                size = chart.ChartMeasurer.MeasureString(label, labelFont, 
                    0, true, false);
			}
			else if (orientation == LabelOrientation.InColumn)
			{
				size = chart.ChartMeasurer.MeasureString(label, labelFont, 0,
					false, true);
			}
			else
			{
                size = chart.ChartMeasurer.MeasureString(label, labelFont, angle,
					false, false);
			}
			return new SizeF(size.Width, size.Height);
		}

		/// <summary>
		/// Draws the chart summary values on the x or y-axes.
		/// </summary>
		internal virtual void DrawSummary()
		{
			// Far/center format for the non-horizontal branch: each summary text ends at its point
			// and is vertically centered on it.
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Far;
			format.LineAlignment = StringAlignment.Center;

			// With rotation the text starts at the rotation origin, centered on its line; without
			// it, the text is centered horizontally over the point.
			StringFormat xFormat = new StringFormat();
			if (chart.XAxisSettings.RotationAngle > 0)
			{
				xFormat.Alignment = StringAlignment.Near;
				xFormat.LineAlignment = StringAlignment.Center;
			}
			else
			{
				xFormat.Alignment = StringAlignment.Center;
			}

			// A horizontal chart with no summary values falls into the else branch, whose loop
			// then draws nothing.
			if (chart.Horizontal && chart.summaryValuesHolder.Count > 0)
			{
				foreach (AxisData item in chart.summaryValuesHolder)
				{
					Brush brush;
					if (chart.MultiColoredLabels)
					{
						brush = item.AxisDataBrush.CreateGdiBrush(chart.ChartRect);
					}
					else
					{
						brush = chart.LabelBrush.CreateGdiBrush(chart.ChartRect);
					}

					// The origin is moved to the item and rotated, then the text is drawn half a
					// font line below the origin in the rotated frame, so its top edge starts at
					// the item coordinate. Restoring the state keeps the rotation from affecting
					// later draws.
					if (chart.XAxisSettings.RotationAngle > 0)
					{
						GraphicsState state = null;
						state = chart.g.Save();
						chart.g.TranslateTransform(item.Coordinate.X, item.Coordinate.Y);
						chart.g.RotateTransform(chart.XAxisSettings.RotationAngle);
						chart.g.DrawString(item.Text, chart.XAxisSettings.LabelFont, brush,
							new PointF(0, chart.XAxisSettings.LabelFont.GetHeight() / 2.0f), xFormat);
						chart.g.Restore(state);
					}
					else
					{
                        // Unrotated summaries are drawn at the item coordinate with the centered
                        // xFormat.
                        chart.g.DrawString(item.Text, chart.XAxisSettings.LabelFont, brush,
							item.Coordinate, xFormat);
					}
					brush.Dispose();
				}
			}
			else
			{
				// Summaries in this branch use the Y axis font.
				foreach (AxisData item in chart.summaryValuesHolder)
				{
					Brush brush;
					if (chart.MultiColoredLabels)
					{
						brush = item.AxisDataBrush.CreateGdiBrush(chart.ChartRect);
					}
					else
					{
						brush = chart.LabelBrush.CreateGdiBrush(chart.ChartRect);
					}

					chart.g.DrawString(item.Text, chart.YAxisSettings.LabelFont, brush,
						item.Coordinate, format);
					brush.Dispose();
				}
			}
		}

        #region Calc positions
        private void CalcXPositions()
        {
			
			// Both captions are measured with the title's orientation and no angle, so the
			// division caption always takes the title's layout.
			SizeF titleLabelSize = calcLabelsSize(chart.XAxisSettings.TitleLabel
				, chart.XAxisSettings.TitleLabelOrientation
				, 0f
				, chart.XAxisSettings.TitleLabelFont);
			SizeF xDivLabelSize = calcLabelsSize(chart.XAxisSettings.DivisionLabel,
				chart.XAxisSettings.TitleLabelOrientation, 0f, chart.XAxisSettings.LabelFont);
			
			// Reset before the branches, each of which rebuilds both anchors from the axis
			// coordinates.
			xLabelPoint = PointF.Empty;
			xDivPoint = PointF.Empty;

			// Start alignment anchors both captions at the X axis start point.
			if (chart.XAxisSettings.TitleLabelAlignment == Alignment.Start)
			{
				xLabelPoint = chart.XAxis_StartCoord;
				xDivPoint = chart.XAxis_StartCoord;
				// Without LabelAtTheAxis the captions follow the data labels down to the far end
				// of the Y axis.
				if (!chart.XAxisSettings.LabelAtTheAxis)
				{
					xLabelPoint.Y = chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc;
					xDivPoint.Y = chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc;
				}

				// Left placement: step back past half the width of the data labels and the offset,
				// then past each caption's own width, so their right edges meet at that point.
				if (chart.XAxisSettings.TitleLabelPosition == Position.Left)
				{
					xLabelPoint.X -= chart.XDataSize.Width / 2.0f;
					xDivPoint.X -= chart.XDataSize.Width / 2.0f;
					xLabelPoint.X -= chart.XAxisSettings.TitleLabelOffset;
					xDivPoint.X -= chart.XAxisSettings.TitleLabelOffset;

					// InRow stacks the division caption under the title. Otherwise the two sit
					// side by side, with the title nearest the axis and the division caption
					// further left.
					if (chart.XAxisSettings.TitleLabelOrientation == LabelOrientation.InRow)
					{
						xLabelPoint.X -= titleLabelSize.Width;
						xDivPoint.X -= xDivLabelSize.Width;
						xDivPoint.Y += titleLabelSize.Height;
					}
					else
					{
						xDivPoint.X -= xDivLabelSize.Width;
						xDivPoint.X -= titleLabelSize.Width;
						xLabelPoint.X -= titleLabelSize.Width;
					}
				}
				else if (chart.XAxisSettings.TitleLabelPosition == Position.Top)
				{
					// Near-aligned data labels sit above the baseline, so Top captions first clear
					// their full height.
					if (chart.XAxisSettings.LabelAlignment == StringAlignment.Near)
					{
						xDivPoint.Y -= chart.XDataSize.Height;
						xLabelPoint.Y -= chart.XDataSize.Height;
					}
					xLabelPoint.Y -= chart.XAxisSettings.TitleLabelOffset;
					xDivPoint.Y -= chart.XAxisSettings.TitleLabelOffset;

					// InRow: the division caption sits just above the anchor and the title above
					// it. Otherwise both sit at the same level with the division caption right of
					// the title.
					if (chart.XAxisSettings.TitleLabelOrientation == LabelOrientation.InRow)
					{
						xDivPoint.Y -= xDivLabelSize.Height;
						xLabelPoint.Y -= xDivLabelSize.Height;
						xLabelPoint.Y -= titleLabelSize.Height;
					}
					else
					{
						xLabelPoint.Y -= titleLabelSize.Height;
						xDivPoint.Y -= xDivLabelSize.Height;
						xDivPoint.X += titleLabelSize.Width;
					}
				}
				else
				{
					// Remaining positions go below the baseline by the offset.
					xLabelPoint.Y += chart.XAxisSettings.TitleLabelOffset;
					xDivPoint.Y += chart.XAxisSettings.TitleLabelOffset;

					if (chart.XAxisSettings.TitleLabelOrientation == LabelOrientation.InRow)
					{
						// Far-aligned data labels hang below the baseline, so the title moves down
						// past their height.
						if (chart.XAxisSettings.LabelAlignment == StringAlignment.Far)
						{
							xLabelPoint.Y += chart.XDataSize.Height;
						}
						// The division caption is placed from the title's final Y, one title
						// height lower.
						xDivPoint.Y = xLabelPoint.Y + titleLabelSize.Height;
					}
					else
					{
						if (chart.XAxisSettings.LabelAlignment == StringAlignment.Far)
						{
							xLabelPoint.Y += chart.XDataSize.Height;
							xDivPoint.Y += chart.XDataSize.Height;
						}
						xDivPoint.X += titleLabelSize.Width;
					}
				}
			}
			else if (chart.XAxisSettings.TitleLabelAlignment == Alignment.Center)
			{
				// Center alignment anchors both captions at the middle of the X axis.
				xLabelPoint = new PointF(chart.XAxis_StartCoord.X + (chart.xAxisLengthCalc / 2.0f),
					chart.XAxis_StartCoord.Y);
				xDivPoint = new PointF(chart.XAxis_StartCoord.X + (chart.xAxisLengthCalc / 2.0f),
					chart.XAxis_StartCoord.Y);
				if (!chart.XAxisSettings.LabelAtTheAxis)
				{
					xLabelPoint.Y = chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc;
					xDivPoint.Y = chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc;
				}

				if (chart.XAxisSettings.TitleLabelPosition == Position.Top)
				{
					if (chart.XAxisSettings.LabelAlignment == StringAlignment.Near)
					{
						xDivPoint.Y -= chart.XDataSize.Height;
						xLabelPoint.Y -= chart.XDataSize.Height;
					}
					xLabelPoint.Y -= chart.XAxisSettings.TitleLabelOffset;
					xDivPoint.Y -= chart.XAxisSettings.TitleLabelOffset;

					// InRow centers each caption on the midpoint by moving it left half its own
					// width. Example: midpoint 250, title 80 wide: title X 210.
					if (chart.XAxisSettings.TitleLabelOrientation == LabelOrientation.InRow)
					{
						xDivPoint.Y -= xDivLabelSize.Height;
						xLabelPoint.Y -= titleLabelSize.Height;
						xLabelPoint.Y -= xDivLabelSize.Height;
						xDivPoint.X -= xDivLabelSize.Width / 2.0f;
						xLabelPoint.X -= titleLabelSize.Width / 2.0f;
					}
					else
					{
						xDivPoint.Y -= xDivLabelSize.Height;
						xLabelPoint.Y -= titleLabelSize.Height;
						xDivPoint.X += titleLabelSize.Width;
					}
				}
				else
				{
					// Below-axis placement, past Far-aligned data labels when present.
					if (chart.XAxisSettings.LabelAlignment == StringAlignment.Far)
					{
						xDivPoint.Y += chart.XDataSize.Height;
						xLabelPoint.Y += chart.XDataSize.Height;
					}
					xLabelPoint.Y += chart.XAxisSettings.TitleLabelOffset;
					xDivPoint.Y += chart.XAxisSettings.TitleLabelOffset;

					if (chart.XAxisSettings.TitleLabelOrientation == LabelOrientation.InRow)
					{
						xDivPoint.Y += titleLabelSize.Height;
						xDivPoint.X -= xDivLabelSize.Width / 2.0f;
						xLabelPoint.X -= titleLabelSize.Width / 2.0f;
					}
					else
					{
						xDivPoint.X += titleLabelSize.Width;
					}
				}
			}
			else
			{
				// End alignment anchors both captions at the end of the X axis.
				xLabelPoint = new PointF(chart.XAxis_StartCoord.X + chart.xAxisLengthCalc,
					chart.XAxis_StartCoord.Y);
				xDivPoint = new PointF(chart.XAxis_StartCoord.X + chart.xAxisLengthCalc,
					chart.XAxis_StartCoord.Y);
				if (!chart.XAxisSettings.LabelAtTheAxis)
				{
					xLabelPoint.Y = chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc;
					xDivPoint.Y = chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc;
				}

				// Bottom: the captions end at the axis end; InRow stacks them, otherwise the title
				// sits left of the division caption.
				if (chart.XAxisSettings.TitleLabelPosition == Position.Bottom)
				{
					if (chart.XAxisSettings.LabelAlignment == StringAlignment.Far)
					{
						xLabelPoint.Y += chart.XDataSize.Height;
						xDivPoint.Y += chart.XDataSize.Height;
					}
					xLabelPoint.Y += chart.XAxisSettings.TitleLabelOffset;
					xDivPoint.Y += chart.XAxisSettings.TitleLabelOffset;

					if (chart.XAxisSettings.TitleLabelOrientation == LabelOrientation.InRow)
					{
						xLabelPoint.X -= titleLabelSize.Width;
						xDivPoint.X -= xDivLabelSize.Width;
						xDivPoint.Y += titleLabelSize.Height;
					}
					else
					{
						xLabelPoint.X -= titleLabelSize.Width;
						xLabelPoint.X -= xDivLabelSize.Width;
						xDivPoint.X -= xDivLabelSize.Width;
					}
				}
				else if (chart.XAxisSettings.TitleLabelPosition == Position.Top)
				{
					if (chart.XAxisSettings.LabelAlignment == StringAlignment.Near)
					{
						xLabelPoint.Y -= chart.XDataSize.Height;
						xDivPoint.Y -= chart.XDataSize.Height;
					}
					xLabelPoint.Y -= chart.XAxisSettings.TitleLabelOffset;
					xDivPoint.Y -= chart.XAxisSettings.TitleLabelOffset;

					if (chart.XAxisSettings.TitleLabelOrientation == LabelOrientation.InRow)
					{
						xDivPoint.Y -= xDivLabelSize.Height;
						xLabelPoint.Y -= xDivLabelSize.Height;
						xLabelPoint.Y -= titleLabelSize.Height;
						xLabelPoint.X -= titleLabelSize.Width;
						xDivPoint.X -= xDivLabelSize.Width;
					}
					else
					{
						xLabelPoint.X -= titleLabelSize.Width;
						xDivPoint.X -= xDivLabelSize.Width;
						xLabelPoint.X -= xDivLabelSize.Width;
						xLabelPoint.Y -= titleLabelSize.Height;
						xDivPoint.Y -= xDivLabelSize.Height;
					}
				}
				else
				{
					// Any other position rebuilds the anchors, then pushes them right past half
					// the data-label width and the offset, beyond the axis end.
					xLabelPoint = new PointF(chart.XAxis_StartCoord.X + chart.xAxisLengthCalc,
						chart.XAxis_StartCoord.Y);
					xDivPoint = new PointF(chart.XAxis_StartCoord.X + chart.xAxisLengthCalc,
						chart.XAxis_StartCoord.Y);

					if (!chart.XAxisSettings.LabelAtTheAxis)
					{
						xLabelPoint.Y = chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc;
						xDivPoint.Y = chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc;
					}
					xLabelPoint.X += chart.XDataSize.Width / 2.0f;
					xDivPoint.X += chart.XDataSize.Width / 2.0f;
					xLabelPoint.X += chart.XAxisSettings.TitleLabelOffset;
					xDivPoint.X += chart.XAxisSettings.TitleLabelOffset;

					if (chart.XAxisSettings.TitleLabelOrientation == LabelOrientation.InRow)
					{
						xDivPoint.Y += titleLabelSize.Height;
					}
					else
					{
						xDivPoint.X += titleLabelSize.Width;
					}
				}
			}

			// A caption with zero measured height is not drawn.
			if (titleLabelSize.Height > 0)
			{
				drawLabel(chart.XAxisSettings.TitleLabel, titleLabelSize, xLabelPoint,
					chart.XAxisSettings.TitleLabelOrientation, chart.XAxisSettings.TitleLabelBrush,
					chart.XAxisSettings.TitleLabelFont);
			}

			if (xDivLabelSize.Height > 0)
			{
				drawLabel(chart.XAxisSettings.DivisionLabel, xDivLabelSize, xDivPoint,
                    chart.XAxisSettings.TitleLabelOrientation, chart.XAxisSettings.LabelBrush,
					chart.XAxisSettings.LabelFont);
			}
        }

        /// <summary>
        /// Y counterpart of CalcXPositions: anchors start on the Y axis, move horizontally past the
        /// data labels and offset, and stack or sit side by side according to the title
        /// orientation.
        /// </summary>
        private void CalcYPositions()
        {
			SizeF titleLabelSize = calcLabelsSize(chart.YAxisSettings.TitleLabel
				, chart.YAxisSettings.TitleLabelOrientation
				, 0f
				, chart.YAxisSettings.TitleLabelFont
				);
			SizeF yDivLabelSize = calcLabelsSize(chart.YAxisSettings.DivisionLabel,
				chart.YAxisSettings.TitleLabelOrientation, 0f, chart.YAxisSettings.LabelFont);
			
			// Start alignment anchors at YAxis_StartCoord, the Y axis end whose Y is not increased
			// by yAxisLengthCalc.
			if (chart.YAxisSettings.TitleLabelAlignment == Alignment.Start)
			{
				yLabelPoint = chart.YAxis_StartCoord;
				yDivPoint = chart.YAxis_StartCoord;
				// Without LabelAtTheAxis the captions line up with the X axis start X instead of
				// the Y axis.
				if (!chart.YAxisSettings.LabelAtTheAxis)
				{
					yLabelPoint.X = chart.XAxis_StartCoord.X;
					yDivPoint.X = chart.XAxis_StartCoord.X;
				}

				// Top: raised by half the data-label height and moved left by the offset, then
				// past each caption's size so they end at that corner.
				if (chart.YAxisSettings.TitleLabelPosition == Position.Top)
				{
					yLabelPoint.Y -= chart.YDataSize.Height / 2.0f;
					yDivPoint.Y -= chart.YDataSize.Height / 2.0f;
					yLabelPoint.X -= chart.YAxisSettings.TitleLabelOffset;
					yDivPoint.X -= chart.YAxisSettings.TitleLabelOffset;

					if (chart.YAxisSettings.TitleLabelOrientation == LabelOrientation.InRow)
					{
						yDivPoint.Y -= yDivLabelSize.Height;
						yLabelPoint.Y -= titleLabelSize.Height;
						yLabelPoint.Y -= yDivLabelSize.Height;
						yLabelPoint.X -= titleLabelSize.Width;
						yDivPoint.X -= yDivLabelSize.Width;
					}
					else
					{
						yDivPoint.X -= yDivLabelSize.Width;
						yLabelPoint.X -= yDivLabelSize.Width;
						yLabelPoint.X -= titleLabelSize.Width;
						yDivPoint.Y -= yDivLabelSize.Height;
						yLabelPoint.Y -= titleLabelSize.Height;
					}
				}
				else if (chart.YAxisSettings.TitleLabelPosition == Position.Right)
				{
					// Near-aligned Y labels are mirrored to the right in DrawAxisTextData, so
					// Right captions first clear their width.
					if (chart.YAxisSettings.LabelAlignment == StringAlignment.Near)
					{
						yLabelPoint.X += chart.YDataSize.Width;
						yDivPoint.X += chart.YDataSize.Width;
					}
					yLabelPoint.X += chart.YAxisSettings.TitleLabelOffset;
					yDivPoint.X += chart.YAxisSettings.TitleLabelOffset;

					if (chart.YAxisSettings.TitleLabelOrientation == LabelOrientation.InRow)
					{
						yDivPoint.Y += titleLabelSize.Height;
					}
					else
					{
						yDivPoint.X += titleLabelSize.Width;
					}
				}
				else
				{
					// The default side is left; Far-aligned data labels sit left of the axis, so
					// that width is cleared first.
					if (chart.YAxisSettings.LabelAlignment == StringAlignment.Far)
					{
						yLabelPoint.X -= chart.YDataSize.Width;
						yDivPoint.X -= chart.YDataSize.Width;
					}
					yLabelPoint.X -= chart.YAxisSettings.TitleLabelOffset;
					yDivPoint.X -= chart.YAxisSettings.TitleLabelOffset;

					if (chart.YAxisSettings.TitleLabelOrientation == LabelOrientation.InRow)
					{
						yLabelPoint.X -= titleLabelSize.Width;
						yDivPoint.X -= yDivLabelSize.Width;
						yDivPoint.Y += titleLabelSize.Height;
					}
					else
					{
						yLabelPoint.X -= titleLabelSize.Width;
						yDivPoint.X -= titleLabelSize.Width;
						yDivPoint.X -= yDivLabelSize.Width;
					}
				}
			}
			else if (chart.YAxisSettings.TitleLabelAlignment == Alignment.Center)
			{
				// Center alignment anchors at the middle of the Y axis.
				yLabelPoint = new PointF(chart.YAxis_StartCoord.X, chart.YAxis_StartCoord.Y + (chart.yAxisLengthCalc / 2.0f));
				yDivPoint = new PointF(chart.YAxis_StartCoord.X, chart.YAxis_StartCoord.Y + (chart.yAxisLengthCalc / 2.0f));
				if (!chart.YAxisSettings.LabelAtTheAxis)
				{
					yLabelPoint.X = chart.XAxis_StartCoord.X;
					yDivPoint.X = chart.XAxis_StartCoord.X;
				}

				if (chart.YAxisSettings.TitleLabelPosition == Position.Right)
				{
					if (chart.YAxisSettings.LabelAlignment == StringAlignment.Near)
					{
						yLabelPoint.X += chart.YDataSize.Width;
						yDivPoint.X += chart.YDataSize.Width;
					}
					yLabelPoint.X += chart.YAxisSettings.TitleLabelOffset;
					yDivPoint.X += chart.YAxisSettings.TitleLabelOffset;

					if (chart.YAxisSettings.TitleLabelOrientation == LabelOrientation.InRow)
					{
						yLabelPoint.Y -= titleLabelSize.Height;
					}
					else
					{
						// Side-by-side captions are moved up half their height so they center on
						// the axis midpoint.
						yDivPoint.X += titleLabelSize.Width;
						yDivPoint.Y -= yDivLabelSize.Height / 2.0f;
						yLabelPoint.Y -= titleLabelSize.Height / 2.0f;
					}
				}
				else
				{
					if (chart.YAxisSettings.LabelAlignment == StringAlignment.Far)
					{
						yLabelPoint.X -= chart.YDataSize.Width;
						yDivPoint.X -= chart.YDataSize.Width;
					}
					yLabelPoint.X -= chart.YAxisSettings.TitleLabelOffset;
					yDivPoint.X -= chart.YAxisSettings.TitleLabelOffset;

					if (chart.YAxisSettings.TitleLabelOrientation == LabelOrientation.InRow)
					{
						yLabelPoint.X -= titleLabelSize.Width;
						yDivPoint.X -= yDivLabelSize.Width;
						yDivPoint.Y += titleLabelSize.Height;
					}
					else
					{
						// Left, not InRow: title next to the anchor, division caption further
						// left, both vertically centered on the midpoint.
						yLabelPoint.Y -= titleLabelSize.Height / 2.0f;
						yLabelPoint.X -= titleLabelSize.Width;
						yDivPoint.Y -= yDivLabelSize.Height / 2.0f;
						yDivPoint.X -= titleLabelSize.Width;
						yDivPoint.X -= yDivLabelSize.Width;
					}
				}
			}
			else
			{
				// End alignment anchors at start Y plus yAxisLengthCalc.
				yLabelPoint = new PointF(chart.YAxis_StartCoord.X, chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc);
				yDivPoint = new PointF(chart.YAxis_StartCoord.X, chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc);
				if (!chart.YAxisSettings.LabelAtTheAxis)
				{
					yLabelPoint.X = chart.XAxis_StartCoord.X;
					yDivPoint.X = chart.XAxis_StartCoord.X;
				}

				if (chart.YAxisSettings.TitleLabelPosition == Position.Right)
				{
					if (chart.YAxisSettings.LabelAlignment == StringAlignment.Near)
					{
						yLabelPoint.X += chart.YDataSize.Width;
						yDivPoint.X += chart.YDataSize.Width;
					}
					yLabelPoint.X += chart.YAxisSettings.TitleLabelOffset;
					yDivPoint.X += chart.YAxisSettings.TitleLabelOffset;

					// InRow at the end: both captions are raised so the division caption's bottom
					// meets the anchor and the title sits above it.
					if (chart.YAxisSettings.TitleLabelOrientation == LabelOrientation.InRow)
					{
						yLabelPoint.Y -= titleLabelSize.Height;
						yLabelPoint.Y -= yDivLabelSize.Height;
						yDivPoint.Y -= yDivLabelSize.Height;
					}
					else
					{
						yDivPoint.X += titleLabelSize.Width;
						yLabelPoint.Y -= titleLabelSize.Height;
						yDivPoint.Y -= yDivLabelSize.Height;
					}
				}
				else if (chart.YAxisSettings.TitleLabelPosition == Position.Left)
				{
					if (chart.YAxisSettings.LabelAlignment == StringAlignment.Far)
					{
						yLabelPoint.X -= chart.YDataSize.Width;
						yDivPoint.X -= chart.YDataSize.Width;
					}
					yLabelPoint.X -= chart.YAxisSettings.TitleLabelOffset;
					yDivPoint.X -= chart.YAxisSettings.TitleLabelOffset;

					if (chart.YAxisSettings.TitleLabelOrientation == LabelOrientation.InRow)
					{
						yLabelPoint.Y -= titleLabelSize.Height;
						yLabelPoint.Y -= yDivLabelSize.Height;
						yDivPoint.Y -= yDivLabelSize.Height;
						yLabelPoint.X -= titleLabelSize.Width;
						yDivPoint.X -= yDivLabelSize.Width;
					}
					else
					{
						yDivPoint.X -= yDivLabelSize.Width;
						yDivPoint.X -= titleLabelSize.Width;
						yLabelPoint.X -= titleLabelSize.Width;
						yLabelPoint.Y -= titleLabelSize.Height;
						yDivPoint.Y -= yDivLabelSize.Height;
					}
				}
				else
				{
					// Any other position goes below the axis end: half the data-label height plus
					// the offset, then the captions stack down or extend left.
					yLabelPoint.Y += chart.YDataSize.Height / 2.0f;
					yDivPoint.Y += chart.YDataSize.Height / 2.0f;
					
					yLabelPoint.Y += chart.YAxisSettings.TitleLabelOffset;
					yDivPoint.Y += chart.YAxisSettings.TitleLabelOffset;
					if (chart.YAxisSettings.TitleLabelOrientation == LabelOrientation.InRow)
					{
						yDivPoint.Y += titleLabelSize.Height;
						yDivPoint.X -= yDivLabelSize.Width;
						yLabelPoint.X -= titleLabelSize.Width;
					}
					else
					{
						yDivPoint.X -= titleLabelSize.Width;
						yDivPoint.X -= yDivLabelSize.Width;
						yLabelPoint.X -= titleLabelSize.Width;
					}
				}
			}

			// Zero-height captions are skipped.
			if (titleLabelSize.Height > 0)
			{
				drawLabel(chart.YAxisSettings.TitleLabel, titleLabelSize, yLabelPoint,
					chart.YAxisSettings.TitleLabelOrientation, chart.YAxisSettings.TitleLabelBrush,
					chart.YAxisSettings.TitleLabelFont);
			}

			if (yDivLabelSize.Height > 0)
			{
				drawLabel(chart.YAxisSettings.DivisionLabel, yDivLabelSize, yDivPoint,
					chart.YAxisSettings.TitleLabelOrientation, chart.YAxisSettings.LabelBrush,
					chart.YAxisSettings.LabelFont);
			}

        }

        /// <summary>
        /// Y2 counterpart of CalcYPositions. Anchors are never moved to the X axis, and the Center
        /// and End cases use the Y axis length yAxisLengthCalc.
        /// </summary>
        private void CalcY2Positions()
        {
			// size of labels
			SizeF titleLabelSize = calcLabelsSize(chart.Y2AxisSettings.TitleLabel
				, chart.Y2AxisSettings.TitleLabelOrientation
				, 0f
				, chart.Y2AxisSettings.TitleLabelFont);
			SizeF yDivLabelSize = calcLabelsSize(chart.Y2AxisSettings.DivisionLabel,
				chart.Y2AxisSettings.TitleLabelOrientation, 0f, chart.Y2AxisSettings.LabelFont);

			if (chart.Y2AxisSettings.TitleLabelAlignment == Alignment.Start)
			{
				y2LabelPoint = chart.Y2Axis_StartCoord;
				y2DivPoint = chart.Y2Axis_StartCoord;

				// The alignment sense is mirrored from the Y axis: Far-aligned Y2 labels sit to
				// the right, so Right captions clear them.
				if (chart.Y2AxisSettings.TitleLabelPosition == Position.Right)
				{
					if (chart.Y2AxisSettings.LabelAlignment == StringAlignment.Far)
					{
						y2LabelPoint.X += chart.Y2DataSize.Width;
						y2DivPoint.X += chart.Y2DataSize.Width;
					}
					y2LabelPoint.X += chart.Y2AxisSettings.TitleLabelOffset;
					y2DivPoint.X += chart.Y2AxisSettings.TitleLabelOffset;

					if (chart.Y2AxisSettings.TitleLabelOrientation == LabelOrientation.InRow)
					{
						y2DivPoint.Y += titleLabelSize.Height;
					}
					else
					{
						y2DivPoint.X += titleLabelSize.Width;
					}
				}
				else if (chart.Y2AxisSettings.TitleLabelPosition == Position.Left)
				{
					// Near-aligned Y2 labels are mirrored to the left in DrawAxisTextData, so Left
					// captions first clear their width.
					if (chart.Y2AxisSettings.LabelAlignment == StringAlignment.Near)
					{
						y2LabelPoint.X -= chart.Y2DataSize.Width;
						y2DivPoint.X -= chart.Y2DataSize.Width;
					}
					y2LabelPoint.X -= chart.Y2AxisSettings.TitleLabelOffset;
					y2DivPoint.X -= chart.Y2AxisSettings.TitleLabelOffset;

					if (chart.Y2AxisSettings.TitleLabelOrientation == LabelOrientation.InRow)
					{
						y2LabelPoint.X -= titleLabelSize.Width;
						y2DivPoint.X -= yDivLabelSize.Width;
						y2DivPoint.Y += titleLabelSize.Height;
					}
					else
					{
						y2LabelPoint.X -= titleLabelSize.Width;
						y2DivPoint.X -= titleLabelSize.Width;
						y2DivPoint.X -= yDivLabelSize.Width;
					}
				}
				else
				{
					// Other positions go above the start: half the data-label height plus the
					// offset.
					y2LabelPoint.Y -= chart.Y2DataSize.Height / 2.0f;
					y2DivPoint.Y -= chart.Y2DataSize.Height / 2.0f;
					y2LabelPoint.Y -= chart.Y2AxisSettings.TitleLabelOffset;
					y2DivPoint.Y -= chart.Y2AxisSettings.TitleLabelOffset;
					if (chart.Y2AxisSettings.TitleLabelOrientation == LabelOrientation.InRow)
					{
						y2DivPoint.Y -= yDivLabelSize.Height;
						y2LabelPoint.Y -= titleLabelSize.Height;
						y2LabelPoint.Y -= yDivLabelSize.Height;
					}
					else
					{
						y2DivPoint.X += titleLabelSize.Width;
						y2DivPoint.Y -= yDivLabelSize.Height;
						y2LabelPoint.Y -= titleLabelSize.Height;
					}
				}
			}
			else if (chart.Y2AxisSettings.TitleLabelAlignment == Alignment.Center)
			{
				// Center alignment anchors at the Y2 start plus half of yAxisLengthCalc.
				y2LabelPoint = new PointF(chart.Y2Axis_StartCoord.X, chart.Y2Axis_StartCoord.Y + (chart.yAxisLengthCalc / 2.0f));
				y2DivPoint = new PointF(chart.Y2Axis_StartCoord.X, chart.Y2Axis_StartCoord.Y + (chart.yAxisLengthCalc / 2.0f));

				if (chart.Y2AxisSettings.TitleLabelPosition == Position.Left)
				{
					if (chart.Y2AxisSettings.LabelAlignment == StringAlignment.Near)
					{
						y2LabelPoint.X -= chart.Y2DataSize.Width;
						y2DivPoint.X -= chart.Y2DataSize.Width;
					}
					y2LabelPoint.X -= chart.Y2AxisSettings.TitleLabelOffset;
					y2DivPoint.X -= chart.Y2AxisSettings.TitleLabelOffset;

					if (chart.Y2AxisSettings.TitleLabelOrientation == LabelOrientation.InRow)
					{
						y2LabelPoint.X -= titleLabelSize.Width;
						y2DivPoint.X -= yDivLabelSize.Width;
						y2LabelPoint.Y -= titleLabelSize.Height;
					}
					else
					{
						y2LabelPoint.X -= titleLabelSize.Width;
						y2DivPoint.X -= yDivLabelSize.Width;
						y2DivPoint.X -= titleLabelSize.Width;
						y2LabelPoint.Y -= titleLabelSize.Height / 2.0f;
						y2DivPoint.Y -= yDivLabelSize.Height / 2.0f;
					}
				}
				else
				{
					if (chart.Y2AxisSettings.LabelAlignment == StringAlignment.Far)
					{
						y2LabelPoint.X += chart.Y2DataSize.Width;
						y2DivPoint.X += chart.Y2DataSize.Width;
					}
					y2LabelPoint.X += chart.Y2AxisSettings.TitleLabelOffset;
					y2DivPoint.X += chart.Y2AxisSettings.TitleLabelOffset;

					if (chart.Y2AxisSettings.TitleLabelOrientation == LabelOrientation.InRow)
					{
						y2DivPoint.Y += titleLabelSize.Height;
					}
					else
					{
						y2LabelPoint.Y -= titleLabelSize.Height / 2.0f;
						y2DivPoint.Y -= yDivLabelSize.Height / 2.0f;
						y2DivPoint.X += titleLabelSize.Width;
					}
				}
			}
			else
			{
				// End alignment anchors at the Y2 start plus the full yAxisLengthCalc.
				y2LabelPoint = new PointF(chart.Y2Axis_StartCoord.X, chart.Y2Axis_StartCoord.Y + chart.yAxisLengthCalc);
				y2DivPoint = new PointF(chart.Y2Axis_StartCoord.X, chart.Y2Axis_StartCoord.Y + chart.yAxisLengthCalc);

				if (chart.Y2AxisSettings.TitleLabelPosition == Position.Left)
				{
					if (chart.Y2AxisSettings.LabelAlignment == StringAlignment.Near)
					{
						y2LabelPoint.X -= chart.Y2DataSize.Width;
						y2DivPoint.X -= chart.Y2DataSize.Width;
					}
					y2LabelPoint.X -= chart.Y2AxisSettings.TitleLabelOffset;
					y2DivPoint.X -= chart.Y2AxisSettings.TitleLabelOffset;

					if (chart.Y2AxisSettings.TitleLabelOrientation == LabelOrientation.InRow)
					{
						y2LabelPoint.Y -= yDivLabelSize.Height;
						y2LabelPoint.Y -= titleLabelSize.Height;
						y2DivPoint.Y -= yDivLabelSize.Height;
						y2DivPoint.X -= yDivLabelSize.Width;
						y2LabelPoint.X -= titleLabelSize.Width;
					}
					else
					{
						y2DivPoint.X -= titleLabelSize.Width;
						y2DivPoint.X -= yDivLabelSize.Width;
						y2LabelPoint.X -= titleLabelSize.Width;
						y2DivPoint.Y -= yDivLabelSize.Height;
						y2LabelPoint.Y -= titleLabelSize.Height;
					}
				}
				else if (chart.Y2AxisSettings.TitleLabelPosition == Position.Right)
				{
					if (chart.Y2AxisSettings.LabelAlignment == StringAlignment.Far)
					{
						y2LabelPoint.X += chart.Y2DataSize.Width;
						y2DivPoint.X += chart.Y2DataSize.Width;
					}
					y2LabelPoint.X += chart.Y2AxisSettings.TitleLabelOffset;
					y2DivPoint.X += chart.Y2AxisSettings.TitleLabelOffset;

					if (chart.Y2AxisSettings.TitleLabelOrientation == LabelOrientation.InRow)
					{
						y2LabelPoint.Y -= titleLabelSize.Height;
						y2LabelPoint.Y -= yDivLabelSize.Height;
						y2DivPoint.Y -= yDivLabelSize.Height;
					}
					else
					{
						y2DivPoint.X += titleLabelSize.Width;
						y2LabelPoint.Y -= titleLabelSize.Height;
						y2DivPoint.Y -= yDivLabelSize.Height;
					}
				}
				else
				{
					// Remaining positions go below the end by half the data-label height plus the
					// offset.
					y2LabelPoint.Y += chart.Y2DataSize.Height / 2.0f;
					y2DivPoint.Y += chart.Y2DataSize.Height / 2.0f;
				
					y2LabelPoint.Y += chart.Y2AxisSettings.TitleLabelOffset;
					y2DivPoint.Y += chart.Y2AxisSettings.TitleLabelOffset;
					if (chart.Y2AxisSettings.TitleLabelOrientation == LabelOrientation.InRow)
					{
						y2DivPoint.Y += titleLabelSize.Height;
					}
					else
					{
						y2DivPoint.X += titleLabelSize.Width;
					}
				}
			}

			// Zero-height captions are skipped.
			if (titleLabelSize.Height > 0)
			{
				drawLabel(chart.Y2AxisSettings.TitleLabel, titleLabelSize, y2LabelPoint,
					chart.Y2AxisSettings.TitleLabelOrientation, chart.Y2AxisSettings.TitleLabelBrush,
					chart.Y2AxisSettings.TitleLabelFont);
			}

			if (yDivLabelSize.Height > 0)
			{
                drawLabel(chart.Y2AxisSettings.DivisionLabel, yDivLabelSize, y2DivPoint,
					chart.Y2AxisSettings.TitleLabelOrientation, chart.Y2AxisSettings.LabelBrush,
					chart.Y2AxisSettings.LabelFont);
			}
        }

        #endregion Calc positions

		/// <summary>
		/// Draws the axes labels marking the axes explanations.
		/// </summary>
		internal void drawAxesExplLabels()
        {
			// draw the x axis explanation
			if (chart.xExplLabelsSize.Height > 0)
			{
				// Each axis runs its Calc method only when the chart reports a non-zero
				// explanation height. Each Calc method both places and draws its captions.
				CalcXPositions();
			}

			// draw the y axis explanation
			if (chart.yExplLabelsSize.Height > 0)
			{
				CalcYPositions();
			}

			// draw the identification axis explanation
			if (chart.y2ExplLabelsSize.Height > 0)
			{
				CalcY2Positions();
			}
		}

        /// <summary>
        /// Draws a single text label.
        /// </summary>
        private void drawLabel(string label, SizeF lblSize, PointF lblLocation, 
            LabelOrientation orientation, IxvoTran.Drawing.Brush lblBrush, Font lblFont)
        {
			// Caption overload: draws one caption in the given orientation, using a brush fitted
			// to the caption's own rectangle.
			StringFormat format = new StringFormat();

			// The brush rectangle is the caption box, so a gradient spans this caption alone.
			Brush brush = lblBrush.CreateGdiBrush(new RectangleF(
				lblLocation, lblSize));

			if (orientation == LabelOrientation.TopToBottom)
			{
				// TopToBottom draws the string vertically inside the caption rectangle.
				format.FormatFlags = StringFormatFlags.DirectionVertical;
				RectangleF labelRect = new RectangleF(lblLocation.X,
					lblLocation.Y, lblSize.Width, lblSize.Height);

                // The brush made above already fills this same rectangle.
                chart.g.DrawString(label, lblFont, brush, labelRect, format);
			}
			else if (orientation == LabelOrientation.BottomToTop)
			{
				// BottomToTop draws the vertical text turned 180 degrees, so it reads upward.
				format.FormatFlags = StringFormatFlags.DirectionVertical;
				RectangleF labelRect = new RectangleF(lblLocation, lblSize);
				GraphicsState state = null;

				state = chart.g.Save();
				// The origin is moved to the rectangle's lower edge, shifted right by one font
				// line. After the 180 degree turn, the box at (0,0) extends up and left from
				// there, so it covers the caption area when its width equals one line.
				chart.g.TranslateTransform(lblLocation.X + lblFont.GetHeight(), lblLocation.Y + lblSize.Height);
				labelRect.Location = new PointF(0, 0);
				chart.g.RotateTransform(180);
                chart.g.DrawString(label, lblFont, brush, labelRect, format);
				chart.g.Restore(state);
			}
			else if (orientation == LabelOrientation.InColumn)
			{
				// InColumn draws one character per line straight down from the location. Example:
				// "ABC", font height 12, Y 100: characters at 100, 112, 124.
				float fontHeight = lblFont.GetHeight();
				int counter = 0;
				char ch;
				foreach (char item in label)
				{
					ch = item;
					chart.g.DrawString(ch.ToString(), lblFont, brush,
						lblLocation.X, lblLocation.Y + counter * fontHeight);
					counter++;
				}
			}
			else
			{
				// Other orientations draw the whole string with its top-left at the location and
				// no format.
				chart.g.DrawString(label, lblFont, brush, lblLocation);
			}

			brush.Dispose();
        }


		/// <summary>
		/// Draws zero labels on the 0 pont on scales.
		/// </summary>
		internal void DrawZeroNumber()
		{
			// Zero labels are drawn only for AutoScale or ChartData X labels, and only when
			// DrawZero is set.
			bool print = false;
			if (chart.XAxisSettings.LabelType == AxisLabelType.AutoScale
				|| chart.XAxisSettings.LabelType == AxisLabelType.ChartData)
			{
				print = true;
			}

			if (chart.XAxisSettings.DrawZero)
			{
				if (print)
				{
					string zeroPoint = chart.formatNumber(0, AxisType.XAxis);
					// Measured at the X rotation angle, since the zero label is drawn rotated like
					// the other X labels.
					SizeF lblSize = chart.ChartMeasurer.MeasureString(zeroPoint,
                        chart.XAxisSettings.LabelFont, chart.XAxisSettings.RotationAngle,
						false, false).Size;
					// The label starts at the axes cross point, or at the far end of the Y axis
					// when labels are not at the axis.
					PointF lblLocation = chart.axesCrossPoint;
					StringFormat format = new StringFormat();
					format.Alignment = StringAlignment.Center;

					if (!chart.XAxisSettings.LabelAtTheAxis)
					{
						lblLocation.Y = chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc;
					}

					// halfDiv is how far the tick reaches to one side: the full marker length,
					// halved only when the tick is centered on the axis.
					float halfDiv = chart.XAxisSettings.DivMarkerLength;
					if (chart.XAxisSettings.DivMarkerAlignment == StringAlignment.Center)
					{
						halfDiv /= 2.0f;
					}

					// Far places the label below by halfDiv plus LabelSpan; Near places it above
					// by the same plus its height. Example: Y 300, marker 8 centered, span 3,
					// height 14: Far gives 307, Near 279.
					if (chart.XAxisSettings.LabelAlignment == StringAlignment.Far)
					{
						lblLocation.Y += halfDiv;
						lblLocation.Y += chart.XAxisSettings.LabelSpan;
					}
					else
					{
						lblLocation.Y -= halfDiv;
						lblLocation.Y -= chart.XAxisSettings.LabelSpan;
						lblLocation.Y -= lblSize.Height;
					}

					// The brush made here is disposed right after the label is drawn.
					Brush zeroBrush = chart.XAxisSettings.LabelBrush.CreateGdiBrush(new RectangleF(lblLocation, lblSize));
					drawLabel(zeroPoint, lblLocation, format,
						zeroBrush, chart.XAxisSettings.RotationAngle, chart.XAxisSettings.LabelFont);
					zeroBrush.Dispose();

					// draw divider
					// for x axis
					if (halfDiv > 0)
					{
						// The zero tick is drawn at the axes cross point itself, even when the
						// label was moved to the Y axis end.
						Pen myPen = chart.AxisPen.CreateGdiPen();
						PointF fromPoint = chart.axesCrossPoint;
						PointF toPoint = chart.axesCrossPoint;
						// Center spans halfDiv both ways, Far extends down only, Near extends up
						// only.
						switch (chart.XAxisSettings.DivMarkerAlignment)
						{
							case StringAlignment.Center:
								fromPoint.Y -= halfDiv;
								toPoint.Y += halfDiv;
								break;
							case StringAlignment.Far:
								toPoint.Y += halfDiv;
								break;
							case StringAlignment.Near:
								fromPoint.Y -= halfDiv;
								break;
						}
						chart.g.DrawLine(myPen, fromPoint, toPoint);
						myPen.Dispose();
					}
				}
			}

			print = false;
			if (chart.YAxisSettings.LabelType == AxisLabelType.AutoScale
				|| chart.YAxisSettings.LabelType == AxisLabelType.ChartData)
			{
				print = true;
			}
			else
			{
				print = false;
			}

			if (chart.YAxisSettings.DrawZero)
			{
				if (print)
				{
					string zeroPoint = chart.formatNumber(0, AxisType.YAxis);
					// Measured without rotation, since Y zero labels are drawn unrotated.
					SizeF lblSize = chart.ChartMeasurer.CalculateTextSize(zeroPoint, chart.YAxisSettings.LabelFont);
					PointF lblLocation = chart.axesCrossPoint;

					// Without LabelAtTheAxis the label lines up with the X axis start X.
					if (!chart.YAxisSettings.LabelAtTheAxis)
					{
						lblLocation.X = chart.XAxis_StartCoord.X;
					}

					float halfDiv = chart.YAxisSettings.DivMarkerLength;
					if (chart.YAxisSettings.DivMarkerAlignment == StringAlignment.Center)
					{
						halfDiv /= 2.0f;
					}

					StringFormat format = new StringFormat();
					format.LineAlignment = StringAlignment.Center;
					// Far puts the text left of the tick, ending at the point; the other side
					// starts the text there with the default Near alignment. Example: X 60,
					// halfDiv 4, span 3: Far ends at 53, Near starts at 67.
					if (chart.YAxisSettings.LabelAlignment == StringAlignment.Far)
					{
						lblLocation.X -= halfDiv;
						lblLocation.X -= chart.YAxisSettings.LabelSpan;
						format.Alignment = StringAlignment.Far;
					}
					else
					{
						lblLocation.X += halfDiv;
						// On this side the clearance adds the label span, as on the Far side.
						lblLocation.X += chart.YAxisSettings.LabelSpan;
					}

					Brush zeroBrush = chart.YAxisSettings.LabelBrush.CreateGdiBrush(new RectangleF(lblLocation, lblSize));
					drawLabel(zeroPoint, lblLocation, format,
						zeroBrush, 0, chart.YAxisSettings.LabelFont);
					zeroBrush.Dispose();

					if (halfDiv > 0)
					{
						// draw divider
						// for y axis
						Pen myPen = chart.AxisPen.CreateGdiPen();
						PointF fromPoint = chart.axesCrossPoint;
						PointF toPoint = chart.axesCrossPoint;
						// For the Y axis, Far ticks extend left and Near ticks right, matching the
						// label sides above.
						switch (chart.YAxisSettings.DivMarkerAlignment)
						{
							case StringAlignment.Center:
								fromPoint.X += halfDiv;
								toPoint.X -= halfDiv;
								break;
							case StringAlignment.Far:
								toPoint.X -= halfDiv;
								break;
							case StringAlignment.Near:
								fromPoint.X += halfDiv;
								break;
						}
						chart.g.DrawLine(myPen, fromPoint, toPoint);
						myPen.Dispose();
					}
				}
			}

			print = false;
			if (chart.Y2AxisSettings.LabelType == AxisLabelType.AutoScale
				|| chart.Y2AxisSettings.LabelType == AxisLabelType.ChartData)
			{
				print = true;
			}
			else
			{
				print = false;
			}

			if (chart.Y2AxisSettings.DrawZero)
			{
				if (print)
				{
					string zeroPoint = chart.formatNumber(0, AxisType.Y2Axis);
					SizeF lblSize = chart.ChartMeasurer.CalculateTextSize(zeroPoint, chart.Y2AxisSettings.LabelFont);
					// Y2 zero labels always use the axes cross point; LabelAtTheAxis is not
					// consulted.
					PointF lblLocation = chart.axesCrossPoint;

					float halfDiv = chart.Y2AxisSettings.DivMarkerLength;
					if (chart.Y2AxisSettings.DivMarkerAlignment == StringAlignment.Center)
					{
						halfDiv /= 2.0f;
					}

					StringFormat format = new StringFormat();
					format.LineAlignment = StringAlignment.Center;
					// Y2 is mirrored: Near labels go left of the tick, ending at the point, and
					// others go right.
					if (chart.Y2AxisSettings.LabelAlignment == StringAlignment.Near)
					{
						lblLocation.X -= halfDiv;
						lblLocation.X -= chart.Y2AxisSettings.LabelSpan;
						format.Alignment = StringAlignment.Far;
					}
					else
					{
						lblLocation.X += halfDiv;
						lblLocation.X += chart.Y2AxisSettings.LabelSpan;
					}

					Brush zeroBrush = chart.Y2AxisSettings.LabelBrush.CreateGdiBrush(new RectangleF(lblLocation, lblSize));
					drawLabel(zeroPoint, lblLocation, format,
						zeroBrush, 0, chart.Y2AxisSettings.LabelFont);
					zeroBrush.Dispose();

					if (halfDiv > 0)
					{
						Pen myPen = chart.AxisPen.CreateGdiPen();
						PointF fromPoint = chart.axesCrossPoint;
						PointF toPoint = chart.axesCrossPoint;
						// Y2 Far ticks extend right and Near ticks left, the reverse of the Y
						// axis.
						switch (chart.Y2AxisSettings.DivMarkerAlignment)
						{
							case StringAlignment.Center:
								fromPoint.X -= halfDiv;
								toPoint.X += halfDiv;
								break;
							case StringAlignment.Far:
								toPoint.X += halfDiv;
								break;
							case StringAlignment.Near:
								fromPoint.X -= halfDiv;
								break;
						}
						chart.g.DrawLine(myPen, fromPoint, toPoint);
						myPen.Dispose();
					}
				}
			}
		}
	}
}
