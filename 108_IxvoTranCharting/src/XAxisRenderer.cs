#region Using Directives

using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using IxvoTran.Drawing;
#if !MAUI && !XAMARIN
using Brush = System.Drawing.Brush;
using Pen = System.Drawing.Pen;
#endif

#endregion Using Directives

namespace IxvoTran.Charting
{
	/// <summary>
	/// Represents a renderer for horizontal axes.
	/// </summary>
	public class XAxisRenderer : AxisRenderer
	{
		/// <summary>
		/// Sequential index passed to FormatLabel while drawing coordinates; Draw resets it to 0 so
		/// each pass numbers labels from the first one.
		/// </summary>
		int valueIndex;
		/// <summary>
		/// Running vertical offset where the next element is drawn; each Draw* helper reads it and
		/// then advances it past what it drew, so the call order in Draw decides the stacking.
		/// </summary>
		double yloc;
		float titleHeight = 0;
		int seriesHasLabels;
		bool plotBottomSide = false;

		/// <summary>
		/// Initializes a new instance of the XAxisRenderer class.
		/// </summary>
		/// <param name="axis">The axis this renderer draws.</param>
		public XAxisRenderer(Axis axis) : base(axis)
		{
			valueIndex = 0;
			yloc = LabelPadding;
			// Goes through the property so the layout is invalidated on construction.
			PlotBottomSide = true; // default axis  orientation in windows.forms gauge 
		}

		protected override Axis EffectiveAxis(RenderContext context)
		{
			return Axis ?? context.GetXAxis();
		}

		/// <summary>
		/// Computes the size of the area needed to draw the axis.
		/// </summary>
		/// <param name="maxWidth">Maximum width.</param>
		/// <param name="maxHeight">Maximum height.</param>
		/// <param name="context">A render context.</param>
		public override void Measure(double maxWidth, double maxHeight, RenderContext context)
		{
			Axis axis = EffectiveAxis(context);

			DesiredWidth = DesiredHeight = null;
			int currentIndex = 0;
			float maxLabelHeight = 0;

			Font labelFont = EffectiveLabelFont(context);
			DesiredHeight = EffectiveAxisStrokeThickness(context);

			if (ShowTicks)
				DesiredHeight = DesiredHeight + TickLength;

			if (ShowCoordinates)
			{
				axis.EnumerateTicks(PinLabels, delegate(double value, long labelIndex)
				{
					string label = FormatLabel(currentIndex++, value, context);
					SizeF labelSize = context.Graphics.MeasureString(label, labelFont, int.MaxValue, StringFormat.GenericTypographic);
					if (labelSize.Height > maxLabelHeight)
						maxLabelHeight = (float)labelSize.Height;
				});
			}

			seriesHasLabels = 0;

			if (LabelsSource != null && ShowSeriesLabels)
				foreach (Series series in LabelsSource.EnumSeries())
					if ((series.SupportedLabels & LabelKinds.XAxisLabel) != 0)
					{
						// maxLabelHeight still holds the previous group's height here (coordinates
						// or an earlier series), so that group's row is reserved before the value
						// is reset for this series.
						if (maxLabelHeight > 0) // more than one series with labels
							DesiredHeight = DesiredHeight + LabelPadding + maxLabelHeight;

						seriesHasLabels += 1;

						maxLabelHeight = 0;

						bool fullSeries = SeriesIsSorted(series);

						int firstVisibleSeriesIndex = fullSeries ?
							labelTextCache.FindFirstInRange(series, axis, labelTextCache.GetXValue) : 0;

						int lastVisibleSeriesIndex = fullSeries ?
							labelTextCache.FindLastInRange(series, axis, labelTextCache.GetXValue) : series.Size - 1;

						// Widens the visible range by one point on each side, clamped to 0 and
						// Size - 1, so that labels of points just outside the axis range are
						// measured too. This mirrors DrawPointLabels; if the two differ, the
						// measured height no longer matches what is drawn.
						int start = firstVisibleSeriesIndex - 1 > 0 ? firstVisibleSeriesIndex - 1 : 0;
						int end = lastVisibleSeriesIndex + 1 < series.Size ? lastVisibleSeriesIndex + 1 : series.Size - 1;

						for (int i = start; i <= end; i++)
						{
							double value = labelTextCache.GetXValue(series, i);

							// An unsorted series is scanned in full, so each value is checked
							// against the axis range; a sorted one is already bounded by start and
							// end.
							if (fullSeries || axis.InRange(value))
							{
								string label = series.GetLabel(i, LabelKinds.XAxisLabel);

								if (!String.IsNullOrEmpty(label))
								{
									SizeF labelSize = context.Graphics.MeasureString(
										label, labelFont, int.MaxValue, StringFormat.GenericTypographic);

									// A rotated label's height is taken from its rotated bounding
									// box, e.g. a 60x10 label at 90 degrees needs about 60 of
									// height.
									if (LabelRotationAngle != 0)
										labelSize = ChartGeometry.RotateSize(labelSize, LabelRotationAngle);

									if (labelSize.Height > maxLabelHeight)
										maxLabelHeight = (float)labelSize.Height;
								}
							}
						}
					}

			labelFont.Dispose();

			// Adds the row of the last series with labels, or the coordinate row if no series has
			// labels.
			if (maxLabelHeight > 0)
				DesiredHeight = DesiredHeight + LabelPadding + maxLabelHeight;

			if (axis.Title.Length > 0)
			{
				Font font = EffectiveTitleFont(context);
				SizeF sz = context.Graphics.MeasureString(axis.Title, font, int.MaxValue, StringFormat.GenericTypographic);
				DesiredHeight = DesiredHeight + sz.Height;
				font.Dispose();
			}

			// A single padding is added at the end as the outer margin; it is skipped when nothing
			// was measured.
			if (DesiredHeight != null && DesiredHeight > 0)
				DesiredHeight = DesiredHeight + LabelPadding;
		}

		private void DrawCoordinates(RenderContext context, Font labelFont, Axis axis)
		{
			IGraphics g = context.Graphics;

			if (ShowCoordinates)
			{
				float longestLabel = 0f;
				axis.EnumerateTicks(PinLabels, delegate(double value, long index)
				{
					int currentIndex = valueIndex++;
					string label = FormatLabel(currentIndex, value, context);

					PointF pValue = new PointF((float)value, 0);
					SizeF labelSize = context.Graphics.MeasureString(label, labelFont, int.MaxValue, StringFormat.GenericTypographic);
					if (labelSize.Height > longestLabel)
						longestLabel = (float)labelSize.Height;

					PointF pLabel = new PointF(
						(float)axis.MapValueToPixelX(pValue.X, this.ActualWidth), (float)yloc);

					// Centres the label on its tick. Labels whose left edge is past the right edge
					// are skipped, but labels overflowing on the left are still drawn.
					float labelXPos = (float)(pLabel.X - labelSize.Width / 2);
					if (labelXPos > ActualWidth)
						return;

#if MAUI || XAMARIN
					Brush brush = EffectiveLabelBrush(context);
#else
					using (Brush brush = EffectiveLabelBrush(context))
#endif
						g.DrawString(label, labelFont, brush, new PointF(labelXPos, pLabel.Y));
				});

				// Advances by the tallest label plus padding only when at least one label was
				// measured, so an empty axis takes no space.
				if (longestLabel > 0)
					yloc += longestLabel + LabelPadding;
			}
		}

		private void DrawPointLabels(RenderContext context, Font labelFont, Axis axis)
		{
			IGraphics g = context.Graphics;

			if (LabelsSource != null)
			{
				if (ShowSeriesLabels)
					foreach (Series ser in LabelsSource.EnumSeries())
						if ((ser.SupportedLabels & LabelKinds.XAxisLabel) != 0)
						{
							float longestLabel = 0f;

							bool fullSeries = SeriesIsSorted(ser);

							int firstVisibleSeriesIndex = fullSeries ?
								labelTextCache.FindFirstInRange(ser, axis, labelTextCache.GetXValue) : 0;

							int lastVisibleSeriesIndex = fullSeries ?
								labelTextCache.FindLastInRange(ser, axis, labelTextCache.GetXValue) : ser.Size - 1;

							int start = firstVisibleSeriesIndex - 1 > 0 ? firstVisibleSeriesIndex - 1 : 0;
							int end = lastVisibleSeriesIndex + 1 < ser.Size ? lastVisibleSeriesIndex + 1 : ser.Size - 1;

							for (int i = start; i <= end; i++)
							{
								double value = labelTextCache.GetXValue(ser, i);

								if (fullSeries || axis.InRange(value))
								{
									string label = ser.GetLabel(i, LabelKinds.XAxisLabel);

									if (!String.IsNullOrEmpty(label))
									{
										SizeF labelSize = context.Graphics.MeasureString(
											label, labelFont, int.MaxValue, StringFormat.GenericTypographic);

										if (LabelRotationAngle != 0)
											labelSize = ChartGeometry.RotateSize(labelSize, LabelRotationAngle);

										if (labelSize.Height > longestLabel)
											longestLabel = (float)labelSize.Height;

										PointF pValue = new PointF((float)value, 0);
										PointF pLabel = new PointF(
											(float)axis.MapValueToPixelX(pValue.X, this.ActualWidth), (float)yloc);

#if MAUI || XAMARIN
										Brush brush = EffectiveLabelBrush(context);
#else
										using (Brush brush = EffectiveLabelBrush(context))
#endif
										{
											if (LabelRotationAngle == 0)
											{
												g.DrawString(label, labelFont, brush, new PointF(pLabel.X - labelSize.Width / 2, pLabel.Y));
											}
											else
											{
												PointF rp = pLabel;
												// The rotation pivot is moved down by half the
												// rotated height, so the label centred there starts
												// at yloc instead of straddling it.
												rp.Y += labelSize.Height / 2;

												var current = g.Transform;
												Matrix m = (Matrix)current.Clone();
												current.Dispose();
												m.RotateAt((float)LabelRotationAngle, rp);

												// The graphics state is saved before the transform
												// is replaced and restored afterwards, so the
												// rotation does not carry over to later labels or
												// ticks.
												GraphicsState backUp = g.Save();
#if MAUI || XAMARIN
												g.SetTransform(m);
#else
												g.Transform = m;
#endif

												StringFormat format = new StringFormat(StringFormat.GenericTypographic);
												format.LineAlignment = format.Alignment = StringAlignment.Center;
												g.DrawString(label, labelFont, brush, rp, format);

												g.Restore(backUp);
												format.Dispose();
												m.Dispose();
											}
										}
									}
								}
							}

							if (longestLabel > 0)
								yloc += longestLabel + LabelPadding;
						}
			}
		}

		private void DrawTitle(RenderContext context, Axis axis)
		{
			IGraphics g = context.Graphics;

			if (axis.Title.Length > 0)
			{
				Font font = EffectiveTitleFont(context);
				SizeF titleSize = context.Graphics.MeasureString(axis.Title, font, int.MaxValue, StringFormat.GenericTypographic);
				float x = (float)ActualWidth / 2;
				x = (float)(x - titleSize.Width / 2);
				titleHeight = (float)titleSize.Height;
				g.DrawString(axis.Title, font, 
					EffectiveTitleBrush(context), new PointF(x, (float)yloc));

				yloc += titleSize.Height + LabelPadding;
				font.Dispose();
			}
		}

		private void DrawTicks(RenderContext context, Axis axis)
		{
			if (ShowTicks)
			{
				Pen pen = EffectivePen(context);

				axis.EnumerateTicks(PinLabels, delegate(double value, long x)
				{
					PointF pValue = new PointF((float)value, 0);
					PointF p1, p2;

					// When labels sit above the plot, the axis line is at ActualHeight and the
					// ticks hang up from it; otherwise the line is at 0 and the ticks go down from
					// it.
					if (!plotBottomSide)
					{
						p1 = new PointF(
						   (float)axis.MapValueToPixelX(pValue.X, this.ActualWidth), (float)(ActualHeight - TickLength));

						p2 = new PointF(
							(float)axis.MapValueToPixelX(pValue.X, this.ActualWidth), (float)(ActualHeight));
					}
					else
					{

						p1 = new PointF(
						    (float)axis.MapValueToPixelX(pValue.X, this.ActualWidth), 0);

						p2 = new PointF(
							(float)axis.MapValueToPixelX(pValue.X, this.ActualWidth), (float)(TickLength));
					}

					context.Graphics.DrawLine(pen, p1, p2);
				});

				pen.Dispose();
				yloc += TickLength;
			}
		}

		/// <summary>
		/// Renders the axis to the specified graphics context.
		/// </summary>
		/// <param name="context">A render context.</param>
		public override void Draw(RenderContext context)
		{
			if (this.ActualWidth <= 0 || this.ActualHeight <= 0)
				return;

			Axis axis = EffectiveAxis(context);

			IGraphics g = context.Graphics;

#if MAUI || XAMARIN
			Pen pen = EffectivePen(context);
#else
			using (Pen pen = EffectivePen(context))
#endif
			{
				if (this.PlotBottomSide)
					g.DrawLine(pen, 0, 0, (float)ActualWidth, 0);
				else
					g.DrawLine(pen, 0, (float)ActualHeight, (float)ActualWidth, (float)ActualHeight);
			}

			Font labelFont = EffectiveLabelFont(context);

			this.valueIndex = 0;

			// Above the plot, elements are stacked top-down from the outermost (title) to the
			// innermost (ticks), so the ticks end next to the axis line at the bottom.
			if (!PlotBottomSide)
			{
				yloc = LabelPadding;

				DrawTitle(context, axis);
				DrawPointLabels(context, labelFont, axis);
				DrawCoordinates(context, labelFont, axis);
				DrawTicks(context, axis);

			}
			else
			{
				// Below the plot, the ticks start at the axis line at 0 and the rest stack
				// downwards, with padding between the ticks and the coordinate labels.
				yloc = 0;
				DrawTicks(context, axis);

				yloc += LabelPadding;
				DrawCoordinates(context, labelFont, axis);
				DrawPointLabels(context, labelFont, axis);
				DrawTitle(context, axis);
			}

			labelFont.Dispose();
		}

		/// <summary>
		/// Gets or sets whether this axis renderer will plot the labels, ticks and title below or above the plot area.
		/// </summary>
		/// <value>
		/// <b>true</b> if the axis is on the bottom of the plot area, <b>false</b> otherwise.
		/// </value>
		/// <remarks>
		/// <b>true</b> is the default in the Windows Forms controls, <b>false</b> in the WPF controls.
		/// </remarks>
		public bool PlotBottomSide 
		{
			get { return plotBottomSide; }
			set
			{
				if (plotBottomSide != value)
				{
					plotBottomSide = value;
					// The side changes the drawing order and where the line and ticks go, so
					// layout is recomputed.
					InvalidateLayout();
				}
			}
		}

		private bool SeriesIsSorted(Series series)
		{
			// A series with at most one dimension, or one sorted on its first dimension, can be
			// range-searched with FindFirstInRange and FindLastInRange.
			return series.Dimensions <= 1 || series.IsSorted(0);
		}
	}
}
