using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Represents a plot that displays data on a radar chart with an arbitrary
	/// number of axis.
	/// </summary>
	public class RadarPlot : PolarPlot
	{
		/// <summary>
		/// Initializes a new <i>RadarPlot</i> instance.
		/// </summary>
		public RadarPlot()
			: base()
		{
			_axes = new ObservableCollection<Axis>();

			defaultAxis = new Axis();
			defaultAxis.Title = "Axis";

			AxisOptions = new RadarAxisOptions(defaultAxis);
		}

		/// <summary>
		/// Gets the axes displayed in the radar plot.
		/// </summary>
		public ObservableCollection<Axis> Axes
		{
			get { return _axes; }
		}

		/// <summary>
		/// Gets or sets the default axis used for axes that are not defined in the <see cref="Axes"/> collection.
		/// </summary>
		public Axis DefaultAxis
		{
			get { return defaultAxis; }
			set { defaultAxis = value; }
		}

		/// <summary>
		/// Gets or sets options that determine the appearance of the axis.
		/// </summary>
		public RadarAxisOptions AxisOptions
		{
			get { return axisOptions; }
			set { axisOptions = value; }
		}

		/// <summary>
		/// Gets the effective axis at the specified index.
		/// </summary>
		/// <param name="index">The index of the axis to get.</param>
		/// <returns>An <see cref="Axis"/> instance.</returns>
		/// <remarks>If no <see cref="Axis"/> object is defined at the specified index,
		/// returns <see cref="DefaultAxis"/>.</remarks>
		public Axis GetEffectiveAxis(int index)
		{
			// Indexes past the Axes collection fall back to the shared default axis, so Axes can
			// be shorter than the spoke count.
			if (index < Axes.Count)
				return Axes[index];
			else
				return defaultAxis;
		}

		/// <summary>
		/// Calculates the size of the plot data area.
		/// </summary>
		/// <param name="scale">Receives the number of pixels per unit of axis length.</param>
		/// <returns>The radius of the plot data area, in pixels.</returns>
		internal float ComputeScale(ref float scale)
		{
			// radar plots can show multiple scales, but only calculate
			// the size of the displayed data once, so all scales match
			float radius = (float)(DefaultAxis.EffectiveMaxValue - DefaultAxis.EffectiveMinValue);
			// Takes the widest range across all axes, so every spoke shares one pixel scale and
			// the largest range fills the radius.
			if (Axes.Count > 0)
				radius = Math.Max(radius, Axes.Max(a => (float)Math.Abs(a.EffectiveMaxValue - a.EffectiveMinValue)));

			// because the labels consume a bit of space, reduce grid size so
			// that text from different sides doesn't overlap
			float diameter = radius * 2;
			// Fits the diameter into the smaller side less padding; for a 400 by 300 plot, padding
			// 20 and range 10, scale is min(380/20, 280/20) = 14 and the radius is 140 pixels.
			scale = (float)Math.Min((ActualWidth - Padding) / diameter, (ActualHeight - Padding) / diameter);
			radius *= scale;

			return radius;
		}

		/// <summary>
		/// Draws a grid that corresponds to the horizontal and vertical axis.
		/// </summary>
		/// <param name="context">The <see cref="RenderContext"/> to draw into.</param>
		protected override void DrawGrid(RenderContext context)
		{
			// Nothing is measured yet and 360 / 0 would give an infinite angle.
			if (spokeCount == 0)
				return;

			float size = 0f;
			float maxRadius = ComputeScale(ref size); 

			PointF center = new PointF(
				(float)ActualWidth / 2f,
				(float)ActualHeight / 2f);

			float angle = 360f / spokeCount;

			// draw axis circles or lines of a spider, start bottom-up:
			List<List<PointF>> divisionLines = new List<List<PointF>>();
			List<float> divisionRadii = new List<float>();

			float radius = 0f;
			for (int strokeIndex = 0; strokeIndex < GridDivisions; strokeIndex++)
			{
				float startAngle = StartAngle;
				// Rings go from the outside in; with 10 divisions and a radius of 100 they are at
				// 100, 90, down to 10, and none is drawn at the center.
				radius = (float)(maxRadius - (maxRadius / GridDivisions * strokeIndex));

				List<PointF> divisionLine = new List<PointF>();
				for (int axisIndex = 0; axisIndex < spokeCount; axisIndex++)
				{
					Axis axis = GetEffectiveAxis(axisIndex);

					PointF location = new PointF(
						center.X + radius,
						center.Y
					);

					location = RotatePoint(location, center, startAngle);

					// draw axis title in first division
					// at the first index, so it doesn't overlap with other stuff:
					if (strokeIndex == 0 && !string.IsNullOrEmpty(axis.Title))
						using (TextRenderer renderer = new TextRenderer(context,
							AxisOptions.EffectiveTitleFont(context),
							AxisOptions.EffectiveTitleBrush(context)))
						{
							renderer.DrawRadialLabel(axis.Title, center, maxRadius + 5, startAngle);
						}

					divisionLine.Add(location);

					startAngle += angle;
				}

				divisionLines.Add(divisionLine);
				divisionRadii.Add(radius);
			}

			// setup brushes for the background colors:
			Brush gridBrush1 = null,
					gridBrush2 = null;
#if MAUI
			if (GridColor1 != null)
			{
				gridBrush1 = new SolidBrush(GridColor1);
				if (GridColor2 != null)
					gridBrush2 = new SolidBrush(GridColor2);
			}
#else
			if (GridColor1.HasValue)
			{
				gridBrush1 = new SolidBrush(GridColor1.Value);
				if (GridColor2.HasValue)
					gridBrush2 = new SolidBrush(GridColor2.Value);
			}
#endif

			// get pen for gridlines
			Pen axisPen = AxisOptions.EffectivePen(context);

			for (int i = 0; i < divisionLines.Count; i++)
			{
				List<PointF> divisionLine = divisionLines[i];
				// Rings alternate between the two colors from the outside in; with no GridColor1
				// both brushes stay null and nothing is filled.
				Brush brush = i % 2 == 0 ? gridBrush1 : gridBrush2;

				if (GridType == RadarGridType.Radar)
				{
					// connect last point with the first
#if XAMARIN
					GraphicsPath p = IxvoTran.Drawing.GraphicsFactory.CreatePath();
#else
					GraphicsPath p = new GraphicsPath();
#endif
					p.AddLines(divisionLine.ToArray());
					p.AddLine(divisionLine[divisionLine.Count - 1], divisionLine[0]);

					if (brush != null)
						context.Graphics.FillPath(brush, p);

					context.Graphics.DrawPath(axisPen, p);
					p.Dispose();
				}
				else
				{
					radius = divisionRadii[i];
					if (brush != null)
						context.Graphics.FillEllipse(brush,
							new RectangleF(center.X - radius, center.Y - radius, radius * 2, radius * 2));

					context.Graphics.DrawEllipse(axisPen,
						new RectangleF(center.X - radius, center.Y - radius, radius * 2, radius * 2));
				}

				// Spokes are drawn after the last, innermost ring so the ring fills do not cover
				// them.
				if (i == divisionLines.Count - 1)
				{
					// draw line from each category to the center
					for (int line = 0; line < divisionLines[0].Count; line++)
					{
						context.Graphics.DrawLine(axisPen, center, divisionLines[0][line]);
					}
				}
			}

			// cleanup
			axisPen.Dispose();
			if (gridBrush1 != null)
				gridBrush1.Dispose();
			if (gridBrush2 != null)
				gridBrush2.Dispose();

			if (ShowCoordinates == false)
				return;

			// label divison lines with numbers:
			for (int lineIndex = 0; lineIndex < divisionLines.Count; lineIndex++)
			{
				List<PointF> pointsList = divisionLines[lineIndex];
				for (int axisIndex = 0; axisIndex < pointsList.Count; axisIndex++)
				{
					// skip the first label, when all axes are shown, to avoid axis overlaps:
					if (UniformScale && axisIndex == 0 || (Axes.Count > 0 && UniformScale == false) || Axes.Count == 0 && axisIndex == 0)
					{
						// align axes coords at 0 degree point for clarity
						Axis axis = GetEffectiveAxis(axisIndex);
						float axisMinMax = (float)Math.Abs((axis.EffectiveMaxValue - axis.EffectiveMinValue));
						float length = UniformScale ? maxRadius / size : axisMinMax;
						// The labels step down from the full range; for a range
						// of 10, a minimum of 0 and 10 divisions, the rings read 10, 9 and so on
						// down to 1.
						double value = length - ((length / GridDivisions) * lineIndex) + axis.EffectiveMinValue;

						// create label text:
						string text = axis.CustomFormat != null
							? string.Format(axis.CustomFormat, Strings.DefaultIFormatProvider, value)
							: value.ToString(axis.NumberFormat);


						Font labelFont = AxisOptions.EffectiveLabelFont(context);
						SizeF labelSize = context.Graphics.MeasureString(text, labelFont, int.MaxValue, StringFormat.GenericTypographic);	

						// offset labels so they show up on the center of the division gridlines:
						PointF point = pointsList[axisIndex];
						point.X -= labelSize.Width / 2f;
						point.Y -= labelSize.Height / 2f;

#if MAUI || XAMARIN
						Brush brush = AxisOptions.EffectiveLabelBrush(context);
#else
						using (Brush brush = AxisOptions.EffectiveLabelBrush(context))
#endif
							context.Graphics.DrawString(text, labelFont, brush, point);
					}
				}
			}
		}

		/// <summary>
		/// Resets the measured ranges of the default axis and all axes before data is measured.
		/// </summary>
		/// <param name="context">The <see cref="RenderContext"/> to draw into.</param>
		public override void StartMeasureData(RenderContext context)
		{
			base.StartMeasureData(context);

			// plots can have multiple scales, so the plot data area size
			// is calculated once in the plot (because all scales match)
			// and measure radius is set to min and max possible values,
			// so all axis will show the entire plot area:
			DefaultAxis.MeasuredMinValue = double.PositiveInfinity;
			DefaultAxis.MeasuredMaxValue = double.NegativeInfinity;
			foreach (Axis axis in Axes)
			{
				axis.MeasuredMinValue = double.PositiveInfinity;
				axis.MeasuredMaxValue = double.NegativeInfinity;
			}
		}


		/// <summary>
		/// Gets or sets the type of division lines displayed in the radar plot.
		/// </summary>
		public RadarGridType GridType
		{
			get { return gridType; }
			set
			{
				if (gridType != value)
				{
					gridType = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the number of division lines to display in the radar plot.
		/// </summary>
		public int GridDivisions
		{
			get { return gridDivisions; }
			set
			{
				if (gridDivisions != value)
				{
					gridDivisions = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether each axes value will have the same scale as the largest axis value.
		/// </summary>
		public bool UniformScale
		{
			get { return uniformScale; }
			set
			{
				if (uniformScale != value)
				{
					uniformScale = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether coordinate values will be drawn next to the division lines.
		/// </summary>
		public bool ShowCoordinates
		{
			get { return showCoordinates; }
			set
			{
				if (showCoordinates != value)
				{
					showCoordinates = value;
					InvalidateLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that specifies the background color of the odd division regions,
		/// or <see langword="null"/>, for transparent color.
		/// </summary>
		public Color? GridColor1
		{
			get { return gridColor1; }
			set { gridColor1 = value; }
		}

		/// <summary>
		/// Gets or sets a value that specifies the background color of the even division regions,
		/// or <see langword="null"/>, for transparent color.
		/// </summary>
		public Color? GridColor2
		{
			get { return gridColor2; }
			set { gridColor2 = value; }
		}

		private ObservableCollection<Axis> _axes;
		private RadarAxisOptions axisOptions;
		private Color? gridColor1;
		private Color? gridColor2;
		internal int spokeCount;
		private Axis defaultAxis;
		private RadarGridType gridType = RadarGridType.Radar;
		/// <summary>
		/// Ten rings are drawn by default.
		/// </summary>
		private int gridDivisions = 10;
		private bool uniformScale = true;
		private bool showCoordinates = true;
	}
}
