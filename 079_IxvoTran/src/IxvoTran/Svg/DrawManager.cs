/*
 * Renders an Svg object model onto an IGraphics target, and builds the GDI+ brushes that SVG
 * gradients and patterns need. Draw sets anti-aliasing and a text hint, then creates a TextHelper
 * and sends each visible element through DrawElement. DrawElement passes text to the TextHelper;
 * for any other element it fills and strokes a copy of its path, then draws its markers through
 * DrawPath. The gradient methods map SVG radial and linear gradients onto PathGradientBrush and
 * LinearGradientBrush; for radial gradients, TransformRadialBlend rescales the stop positions so
 * they fit an enlarged brush path. The pattern methods paint the pattern content into a bitmap
 * through DrawPatternElement, which reuses DrawElement, and wrap that bitmap in a TextureBrush.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using IxvoTran.Drawing;

namespace IxvoTran.Svg
{
    /// <summary>
	/// Represents a manager which draws the SVG graphic.
	/// </summary>
	internal class DrawManager
    {
        /// <summary>
        /// Object model given to the constructor; Draw walks its VisibleElements and nothing in
        /// this class replaces it later.
        /// </summary>
        private Svg svg;
        /// <summary>
        /// Assigned only in Draw, as a new instance on each call. DrawElement hands every SvgText
        /// to it, so text drawn through DrawElement or DrawPatternElement depends on Draw having
        /// already run on this instance.
        /// </summary>
        private TextHelper textHelper;

        /// <summary>
		/// Initializes new instance of <see cref="DrawManager"/> class.
		/// </summary>
		/// <param name="svg"><see cref="Svg"/> which is the object model of SVG graphic.</param>
		public DrawManager(Svg svg)
        {
            this.svg = svg;
        }

        /// <summary>
		/// Draws <see cref="Svg"/> using the specified <see cref="IGraphics"/>
		/// </summary>
		/// <param name="graphics">IGraphics interface that is used for drawing SVG graphic.</param>
		public void Draw(IGraphics graphics)
        {
            // These settings stay on the target for every element drawn afterwards: geometry is
            // anti-aliased, and text is rendered one bit per pixel with grid fitting.
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;

            // Created before any element is visited, so every SvgText in this pass uses the same
            // helper, built from the same Svg.
            textHelper = new TextHelper(svg);
            
            // Elements are painted in enumeration order, so later elements cover earlier ones
            // where they overlap.
            foreach (SvgElement el in svg.VisibleElements)
            {
                // The element's own Visible flag is checked again, so an element in
                // VisibleElements whose flag is false is skipped.
                if (el.Visible)
                    DrawElement(graphics, el);
            }
        }

        /// <summary>
        /// Draws one element. Text goes to textHelper and draws nothing else. Other elements draw
        /// only when they have a Path: first the element's own fill and stroke, then each marker on
        /// top of it.
        /// </summary>
        private void DrawElement(IGraphics graphics, SvgElement element)
        {
            // Text returns early, so a text element's Path and Markers are never drawn here.
            if (element is SvgText)
            {
                textHelper.DrawText(graphics, element);
                return;
            }
            // An element with a null Path and no text type produces no output.
            if (element.Path != null)
            {
                // DrawPath sets FillMode on the path it receives, so working on a clone keeps the
                // element's own path unchanged by each draw.
                GraphicsPath path = (GraphicsPath)element.Path.Clone();
                DrawPath(graphics, element, path, element.Pen);

                // Each marker is drawn after the element, so it covers it. The marker's SvgMarker
                // supplies the brush, fill rule and non-scaling flag; its own path and pen are
                // passed straight in, not cloned.
                foreach (GdiMarker m in element.Markers)
                    DrawPath(graphics, m.SvgMarker, m.Path, m.Pen);

                // Only the clone made above is disposed; marker paths belong to their markers.
                path.Dispose();
            }
        }

        /// <summary>
        /// Fills, then strokes, one path. The element supplies Brush, FillRule and
        /// NonScalingStroke, while the pen comes in separately so that markers can use their own. A
        /// null brush skips the fill, and a null pen or a width of zero or less skips the stroke.
        /// </summary>
        private void DrawPath(IGraphics graphics, SvgElement element, GraphicsPath path, Pen pen)
        {
            if (path != null)
            {
                if (element.Brush != null)
                {
                    // Only the exact string "evenodd" selects alternate filling; null or any other
                    // value falls back to the nonzero winding rule.
                    if (element.FillRule == "evenodd")
                    {
                        path.FillMode = FillMode.Alternate;
                    }
                    else
                    {
                        path.FillMode = FillMode.Winding;
                    }
                    // An OutOfMemoryException from the fill is caught and dropped, so the stroke
                    // and all later elements are still drawn.
                    try
                    {
                        graphics.FillPath(element.Brush, path);
                    }
                    catch (OutOfMemoryException) { }
                }
                if (pen != null && pen.Width > 0)
                {
                    // Two copies of the pen's transform are taken: one is changed for a
                    // non-scaling stroke, and the other restores the pen afterwards, because the
                    // pen object belongs to the element and is used again on later draws.
                    Matrix originalTransform = pen.Transform.Clone();
                    Matrix matrix = pen.Transform.Clone();

                    if (element.NonScalingStroke)
                    {
                        Matrix moveMatrix = new Matrix();
                        float[] elements = graphics.Transform.Elements;
                        // Each scale factor is the length of a row of the target's current
                        // transform. For a transform that scales x by 2 and y by 3 with no
                        // rotation, the elements are 2,0,0,3, so the pen gets scale 1/2 and 1/3
                        // prepended. When the target scales the widened outline back up, the
                        // stroke keeps about its pen width.
                        moveMatrix.Scale(1 / (float)Math.Sqrt(elements[0] * elements[0] + elements[1] * elements[1]), 1 / (float)Math.Sqrt(elements[2] * elements[2] + elements[3] * elements[3]));
                        matrix.Multiply(moveMatrix, MatrixOrder.Prepend);
                        pen.Transform = matrix;
                        moveMatrix.Dispose();
                    }

                    try
                    {
                        // The stroke is built as the outline of the pen on a cloned path,
                        // flattened with tolerance 0.1 under an identity matrix, and then filled
                        // with the pen's brush. The pen's transform therefore takes effect only
                        // through Widen.
                        GraphicsPath penpath = (GraphicsPath)path.Clone();
                        penpath.Widen(pen, new Matrix(), (0.1F));
                        graphics.FillPath(pen.Brush, penpath);
                        penpath.Dispose();
                    }
                    catch (OutOfMemoryException) { }

                    // The transform is restored only on the non-scaling path, the only place it
                    // was changed; this stops the scale from building up over repeated draws.
                    if (element.NonScalingStroke)
                    {
                        pen.Transform = originalTransform;
                    }
                    matrix.Dispose();
                    originalTransform.Dispose();
                }
            }
        }

        /// <summary>
        /// Builds a radial gradient brush for an element. Stop colours have their alpha scaled by
        /// the element's opacity, stop offsets are used as blend positions, and gradientUnits
        /// chooses the user-space or bounding-box construction.
        /// </summary>
        public PathGradientBrush GetRadialGradientBrush(SvgElement element, SvgRadialGradient gradient)
        {
            ColorBlend blend = null;
            blend = new ColorBlend();

            // Opacity wins over FillOpacity whenever it is not exactly 1, so the two are never
            // multiplied. With Opacity 1 and FillOpacity 0.5, a stop alpha of 200 becomes 100; the
            // cast truncates toward zero and the RGB values are kept.
            float opacity = (element.Opacity != 1f) ? element.Opacity : element.FillOpacity;
            if (opacity != 1)
            {
                Color[] blendColors = new Color[gradient.GradientColors.Length];

                for (int i = 0; i < gradient.GradientColors.Length; i++)
                {
                    Color blendColor = Color.FromArgb
                        ((int)((float)opacity * gradient.GradientColors[i].A), gradient.GradientColors[i]);

                    blendColors[i] = blendColor;
                }

                blend.Colors = blendColors;
            }
            else
            {
                blend.Colors = gradient.GradientColors;
            }

            // Offsets are taken unchanged; TransformRadialBlend rescales them later for the
            // enlarged brush path.
            blend.Positions = gradient.GradientOffsets;

            // Any value other than "userSpaceOnUse", including null, takes the bounding-box
            // branch.
            if (gradient.GradientUnits == "userSpaceOnUse")
            {
                return GetRadialGradientBrushUS(gradient, blend, element);
            }
            else
            {
                return GetRadialGradientBrushOB(gradient, blend, element);
            }
        }

        /// <summary>
        /// Builds the brush path as the gradient circle in user space, moves it by the gradient
        /// transform and then by the element transform, enlarges it about its centre, and remaps
        /// the blend to suit. GradientColors must hold at least one colour, because index 0 is read
        /// for CenterColor.
        /// </summary>
        public PathGradientBrush GetRadialGradientBrushUS(SvgRadialGradient gradient, ColorBlend blend, SvgElement element)
        {
            RectangleF bounds = element.GetBounds();
            float elementLeft = bounds.Left;
            float elementRight = bounds.Right;
            float elementTop = bounds.Top;
            float elementBottom = bounds.Bottom;

            Matrix transform = TransformParser.GetTransform(element, true, false);
            Matrix gradTransform = TransformParser.GetTransform(gradient, true, false);
            // Appending the element transform applies the gradient's own transform to the points
            // first and the element's transform second.
            gradTransform.Multiply(transform, MatrixOrder.Append);

            PointF center = new PointF(gradient.CX, gradient.CY);
            PointF focus = new PointF(gradient.FX, gradient.FY);
            PointF rectLUp = new PointF(gradient.CX - gradient.R, gradient.CY - gradient.R);
            PointF rectRDown = new PointF(gradient.CX + gradient.R, gradient.CY + gradient.R);
            // The circle defined by cx, cy and r becomes its bounding square, so the ellipse added
            // to the path is that circle before any transform.
            RectangleF rect = RectangleF.FromLTRB(rectLUp.X, rectLUp.Y, rectRDown.X, rectRDown.Y);
            GraphicsPath path = new GraphicsPath();
            path.AddEllipse(rect);

            // Centre and focus go through the same combined transform as the path, so the brush
            // centre stays in the same place relative to the circle.
            PointF[] focAndCen = new PointF[] { focus, center };
            gradTransform.TransformPoints(focAndCen);
            focus = focAndCen[0];
            center = focAndCen[1];

            path.Transform(gradTransform);
            gradTransform.Dispose();

            RectangleF pathBounds = path.GetBounds();
            // The factor comes from GdiHelper.GetBoundingPathCoef, comparing the transformed
            // circle with the element bounds; the path is then scaled by it.
            float mult = GdiHelper.GetBoundingPathCoef(path, bounds);

            // Translate followed by a prepended Scale maps p to p*mult + t, with t = -(x +
            // w/2)(mult - 1), which leaves the bounding-box centre fixed. For x=0, w=10 and
            // mult=2, t is -5: 0 maps to -5, 10 maps to 15, and the centre 5 stays at 5.
            Matrix multiplyMatrix = new Matrix();
            multiplyMatrix.Translate(
                (float)(-pathBounds.Width / 2 - pathBounds.X) * (mult - 1),
                (float)(-pathBounds.Height / 2 - pathBounds.Y) * (mult - 1));
            multiplyMatrix.Scale(mult, mult);
            path.Transform(multiplyMatrix);
            multiplyMatrix.Dispose();

            RectangleF path2Bounds = path.GetBounds();

            // SVG "reflect" selects the "reflectUS" remapping; "repeat" is passed through, and
            // every other value, including null, pads.
            switch (gradient.SpreadMethod)
            {
                case "reflect":
                    blend = TransformRadialBlend(blend, pathBounds, path2Bounds, bounds, "reflectUS");
                    break;
                case "repeat":
                    blend = TransformRadialBlend(blend, pathBounds, path2Bounds, bounds, "repeat");
                    break;
                default:
                    blend = TransformRadialBlend(blend, pathBounds, path2Bounds, bounds, "pad");
                    break;
            }

            // The brush is created from the enlarged path, which is then disposed; CenterPoint is
            // set to the transformed gradient centre.
            PathGradientBrush pgb = new PathGradientBrush(path);
            path.Dispose();
            pgb.CenterPoint = center;
            // CenterColor takes the raw first stop colour, without the opacity scaling that was
            // applied to the blend.
            pgb.CenterColor = gradient.GradientColors[0];

            // At most the first ten stop colours become surround colours; with three stops, all
            // three are copied.
            int borders = 0;
            if (gradient.GradientColors.Length > 10)
            {
                borders = 10;
            }
            else
            {
                borders = gradient.GradientColors.Length;
            }
            Color[] ccc = new Color[borders];
            Array.Copy(gradient.GradientColors, ccc, borders);
            pgb.SurroundColors = ccc;
            // InterpolationColors is set last, with the remapped blend whose positions run from 0
            // to 1.
            pgb.InterpolationColors = blend;

            return pgb;
        }

        /// <summary>
        /// Works like the user-space variant, except that gradient coordinates are fractions of the
        /// element's bounding box. A unit-square-to-bounds matrix sits between the gradient
        /// transform and the element transform.
        /// </summary>
        public PathGradientBrush GetRadialGradientBrushOB(SvgRadialGradient gradient, ColorBlend blend, SvgElement element)
        {
            RectangleF bounds = element.GetBounds();
            float elementLeft = bounds.Left;
            float elementRight = bounds.Right;
            float elementTop = bounds.Top;
            float elementBottom = bounds.Bottom;

            Matrix transform = TransformParser.GetTransform(element, true, false);
            Matrix initialTransform = new Matrix(elementRight - elementLeft, 0,
                0, elementBottom - elementTop, elementLeft, elementTop);
            // Prepending the bounding-box matrix maps unit coordinates to the bounds before the
            // element transform. With bounds at (10,20) of size 100x50, centre 0.5 and r 0.5 give
            // the unit square, which maps to (10,20)-(110,70).
            transform.Multiply(initialTransform, MatrixOrder.Prepend);
            Matrix gradTransform = TransformParser.GetTransform(gradient, true, false);
            gradTransform.Multiply(transform, MatrixOrder.Append);

            PointF focus = new PointF(gradient.FX, gradient.FY);
            PointF center = new PointF(gradient.CX, gradient.CY);
            PointF rectLUp = new PointF(gradient.CX - gradient.R, gradient.CY - gradient.R);
            PointF rectRDown = new PointF(gradient.CX + gradient.R, gradient.CY + gradient.R);
            RectangleF rect = RectangleF.FromLTRB(rectLUp.X, rectLUp.Y, rectRDown.X, rectRDown.Y);
            GraphicsPath path = new GraphicsPath();
            path.AddEllipse(rect);

            PointF[] focAndCen = new PointF[] { focus, center };
            gradTransform.TransformPoints(focAndCen);
            focus = focAndCen[0];
            center = focAndCen[1];

            path.Transform(gradTransform);
            gradTransform.Dispose();

            // From here on the steps match the user-space variant: enlarge about the centre, remap
            // the blend, and build the brush with at most ten surround colours.
            RectangleF pathBounds = path.GetBounds();
            float mult = GdiHelper.GetBoundingPathCoef(path, bounds);

            Matrix multiplyMatrix = new Matrix();
            multiplyMatrix.Translate(
                (float)(-pathBounds.Width / 2 - pathBounds.X) * (mult - 1),
                (float)(-pathBounds.Height / 2 - pathBounds.Y) * (mult - 1));
            multiplyMatrix.Scale(mult, mult);
            path.Transform(multiplyMatrix);
            multiplyMatrix.Dispose();

            RectangleF path2Bounds = path.GetBounds();

            switch (gradient.SpreadMethod)
            {
                case "reflect":
                    blend = TransformRadialBlend(blend, pathBounds, path2Bounds, bounds, "reflectUS");
                    break;
                case "repeat":
                    blend = TransformRadialBlend(blend, pathBounds, path2Bounds, bounds, "repeat");
                    break;
                default:
                    blend = TransformRadialBlend(blend, pathBounds, path2Bounds, bounds, "pad");
                    break;
            }

            PathGradientBrush pgb = new PathGradientBrush(path);
            path.Dispose();
            pgb.CenterPoint = center;
            pgb.CenterColor = gradient.GradientColors[0];

            int borders = 0;
            if (gradient.GradientColors.Length > 10)
            {
                borders = 10;
            }
            else
            {
                borders = gradient.GradientColors.Length;
            }
            Color[] ccc = new Color[borders];
            Array.Copy(gradient.GradientColors, ccc, borders);
            pgb.SurroundColors = ccc;
            pgb.InterpolationColors = blend;

            return pgb;
        }

        /// <summary>
        /// Rescales stop positions for a brush path enlarged from gradientRect to boundRect. A stop
        /// at offset p sits at distance p times half the original height from the centre, and its
        /// new position is that distance divided by half the enlarged height. The spread mode
        /// decides whether stops are laid out once, repeated, or mirrored. elementRect is not read.
        /// </summary>
        private ColorBlend TransformRadialBlend(ColorBlend blend, RectangleF gradientRect, RectangleF boundRect, RectangleF elementRect, string spread)
        {
            ColorBlend newBlend = new ColorBlend();
            // Keys are boxed floats, so the list keeps positions sorted and comparable. When a
            // position is already present, the first colour added for it wins.
            SortedList positions = new SortedList();

            // Copies are made because the reflect branch reverses these arrays in place.
            float[] blendPoses = (float[])blend.Positions.Clone();
            Color[] blendColors = (Color[])blend.Colors.Clone();

            float gradX = gradientRect.X;
            float gradY = gradientRect.Y;
            float gradHeight = gradientRect.Height;
            float gradWidth = gradientRect.Width;

            PointF gradCenter = new PointF(gradX + gradWidth / 2, gradY + gradHeight / 2);
            // This point lies at the bottom middle of the rectangle, so each distance from the
            // centre is half the rectangle's height.
            PointF gradTopCenter = new PointF(gradX + gradWidth / 2, gradY + gradHeight);

            float boundX = boundRect.X;
            float boundY = boundRect.Y;
            float boundHeight = boundRect.Height;
            float boundWidth = boundRect.Width;

            PointF boundCenter = new PointF(boundX + boundWidth / 2, boundY + boundHeight / 2);
            PointF boundTopCenter = new PointF(boundX + boundWidth / 2, boundY + boundHeight);

            PointF[] points1 = new PointF[] { gradCenter, gradTopCenter };
            PointF[] points2 = new PointF[] { boundCenter, boundTopCenter };

            float pathEnd = (float)GdiHelper.GetDistance(points2[0], points2[1]);
            float pathBegin = (float)GdiHelper.GetDistance(points1[0], points1[1]);

            // The ratio between the enlarged and original radius. When the two rectangles share a
            // centre, a plain stop at p lands at p / count.
            float count = pathEnd / pathBegin;

            // Repeat example with stops 0 and 1, pathBegin 10 and pathEnd 20, so the loop runs
            // twice. j=0 gives 0 and 0.5. j=1 starts 11 further out and gives 0.55 for the first
            // colour; 1.05 exceeds 1, so 1 takes the last colour.
            if (spread == "repeat")
            {
                for (int j = 0; j < count; j++)
                {
                    PointF[] movedPoints = new PointF[2];
                    // Each copy is shifted by one whole radius plus one unit per repeat.
                    movedPoints[0] = new PointF(points1[0].X, points1[0].Y + pathBegin * j + j);

                    for (int i = 0; i < blendPoses.Length; i++)
                    {
                        PointF newPoint = new PointF(movedPoints[0].X, movedPoints[0].Y + gradHeight / 2 * blendPoses[i]);
                        double dist = GdiHelper.GetDistance(points2[0], newPoint);
                        double newPos = dist / pathEnd;
                        if (newPos >= 0 && newPos <= 1)
                        {
                            if (!positions.ContainsKey(Convert.ToSingle(newPos)))
                                positions.Add(Convert.ToSingle(newPos), blendColors[i]);
                        }
                        // The first stop that lands beyond the end sets the colour at 1; later
                        // overshoots are ignored.
                        if (newPos > 1 && !positions.ContainsKey(1f))
                        {
                            positions.Add(1f, blendColors[i]);
                        }
                    }
                }
                // Positions 0 and 1 are always present after this branch, which GDI+ requires of
                // an interpolation blend.
                if (!positions.ContainsKey(0f)) { positions.Add(0f, blendColors[0]); }
                if (!positions.ContainsKey(1f)) { positions.Add(1f, blendColors[blendColors.Length - 1]); }
            }
            if (spread == "reflectUS")
            {
                int count1 = 0;
                // The mirrored sequence runs forward through every stop and back again, without
                // repeating either end. Two stops give three entries; n stops give 2n-2.
                if (blendPoses.Length == 2)
                    count1 = 3;
                else
                    count1 = (blendPoses.Length) + (blendPoses.Length - 2);

                float[] newpos = new float[count1];
                Color[] newcolors = new Color[count1];

                float[] revpos = new float[count1];
                Array.Copy(blendPoses, 0, revpos, 0, blendPoses.Length);
                Array.Reverse(blendPoses);
                // For offsets 0, 0.5, 1, revpos becomes 0, 0.5, 1, 0.5. For two stops nothing is
                // copied, so the third entry keeps its default of 0.
                Array.Copy(blendPoses, 1, revpos, blendPoses.Length, blendPoses.Length - 2);

                float[] composit = new float[count1 - 1];

                for (int i = 0; i < count1 - 1; i++)
                {
                    // The gaps between neighbouring entries are made positive, so the mirrored
                    // half keeps counting forward instead of going back.
                    composit[i] = Convert.ToSingle(Math.Abs((revpos[i + 1] - revpos[i]) * 10));
                }
                // Running sums of the gaps: 0, 0.5, 1, 0.5 becomes 0, 0.5, 1, 1.5, and two stops
                // give 0, 1, 2.
                newpos[0] = 0;
                for (int i = 1; i < revpos.Length; i++)
                {
                    newpos[i] = newpos[i - 1] + (composit[i - 1]) / 10;
                }

                // Colours follow the same mirror. Three colours c0, c1, c2 become c0, c1, c2, c1,
                // and two colours become c0, c1, c0.
                Array.Copy(blendColors, 0, newcolors, 0, blendColors.Length);
                Array.Reverse(blendColors);
                Array.Copy(blendColors, 1, newcolors, blendColors.Length, count1 - blendColors.Length);
                // One period now covers the whole mirrored sequence. The repeat count is rounded
                // down, so a period longer than the enlarged radius leaves only the 0 and 1
                // entries added below.
                pathBegin = pathBegin * newpos[newpos.Length - 1];
                count = Convert.ToSingle(Math.Floor(pathEnd / pathBegin));
                int ff = 0;
                for (int j = 0; j < count; j++)
                {
                    PointF[] movedPoints = new PointF[2];
                    // movedPoints is new on each pass, so its Y is 0 here and dist equals half the
                    // gradient height times newpos[1].
                    float dist = (float)GdiHelper.GetDistance(new PointF(0, movedPoints[0].Y + gradHeight / 2 * newpos[0]),
                        new PointF(0, movedPoints[0].Y + gradHeight / 2 * newpos[1]));
                    // Example with two stops, gradient height 20 and pathEnd 40: pathBegin is 20
                    // and the loop runs twice. Pass 0 gives 0, 0.25 and 0.5 as c0, c1, c0. Pass 1
                    // starts 30 out and gives 0.75 as c0 and 1 as c1.
                    movedPoints[0] = new PointF(points1[0].X, points1[0].Y + pathBegin * ff + ff * dist * newpos[1]);
                    ff++;
                    for (int i = 0; i < newpos.Length; i++)
                    {
                        PointF newPoint = new PointF(movedPoints[0].X, movedPoints[0].Y + gradHeight / 2 * newpos[i]);
                        double newPos1 = GdiHelper.GetDistance(points2[0], newPoint);
                        // Positions are rounded to four decimals, so near-equal values merge into
                        // one key.
                        double oldPos = Math.Round(newPos1 / pathEnd, 4);
                        if (oldPos >= 0 && oldPos <= 1 && !positions.ContainsKey(Convert.ToSingle(oldPos)))
                        {
                            positions.Add(Convert.ToSingle(oldPos), newcolors[i]);
                        }
                        if (oldPos > 1 && !positions.ContainsKey(1.0f))
                        {
                            positions.Add(1.0f, newcolors[i]);
                        }
                    }
                }
                if (!positions.ContainsKey(0f)) { positions.Add(0f, newcolors[0]); }
                // blendColors was reversed above, so its last element is now the original first
                // stop colour.
                if (!positions.ContainsKey(1f)) { positions.Add(1f, blendColors[blendColors.Length - 1]); }
            }
            // Pad maps each stop once. With count 2, stops 0, 0.5 and 1 land at 0, 0.25 and 0.5;
            // position 1 then repeats the colour at 0.5, so the outer ring keeps the last stop
            // colour.
            if (spread == "pad")
            {
                for (int i = 0; i < blendPoses.Length; i++)
                {
                    PointF newPoint = new PointF(points1[0].X, points1[0].Y + gradHeight / 2 * blendPoses[i]);
                    double dist = GdiHelper.GetDistance(points2[0], newPoint);
                    double newPos = dist / pathEnd;
                    if (newPos >= 0 && newPos <= 1)
                    {
                        if (!positions.ContainsKey(Convert.ToSingle(newPos)))
                            positions.Add(Convert.ToSingle(newPos), blendColors[i]);
                    }
                }
                if (!positions.ContainsKey(0f)) { positions.Add(0f, blendColors[0]); }
                // When 1 is missing, it copies the colour at the highest position already present.
                if (!positions.ContainsKey(1f)) { positions.Add(1f, positions.GetByIndex(positions.Count - 1)); }
            }

            float[] sortedKeys = new float[positions.Count];
            Color[] sortedColors = new Color[positions.Count];
            int index = 0;
            // The list is enumerated in ascending key order, so both arrays come out sorted
            // together.
            foreach (DictionaryEntry de in positions)
            {
                sortedKeys[index] = (float)de.Key;
                sortedColors[index] = (Color)de.Value;
                index++;
            }

            newBlend.Positions = sortedKeys;
            newBlend.Colors = sortedColors;
            return newBlend;
        }

        /// <summary>
        /// Builds a linear gradient brush, scaling the stop alpha by opacity the same way as the
        /// radial builder. gradientUnits chooses the user-space or bounding-box construction.
        /// </summary>
        public LinearGradientBrush GetLinearGradientBrush(SvgElement element, SvgLinearGradient gradient)
        {
            ColorBlend blend = null;
            blend = new ColorBlend();

            float opacity = (element.Opacity != 1f) ? element.Opacity : element.FillOpacity;
            if (opacity != 1)
            {
                Color[] blendColors = new Color[gradient.GradientColors.Length];

                for (int i = 0; i < gradient.GradientColors.Length; i++)
                {
                    Color blendColor = Color.FromArgb
                        ((int)((float)opacity * gradient.GradientColors[i].A), gradient.GradientColors[i]);

                    blendColors[i] = blendColor;
                }

                blend.Colors = blendColors;
            }
            else
            {
                blend.Colors = gradient.GradientColors;
            }

            blend.Positions = gradient.GradientOffsets;

            if (gradient.GradientUnits == "userSpaceOnUse")
            {
                return GetLinearGradientBrushUS(gradient, blend, element);
            }
            else
            {
                return GetLinearGradientBrushOB(gradient, blend, element);
            }
        }

        /// <summary>
        /// Builds a linear brush whose end points are fractions of the element's bounding box,
        /// following the gradient's spread method. Pad is imitated by stretching the brush across a
        /// rectangle larger than the area being filled. Unless both end points coincide,
        /// GradientColors must hold at least two colours.
        /// </summary>
        public LinearGradientBrush GetLinearGradientBrushOB(SvgLinearGradient gradient, ColorBlend blend, SvgElement element)
        {
            RectangleF bounds = element.GetBounds();
            float elementLeft = bounds.Left;
            float elementRight = bounds.Right;
            float elementTop = bounds.Top;
            float elementBottom = bounds.Bottom;

            // handle empty bounds
            if (Math.Abs(elementRight - elementLeft) < float.Epsilon)
            {
                elementLeft = 0f;
                elementRight = 1f;
            }

            if (Math.Abs(elementBottom - elementTop) < float.Epsilon)
            {
                elementTop = 0f;
                elementBottom = 1f;
            }

            // Maps the unit square onto the bounds. After the fallback above, a bounds width of
            // zero maps x through 0..1 unchanged.
            Matrix initialTransform = new Matrix(elementRight - elementLeft, 0,
                0, elementBottom - elementTop, elementLeft, elementTop);
            Matrix transform = TransformParser.GetTransform(gradient, true, false);
            // Appending means the gradient's own transform is applied first, then the bounding-box
            // mapping.
            transform.Multiply(initialTransform, MatrixOrder.Append);

            // Rounding to five decimals lets end points that differ only by float noise count as
            // equal in the degenerate check.
            float x1 = (float)System.Math.Round((double)gradient.X1, 5, MidpointRounding.AwayFromZero);
            float y1 = (float)System.Math.Round((double)gradient.Y1, 5, MidpointRounding.AwayFromZero);
            float x2 = (float)System.Math.Round((double)gradient.X2, 5, MidpointRounding.AwayFromZero);
            float y2 = (float)System.Math.Round((double)gradient.Y2, 5, MidpointRounding.AwayFromZero);

            if (Math.Abs(x1 - x2) < float.Epsilon && Math.Abs(y1 - y2) < float.Epsilon)
            {
                // degenerate case
                // leave only the last stop color
                return new LinearGradientBrush(
                    new PointF(0.0f, 0.0f),
                    new PointF(1.0f, 1.0f),
                    blend.Colors[blend.Colors.Length - 1],
                    blend.Colors[blend.Colors.Length - 1]);
            }

            // The two constructor colours are placeholders; InterpolationColors replaces them at
            // the end.
            LinearGradientBrush lgb = new LinearGradientBrush(
                new PointF(x1, y1), new PointF(x2, y2),
                gradient.GradientColors[0], gradient.GradientColors[1]);
            Matrix matrix = lgb.Transform;
            matrix.Multiply(transform, MatrixOrder.Append);
            lgb.Transform = matrix;
            matrix.Dispose();

            // Reflect and repeat map onto GDI+ tiling directly. Pad has no tiling equivalent, so
            // the default branch builds a new brush whose span covers everything that will be
            // painted.
            switch (gradient.SpreadMethod)
            {
                case "reflect":
                    lgb.WrapMode = WrapMode.TileFlipXY;
                    break;
                case "repeat":
                    lgb.WrapMode = WrapMode.Tile;
                    break;
                default:
                    lgb.WrapMode = WrapMode.Tile;
                    float r = 0, phi = 0;

                    GdiHelper.DekartToPolar(new PointF(x1, y1), new PointF(x2, y2), ref r, ref phi);
                    // r is rounded to a whole number, and the end point is rebuilt from the start
                    // point with that r and the same phi.
                    r = (float)System.Math.Round((double)r);
                    PointF endPoint = new PointF();
                    GdiHelper.PolarToDekart(new PointF(x1, y1), r, phi, ref endPoint);
                    x2 = endPoint.X;
                    y2 = endPoint.Y;

                    // The rectangle between the end points is normalised so that its width and
                    // height are not negative.
                    RectangleF gradRect = new RectangleF(x1, y1, x2 - x1, y2 - y1);
                    if (gradRect.Width < 0)
                    {
                        gradRect.X += gradRect.Width;
                        gradRect.Width = -gradRect.Width;
                    }

                    if (gradRect.Height < 0)
                    {
                        gradRect.Y += gradRect.Height;
                        gradRect.Height = -gradRect.Height;
                    }

                    RectangleF expandedBounds = RectangleF.Union(gradRect, new RectangleF(0, 0, 1, 1));
                    // Inflate grows each side by the height horizontally and by the width
                    // vertically. Starting from the unit square, (0,0,1,1) becomes (-1,-1,3,3).
                    expandedBounds.Inflate(expandedBounds.Height, expandedBounds.Width);
                    PointF[] boundVertices = new PointF[] {
                        new PointF(expandedBounds.Left, expandedBounds.Top),
                        new PointF(expandedBounds.Right, expandedBounds.Top),
                        new PointF(expandedBounds.Right, expandedBounds.Bottom),
                        new PointF(expandedBounds.Left, expandedBounds.Bottom) };
                    PointF p1 = new PointF(x1, y1), p2 = new PointF(x2, y2);

                    PointF[] intersects = new PointF[boundVertices.Length];
                    for (int i = 0; i < intersects.Length; i++)
                    {
                        // The gradient line is intersected with each of the four edges, taken in
                        // corner order, using GdiHelper.LineIntersect.
                        intersects[i] = GdiHelper.LineIntersect(
                            boundVertices[i], boundVertices[(i + 1) % boundVertices.Length], p1, p2);
                    }

                    List<PointF> sortedIntersects = new List<PointF>(intersects);
                    // Intersections are sorted along whichever axis varies between the first two,
                    // so the middle two are the points where the line crosses the expanded
                    // rectangle.
                    if (intersects[0].X == intersects[1].X)
                    {
                        sortedIntersects.Sort(
                            delegate(PointF p00, PointF p11) { return p00.Y.CompareTo(p11.Y); });
                    }
                    else
                    {
                        sortedIntersects.Sort(
                            delegate(PointF p00, PointF p11) { return p00.X.CompareTo(p11.X); });
                    }

                    PointF p22 = sortedIntersects[1];
                    PointF p3 = sortedIntersects[2];

                    // An X of float.MinValue counts as no intersection, so the next pair is used.
                    if (p22.X == float.MinValue)
                    {
                        p22 = sortedIntersects[2];
                        p3 = sortedIntersects[3];
                    }

                    // if (p1, p2) direction is opposite to (p2, p3), swap p22 & p3
                    if (p1.X > p2.X && p22.X < p3.X)
                    {
                        PointF temp = p3;
                        p3 = p22;
                        p22 = temp;
                    }

                    if (p1.Y > p2.Y && p22.Y < p3.Y)
                    {
                        PointF temp = p3;
                        p3 = p22;
                        p22 = temp;
                    }

                    // length0 runs from the entry point to the gradient start, length1 along the
                    // gradient, and length2 from the gradient end to the exit point.
                    float length0 = (float)GdiHelper.GetDistance(p22, p1);
                    float length1 = (float)GdiHelper.GetDistance(p1, p2);
                    float length2 = (float)GdiHelper.GetDistance(p2, p3);
                    float totallen = length0 + length1 + length2;

                    ColorBlend oldBlend = new ColorBlend();

                    oldBlend.Colors = new Color[blend.Colors.Length + 2];
                    for (int i = 0; i < blend.Colors.Length; i++)
                    {
                        oldBlend.Colors[i + 1] = blend.Colors[i];
                    }
                    oldBlend.Colors[0] = blend.Colors[0];
                    oldBlend.Colors[oldBlend.Colors.Length - 1] = blend.Colors[blend.Colors.Length - 1];

                    oldBlend.Positions = new float[blend.Positions.Length + 2];
                    oldBlend.Positions[0] = 0.0f;
                    oldBlend.Positions[oldBlend.Positions.Length - 1] = 1.0f;
                    for (int i = 0; i < blend.Positions.Length; i++)
                    {
                        // Each stop is remapped from the gradient span onto the full span. With
                        // each length equal to 1, stops 0 and 1 become 1/3 and 2/3, and the padded
                        // blend is 0 c0, 1/3 c0, 2/3 c1, 1 c1.
                        oldBlend.Positions[i + 1] = (blend.Positions[i] * length1 + length0) / totallen;
                    }

                    lgb.Dispose();
                    // The replacement brush runs from entry point to exit point and gets the same
                    // transform as the first one; its Color.Empty ends are replaced by the blend.
                    lgb = new LinearGradientBrush(p22, p3, Color.Empty, Color.Empty);
                    matrix = lgb.Transform;
                    matrix.Multiply(transform, MatrixOrder.Append);
                    lgb.Transform = matrix;
                    matrix.Dispose();

                    blend = oldBlend;
                    break;
            }

            // The element's transform is appended last, after the gradient and bounding-box
            // transforms.
            Matrix matr = lgb.Transform;
            Matrix graphicsTransform = TransformParser.GetTransform(element, true, false);
            matr.Multiply(graphicsTransform, MatrixOrder.Append);
            lgb.Transform = matr;
            matr.Dispose();

            // The blend is assigned last. For reflect and repeat, it holds the gradient's own
            // offsets unchanged.
            lgb.InterpolationColors = blend;
            return lgb;
        }

        /// <summary>
        /// Same as the bounding-box variant, except that coordinates are already in user space.
        /// Only the gradient transform is used, empty bounds are not replaced, and pad expands
        /// around the union with the element bounds.
        /// </summary>
        public LinearGradientBrush GetLinearGradientBrushUS(SvgLinearGradient gradient, ColorBlend blend, SvgElement element)
        {
            RectangleF bounds = element.GetBounds();
            float elementLeft = bounds.Left;
            float elementRight = bounds.Right;
            float elementTop = bounds.Top;
            float elementBottom = bounds.Bottom;

            // There is no bounding-box mapping here, so this matrix holds only the gradient's own
            // transform.
            Matrix transform = TransformParser.GetTransform(gradient, true, false);

            float x1 = (float)System.Math.Round((double)gradient.X1, 5, MidpointRounding.AwayFromZero);
            float y1 = (float)System.Math.Round((double)gradient.Y1, 5, MidpointRounding.AwayFromZero);
            float x2 = (float)System.Math.Round((double)gradient.X2, 5, MidpointRounding.AwayFromZero);
            float y2 = (float)System.Math.Round((double)gradient.Y2, 5, MidpointRounding.AwayFromZero);

            if (Math.Abs(x1 - x2) < float.Epsilon && Math.Abs(y1 - y2) < float.Epsilon)
            {
                // degenerate case
                return new LinearGradientBrush(
                    new PointF(0.0f, 0.0f),
                    new PointF(1.0f, 1.0f),
                    blend.Colors[blend.Colors.Length - 1],
                    blend.Colors[blend.Colors.Length - 1]);
            }

            LinearGradientBrush lgb = new LinearGradientBrush(
                new PointF(x1, y1), new PointF(x2, y2),
                gradient.GradientColors[0], gradient.GradientColors[1]);
            Matrix matrix = lgb.Transform;
            matrix.Multiply(transform, MatrixOrder.Append);
            lgb.Transform = matrix;
            matrix.Dispose();

            switch (gradient.SpreadMethod)
            {
                case "reflect":
                    lgb.WrapMode = WrapMode.TileFlipXY;
                    break;
                case "repeat":
                    lgb.WrapMode = WrapMode.Tile;
                    break;
                default:
                    lgb.WrapMode = WrapMode.Tile;
                    float r = 0, phi = 0;

                    GdiHelper.DekartToPolar(new PointF(x1, y1), new PointF(x2, y2), ref r, ref phi);
                    r = (float)System.Math.Round((double)r);
                    PointF endPoint = new PointF();
                    GdiHelper.PolarToDekart(new PointF(x1, y1), r, phi, ref endPoint);
                    x2 = endPoint.X;
                    y2 = endPoint.Y;

                    RectangleF gradRect = new RectangleF(x1, y1, x2 - x1, y2 - y1);
                    if (gradRect.Width < 0)
                    {
                        gradRect.X += gradRect.Width;
                        gradRect.Width = -gradRect.Width;
                    }

                    if (gradRect.Height < 0)
                    {
                        gradRect.Y += gradRect.Height;
                        gradRect.Height = -gradRect.Height;
                    }

                    // The union uses the element bounds, because the area to cover is in user
                    // units rather than the unit square.
                    RectangleF expandedBounds = RectangleF.Union(gradRect, bounds);
                    expandedBounds.Inflate(expandedBounds.Height, expandedBounds.Width);
                    PointF[] pointsArr = { };
                    PointF[] boundVertices = new PointF[] {
                        new PointF(expandedBounds.Left, expandedBounds.Top),
                        new PointF(expandedBounds.Right, expandedBounds.Top),
                        new PointF(expandedBounds.Right, expandedBounds.Bottom),
                        new PointF(expandedBounds.Left, expandedBounds.Bottom) };
                    PointF p1 = new PointF(x1, y1), p2 = new PointF(x2, y2);

                    PointF[] intersects = new PointF[boundVertices.Length];
                    for (int i = 0; i < intersects.Length; i++)
                    {
                        intersects[i] = GdiHelper.LineIntersect(
                            boundVertices[i], boundVertices[(i + 1) % boundVertices.Length], p1, p2);
                    }

                    List<PointF> sortedIntersects = new List<PointF>(intersects);
                    if (intersects[0].X == intersects[1].X)
                    {
                        sortedIntersects.Sort(
                            delegate(PointF p00, PointF p11) { return p00.Y.CompareTo(p11.Y); });
                    }
                    else
                    {
                        sortedIntersects.Sort(
                            delegate(PointF p00, PointF p11) { return p00.X.CompareTo(p11.X); });
                    }

                    PointF p22 = sortedIntersects[1];
                    PointF p3 = sortedIntersects[2];

                    if (p22.X == float.MinValue)
                    {
                        p22 = sortedIntersects[2];
                        p3 = sortedIntersects[3];
                    }

                    // if (p1, p2) direction is opposite to (p2, p3), swap p22 & p3
                    if (p1.X > p2.X && p22.X < p3.X)
                    {
                        PointF temp = p3;
                        p3 = p22;
                        p22 = temp;
                    }

                    if (p1.Y > p2.Y && p22.Y < p3.Y)
                    {
                        PointF temp = p3;
                        p3 = p22;
                        p22 = temp;
                    }

                    float length0 = (float)GdiHelper.GetDistance(p22, p1);
                    float length1 = (float)GdiHelper.GetDistance(p1, p2);
                    float length2 = (float)GdiHelper.GetDistance(p2, p3);
                    float totallen = length0 + length1 + length2;

                    ColorBlend oldBlend = new ColorBlend();
                    
                    oldBlend.Colors = new Color[blend.Colors.Length + 2];
                    for (int i = 0; i < blend.Colors.Length; i++)
                    {
                        oldBlend.Colors[i + 1] = blend.Colors[i];
                    }
                    oldBlend.Colors[0] = blend.Colors[0];
                    oldBlend.Colors[oldBlend.Colors.Length - 1] = blend.Colors[blend.Colors.Length - 1];

                    oldBlend.Positions = new float[blend.Positions.Length + 2];
                    oldBlend.Positions[0] = 0.0f;
                    oldBlend.Positions[oldBlend.Positions.Length - 1] = 1.0f;
                    for (int i = 0; i < blend.Positions.Length; i++)
                    {
                        oldBlend.Positions[i + 1] = (blend.Positions[i] * length1 + length0) / totallen;
                    }

                    lgb.Dispose();
                    lgb = new LinearGradientBrush(p22, p3, Color.Empty, Color.Empty);
                    matrix = lgb.Transform;
                    matrix.Multiply(transform, MatrixOrder.Append);
                    lgb.Transform = matrix;
                    matrix.Dispose();

                    blend = oldBlend;
                    break;
            }

            Matrix matr = lgb.Transform;
            Matrix graphicsTransform = TransformParser.GetTransform(element, true, false);
            matr.Multiply(graphicsTransform, MatrixOrder.Append);
            lgb.Transform = matr;
            matr.Dispose();

            lgb.InterpolationColors = blend;
            return lgb;
        }

        /// <summary>
        /// Any patternUnits value other than "userSpaceOnUse", including null, uses the
        /// bounding-box variant.
        /// </summary>
        public TextureBrush GetPatternBrush(SvgElement element, SvgPattern pattern)
        {
            if (pattern.PatternUnits == "userSpaceOnUse")
            {
                return GetPatternBrushUS(pattern, element);
            }
            else
            {
                return GetPatternBrushOB(pattern, element);
            }
        }

        /// <summary>
        /// Paints one tile of the pattern content into a bitmap sized from the pattern's width and
        /// height in user units, then wraps it in a TextureBrush. The brush is offset by the
        /// pattern position, then moved by the pattern's transform and the element's transform.
        /// </summary>
        public TextureBrush GetPatternBrushUS(SvgPattern pattern, SvgElement element)
        {
            // Called before the bitmap is drawn, so the Elements drawn below are the ones present
            // after this call.
            pattern.CopyElementsFromXLink();

            RectangleF bounds = element.GetBounds();
            float itemWidth = pattern.Width;
            float itemHeight = pattern.Height;

            // Width and height are truncated to whole pixels; a size below 1 makes the Bitmap
            // constructor throw.
            Bitmap bmp = new Bitmap((int)itemWidth, (int)itemHeight);
            Graphics gBmp = Graphics.FromImage(bmp);
            IGraphics rGdi = new GdiGraphics(gBmp);
            rGdi.SmoothingMode = SmoothingMode.AntiAlias;

            RectangleF patternRect = pattern.ViewBox;
            if (!patternRect.IsEmpty)
            {
                Matrix patternTransform = new Matrix();
                float coefX = pattern.Width / patternRect.Width;
                float coefY = pattern.Height / patternRect.Height;
                patternTransform.Scale(coefX, coefY);
                // The translation is prepended, so content is shifted by the viewBox origin and
                // then scaled. With viewBox (10,10,20,20) on a 40x40 tile, (10,10) maps to (0,0)
                // and (30,30) maps to (40,40).
                patternTransform.Translate(-patternRect.X, -patternRect.Y);
                rGdi.MultiplyTransform(patternTransform, MatrixOrder.Prepend);
            }

            // Each child is drawn with the bounds of the element being filled, which
            // DrawPatternElement uses for bounding-box content units.
            for (int i = 0, k = pattern.Elements.Count; i < k; ++i)
            {
                DrawPatternElement(pattern, pattern.Elements[i], bounds, rGdi);
            }
            rGdi.Dispose();

            TextureBrush textureele = new TextureBrush(bmp);
            bmp.Dispose();
            // The offset is applied first, then the pattern transform, then the element transform,
            // each appended in turn.
            textureele.TranslateTransform(pattern.X, pattern.Y);

            Matrix m2 = TransformParser.GetTransform(pattern, true, false);
            textureele.MultiplyTransform(m2, MatrixOrder.Append);

            Matrix transform = textureele.Transform;
            Matrix cumulativeTransform = TransformParser.GetTransform(element, true, false);
            transform.Multiply(cumulativeTransform, MatrixOrder.Append);
            textureele.Transform = transform;
            transform.Dispose();

            return textureele;
        }

        /// <summary>
        /// Same as the user-space variant, except that the pattern's size and position are
        /// fractions of the element's bounds, and no viewBox scaling is applied to the bitmap.
        /// </summary>
        public TextureBrush GetPatternBrushOB(SvgPattern pattern, SvgElement element)
        {
            pattern.CopyElementsFromXLink();
            RectangleF bounds = element.GetBounds();
            // A width of 0.25 on bounds 200 wide gives a 50-pixel tile; a product below 1 makes
            // the Bitmap constructor throw.
            float itemWidth = pattern.Width * bounds.Width;
            float itemHeight = pattern.Height * bounds.Height;

            Bitmap bmp = new Bitmap((int)itemWidth, (int)itemHeight);
            Graphics gBmp = Graphics.FromImage(bmp);
            IGraphics rGdi = new GdiGraphics(gBmp);

            rGdi.SmoothingMode = SmoothingMode.AntiAlias;
            for (int i = 0, k = pattern.Elements.Count; i < k; ++i)
            {
                DrawPatternElement(pattern, pattern.Elements[i], bounds, rGdi);
            }
            rGdi.Dispose();

            TextureBrush textureele = new TextureBrush(bmp);
            bmp.Dispose();
            // The tile origin is the bounds corner plus the pattern position scaled by the bounds
            // size.
            textureele.TranslateTransform(bounds.X + bounds.Width * pattern.X, bounds.Y + bounds.Height * pattern.Y);

            Matrix m2 = TransformParser.GetTransform(pattern, true, false);
            textureele.MultiplyTransform(m2, MatrixOrder.Append);

            Matrix transform = textureele.Transform;
            Matrix cumulativeTransform = TransformParser.GetTransform(element, true, false);
            transform.Multiply(cumulativeTransform, MatrixOrder.Append);
            textureele.Transform = transform;
            transform.Dispose();

            return textureele;
        }

        /// <summary>
        /// Draws one pattern child into the tile. Containers recurse into their children, and text
        /// and other path-less elements go straight to DrawElement. Paths may be scaled for
        /// bounding-box content units and are restored after drawing.
        /// </summary>
        private void DrawPatternElement(SvgPattern pattern, SvgElement element, RectangleF bounds, IGraphics graphics)
        {
            if (element is SvgContainer)
            {
                for (int j = 0, k = ((SvgContainer)element).Elements.Count; j < k; ++j)
                {
                    DrawPatternElement(pattern, ((SvgContainer)element).Elements[j], bounds, graphics);
                }
                return;
            }

            if (element.Path == null)
            {
                DrawElement(graphics, element);
                return;
            }
            // The clone is taken before any scaling, so the element's geometry can be put back
            // after drawing.
            GraphicsPath oldpath = (GraphicsPath)element.Path.Clone();
            if (pattern.PatternContentUnits == "objectBoundingBox")
            {
                // Content units are scaled by the bounds only when there is no viewBox; a viewBox
                // already scales the tile in GetPatternBrushUS.
                if (pattern.ViewBox.IsEmpty)
                {
                    // Scales the path in place with no offset: with bounds 200x100, the point
                    // (0.5,0.5) becomes (100,50) in tile pixels.
                    element.Path.Transform(new Matrix(bounds.Width, 0, 0,
                        bounds.Height, 0, 0));
                }
            }

            DrawElement(graphics, element);

            // The element keeps the unscaled clone as its Path, so later draws see the original
            // geometry.
            element.Path = oldpath;
        }
    }
}
