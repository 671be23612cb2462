/*
 * Draws SVG elements onto an IGraphics and builds the GDI+ brushes used for gradient and pattern
 * fills. Draw sets the rendering quality, creates the TextPainter and passes each visible element
 * to DrawElement. DrawElement hands text to that painter and sends other shapes, and their
 * markers, to DrawPath, which fills and then strokes them. The gradient builders fold the
 * element's opacity into the stop colors and choose a user-space or bounding-box variant. Radial
 * variants enlarge the gradient ellipse and remap stops through CreateSpreadBlend, while linear
 * variants emulate padding by lengthening the gradient line. Pattern builders render the pattern's
 * children into a bitmap, which becomes a TextureBrush carrying the pattern and element
 * transforms.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

using IxvoTran.Drawing;
using IxvoTran.Svg;

namespace IxvoTran.Svg
{
	/// <summary>
	/// Holds the Svg given to the constructor and a TextPainter that is rebuilt on every Draw call;
	/// DrawElement and the pattern builders rely on that painter existing.
	/// </summary>
	internal class SvgPainter
	{
		/// <summary>
		/// The document whose VisibleElements Draw walks; it is also passed to each new
		/// TextPainter.
		/// </summary>
		Svg svg;
		/// <summary>
		/// Created in Draw, so text elements reach DrawElement safely only after Draw has run at
		/// least once.
		/// </summary>
		TextPainter textPainter;

		public SvgPainter(Svg svg)
		{
			this.svg = svg;
		}

		/// <summary>
		/// Entry point for rendering: settings go on the graphics first, then elements are drawn in
		/// VisibleElements order, so later elements paint over earlier ones.
		/// </summary>
		public void Draw(IGraphics graphics)
		{
			// Antialiasing applies to the fills and widened strokes drawn below; text gets its own
			// hint on the next line, which grid-fits glyphs without antialiasing.
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;

			// A fresh painter per Draw call, so it always refers to the current Svg.
			textPainter = new TextPainter(this.svg);
			foreach (SvgElement element in this.svg.VisibleElements)
				if (element.Visible)
				{
					DrawElement(graphics, element);
				}
		}

        /// <summary>
        /// Text goes only to the TextPainter and returns early; any other element with a null Path
        /// draws nothing, markers included.
        /// </summary>
        void DrawElement(IGraphics graphics, SvgElement element)
        {
			if (element is SvgText)
			{
				this.textPainter.DrawText(graphics, element);
				return;
			}

            if (element.Path != null)
            {
                // Filling sets FillMode on the path it is given, so drawing a clone leaves the
                // element's own Path unchanged. Markers are drawn after the main shape so they sit
                // on top, each with its marker element's brush and fill rule and the marker's own
                // pen.
                GraphicsPath path = (GraphicsPath)element.Path.Clone();
                DrawPath(graphics, element, path, element.Pen);
				foreach (GdiMarker marker in element.Markers)
					DrawPath(graphics, marker.SvgMarker, marker.Path, marker.Pen);

                path.Dispose();
            }
        }

		/// <summary>
		/// Fills with element.Brush, then strokes by widening a copy of the path with the pen and
		/// filling that outline with pen.Brush. The brush and the fill rule come from element,
		/// while path and pen may belong to a marker.
		/// </summary>
		void DrawPath(IGraphics graphics, SvgElement element, GraphicsPath path, Pen pen)
		{
			if (path != null)
			{
				if (element.Brush != null)
				{
					// A FillRule equal to YQM.U(1) selects Alternate filling; any other value,
					// null included, falls back to Winding.
					if (element.FillRule == YQM.U(1))
						path.FillMode = FillMode.Alternate;

					else
						path.FillMode = FillMode.Winding;

					// A fill that fails with OutOfMemoryException is ignored, so the stroke below
					// and the remaining elements still draw.
					try
					{
						graphics.FillPath(element.Brush, path);
					}
					catch (OutOfMemoryException)
					{}
				}

				if (pen != null)
				{
					// A zero or negative width skips the stroke entirely. Both clones are taken so
					// pen.Transform can be put back once the stroke is drawn, since the same pen
					// is used on later draws.
					if (pen.Width > 0.0f)
					{
						Matrix originalTransform = pen.Transform.Clone();
						Matrix strokeTransform = pen.Transform.Clone();
					
						// A non-scaling stroke cancels the graphics scale on the pen. Example:
						// with Elements[0] and Elements[3] both 4, the pen is scaled by 0.25, so a
						// width-2 stroke still covers about 2 device pixels.
						if (element.NonScalingStroke)
						{
							Matrix scale = new Matrix();
							scale.Scale(1f / graphics.Transform.Elements[0], 1f / graphics.Transform.Elements[3]);
							strokeTransform.Multiply(scale, MatrixOrder.Prepend);
							pen.Transform = strokeTransform;
							scale.Dispose();
						}

						// The stroke is a filled outline: Widen with an identity matrix and
						// flatness 0.1 turns the pen shape into an area, which is filled with the
						// pen's brush. An OutOfMemoryException there skips only this stroke.
						try
						{
							GraphicsPath outline = (GraphicsPath)path.Clone();
							outline.Widen(pen, new Matrix(), 0.1f);
							graphics.FillPath(pen.Brush, outline);
							outline.Dispose();
						}
						catch (OutOfMemoryException)
						{}

						// Restores the pen's transform only where it was replaced above; both
						// matrix clones are disposed either way.
						if (element.NonScalingStroke)
						{
							pen.Transform = originalTransform;
						}
						strokeTransform.Dispose();
						originalTransform.Dispose();
					}
				}
			}
		}

        /// <summary>
        /// Builds the ColorBlend from the gradient stops, adjusted for opacity, then dispatches on
        /// GradientUnits: YQM.U(16) selects the user-space builder and any other value the
        /// bounding-box one.
        /// </summary>
        public PathGradientBrush CreateRadialGradientBrush(SvgElement element, SvgRadialGradient gradient)
        {
			ColorBlend blend = null;
				blend = new ColorBlend();

			// Element Opacity takes precedence; FillOpacity is used only when Opacity is exactly
			// 1.
			float opacity = element.Opacity != 1.0f ? element.Opacity : element.FillOpacity;

			if (opacity != 1.0f)
			{
				Color[] colors = new Color[gradient.GradientColors.Length];
				for (int i = 0; i < gradient.GradientColors.Length; i++)
				{
					// Opacity scales each stop's alpha and keeps its RGB. Example: opacity 0.5 and
					// alpha 255 give (int)127.5, which is 127.
					Color color = Color.FromArgb((int)(opacity * gradient.GradientColors[i].A), gradient.GradientColors[i]);
					colors[i] = color;
				}

				blend.Colors = colors;
			}
			else
				blend.Colors = gradient.GradientColors;

			// Positions are shared with the gradient's GradientOffsets array, not copied;
			// CreateSpreadBlend clones them before it reverses anything.
			blend.Positions = gradient.GradientOffsets;

            if (gradient.GradientUnits == YQM.U(16))
            {
                return CreateUserSpaceRadialBrush(gradient, blend, element);
            }
            else
            {
                return CreateBoundingBoxRadialBrush(gradient, blend, element);
            }
        }

        /// <summary>
        /// The gradient ellipse (center CX,CY, radius R) is taken through the gradient matrix and
        /// then the element matrix, which SVM.U returns. It is then grown to cover the element
        /// bounds, and the stops are remapped to the new size for the spread method.
        /// </summary>
        public PathGradientBrush CreateUserSpaceRadialBrush(SvgRadialGradient gradient, ColorBlend blend, SvgElement element)
        {
            RectangleF bounds = element.GetBounds();

            // The gradient matrix is applied first and the element matrix appended, so gradient
            // coordinates are transformed by the gradient's own matrix before the element's.
            Matrix transform = SVM.U(element, true, false);
            Matrix matrix = SVM.U(gradient, true, false);
            matrix.Multiply(transform, MatrixOrder.Append);
    
            PointF center = new PointF(gradient.CX, gradient.CY);
            PointF focus = new PointF(gradient.FX, gradient.FY);
            PointF topLeft = new PointF(gradient.CX - gradient.R, gradient.CY - gradient.R);
            PointF bottomRight = new PointF(gradient.CX + gradient.R, gradient.CY + gradient.R);
            
            RectangleF rect = RectangleF.FromLTRB(topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y);
            GraphicsPath path = new GraphicsPath();
            path.AddEllipse(rect);
            // Focus and center are moved with the same matrix as the ellipse; only the center is
            // used afterwards, as CenterPoint.
            PointF[] pts = { focus, center };
    
            matrix.TransformPoints(pts);
            focus = pts[0];
            center = pts[1];
            
            path.Transform(matrix);

            matrix.Dispose();
            matrix = null;

            // bounds2 is the ellipse's extent before the enlargement and bounds3 its extent after;
            // CreateSpreadBlend compares the two to learn how far each stop has to move inward.
            RectangleF bounds2 = path.GetBounds();
            // The ellipse is scaled about its own center by a factor from GeometryHelper.ComputeFitScale so it can cover
            // the element bounds; CreateSpreadBlend then remaps the stops to the larger radius.
            float scale = GeometryHelper.ComputeFitScale(path, bounds);
            matrix = new Matrix();
            // Worked example: with bounds2 X 0, width 10 and scale 2, the translation is (−5 − 0)
            // × 1 = −5, so the center 5 maps to 2 × 5 − 5 = 5.
            matrix.Translate((((-bounds2.Width / 2f) - bounds2.X) * (scale - 1f)), (((-bounds2.Height / 2f) - bounds2.Y) * (scale - 1f)));
            matrix.Scale(scale, scale);
            path.Transform(matrix);
            matrix.Dispose();
            matrix = null;
            RectangleF bounds3 = path.GetBounds();
            string spreadMethod = gradient.SpreadMethod;
            // YQM.U(45) sends YQM.U(73) to CreateSpreadBlend, YQM.U(60) is passed through as is,
            // and any other value becomes YQM.U(92); these three strings pick the branches in that
            // method.
            if (spreadMethod == YQM.U(45))
            {
                blend = CreateSpreadBlend(blend, bounds2, bounds3, bounds, YQM.U(73));
            }
            else if (spreadMethod == YQM.U(60))
            {
                blend = CreateSpreadBlend(blend, bounds2, bounds3, bounds, YQM.U(60));
            }
            else
            {
                blend = CreateSpreadBlend(blend, bounds2, bounds3, bounds, YQM.U(92));
            }

            PathGradientBrush brush = new PathGradientBrush(path);
            brush.CenterPoint = center;
            brush.CenterColor = gradient.GradientColors[0];
            // At most 10 gradient colors are copied into SurroundColors; with 14 stops only the
            // first 10 are used. CenterColor is always the first stop.
            int length = 0;
            if (gradient.GradientColors.Length > 10)
            {
                length = 10;
            }
            else
            {
                length = gradient.GradientColors.Length;
            }

            Color[] surroundColors = new Color[length];
            Array.Copy(gradient.GradientColors, surroundColors, length);
            brush.SurroundColors = surroundColors;
            brush.InterpolationColors = blend;
            return brush;
        }

        /// <summary>
        /// Same steps as the user-space variant, except that gradient units are first mapped
        /// through a matrix that stretches the unit square over the element's bounds.
        /// </summary>
        public PathGradientBrush CreateBoundingBoxRadialBrush(SvgRadialGradient gradient, ColorBlend blend, SvgElement element)
        {
            RectangleF bounds = element.GetBounds();
            float left = bounds.Left, right = bounds.Right, top = bounds.Top, bottom = bounds.Bottom;

            Matrix transform = SVM.U(element, true, false);
            // Maps (0,0) to the bounds' top-left and (1,1) to their bottom-right. Prepending it to
            // the element matrix applies the bounds mapping before the element transform.
            Matrix matrix = new Matrix(right - left, 0f, 0f, bottom - top, left, top);
            transform.Multiply(matrix, MatrixOrder.Prepend);

            matrix.Dispose();
            matrix = null;

            // Order of transforms: gradient matrix, then the bounding-box mapping, then the
            // element matrix.
            Matrix gradientMatrix = SVM.U(gradient, true, false);
            gradientMatrix.Multiply(transform, MatrixOrder.Append);

            PointF focus = new PointF(gradient.FX, gradient.FY);
            PointF center = new PointF(gradient.CX, gradient.CY);
            PointF topLeft = new PointF(gradient.CX - gradient.R, gradient.CY - gradient.R);
            PointF bottomRight = new PointF(gradient.CX + gradient.R, gradient.CY + gradient.R);
            RectangleF rect = RectangleF.FromLTRB(topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y);
            GraphicsPath path = new GraphicsPath();
            path.AddEllipse(rect);
            PointF[] pts = { focus, center };
            gradientMatrix.TransformPoints(pts);
            focus = pts[0];
            center = pts[1];
            path.Transform(gradientMatrix);

            gradientMatrix.Dispose();
            gradientMatrix = null;

            RectangleF bounds2 = path.GetBounds();
            // The enlargement keeps the ellipse's center fixed, using the same translate and scale
            // formula as the user-space variant.
            float scale = GeometryHelper.ComputeFitScale(path, bounds);
            matrix = new Matrix();
            matrix.Translate((((-bounds2.Width / 2f) - bounds2.X) * (scale - 1f)), (((-bounds2.Height / 2f) - bounds2.Y) * (scale - 1f)));
            matrix.Scale(scale, scale);
            path.Transform(matrix);

            matrix.Dispose();
            matrix = null;

            RectangleF bounds3 = path.GetBounds();
            string spreadMethod = gradient.SpreadMethod;
            if (spreadMethod == YQM.U(45))
            {
                blend = CreateSpreadBlend(blend, bounds2, bounds3, bounds, YQM.U(73));
            }
            else if (spreadMethod == YQM.U(60))
            {
                blend = CreateSpreadBlend(blend, bounds2, bounds3, bounds, YQM.U(60));
            }
            else
            {
                blend = CreateSpreadBlend(blend, bounds2, bounds3, bounds, YQM.U(92));
            }

            PathGradientBrush brush = new PathGradientBrush(path);
            brush.CenterPoint = center;
            brush.CenterColor = gradient.GradientColors[0];
            // The surround colors are capped at 10 here as in the user-space variant.
            int length = 0;
            if (gradient.GradientColors.Length > 10)
            {
                length = 10;
            }
            else
            {
                length = gradient.GradientColors.Length;
            }
            Color[] surroundColors = new Color[length];
            Array.Copy(gradient.GradientColors, surroundColors, length);
            brush.SurroundColors = surroundColors;
            brush.InterpolationColors = blend;
            return brush;
        }

        /// <summary>
        /// Rebuilds the stops for the enlarged ellipse. Each original stop is placed at a distance
        /// of half the original height times its position below the center, and its new offset is
        /// that distance over the new radius. Results are collected in a SortedList keyed by
        /// offset, so the stops come out in ascending order, and when two stops land on the same
        /// key the first one added keeps it.
        /// </summary>
        private ColorBlend CreateSpreadBlend(ColorBlend blend, RectangleF gradientBounds, RectangleF scaledBounds, RectangleF elementBounds, string spreadMethod)
        {
            ColorBlend result = new ColorBlend();
            SortedList sortedList = new SortedList();
            float[] positions = (float[])blend.Positions.Clone();
            Color[] colors = (Color[])blend.Colors.Clone();
            float x = gradientBounds.X;
            float y = gradientBounds.Y;
            float height = gradientBounds.Height;
            float width = gradientBounds.Width;
            // center and edge lie on the vertical line through the middle, so radius equals half
            // of gradientBounds' height; the scaled pair gives newRadius the same way.
            PointF center = new PointF(x + width / 2f, y + height / 2f);
            PointF edge = new PointF(x + width / 2f, y + height);
            float scaledX = scaledBounds.X;
            float scaledY = scaledBounds.Y;
            float scaledHeight = scaledBounds.Height;
            float scaledWidth = scaledBounds.Width;
            PointF scaledCenter = new PointF(scaledX + scaledWidth / 2f, scaledY + scaledHeight / 2f);
            PointF scaledEdge = new PointF(scaledX + scaledWidth / 2f, scaledY + scaledHeight);
            PointF[] originalPoints = { center, edge }, newPoints = { scaledCenter, scaledEdge };

            float newRadius = (float)GeometryHelper.Distance(newPoints[0], newPoints[1]);
            float radius = (float)GeometryHelper.Distance(originalPoints[0], originalPoints[1]);
            // ratio is how many original radii fit in the new one. Example: scale 2 gives
            // newRadius 10 for radius 5, so ratio 2.
            float ratio = newRadius / radius;
            // YQM.U(60) branch: the stop set is laid down again for every i below ratio, each copy
            // starting radius + 1 further out. Example: radius 5, newRadius 12.5, ratio 2.5 gives
            // copies at i = 0, 1 and 2, with the second starting at offset 6/12.5 = 0.48.
            if (spreadMethod == YQM.U(60))
            {
                for (int i = 0; i < ratio; i++)
                {
                    PointF[] line = { new PointF(originalPoints[0].X, (originalPoints[0].Y + (radius * i)) + i) };
                    for (int k = 0; k < positions.Length; k++)
                    {
                        PointF point = new PointF(line[0].X, line[0].Y + ((height / 2f) * positions[k]));
                        double distance = GeometryHelper.Distance(newPoints[0], point);
                        // Offsets inside [0,1] become stops. Past 1, only the first color to get
                        // there takes key 1, so the band beyond it keeps that color.
                        double offset = distance / ((double)newRadius);
                        if ((offset >= 0.0) && (offset <= 1.0))
                        {
                            if (!sortedList.ContainsKey(Convert.ToSingle(offset)))
                            {
                                sortedList.Add(Convert.ToSingle(offset), colors[k]);
                            }
                        }
                        if ((offset > 1.0) && (!sortedList.ContainsKey((float)1f)))
                        {
                            sortedList.Add((float)1f, colors[k]);
                        }
                    }
                }
                // Offset 0 and 1 stops are guaranteed so the blend spans the whole range: missing
                // ends get the first and last original colors.
                if (!sortedList.ContainsKey((float)0f))
                {
                    sortedList.Add((float)0f, colors[0]);
                }
                if (!sortedList.ContainsKey((float)1f))
                {
                    sortedList.Add((float)1f, colors[colors.Length - 1]);
                }
            }
            // YQM.U(73) branch: the stop list is extended with its positions mirrored back before
            // it is repeated outward.
            if (spreadMethod == YQM.U(73))
            {
                int count = 0;
                // count is 2n − 2 for n stops, except that two stops give 3. Example: positions
                // [0, 0.5, 1] give count 4.
                if (positions.Length == 2)
                {
                    count = 3;
                }
                else
                {
                    count = positions.Length + (positions.Length - 2);
                }
                float[] stops = new float[count];
                Color[] mirroredColors = new Color[count];
                float[] mirroredPositions = new float[count];
                Array.Copy(positions, 0, mirroredPositions, 0, positions.Length);
                Array.Reverse(positions);
                // Appends the reversed positions, skipping the first reversed entry, for count − n
                // entries. Example: [0, 0.5, 1] becomes [0, 0.5, 1, 0.5], and [0, 1] becomes [0,
                // 1, 0].
                Array.Copy(positions, 1, mirroredPositions, positions.Length, count - positions.Length);
                float[] steps = new float[count - 1];
                for (int j = 0; j < (count - 1); j++)
                {
                    // steps holds ten times the absolute gap between neighbours, and the loop
                    // below divides by ten again. So stops is the running distance along the
                    // mirrored sequence: [0, 0.5, 1, 0.5] gives [0, 0.5, 1, 1.5].
                    steps[j] = Convert.ToSingle((float)Math.Abs(((((float)mirroredPositions[j + 1]) - ((float)mirroredPositions[j])) * 10f)));
                }
                stops[0] = 0f;
                for (int m = 1; m < mirroredPositions.Length; m++)
                {
                    stops[m] = stops[m - 1] + (((float)steps[m - 1]) / 10f);
                }
                Array.Copy(colors, 0, mirroredColors, 0, colors.Length);
                Array.Reverse(colors);
                Array.Copy(colors, 1, mirroredColors, colors.Length, count - colors.Length);
                // One mirrored cycle is as long as the last stop times the radius. Example: radius
                // 5 and a last stop of 2 give 10. ratio becomes the whole number of such cycles
                // inside newRadius.
                radius *= ((float)stops[stops.Length - 1]);
                ratio = Convert.ToSingle(Math.Floor((double)(newRadius / radius)));
                int step = 0;
                for (int n = 0; n < ratio; n++)
                {
                    PointF[] line = new PointF[2];
                    // The two points differ only in Y, so stopDistance equals half the height
                    // times (stops[1] − stops[0]). Each later cycle starts one cycle length plus
                    // step × stopDistance × stops[1] further out.
                    float stopDistance = (float)GeometryHelper.Distance(new PointF(line[0].X, line[0].Y + ((height / 2f) * stops[0])), new PointF(line[0].X, line[0].Y + ((height / 2f) * stops[1])));
                    line[0] = new PointF(originalPoints[0].X, originalPoints[0].Y + ((radius * step) + ((step * stopDistance) * stops[1])));
                    step++;
                    for (int s = 0; s < stops.Length; s++)
                    {
                        PointF point = new PointF(line[0].X, line[0].Y + ((height / 2f) * stops[s]));
                        double distance = GeometryHelper.Distance(newPoints[0], point);
                        // Offsets are rounded to four decimals, so nearly equal distances share
                        // one key and the first color added for it is kept.
                        double offset = Math.Round(distance / ((double)newRadius), 4);
                        if ((offset >= 0.0) && (offset <= 1.0))
                        {
                            if (!sortedList.ContainsKey(Convert.ToSingle(offset)))
                            {
                                sortedList.Add(Convert.ToSingle(offset), mirroredColors[s]);
                            }
                        }
                        if ((offset > 1.0) && (!sortedList.ContainsKey((float)1f)))
                        {
                            sortedList.Add((float)1f, mirroredColors[s]);
                        }
                    }
                }
                // Missing end stops are filled from blend.Colors, not from colors, because colors
                // was reversed in place above.
                if (!sortedList.ContainsKey((float)0f))
                {
                    sortedList.Add((float)0f, blend.Colors[0]);
                }
                if (!sortedList.ContainsKey((float)1f))
                {
                    sortedList.Add((float)1f, blend.Colors[blend.Colors.Length - 1]);
                }
            }
            // YQM.U(92) branch: each stop is placed once. Example: scale 2 maps position 1 to
            // offset 0.5, and beyond that the last mapped color is repeated at offset 1, so the
            // outer ring is one flat color.
            if (spreadMethod == YQM.U(92))
            {
                for (int i = 0; i < positions.Length; i++)
                {
                    PointF point = new PointF(originalPoints[0].X, originalPoints[0].Y + ((height / 2f) * positions[i]));
                    double distance = GeometryHelper.Distance(newPoints[0], point);
                    double offset = distance / ((double)newRadius);
                    if ((offset >= 0.0) && (offset <= 1.0))
                    {
                        if (!sortedList.ContainsKey(Convert.ToSingle(offset)))
                        {
                            sortedList.Add(Convert.ToSingle(offset), colors[i]);
                        }
                    }
                }
                if (!sortedList.ContainsKey((float)0f))
                {
                    sortedList.Add((float)0f, colors[0]);
                }
                if (!sortedList.ContainsKey((float)1f))
                {
                    sortedList.Add((float)1f, sortedList.GetByIndex(sortedList.Count - 1));
                }
            }
            // The SortedList is copied in key order into parallel position and color arrays for
            // the returned blend.
            float[] resultPositions = new float[sortedList.Count];
            Color[] resultColors = new Color[sortedList.Count];
            int index = 0;
            foreach (DictionaryEntry entry in sortedList)
            {
                resultPositions[index] = (float)entry.Key;
                resultColors[index] = (Color)entry.Value;
                index++;
            }
            result.Positions = resultPositions;
            result.Colors = resultColors;
            return result;
        }
        /// <summary>
        /// Builds the ColorBlend just as the radial path does, with the same opacity rule, then
        /// dispatches on GradientUnits: YQM.U(16) selects the user-space builder and anything else
        /// the bounding-box one.
        /// </summary>
        public LinearGradientBrush CreateLinearGradientBrush(SvgElement element, SvgLinearGradient gradient)
        {
            ColorBlend blend = null;
            blend = new ColorBlend();

            float opacity = element.Opacity != 1.0f ? element.Opacity : element.FillOpacity;

            if (opacity != 1.0f)
            {
                Color[] colors = new Color[gradient.GradientColors.Length];
                for (int i = 0; i < gradient.GradientColors.Length; i++)
                {
                    Color color = Color.FromArgb((int)(opacity * gradient.GradientColors[i].A), gradient.GradientColors[i]);
                    colors[i] = color;
                }

                blend.Colors = colors;
            }
            else
                blend.Colors = gradient.GradientColors;

            blend.Positions = gradient.GradientOffsets;

            if (gradient.GradientUnits == YQM.U(16))
            {
                return CreateUserSpaceLinearBrush(gradient, blend, element);
            }
            else
            {
                return CreateBoundingBoxLinearBrush(gradient, blend, element);
            }
        }

        /// <summary>
        /// Places the gradient line in bounding-box units, applies the spread method, and finally
        /// appends the element matrix. GradientColors needs at least two entries, since its first
        /// two seed the brush before InterpolationColors replaces them.
        /// </summary>
        public LinearGradientBrush CreateBoundingBoxLinearBrush(SvgLinearGradient gradient, ColorBlend blend, SvgElement element)
        {
            RectangleF bounds = element.GetBounds();
            float left = bounds.Left, right = bounds.Right, top = bounds.Top, bottom = bounds.Bottom;

            // A zero-width or zero-height bounds would give a mapping matrix with a zero scale, so
            // that axis falls back to the span 0 to 1. Example: a horizontal line with top equal
            // to bottom uses top 0 and bottom 1.
            if (Math.Abs(right - left) < float.Epsilon)
            {
                left = 0f;
                right = 1f;
            }
            if (Math.Abs(bottom - top) < float.Epsilon)
            {
                top = 0f;
                bottom = 1f;
            }

            Matrix matrix = new Matrix(right - left, 0f, 0f, bottom - top, left, top);
            
            Matrix transform = SVM.U(gradient, true, false);
            // Gradient matrix first, then the bounding-box mapping appended, so the line's 0 to 1
            // coordinates end up across the element's bounds.
            transform.Multiply(matrix, MatrixOrder.Append);

            // Endpoints are rounded to five decimals, away from zero, before the comparison below,
            // so near-identical points count as equal.
            float x1 = (float)Math.Round(gradient.X1, 5, MidpointRounding.AwayFromZero);
			float y1 = (float)Math.Round(gradient.Y1, 5, MidpointRounding.AwayFromZero);
			float x2 = (float)Math.Round(gradient.X2, 5, MidpointRounding.AwayFromZero);
			float y2 = (float)Math.Round(gradient.Y2, 5, MidpointRounding.AwayFromZero);
			if (Math.Abs(x1 - x2) < float.Epsilon)
			{
				if (Math.Abs(y1 - y2) < float.Epsilon)
				{                    
					// When both endpoints coincide, the brush uses the fixed line (0,0) to (1,1)
					// with both colors set to the last stop, so the element fills with that single
					// color.
					return new LinearGradientBrush(new PointF(0f, 0f), new PointF(1f, 1f), blend.Colors[blend.Colors.Length - 1], blend.Colors[blend.Colors.Length - 1]);
				}
			}
            LinearGradientBrush brush = new LinearGradientBrush(new PointF(x1, y1), new PointF(x2, y2), gradient.GradientColors[0], gradient.GradientColors[1]);
            Matrix brushTransform = brush.Transform;
            brushTransform.Multiply(transform, MatrixOrder.Append);
            brush.Transform = brushTransform;
            brushTransform.Dispose();
            brushTransform = null;

			// YQM.U(45) makes the brush tile with flipping and YQM.U(60) makes it tile plainly.
			// Any other value takes the padding branch, which stretches the brush line so that
			// stops 0 and 1 hold the end colors out past the original endpoints.
			string spreadMethod = gradient.SpreadMethod;
			if (spreadMethod == YQM.U(45))
			{
				brush.WrapMode = WrapMode.TileFlipXY;
			}
			else if (spreadMethod == YQM.U(60))
			{
				brush.WrapMode = WrapMode.Tile;
			}
			else
			{
				brush.WrapMode = WrapMode.Tile;

				float angle = 0.0f;
				float length = 0.0f;
				// The line's angle is rounded to a whole value and x2,y2 are recomputed from the
				// start point, that angle and the original length, so the end point may shift
				// slightly.
				GeometryHelper.ToPolar(new PointF(x1, y1), new PointF(x2, y2), ref angle, ref length);
				angle = (float)Math.Round(angle);
				PointF end = PointF.Empty;
				GeometryHelper.FromPolar(new PointF(x1, y1), angle, length, ref end);
				x2 = end.X;
				y2 = end.Y;

				// The line's extent is normalized to a non-negative width and height, then joined
				// with the unit square of bounding-box space.
				RectangleF lineRect = new RectangleF(x1, y1, x2 - x1, y2 - y1);
				if (lineRect.Width < 0)
				{
					lineRect.X = lineRect.X + lineRect.Width;
					lineRect.Width = -lineRect.Width;
				}
				if (lineRect.Height < 0)
				{
					lineRect.Y = lineRect.Y + lineRect.Height;
					lineRect.Height = -lineRect.Height;
				}
				RectangleF unitRect = new RectangleF(0, 0, 1, 1);
				RectangleF area = RectangleF.Union(lineRect, unitRect);
				// Inflate grows the sides by the area's height horizontally and by its width
				// vertically. Example: the unit square becomes (−1,−1) to (2,2), so the extended
				// line reaches well beyond the shape.
				area.Inflate(area.Height, area.Width);
				PointF[] corners = new PointF[] { new PointF(area.Left, area.Top), new PointF(area.Right, area.Top), new PointF(area.Right, area.Bottom), new PointF(area.Left, area.Bottom) };

				PointF origin = new PointF(x1, y1);
				PointF destination = new PointF(x2, y2);
				PointF[] intersections = new PointF[corners.Length];
				for (int i = 0; i < intersections.Length; i++)
				{
					// Intersects the gradient line with each of the four edges of the inflated
					// area, taking the corners in order and wrapping from the last corner back to
					// the first.
					intersections[i] = GeometryHelper.LineIntersection(corners[i], corners[(i + 1) % corners.Length], origin, destination);
				}
				List<PointF> list = new List<PointF>(intersections);
				// When the first two intersections share an X, the list is ordered by Y, otherwise
				// by X. Once sorted, the middle two entries are taken as the crossing points.
				if (intersections[0].X == intersections[1].X)
				{
					list.Sort((s1, s2) => s1.Y.CompareTo(s2.Y));
				}
				else
				{
					list.Sort((s1, s2) => s1.X.CompareTo(s2.X));
				}

				PointF first = list[1];
				PointF second = list[2];

				// An entry whose X is float.MinValue is treated as no crossing; it sorts first, so
				// the next two entries are used instead.
				if (first.X == float.MinValue)
				{
					first = list[2];
					second = list[3];
				}

				// For a line that runs leftward or upward, the two points are swapped so that
				// first stays on the origin's side and the brush runs in the same direction as the
				// gradient.
				if (origin.X > destination.X)
				{
					if (first.X < second.X)
					{
						PointF f = second;
						second = first;
						first = f;
					}
				}
				if (origin.Y > destination.Y)
				{
					if (first.Y < second.Y)
					{
						PointF f = second;
						second = first;
						first = f;
					}
				}
				// Example: startOffset 2, lineLength 4 and endOffset 2 give a total of 8, so stop
				// 0 moves to 0.25 and stop 1 to 0.75.
				float startOffset = (float)GeometryHelper.Distance(first, origin);
				float lineLength = (float)GeometryHelper.Distance(origin, destination);
				float endOffset = (float)GeometryHelper.Distance(destination, second);
				float totalLength = (startOffset + lineLength) + endOffset;

				//new Colorblend
				ColorBlend padBlend = new ColorBlend();
				// The padded blend repeats the first color at position 0 and the last at 1, around
				// the remapped original stops, so the bands beyond the endpoints are flat.
				padBlend.Colors = new Color[blend.Colors.Length + 2];
				for (int i = 0; i < blend.Colors.Length; i++)
				{
					padBlend.Colors[i + 1] = blend.Colors[i];
				}
				padBlend.Colors[0] = blend.Colors[0];
				padBlend.Colors[padBlend.Colors.Length - 1] = blend.Colors[blend.Colors.Length - 1];

				padBlend.Positions = new float[blend.Positions.Length + 2];
				padBlend.Positions[0] = 0f;
				padBlend.Positions[padBlend.Positions.Length - 1] = 1.0f;
				for (int i = 0; i < blend.Positions.Length; i++)
				{
					padBlend.Positions[i + 1] = ((blend.Positions[i] * lineLength) + startOffset) / totalLength;
				}
				brush.Dispose();
				// The new brush runs between the two crossing points; its start and end colors are
				// placeholders that InterpolationColors replaces. It gets the same gradient and
				// bounds transform the first brush had.
				brush = new LinearGradientBrush(first, second, Color.Empty, Color.Empty);
				Matrix padBrushTransform = brush.Transform;
				padBrushTransform.Multiply(transform, MatrixOrder.Append);
				brush.Transform = padBrushTransform;
				padBrushTransform.Dispose();
				padBrushTransform = null;

				blend = padBlend;
			}

			// The element matrix is appended last on every path except the early single-color
			// return, after any padding rebuild.
			Matrix elementBrushTransform = brush.Transform;
			Matrix elementTransform = SVM.U(element, true, false);
			elementBrushTransform.Multiply(elementTransform, MatrixOrder.Append);
			brush.Transform = elementBrushTransform;
			elementBrushTransform.Dispose();
			elementBrushTransform = null;

			brush.InterpolationColors = blend;
			return brush;
		}
        /// <summary>
        /// Same flow as the bounding-box variant, but with no bounds mapping. The line is used in
        /// user space with only the gradient matrix, and padding extends it across the element's
        /// bounds rather than the unit square.
        /// </summary>
        public LinearGradientBrush CreateUserSpaceLinearBrush(SvgLinearGradient gradient, ColorBlend blend, SvgElement element)
        {
            RectangleF bounds = element.GetBounds();
            // Unlike the bounding-box variant, the gradient matrix is applied alone before the
            // element matrix.
            Matrix transform = SVM.U(gradient, true, false);
            float x1 = (float)Math.Round(gradient.X1, 5, MidpointRounding.AwayFromZero);
			float y1 = (float)Math.Round(gradient.Y1, 5, MidpointRounding.AwayFromZero);
			float x2 = (float)Math.Round(gradient.X2, 5, MidpointRounding.AwayFromZero);
			float y2 = (float)Math.Round(gradient.Y2, 5, MidpointRounding.AwayFromZero);
			if (Math.Abs(x1 - x2) < float.Epsilon)
			{
				if (Math.Abs(y1 - y2) < float.Epsilon)
				{
					return new LinearGradientBrush(new PointF(0f, 0f), new PointF(1f, 1f), blend.Colors[blend.Colors.Length - 1], blend.Colors[blend.Colors.Length - 1]);
				}
			}
            LinearGradientBrush brush = new LinearGradientBrush(new PointF(x1, y1), new PointF(x2, y2), gradient.GradientColors[0], gradient.GradientColors[1]);
            Matrix brushTransform = brush.Transform;
            brushTransform.Multiply(transform, MatrixOrder.Append);
            brush.Transform = brushTransform;
            brushTransform.Dispose();
            brushTransform = null;

			string spreadMethod = gradient.SpreadMethod;
			if (spreadMethod == YQM.U(45))
			{
				brush.WrapMode = WrapMode.TileFlipXY;
			}
			else if (spreadMethod == YQM.U(60))
			{
				brush.WrapMode = WrapMode.Tile;
			}
			else
			{
				brush.WrapMode = WrapMode.Tile;

				float angle = 0.0f;
				float length = 0.0f;
				GeometryHelper.ToPolar(new PointF(x1, y1), new PointF(x2, y2), ref angle, ref length);
				angle = (float)Math.Round(angle);
				PointF end = PointF.Empty;
				GeometryHelper.FromPolar(new PointF(x1, y1), angle, length, ref end);
				x2 = end.X;
				y2 = end.Y;

				RectangleF lineRect = new RectangleF(x1, y1, x2 - x1, y2 - y1);
				if (lineRect.Width < 0)
				{
					lineRect.X = lineRect.X + lineRect.Width;
					lineRect.Width = -lineRect.Width;
				}
				if (lineRect.Height < 0)
				{
					lineRect.Y = lineRect.Y + lineRect.Height;
					lineRect.Height = -lineRect.Height;
				}
				// The area is joined with the element bounds here because the coordinates are
				// user-space, not unit-square.
				RectangleF area = RectangleF.Union(lineRect, bounds);
				area.Inflate(area.Height, area.Width);
				PointF[] corners = new PointF[] { new PointF(area.Left, area.Top), new PointF(area.Right, area.Top), new PointF(area.Right, area.Bottom), new PointF(area.Left, area.Bottom) };

				PointF origin = new PointF(x1, y1);
				PointF destination = new PointF(x2, y2);
				PointF[] intersections = new PointF[corners.Length];
				for (int i = 0; i < intersections.Length; i++)
				{
					intersections[i] = GeometryHelper.LineIntersection(corners[i], corners[(i + 1) % corners.Length], origin, destination);
				}
				List<PointF> list = new List<PointF>(intersections);
				if (intersections[0].X == intersections[1].X)
				{
					list.Sort((s1, s2) => s1.Y.CompareTo(s2.Y));
				}
				else
				{
					list.Sort((s1, s2) => s1.X.CompareTo(s2.X));
				}

				PointF first = list[1];
				PointF second = list[2];

				if (first.X == float.MinValue)
				{
					first = list[2];
					second = list[3];
				}

				if (origin.X > destination.X)
				{
					if (first.X < second.X)
					{
						PointF f = second;
						second = first;
						first = f;
					}
				}
				if (origin.Y > destination.Y)
				{
					if (first.Y < second.Y)
					{
						PointF f = second;
						second = first;
						first = f;
					}
				}
				float startOffset = (float)GeometryHelper.Distance(first, origin);
				float lineLength = (float)GeometryHelper.Distance(origin, destination);
				float endOffset = (float)GeometryHelper.Distance(destination, second);
				float totalLength = (startOffset + lineLength) + endOffset;

				//new Colorblend
				ColorBlend padBlend = new ColorBlend();
				padBlend.Colors = new Color[blend.Colors.Length + 2];
				for (int i = 0; i < blend.Colors.Length; i++)
				{
					padBlend.Colors[i + 1] = blend.Colors[i];
				}
				padBlend.Colors[0] = blend.Colors[0];
				padBlend.Colors[padBlend.Colors.Length - 1] = blend.Colors[blend.Colors.Length - 1];
				padBlend.Positions = new float[blend.Positions.Length + 2];
				padBlend.Positions[0] = 0.0f;
				padBlend.Positions[padBlend.Positions.Length - 1] = 1.0f;
				for (int i = 0; i < blend.Positions.Length; i++)
				{
					padBlend.Positions[i + 1] = ((blend.Positions[i] * lineLength) + startOffset) / totalLength;
				}
				brush.Dispose();
				brush = new LinearGradientBrush(first, second, Color.Empty, Color.Empty);
				Matrix padBrushTransform = brush.Transform;
				padBrushTransform.Multiply(transform, MatrixOrder.Append);
				brush.Transform = padBrushTransform;
				padBrushTransform.Dispose();
				padBrushTransform = null;

				blend = padBlend;
			}

            Matrix elementBrushTransform = brush.Transform;
            Matrix elementTransform = SVM.U(element, true, false);
            elementBrushTransform.Multiply(elementTransform, MatrixOrder.Append);
            brush.Transform = elementBrushTransform;
            elementBrushTransform.Dispose();
            elementBrushTransform = null;

			brush.InterpolationColors = blend;
			return brush;
		}

        /// <summary>
        /// PatternUnits equal to YQM.U(16) selects the user-space builder; any other value selects
        /// the bounding-box one.
        /// </summary>
        public TextureBrush CreatePatternBrush(SvgElement element, SvgPattern pattern)
        {
            if (pattern.PatternUnits == YQM.U(16))
            {
                return CreateUserSpacePatternBrush(pattern, element);
            }
            return CreateBoundingBoxPatternBrush(pattern, element);
        }


		/// <summary>
		/// Renders one tile of the pattern into a bitmap sized by the pattern's Width and Height,
		/// then uses it as a texture. The brush is offset by X,Y, after which the pattern matrix
		/// and then the element matrix are appended.
		/// </summary>
		public TextureBrush CreateUserSpacePatternBrush(SvgPattern pattern, SvgElement element)
		{
			// This runs before Elements is read, so the drawing loop below sees whatever it adds.
			pattern.CopyElementsFromXLink();

			RectangleF bounds = element.GetBounds();
			float width = pattern.Width;
			float height = pattern.Height;
			// The tile size is truncated to whole pixels; a width of 10.7 gives a 10-pixel bitmap.
			Bitmap image = new Bitmap((int)width, (int)height);
			Graphics imageGraphics = Graphics.FromImage(image);
			IGraphics graphics = new GdiGraphics(imageGraphics);
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			RectangleF viewBox = pattern.ViewBox;
			// A non-empty ViewBox is fitted to the tile: points are shifted by −X,−Y and then
			// scaled. Example: a 10×10 viewBox in a 20×20 pattern scales by 2.
			if (!viewBox.IsEmpty)
			{
				Matrix matrix = new Matrix();
				float sX = pattern.Width / viewBox.Width;
				float sY = pattern.Height / viewBox.Height;
				matrix.Scale(sX, sY);
				matrix.Translate(-viewBox.X, -viewBox.Y);
				graphics.MultiplyTransform(matrix, MatrixOrder.Prepend);
			}
			for (int i = 0; i < pattern.Elements.Count; i++)
			{
				DrawPatternElement(pattern, pattern.Elements[i], bounds, graphics);
			}
			((IDisposable)graphics).Dispose();
			// The graphics is disposed before the image is wrapped, so all drawing into the bitmap
			// is finished by then.
			TextureBrush brush = new TextureBrush(image);
			image.Dispose();
			// The tile origin is moved to pattern X,Y first; the pattern matrix and then the
			// element matrix are applied after that offset.
			brush.TranslateTransform(pattern.X, pattern.Y);
			Matrix patternTransform = SVM.U(pattern, true, false);
			brush.MultiplyTransform(patternTransform, MatrixOrder.Append);
			Matrix brushTransform = brush.Transform;
			Matrix elementTransform = SVM.U(element, true, false);
			brushTransform.Multiply(elementTransform, MatrixOrder.Append);
			brush.Transform = brushTransform;
			brushTransform.Dispose();
			brushTransform = null;
			return brush;
		}

		/// <summary>
		/// Works like the user-space variant, except that the tile size and offset are fractions of
		/// the element's bounds and the ViewBox is not applied.
		/// </summary>
		public TextureBrush CreateBoundingBoxPatternBrush(SvgPattern pattern, SvgElement element)
		{
			pattern.CopyElementsFromXLink();
			RectangleF bounds = element.GetBounds();
			// Example: Width 0.25 on bounds 200 wide gives a 50-pixel tile, truncated to whole
			// pixels.
			float width = pattern.Width * bounds.Width;
			float height = pattern.Height * bounds.Height;
			Bitmap image = new Bitmap((int)width, (int)height);
			Graphics imageGraphics = Graphics.FromImage(image);
			IGraphics graphics = new GdiGraphics(imageGraphics);
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			for (int i = 0; i < pattern.Elements.Count; i++)
			{
				DrawPatternElement(pattern, pattern.Elements[i], bounds, graphics);
			}
			((IDisposable)graphics).Dispose();
			TextureBrush brush = new TextureBrush(image);
			image.Dispose();
			// Offset is the bounds' corner plus X,Y as fractions of the bounds size: X 0.1 on
			// bounds at 20 and 200 wide starts the tile at 40.
			brush.TranslateTransform(bounds.X + (bounds.Width * pattern.X), bounds.Y + (bounds.Height * pattern.Y));
			Matrix matrix = SVM.U(pattern, true, false);
			brush.MultiplyTransform(matrix, MatrixOrder.Append);
			Matrix brushTransform = brush.Transform;
			Matrix elementTransform = SVM.U(element, true, false);
			brushTransform.Multiply(elementTransform, MatrixOrder.Append);
			brush.Transform = brushTransform;
			brushTransform.Dispose();
			brushTransform = null;
			return brush;
		}

		/// <summary>
		/// Recurses through containers and draws each leaf with DrawElement into the pattern's
		/// graphics, so markers and text are handled as they are in the main drawing.
		/// </summary>
		void DrawPatternElement(SvgPattern pattern, SvgElement element, RectangleF bounds, IGraphics graphics)
		{
			if (element is SvgContainer)
			{
				for (int i = 0; i < ((SvgContainer)element).Elements.Count; i++)
				{
					DrawPatternElement(pattern, ((SvgContainer)element).Elements[i], bounds, graphics);
				}

                return;
			}

			// The clone is taken before any scaling so the element's original path can be restored
			// after drawing; a null Path stays null.
			GraphicsPath path = element.Path != null ? (GraphicsPath)element.Path.Clone() : null;
			if (path != null && pattern.PatternContentUnits == YQM.U(99))
			{
				if (pattern.ViewBox.IsEmpty)
				{
					// With PatternContentUnits equal to YQM.U(99) and no ViewBox, the element's
					// path is scaled in place by the bounds size. Example: (0.5, 0.5) on 200×100
					// bounds becomes (100, 50).
					element.Path.Transform(new Matrix(bounds.Width, 0f, 0f, bounds.Height, 0f, 0f));
				}
			}

            // Drawing happens while the scaled path is in place; the assignment after it puts back
            // the unscaled clone, so every pattern rebuild starts from the original coordinates.
            DrawElement(graphics, element);
			element.Path = path;
		}
    }
}
