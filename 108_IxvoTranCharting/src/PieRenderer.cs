using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Charting.Components;
using IxvoTran.Drawing;
#if !MAUI && !XAMARIN
using Pen = IxvoTran.Drawing.Pen;
#endif

namespace IxvoTran.Charting
{
	/// <summary>
	/// Renders series as pie charts.
	/// </summary>
	public class PieRenderer : SeriesRenderer
	{
		private Series series;
		private float detachOffset;
		private bool doughnut;
		private int dimension;
        private float outerLabelOffset = 5;

		/// <summary>
		/// Constructs a PieRenderer instance.
		/// </summary>
		/// <param name="series">Series to be drawn.</param>
		public PieRenderer(Series series) : this(series, 0)
        {
		}

        /// <summary>
        /// Constructs a PieRenderer instance.
        /// </summary>
        /// <param name="series">Series to be drawn.</param>
        /// <param name="dimension">The renderer's dimension index.</param>
        public PieRenderer(Series series, int dimension)
        {
            this.series = series;
            Subscribe(series);
            Dimension = dimension;
        }

        /// <summary>
        /// Gets or sets the renderer's series.
        /// </summary>
        public Series Series
        {
            get { return series; }
            set
            {
                if (series != value)
                {
                    Unsubscribe(series);
                    series = value;
                    Subscribe(series);
                }
            }
        }

        protected delegate void ProcessSlice(int dataIndex, RectangleF rect, float diameter, float startAngle, float sweepAngle, GraphicsPath path);

        /// <summary>
        /// Enumerates slices.
        /// </summary>
        /// <param name="context">Rendering context.</param>
        /// <param name="process">
        /// Delegate that is called for each slice being enumerated.
        /// </param>
        protected void EnumSlices(
            RenderContext context,
            ProcessSlice process)
        {
            // Check if there is a series.
            if (Series == null)
                return;

            // First retrieve the plot in which we are drawing.
            var plot = context.Component as PolarPlot;
            if (plot == null)
                throw new InvalidOperationException("Can only draw inside Polar Plot");

            // Compute the maximum circle that can be drawn in the plot.
            double maxWidth = plot.ActualWidth - plot.Padding * 2;
            double maxHeight = plot.ActualHeight - plot.Padding * 2;
            float size = (float)Math.Min(maxWidth, maxHeight);
            if (size < 0) 
                return;

            // Compute the total sum of the values.
            // Compute the relative side of each slice.
            float sum = 0;
            for (int i = 0; i < Series.Size; i++)
                sum += (float)(Series.GetValue(i, Dimension));

            // Slice angles are proportional shares of 360 degrees; values 1, 1 and 2 give sweeps
            // of 90, 90 and 180. A zero sum turns the factor infinite, and negative values give
            // negative sweeps that CreatePath then draws as empty paths.
            float angle = 360.0f / sum;
            float[] sweepAngles = new float[Series.Size];
            for (int i = 0; i < sweepAngles.Length; i++)
            {
                sweepAngles[i] = (float)(
                    Series.GetValue(i, Dimension)) * angle;
            }

            // When any slice is emphasized, normal slices shrink to 90% of the full size so that
            // detached slices, which keep the full size, have room to move outward.
            bool emphasized = HasEmphasizedElements();
            float sizeEmphasized = size, sizeNormal = size;
            if (emphasized)
                sizeNormal *= 0.9f;

            // Calculate the regular slice bounds.
            RectangleF boundsNormal = new RectangleF(0, 0, sizeNormal, sizeNormal);
            boundsNormal.Offset(
                (float)((plot.ActualWidth - sizeNormal) / 2),
                (float)((plot.ActualHeight - sizeNormal) / 2));

            // Calculate the emphasized slice bounds.
            RectangleF boundsEmphasized = new RectangleF(0, 0, sizeEmphasized, sizeEmphasized);
            boundsEmphasized.Offset(
                (float)((plot.ActualWidth - sizeEmphasized) / 2),
                (float)((plot.ActualHeight - sizeEmphasized) / 2));

            List<RectangleF> detachedBounds = new List<RectangleF>();

            // Calculate detached slice bounds.
            if (emphasized)
            {
                // Both passes below step through slice mid-angles: half a sweep is added before
                // the slice is handled and the other half after it, so start sits on the bisector
                // of slice i.
                float start = plot.StartAngle;
                float minDetachDistance = float.MaxValue;
                var x = boundsEmphasized.X + boundsEmphasized.Width / 2;
                var y = boundsEmphasized.Y + boundsEmphasized.Height / 2;

                // Compute the maximum detach offset that makes sense.
                for (int i = 0; i < sweepAngles.Length; i++)
                {
                    start += sweepAngles[i] / 2;
                    if (Series.IsEmphasized(i))
                    {
                        // A one-degree arc on the emphasized bounds yields a point on the circle
                        // along the slice bisector, which gives the outward direction of the
                        // detach offset.
#if MAUI || XAMARIN
#if XAMARIN
                        var slicePath = IxvoTran.Drawing.GraphicsFactory.CreatePath();
#else
                        var slicePath = new GraphicsPath();
#endif
#else
                        using var slicePath = new GraphicsPath();
#endif
                        if (boundsEmphasized.Width > 0 && boundsEmphasized.Height > 0)
                            slicePath.AddArc(boundsEmphasized, start, 1);

                        // With empty bounds no arc is added, so the slice adds no limit to the
                        // detach distance.
#if MAUI || XAMARIN
                        if (slicePath.PathPoints.Count == 0)
#else
                        if (slicePath.PathData.Points.Length == 0)
#endif
                        {
                            slicePath.Dispose();
                            continue;
                        }

                        PointF sliceExtent = slicePath.PathPoints[0];
                        slicePath.Dispose();

                        // Calculate the detach offsets.
                        double deltaXExtent = Math.Abs(
                            (maxWidth - (x + boundsEmphasized.Width / 2)) /
                            (sliceExtent.X - x) * 100);
                        double deltaYExtent = Math.Abs(
                            (maxHeight - (y + boundsEmphasized.Height / 2)) /
                            (sliceExtent.Y - y) * 100);
                        float minOffsetExtent = (float)Math.Min(
                            DetachOffset,
                            Math.Min(deltaXExtent, deltaYExtent));

                        // We need the minimum offset.
                        minDetachDistance = Math.Min(minDetachDistance, minOffsetExtent);
                    }

                    start += sweepAngles[i] / 2;
                }

                // Create the detached slice bounds.
                start = plot.StartAngle;
                for (int i = 0; i < sweepAngles.Length; i++)
                {
                    start += sweepAngles[i] / 2;
                    if (Series.IsEmphasized(i))
                    {
                        // The offset follows the slice bisector; at 90 degrees dx is 0 and dy
                        // equals the full distance, and GDI+ angles grow clockwise because y
                        // points down.
                        float dx = (float)(minDetachDistance * Math.Cos(
                            Math.PI * start / 180.0));
                        float dy = (float)(minDetachDistance * Math.Sin(
                            Math.PI * start / 180.0));

                        // Copy the original rectangle and translate it.
                        RectangleF detachedBox = boundsEmphasized;
                        detachedBox.Offset(dx, dy);

                        detachedBounds.Add(detachedBox);
                    }

                    start += sweepAngles[i] / 2;
                }
            }

            var startAngle = plot.StartAngle;
            int detachedNo = 0;

            // For emphasized slices, detachedNo counts them in index order so each one picks its
            // own rectangle, which matches the order in which the second pass added them.
            for (int i = 0; i < sweepAngles.Length; i++)
            {
                if (Series.IsEmphasized(i))
                {
                    GraphicsPath path = CreatePath(
                        i,
                        detachedBounds[detachedNo],
                        sizeEmphasized,
                        startAngle,
                        sweepAngles[i]);

                    process(
                        i,
                        detachedBounds[detachedNo],
                        sizeEmphasized,
                        startAngle,
                        sweepAngles[i],
                        path);

                    // Each path is disposed right after the callback returns, so callbacks must
                    // not keep a reference to it.
                    path.Dispose();

                    detachedNo++;
                }
                else
                {
                    // Not emphasized. Use the original rectangle.
                    GraphicsPath path = CreatePath(
                        i,
                        boundsNormal,
                        sizeNormal,
                        startAngle,
                        sweepAngles[i]);

                    process(
                        i,
                        boundsNormal,
                        sizeNormal,
                        startAngle,
                        sweepAngles[i],
                        path);

                    path.Dispose();
                }

                // Advance to the next slice start.
                startAngle += sweepAngles[i];
            }
        }

        /// <summary>
        /// Gets or sets the offset of emphasized slices from the center.
        /// </summary>
        public float DetachOffset
        {
            get { return detachOffset; }
            set
            {
                if (detachOffset != value)
                {
                    detachOffset = value;
                    OnPropertyChanged("DetachOffset");
                }
            }
        }

        /// <summary>
        /// Enables or disables drawing a slice in the center of the pie.
        /// </summary>
        public bool Doughnut
        {
            get { return doughnut; }
            set
            {
                if (doughnut != value)
                {
                    doughnut = value;
                    OnPropertyChanged("Doughnut");
                }
            }
        }

        /// <summary>
        /// Gets or sets the dimension for which to compute slice sizes.
        /// </summary>
        /// <remarks>
        /// The default value is 0, which corresponds to the homonymous
        /// dimension or data bind. To compute slices by the length of the
        /// line associated with a series, set this property to 1.
        /// </remarks>
        public int Dimension
        {
            get { return dimension; }
            set
            {
                if (dimension != value)
                {
                    dimension = value;
                    OnPropertyChanged("Dimension");
                }
            }
        }

        /// <summary>
        /// Gets/sets the distance to place the outer labels from 
        /// pie outer perimeter.
        /// </summary>
        public float OuterLabelOffset
        {
            get { return outerLabelOffset; }
            set
            {
                if (outerLabelOffset != value)
                {
                    outerLabelOffset = value;
                    OnPropertyChanged("OuterLabelOffset");
                }
            }
        }

		/// <summary>
		/// Fills and strokes each slice, then places an inner label a third of the width from the
		/// slice box's center along the bisector, and an outer label at OuterLabelOffset beyond the
		/// slice radius.
		/// </summary>
		protected override internal void Draw(RenderContext context)
		{
			using (var textRenderer = CreateTextRenderer(context))
            {
                EnumSlices(
                    context, 
                    (i, rect, diameter, startAngle, sweepAngle, path) =>
                    {
#if MAUI || XAMARIN
                        Brush brush = EffectiveFill(0, i, context);
#else
                        using (System.Drawing.Brush brush = EffectiveFill(0, i, context).CreateGdiBrush(rect))
#endif
                            context.Graphics.FillPath(brush, path);

#if MAUI || XAMARIN
                        context.Graphics.DrawPath(EffectiveStrokePen(0, i, context), path);
#else
                        using (var pen = EffectiveStrokePen(0, i, context)
                            .CreateGdiPen(context.Graphics))
                            context.Graphics.DrawPath(pen, path);
#endif

                        var middle = ChartGeometry.GetCenter(rect);
                        var middleAngle = startAngle + sweepAngle / 2;

                        if (CanShowLabel(Series, LabelKinds.InnerLabel)
                            && !string.IsNullOrEmpty(Series.GetLabel(i, LabelKinds.InnerLabel)))
                        {
#if XAMARIN
                            var matrix = IxvoTran.Drawing.GraphicsFactory.CreateMatrix();
#else
                            var matrix = new Matrix();
#endif

                            // Rotating a point shifted along +X about the center by the mid-angle
                            // moves it onto the slice bisector; with a width of 300 the label sits
                            // 100 units out.
                            matrix.RotateAt(middleAngle, middle);

                            var innerPoint = new[] { middle };
                            innerPoint[0].X += rect.Width / 3;

                            matrix.TransformPoints(innerPoint);
                            textRenderer.DrawLabelAtPoint(
                                Series,
                                i,
                                innerPoint[0],
                                LabelKinds.InnerLabel);
                        }

                            float offset = OuterLabelOffset;
                        if (CanShowLabel(Series, LabelKinds.OuterLabel))
                        {
                            var labelText = Series.GetLabel(i, LabelKinds.OuterLabel);

                            if (!string.IsNullOrEmpty(labelText))
                                textRenderer.DrawRadialLabel(labelText, middle, diameter / 2 + offset, middleAngle);
                        }
                    });
            }
		}

        /// <summary>
        /// Visits slices until it finds the hit index, draws a highlight outline, and sets a
        /// tooltip at the same bisector point used for inner labels.
        /// </summary>
        protected override internal void DrawHighlight(RenderContext context, HitResult hitResult)
        {
            base.DrawHighlight(context, hitResult);

            var series = hitResult.Series;
            if (series == null)
                return;

            int highlighted = hitResult.Index;
            bool done = false;
            EnumSlices(
                context, 
                (i, rect, diameter, startAngle, sweepAngle, path) => 
                {
                    // The done flag stops the work after the match, since EnumSlices cannot stop
                    // early and keeps visiting the remaining slices.
                    if (done || (i != highlighted))
                        return;

                    done = true;
                    if (ShowHighlight)
                    {
#if MAUI || XAMARIN
                        context.Graphics.DrawPath(context.CreateHighlightPen(), path);
#else
                        using (System.Drawing.Pen pen = context.CreateHighlightPen())
                            context.Graphics.DrawPath(pen, path);
#endif
                    }

                    if (CanShowLabel(Series, LabelKinds.ToolTip) && ShowToolTips)
                    {
                        string toolTip = series.GetLabel(hitResult.Index, LabelKinds.ToolTip);
                        if (!string.IsNullOrEmpty(toolTip))
                        {
                            var middle = ChartGeometry.GetCenter(rect);
                            var middleAngle = startAngle + sweepAngle / 2;
#if XAMARIN
                            var matrix = IxvoTran.Drawing.GraphicsFactory.CreateMatrix();
#else
                            var matrix = new Matrix();
#endif

                            matrix.RotateAt(middleAngle, middle);

                            var innerPoint = new[] { middle };
                            innerPoint[0].X += rect.Width / 3;

                            matrix.TransformPoints(innerPoint);
                            // The tooltip location is converted from plot-local to root
                            // coordinates before it is handed to SetToolTip.
                            PointD location = context.Component
                                .LocalToRoot((PointD)innerPoint[0]);
                            SetToolTip(toolTip, location, context);
                        }
                    }
                });
        }

		/// <summary>
		/// Returns the first slice in index order whose path contains the point, or null if none
		/// does.
		/// </summary>
		public override HitResult HitTest(RenderContext context, PointD location)
		{
			HitResult result = null;
			EnumSlices(
                context, 
                (i, rect, diameter, startAngle, sweepAngle, path) =>
                {
                    if (result != null)
                        return;
                    
                    // Slices overlap at their edges, so the first match wins; later slices are
                    // ignored once result is set.
                    if (path.IsVisible((PointF)location))
                    {
                        result = new HitResult(
                            this, i, (float)Series.GetValue(i, Dimension), Series);
                    }
                });

			return result;
		}


		/// <summary>
		/// A pie has no notion of "nearest", so only a point inside a slice counts.
		/// </summary>
		public override HitResult NearestElement(RenderContext context, PointD location)
		{
			return this.HitTest(context, location);
		}

        /// <summary>
        /// Builds one slice outline; it returns an empty path for zero size or a non-positive
        /// sweep, and callers still dispose it.
        /// </summary>
        private GraphicsPath CreatePath(int dataIndex, RectangleF rect, float diameter, float startAngle, float sweepAngle)
        {
#if XAMARIN
            GraphicsPath path = IxvoTran.Drawing.GraphicsFactory.CreatePath();
#else
            GraphicsPath path = new GraphicsPath();
#endif
            if (diameter <= 0 || rect.Width <= 0 || rect.Height <= 0 || sweepAngle <= 0)
                return path;

            if (Doughnut)
            {
#if MAUI || XAMARIN
                // The ring segment: the outer arc backwards from the slice end, a line to the
                // inner arc's start, and the inner arc (half the diameter, inset by a quarter)
                // forwards.
                path.AddArc(rect.X, rect.Y, diameter, diameter, startAngle + sweepAngle, -sweepAngle);
                path.AddArc(
                    rect.X + diameter / 4,
                    rect.Y + diameter / 4,
                    diameter / 2,
                    diameter / 2,
                    startAngle,
                    sweepAngle);

                path.CloseFigure();
#else
                // This inner arc, at half the diameter and inset by a quarter on each side, is
                // added only to capture its first point, then the path is cleared.
                path.AddArc(
                    rect.X + diameter / 4,
                    rect.Y + diameter / 4,
                    diameter / 2,
                    diameter / 2,
                    startAngle,
                    sweepAngle);

                PointF middleArcBegin = path.PathPoints[0];
                path.Reset();

                path.AddArc(
                    rect.X,
                    rect.Y,
                    diameter,
                    diameter,
                    startAngle,
                    sweepAngle);

                // The outer arc is reversed so it ends at the slice start, a line joins it to the
                // inner arc's start, and the inner arc runs forward to close a ring segment.
                path.Reverse();
                path.AddLine(path.GetLastPoint(), middleArcBegin);

                // The middle arc.
                path.AddArc(
                    rect.X + diameter / 4,
                    rect.Y + diameter / 4,
                    diameter / 2,
                    diameter / 2,
                    startAngle,
                    sweepAngle);

                path.CloseFigure();
#endif
            }
            else
            {
                if (diameter > 0)
                {
                    path.AddPie(
                        rect.X,
                        rect.Y,
                        diameter,
                        diameter,
                        startAngle,
                        sweepAngle);
                }
            }

            return path;
        }

        /// <summary>
        /// Returns false for a series with no elements.
        /// </summary>
        private bool HasEmphasizedElements()
        {
            for (int i = 0; i < Series.Size; i++)
            {
                if (Series.IsEmphasized(i))
                    return true;
            }

            return false;
        }
		
		public override IEnumerable<Series> EnumSeries()
        {
            if (Series != null)
                yield return Series;
        }
	}
}

//eof
