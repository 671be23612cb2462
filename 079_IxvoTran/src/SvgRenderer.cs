/*
 * Renders a parsed SVG document onto an IGraphics surface and builds the GDI+ brushes for its
 * radial gradients, linear gradients and patterns. Draw walks the visible elements and hands each
 * to DrawElement. DrawElement sends text to a text layout renderer created per Draw call, images
 * to their own drawing, and anything with a path through RenderPath, once for the shape and once
 * for each of its markers. The gradient and pattern factories pick a variant from a units string
 * and chain the gradient, bounding-box and element transforms into the brush transform. For radial
 * gradients, FlipGradient reworks the colour stops to emulate the spread method. Pattern brushes
 * render the pattern's children into a bitmap tile through the same DrawElement path, rescaling
 * each child's path and then restoring it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Collections;
using System.Collections.Generic;

using IxvoTran.Drawing;
using IxvoTran.Svg;

/// <summary>
/// Holds the document being drawn and the text renderer made by the latest Draw call. The brush
/// factories are public and read only the elements and gradients passed to them, plus labelRenderer
/// when pattern children include text.
/// </summary>
class SvgRenderer
{
	/// <summary>
	/// Document whose VisibleElements list Draw walks; set once by the constructor.
	/// </summary>
	private Svg svg;
	/// <summary>
	/// Assigned only in Draw, so DrawElement can route SvgText elements only after Draw has run on
	/// this instance; pattern tiles built through RenderPatternElement reach the same field.
	/// </summary>
	private TextLayoutRenderer labelRenderer;

	public SvgRenderer(Svg svg)
	{
		this.svg = svg;
	}

	/// <summary>
	/// Sets rendering quality on the target, then draws each element in list order, so later
	/// elements paint over earlier ones.
	/// </summary>
	public void Draw(IGraphics graphics)
	{
        // Path edges are antialiased, while text uses one-bit, grid-fitted glyphs with no
        // antialiasing.
        graphics.SmoothingMode = SmoothingMode.AntiAlias;
        graphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;

		// A fresh text renderer is built for every Draw call, bound to the same document.
		labelRenderer = new TextLayoutRenderer(svg);

		foreach(SvgElement element in svg.VisibleElements)
		{
			// The per-element Visible flag is checked again even though the list is named
			// VisibleElements; elements with it false are skipped.
			if (element.Visible)
            {
				DrawElement(graphics, element);
			}
		}
	}

	private void DrawElement(IGraphics graphics, SvgElement element)
	{
        // The type tests run in order: text first, then images, then anything with a Path. An
        // element matching none of these, with a null Path, draws nothing.
        if (element is SvgText)
		{
            labelRenderer.Draw(graphics, element);
		}
        else if (element is SvgImage)
        {
            ((SvgImage)element).DrawImage(graphics);
        }
		else if (element.Path != null)
		{
            // Fill and stroke run on a clone because RenderPath sets FillMode on the path it
            // receives, and this keeps the element's own path unchanged. The using block disposes
            // the clone after the markers are drawn.
            using (GraphicsPath clip = (GraphicsPath)element.Path.Clone())
            {
                RenderPath(graphics, element, clip, element.Pen);
                // Markers are drawn after the shape, so they sit on top of it. Each uses its own
                // path and pen, while the fill brush and fill rule come from marker.SvgMarker.
                foreach (GdiMarker marker in element.Markers)
                    RenderPath(graphics, marker.SvgMarker, marker.Path, marker.Pen);
            }
		}
	}

    /// <summary>
    /// Fills the path with the element's brush, then strokes it with the given pen. The pen is
    /// passed separately so markers can supply their own; a null path draws nothing.
    /// </summary>
    private void RenderPath(IGraphics graphics, SvgElement element, GraphicsPath clip, Pen pen)
    {
        if (clip != null)
        {
            // Fill with the color of the element
            if (element.Brush != null)
            {
				// Set the filling method
				if (element.FillRule == "evenodd")
                    clip.FillMode = FillMode.Alternate;
				else
					clip.FillMode = FillMode.Winding;

				// Fill outline
				try
				{
					// An OutOfMemoryException from the fill is swallowed, so the shape stays
					// unfilled and the stroke below still runs.
					graphics.FillPath(element.Brush, clip);
				}
					// Catch not enough memory exception
				catch(OutOfMemoryException)
				{}
			}

            // A null pen or a zero-width pen skips the stroke entirely.
            if (pen != null && pen.Width > 0.0f)
            {
                // Both clones are taken up front: oldStrokeTransform to restore the shared pen
                // afterwards, and transform to be modified.
                Matrix oldStrokeTransform = pen.Transform.Clone();
                Matrix transform = pen.Transform.Clone();
                if (element.NonScalingStroke)
                {
                    Matrix graphicsTransformInverted = new Matrix();
                    // Elements[0] and Elements[3] are the x and y scale of the graphics transform,
                    // and prepending their reciprocals cancels that scale for the stroke. For
                    // example, a canvas scaled by 4 gives a 0.25 pen scale, so a width-2 stroke
                    // stays 2 device units wide. Rotation and skew terms are not cancelled.
                    graphicsTransformInverted.Scale(1.0f / graphics.Transform.Elements[0], 1.0f / graphics.Transform.Elements[3]);
                    transform.Multiply(graphicsTransformInverted, MatrixOrder.Prepend);
                    // This changes the pen object that the element holds, which is why the
                    // transform is put back after stroking.
                    pen.Transform = transform;
                    graphicsTransformInverted.Dispose();
                }

                try
                {
                    // draw a fill
                    using (GraphicsPath strokePath = (GraphicsPath)clip.Clone())
                    {
                        // don't draw small dashes as strokes, it results in weird rendering
                        if (pen.Width * pen.Transform.Elements[0] > 1.0f)
                        {
                            // The effective width is the pen width times the pen's x scale. Above
                            // 1 (width 2 at scale 1 gives 2), the outline is widened into a region
                            // with flatness 0.1 and filled with the pen's brush. At or below 1
                            // (width 2 with a 0.25 non-scaling factor gives 0.5), the plain
                            // DrawPath below is used.
                            strokePath.Widen(pen, new Matrix(), 0.1f);
                            graphics.FillPath(pen.Brush, strokePath);
                        }
                        else
                        {
                            graphics.DrawPath(pen, strokePath);
                        }
                    }
                }
                catch (OutOfMemoryException)
                {
                }

                // Restores the pen's own transform, so the next draw of this element, or any other
                // user of the pen, starts from the unmodified value.
                if (element.NonScalingStroke)
                {
                    pen.Transform = oldStrokeTransform;
                    transform.Dispose();
                    oldStrokeTransform.Dispose();
                }
            }
        }
    }

	#region RADIAL GRADIENTS

	/// <summary>
	/// Builds a ColorBlend from the gradient stops with opacity applied, then hands it to one of
	/// two builders chosen by the units string. GradientColors and GradientOffsets are expected to
	/// have the same length.
	/// </summary>
	public PathGradientBrush CreateRadialGradientBrush(SvgElement elem, SvgRadialGradient grad)
	{
		ColorBlend colors = null;
        colors = new ColorBlend();

        // Element opacity wins when it differs from 1; otherwise fill opacity is used, so the two
        // are never multiplied together.
        float opacity = elem.Opacity != 1 ? elem.Opacity : elem.FillOpacity;

		if (opacity != 1)
		{
            Color[] newColors = new Color[grad.GradientColors.Length];
			for (int i = 0; i < grad.GradientColors.Length; i++)
			{
				// Each stop's alpha is scaled and truncated to int, for example opacity 0.5 on
				// alpha 255 gives 127; the RGB channels are kept.
				Color newC = Color.FromArgb(
						(int)(opacity * grad.GradientColors[i].A),
						grad.GradientColors[i]);
				newColors[i] = newC;
			}
			colors.Colors = newColors;
		}
		else colors.Colors = grad.GradientColors;

		colors.Positions = grad.GradientOffsets;

		// The exact string "userSpaceOnUse" routes to CreateBoundingBoxRadialBrush. Any other
		// value, including null, routes to CreateUserSpaceRadialBrush, which maps the gradient
		// through the element's bounding box.
		if (grad.GradientUnits == "userSpaceOnUse")
		{
			return CreateBoundingBoxRadialBrush(grad, colors, elem);
		}
		else
		{
			return CreateUserSpaceRadialBrush(grad, colors, elem);
		}
	}

	/// <summary>
	/// Builds a path gradient whose circle is given directly in the coordinates of the gradient's
	/// transform followed by the element's transform. It then grows the circle to cover the element
	/// bounds and remaps the stops for the spread method.
	/// </summary>
	public PathGradientBrush CreateBoundingBoxRadialBrush(SvgRadialGradient grad,
        ColorBlend colors, SvgElement elem)
	{
        RectangleF bbox = elem.GetBounds();

		// set up all the matrix stuff
		Matrix objectBBoxToUserSpace = TransformHelper.GetTransforms(elem, true, false);
		// The gradient's own transform is applied first, and the element's transform is appended
		// after it.
		Matrix gradTransform = TransformHelper.GetTransforms(grad, true, false);
		gradTransform.Multiply(objectBBoxToUserSpace, MatrixOrder.Append);

		PointF centerPoint = new PointF(grad.CX, grad.CY);
		PointF focus = new PointF(grad.FX, grad.FY);
		// The brush outline is the circle of radius R around (CX, CY), given as its bounding
		// square.
		PointF brushRectStart = new PointF(grad.CX-grad.R, grad.CY-grad.R);
		PointF brushRectEnd = new PointF(grad.CX+grad.R, grad.CY+grad.R);

		RectangleF brushRect = RectangleF.FromLTRB(
			brushRectStart.X,
			brushRectStart.Y,
			brushRectEnd.X,
			brushRectEnd.Y);

        GraphicsPath path = new GraphicsPath();
		path.AddEllipse(brushRect);

		// transform both the start point and the center point of the
		// gradient to user space
		PointF[] pts = {focus, centerPoint};
		// The centre and focus are moved with the same matrix as the ellipse, so they stay aligned
		// with it.
		gradTransform.TransformPoints(pts);
		focus = pts[0]; centerPoint = pts[1];
		path.Transform(gradTransform);
		// gradTransform is disposed here and cannot be reused after this point.
		gradTransform.Dispose();

		// scale the gradient to fill the bounding box
		RectangleF topLevel = path.GetBounds();
		// topLevel keeps the transformed bounds before fitting; FlipGradient compares it with the
		// fitted bounds to decide how far the stops must be spread.
		float scalingFactor = GeometryHelper.ComputeFitScale(path, bbox);

		Matrix tmp = new Matrix();
		// Matrix.Scale prepends by default, so points are scaled first and then shifted by -(X +
		// Width/2)(s - 1), which scales about the centre of topLevel. Example: with X 0, Width 10
		// and s 2 the shift is -5, so 5 stays at 5, 0 goes to -5 and 10 goes to 15.
		tmp.Translate(
			(-topLevel.Width/2 - topLevel.X)*(scalingFactor-1),
			(-topLevel.Height/2 - topLevel.Y)*(scalingFactor-1));
		tmp.Scale(scalingFactor, scalingFactor);
		path.Transform(tmp);
		tmp.Dispose();

		// newRect is the bounds of the fitted ellipse, centred where topLevel was.
		RectangleF newRect = path.GetBounds();

		// set the wrap mode
		switch(grad.SpreadMethod)
		{
			// Each spread method maps to a FlipGradient mode; any other value, including null,
			// falls through to "pad".
			case "reflect":
				colors = FlipGradient(colors, topLevel, newRect, bbox, "reflect");
				break;
			case "repeat":
				colors = FlipGradient(colors, topLevel, newRect, bbox, "repeat");
				break;
			default:
				colors = FlipGradient(colors, topLevel, newRect, bbox, "pad");
				break;
		}

		// finally, set up the path gradient brush
		PathGradientBrush grBrush = new PathGradientBrush(path);
		// The brush takes the fitted path, and its centre point is the transformed gradient
		// centre. The centre colour comes from the raw stop colours, not from the opacity-adjusted
		// blend.
		grBrush.CenterPoint = centerPoint;
		grBrush.CenterColor = grad.GradientColors[0];
		// At most the first 10 stop colours become surround colours, so 12 stops give 10. An empty
		// stop list fails at GradientColors[0] above.
		int length = (grad.GradientColors.Length > 10)?(10):(grad.GradientColors.Length);
        Color[] c = new Color[length];
		System.Array.Copy(grad.GradientColors, c, length);

		grBrush.SurroundColors = c;
		// InterpolationColors is set last, using the blend that FlipGradient returned.
		grBrush.InterpolationColors = colors;

		return grBrush;
	}

	/// <summary>
	/// Same as the builder above, except that gradient coordinates are fractions of the element's
	/// bounding box, so a bbox-to-user matrix sits between the gradient transform and the element
	/// transform.
	/// </summary>
	public PathGradientBrush CreateUserSpaceRadialBrush(
		SvgRadialGradient grad, ColorBlend colors, SvgElement elem)
	{
        RectangleF bbox = elem.GetBounds();
		float minX = bbox.Left;
		float maxX = bbox.Right;
		float minY = bbox.Top;
		float maxY = bbox.Bottom;

		// set up all the matrix stuff
        Matrix elementTransform = TransformHelper.GetTransforms(elem, true, false);
        // Maps the unit square onto the bounding box by scaling by its size and then moving to its
        // top-left corner. Example: bbox (10, 20, 100, 50) sends (0.5, 0.5) to (60, 45).
        Matrix objectBBoxToUserSpace =
            new Matrix(maxX-minX, 0, 0, maxY-minY, minX, minY);

		// Prepending puts the bbox mapping before the element transform. Appending below then puts
		// the gradient transform before both, so points go through gradient, then bbox, then
		// element.
		elementTransform.Multiply(objectBBoxToUserSpace, MatrixOrder.Prepend);
        Matrix gradTransform = TransformHelper.GetTransforms(grad, true, false);
		gradTransform.Multiply(elementTransform, MatrixOrder.Append);

		PointF focus = new PointF(grad.FX, grad.FY);
		PointF centerPoint = new PointF(grad.CX, grad.CY);
		// With CX = CY = R = 0.5 this circle fills the unit square, which the bbox mapping turns
		// into the ellipse inscribed in the element's bounds.
		PointF brushRectStart = new PointF(grad.CX-grad.R, grad.CY-grad.R);
		PointF brushRectEnd = new PointF(grad.CX+grad.R, grad.CY+grad.R);

		RectangleF brushRect = RectangleF.FromLTRB(
			brushRectStart.X,
			brushRectStart.Y,
			brushRectEnd.X,
			brushRectEnd.Y);

        GraphicsPath path = new GraphicsPath();
		path.AddEllipse(brushRect);

		// transform both the start point and the center point of the
		// gradient to user space
		PointF[] pts = {focus, centerPoint};
		gradTransform.TransformPoints(pts);
		focus = pts[0]; centerPoint = pts[1];
		path.Transform(gradTransform);
		gradTransform.Dispose();

		// scale the gradient to fill the bounding box
        RectangleF topLevel = path.GetBounds();
		// From here on, the fitting, spread handling and brush setup match
		// CreateBoundingBoxRadialBrush step for step.
		float scalingFactor = GeometryHelper.ComputeFitScale(path, bbox);

		Matrix tmp = new Matrix();
		tmp.Translate(
			(-topLevel.Width/2 - topLevel.X)*(scalingFactor-1),
			(-topLevel.Height/2 - topLevel.Y)*(scalingFactor-1));
		tmp.Scale(scalingFactor, scalingFactor);
		path.Transform(tmp);
		tmp.Dispose();

		RectangleF newRect = path.GetBounds();

		// set the wrap mode
		switch(grad.SpreadMethod)
		{
			case "reflect":
				colors = FlipGradient(colors, topLevel, newRect, bbox, "reflect");
				break;
			case "repeat":
				colors = FlipGradient(colors, topLevel, newRect, bbox, "repeat");
				break;
			default:
				colors = FlipGradient(colors, topLevel, newRect, bbox, "pad");
				break;
		}

		// finally, set up the path gradient brush
		PathGradientBrush grBrush = new PathGradientBrush(path);
		grBrush.CenterPoint = centerPoint;
		grBrush.CenterColor = grad.GradientColors[0];
		int length = (grad.GradientColors.Length > 10) ? (10) : (grad.GradientColors.Length);
        Color[] c = new Color[length];
		System.Array.Copy(grad.GradientColors, c, length);

		grBrush.SurroundColors = c;
		grBrush.InterpolationColors = colors;

		return grBrush;
	}

	/// <summary>
	/// Builds a new blend for the fitted ellipse by placing each original stop by its distance from
	/// the centre, measured against the fitted half-height. For "repeat" and "reflect", the stop
	/// pattern is laid down again along that radius. Stops go into a SortedList keyed by float
	/// position, so the result comes out in ascending order and the first colour placed at a given
	/// position wins.
	/// </summary>
	ColorBlend FlipGradient(ColorBlend colors, RectangleF topLevel,
		RectangleF newRect, RectangleF bbox, string flipMethod)
	{
		ColorBlend flippedBlend = new ColorBlend();
		// Keys are always passed as float via Convert.ToSingle, because the list's default
		// comparer compares boxed values and a float key cannot be compared with a double one.
		SortedList positionsAndColors = new SortedList();

		// Working on clones lets the reflect branch reverse the arrays without touching the
		// caller's blend.
		float[] oldPositions = (float[])colors.Positions.Clone();
		Color[] oldColors = (Color[])colors.Colors.Clone();

		float x2 = topLevel.X;
		float y2 = topLevel.Y;
		float height2 = topLevel.Height;
		float width2 = topLevel.Width;

		// startPoint2 is the centre of the unfitted bounds and stopPoint2 is the middle of its
		// bottom edge, so their distance is half its height; the same pair is built for the fitted
		// bounds below.
		PointF startPoint2 =
			new PointF(x2 + width2/2, y2 + height2/2);
		PointF stopPoint2 =
			new PointF(x2 + width2/2, y2 + height2);

		float x1 = newRect.X;
		float y1 = newRect.Y;
		float height1 = newRect.Height;
		float width1 = newRect.Width;

		PointF startPoint1 = new PointF(x1 + width1/2, y1 + height1/2);
		PointF stopPoint1 =  new PointF(x1 + width1/2, y1 + height1);

		PointF[] pts1 = {startPoint2, stopPoint2};
		PointF[] pts2 = {startPoint1, stopPoint1};

		// distance1 is half the fitted height and distance2 is half the unfitted height; pts1
		// holds the unfitted points and pts2 the fitted ones.
		float distance1 = (float)GeometryHelper.Distance(pts2[0], pts2[1]);
		float distance2 = (float)GeometryHelper.Distance(pts1[0], pts1[1]);

		// numRepeats is the ratio of fitted to unfitted height, so heights 40 and 20 give 2.
		float numRepeats = distance1 / distance2;

       // Different deposition of colors, spread method
		if (flipMethod == "repeat")
		{
			// progress along y-axis instead of x-axis
			for (int j = 0; j < numRepeats; j++)
			{
                PointF[] pts = new PointF[2];

				// Copy j starts j unfitted half-heights plus j units below the centre. With a
				// fractional ratio the loop runs one extra time, so 2.5 gives j = 0, 1 and 2.
				pts[0] = new PointF(pts1[0].X, pts1[0].Y + distance2*j + j);

                // move along flipped gradient until it passes initial gradient
                for (int i = 0; i < oldPositions.Length; i++)
                {
                    // Each stop is placed down its copy at offset times half the unfitted height,
                    // and its position is its distance from the centre divided by the fitted
                    // half-height. Example with half-heights 10 and 20 and stops 0 and 1: copy 0
                    // gives 0 and 0.5, and copy 1 gives 11/20 = 0.55 and 21/20 = 1.05.
                    PointF flipPoint = new PointF(pts[0].X, pts[0].Y + (height2/2)*oldPositions[i]);
                    double flipDistance = GeometryHelper.Distance(pts2[0], flipPoint);

                    // assuming colors in order
                    double flipPositionInLine = flipDistance/distance1; // T: normalized to [0, 1]
                    if (flipPositionInLine >= 0 && flipPositionInLine <= 1 && !positionsAndColors.ContainsKey(System.Convert.ToSingle(flipPositionInLine))) // T: F is key not saved
                    {
                        positionsAndColors.Add(System.Convert.ToSingle(flipPositionInLine), oldColors[i]);
                    }
                    // A stop past the fitted edge is clamped to 1, but only the first one to get
                    // there counts; in the example, 1.05 stores the colour of stop 1 at 1.0.
                    if (flipPositionInLine > 1 && !positionsAndColors.ContainsKey(1.0f)) // T: F is key not saved
                    {
                        positionsAndColors.Add(1.0f, oldColors[i]);
                    }
                }
			}

			// add start and stop positions
			if (!positionsAndColors.ContainsKey(0.0f))
				positionsAndColors.Add(0.0f, oldColors[0]);
			// The ends are filled in if nothing landed exactly on them: position 0 takes the first
			// colour and position 1 the last.
			if (!positionsAndColors.ContainsKey(1.0f))
				positionsAndColors.Add(1.0f, oldColors[oldColors.Length-1]);
		}

		// Reflect first builds one mirrored cycle of stops, then tiles that cycle the way repeat
		// does.
		if (flipMethod == "reflect")
		{

			int numItems = 0;

			// Two stops give three items (p0, p1, p0); otherwise n stops give 2n - 2, so stops 0,
			// 0.5, 1 become 0, 0.5, 1, 0.5.
			if (oldPositions.Length == 2)
				numItems = 3;
			else
				numItems = oldPositions.Length + (oldPositions.Length - 2);

			float[] newPositions = new float[numItems];
            Color[] newColors = new Color[numItems];

			float[] positions = new float[numItems];
            Array.Copy(oldPositions, 0, positions, 0, oldPositions.Length);

			// Reversing the clone and skipping its first entry appends the stops backwards without
			// repeating the last one.
			Array.Reverse(oldPositions);
			Array.Copy(oldPositions, 1, positions, oldPositions.Length,
				numItems - oldPositions.Length);

			// distances between normalized [0,1] positions, normalize again
			float[] distances = new float[numItems-1];
			// Step lengths are absolute differences, and the multiply by 10 here cancels the
			// divide by 10 below. newPositions is therefore a running sum, so 0, 0.5, 1, 0.5 gives
			// 0, 0.5, 1, 1.5.
			for (int i = 0; i < numItems-1; i++)
				distances[i] =
					System.Convert.ToSingle(System.Math.Abs((positions[i+1]-positions[i])*10));

			newPositions[0] = 0;
			for (int i = 1; i < positions.Length; i++)
			{
				newPositions[i] = newPositions[i-1] + distances[i-1]/10;
			}

			// Colours are mirrored the same way, so each new position keeps its colour; after the
			// Reverse, oldColors[0] is the last original colour.
			Array.Copy(oldColors, 0, newColors, 0, oldColors.Length);
			Array.Reverse(oldColors);
			Array.Copy(oldColors, 1, newColors, oldColors.Length,
				numItems - oldColors.Length);

			// distance2 becomes the length of one mirrored cycle in unfitted units, and numRepeats
			// becomes the whole number of cycles that fit, rounded down. If none fit, the loop
			// below adds nothing and only the end colours are set.
			distance2 *= newPositions[newPositions.Length-1];
			numRepeats = System.Convert.ToSingle(
				System.Math.Floor(distance1 / distance2));

			int newColorIndex = 0;
			for (int j=0; j<numRepeats; j++)
			{
                // pts starts zeroed, so endStopDist is half the unfitted height times the gap
                // between the first two new positions.
                PointF[] pts = new PointF[2];

                // Reflect after applying and end stop
				double endStopDist = GeometryHelper.Distance(
					new PointF(pts[0].X, pts[0].Y+(height2/2)*newPositions[0]),
					new PointF(pts[0].X, pts[0].Y+(height2/2)*newPositions[1]));
				float endStopScalingFactor = System.Convert.ToSingle(endStopDist);

				// Cycle k is placed k cycle lengths plus k times endStopScalingFactor times
				// newPositions[1] below the centre.
				pts[0] = new PointF(pts1[0].X,
					pts1[0].Y + distance2*newColorIndex + newColorIndex*endStopScalingFactor*newPositions[1]);
				newColorIndex++;

				// Assume colors in order
                for (int i = 0; i < newPositions.Length; i++)
                {
                    PointF flipPoint = new PointF(pts[0].X, pts[0].Y + (height2/2) * newPositions[i]);
                    double flipDistance = GeometryHelper.Distance(pts2[0], flipPoint);

                    // Positions are rounded to four decimals before being used as keys, so
                    // near-equal positions from adjacent cycles merge and the first one is kept.
                    double flipPositionInLine =
						System.Math.Round(flipDistance/distance1, 4);  //T: normalized to [0,1]
                    if (flipPositionInLine >= 0 && flipPositionInLine <= 1 && !positionsAndColors.ContainsKey(System.Convert.ToSingle(flipPositionInLine))) // T: F is key not saved
                    {
                        positionsAndColors.Add(System.Convert.ToSingle(flipPositionInLine), newColors[i]);
                    }
                    if (flipPositionInLine > 1 && !positionsAndColors.ContainsKey(1.0f))
                    {
                        positionsAndColors.Add(1.0f, newColors[i]);
                    }
                }
			}

			// Because oldColors was reversed above, key 0 gets the original last colour and key 1
			// gets the original first colour.
			if (!positionsAndColors.ContainsKey(0.0f))
				positionsAndColors.Add(0.0f, oldColors[0]);
			if (!positionsAndColors.ContainsKey(1.0f))
				positionsAndColors.Add(1.0f, oldColors[oldColors.Length-1]);
		}

		// Pad places each stop once, from the centre outward; with half-heights 10 and 20, stops 0
		// and 1 land at 0 and 0.5.
		if (flipMethod == "pad")
		{
            for (int i = 0; i < oldPositions.Length; i++)
            {
                PointF flipPoint = new PointF(pts1[0].X, pts1[0].Y + (height2/2)*oldPositions[i]);
                double flipDistance = GeometryHelper.Distance(pts2[0], flipPoint);

                // assuming colors in order
                double flipPositionInLine = flipDistance/distance1; // T: normalized to [0, 1]
                if (flipPositionInLine >= 0 && flipPositionInLine <= 1 && !positionsAndColors.ContainsKey(System.Convert.ToSingle(flipPositionInLine))) // T: F is key not saved
                {
                    positionsAndColors.Add(System.Convert.ToSingle(flipPositionInLine), oldColors[i]);
                }
            }

			// add start and stop positions
			if (!positionsAndColors.ContainsKey(0.0f))
				positionsAndColors.Add(0.0f, oldColors[0]);
			// Key 1 repeats the colour at the highest position present, so the area beyond the
			// last stop keeps that colour; in the example, 1.0 gets stop 1's colour.
			if (!positionsAndColors.ContainsKey(1.0f))
				positionsAndColors.Add(1.0f, positionsAndColors.GetByIndex(positionsAndColors.Count - 1));
		}

		// SortedList enumerates in key order, so both arrays come out sorted by position; a
		// flipMethod other than the three names leaves the list empty and yields an empty blend.
		float[] posArray = new float[positionsAndColors.Count];
		Color[] colArray = new Color[positionsAndColors.Count];

		int iter = 0;
		foreach (DictionaryEntry pair in positionsAndColors)
		{
			posArray[iter] = (float)pair.Key;
			colArray[iter] = (Color)pair.Value;
			iter++;
		}

		flippedBlend.Positions = posArray;
		flippedBlend.Colors = colArray;

		return flippedBlend;
	}

	#endregion // RADIAL GRADIENTS

	#region LINEAR GRADIENTS

    /// <summary>
    /// This method creates and returns a linear gradient brush for the specified element and gradient
    /// </summary>
    /// <param name="elem">The element for which the brush is created</param>
    /// <param name="grad">The gradient to use for the brush</param>
    /// <returns>The created linear gradient brush</returns>
    public LinearGradientBrush CreateLinearGradientBrush(SvgElement elem, SvgLinearGradient grad)
    {
        ColorBlend colors = null;

        colors = new ColorBlend();

        float opacity = elem.Opacity != 1 ? elem.Opacity : elem.FillOpacity;

        if (opacity != 1)
        {
            Color[] newColors = new Color[grad.GradientColors.Length];
            for (int i = 0; i < grad.GradientColors.Length; i++)
            {
                Color newC = Color.FromArgb(
                    (int)(opacity * grad.GradientColors[i].A),
                    grad.GradientColors[i]);
                newColors[i] = newC;
            }
            colors.Colors = newColors;
        }
        else colors.Colors = grad.GradientColors;

        colors.Positions = grad.GradientOffsets;

        // Same opacity and routing rules as the radial builder: "userSpaceOnUse" goes to
        // CreateBoundingBoxLinearBrush, and anything else goes to CreateUserSpaceLinearBrush.
        if (grad.GradientUnits == "userSpaceOnUse")
        {
            return CreateBoundingBoxLinearBrush(grad, colors, elem);
        }
        else
        {
            return CreateUserSpaceLinearBrush(grad, colors, elem);
        }
    }

    /// <summary>
    /// Get the linear gradient brush whose coordinates are relative to the element's bounding box
    /// </summary>
    /// <param name="grad">The gradient from which the gradient brush is created</param>
    /// <param name="colors">The colors for the brush</param>
    /// <param name="elem">Element to which the brush will be applied</param>
    /// <returns>The created brush</returns>
    public LinearGradientBrush CreateUserSpaceLinearBrush(SvgLinearGradient grad, ColorBlend colors, SvgElement elem)
    {
        // The element bounds are the target onto which the unit gradient coordinates are mapped.
        RectangleF bbox = elem.GetBounds();
        float minX = bbox.Left;
        float maxX = bbox.Right;
        float minY = bbox.Top;
        float maxY = bbox.Bottom;

        //keeping all the matrix stuff
        if (System.Math.Abs(maxX - minX) < float.Epsilon)
        {
            // A zero-width bounds is replaced by the range 0 to 1, so the bbox matrix keeps a
            // non-zero scale on that axis; the height check below does the same.
            minX = 0.0f;
            maxX = 1.0f;
        }

        if (System.Math.Abs(maxY - minY) < float.Epsilon)
        {
            minY = 0.0f;
            maxY = 1.0f;
        }
        // Scales by the bbox size and then moves to its corner. It is appended after the
        // gradient's own transform, so points go through gradient, then bbox.
        Matrix objectBBoxToUserSpace =
            new Matrix(maxX - minX, 0, 0, maxY - minY, minX, minY);

        Matrix gradTransform = TransformHelper.GetTransforms(grad, true, false);
        gradTransform.Multiply(objectBBoxToUserSpace, MatrixOrder.Append);

        // linear gradient sometimes crashes if coordinates have too many decimals
        float startX = (float)System.Math.Round(grad.X1, 5, System.MidpointRounding.AwayFromZero);
        // All four coordinates are rounded half away from zero to 5 decimals, so 0.1234567 becomes
        // 0.12346.
        float startY = (float)System.Math.Round(grad.Y1, 5, System.MidpointRounding.AwayFromZero);
        float stopX = (float)System.Math.Round(grad.X2, 5, System.MidpointRounding.AwayFromZero);
        float stopY = (float)System.Math.Round(grad.Y2, 5, System.MidpointRounding.AwayFromZero);

        // if start and stop points are the same, fill with the last color
        if (System.Math.Abs(startX - stopX) < float.Epsilon && System.Math.Abs(startY - stopY) < float.Epsilon)
        {
            // Coincident start and stop points define no direction, so a solid brush of the last
            // stop colour is returned; its unit line does not matter because both colours are the
            // same.
            return new LinearGradientBrush(
                new PointF(0, 0),
                new PointF(1, 1),
                colors.Colors[colors.Colors.Length - 1],
                colors.Colors[colors.Colors.Length - 1]);
        }

        // These two colours only seed the constructor and are replaced by InterpolationColors at
        // the end; black is used when fewer than two stops exist.
        Color fromColor = Color.Black;
        Color toColor = Color.Black;

        if (grad.GradientColors.Length > 0)
        {
            fromColor = grad.GradientColors[0];
        }

        if (grad.GradientColors.Length > 1)
        {
            toColor = grad.GradientColors[1];
        }

        LinearGradientBrush linGrBrush = new LinearGradientBrush(
            new PointF(startX, startY),
            new PointF(stopX, stopY),
            fromColor,
            toColor);

        // Brush.Transform returns a copy, so the product is assigned back and the copy is
        // disposed.
        Matrix LinGrBrushTransform = linGrBrush.Transform;
        LinGrBrushTransform.Multiply(gradTransform, MatrixOrder.Append);

        // transform the gradient from gradient to user space
        linGrBrush.Transform = LinGrBrushTransform;
        LinGrBrushTransform.Dispose();

        // set the wrap mode
        switch (grad.SpreadMethod)
        {
            // reflect mirrors the tiles, while repeat and every other value tile plainly; in pad
            // mode this brush is replaced below.
            case "reflect":
                linGrBrush.WrapMode = WrapMode.TileFlipXY;
                break;
            case "repeat":
                linGrBrush.WrapMode = WrapMode.Tile;
                break;
            default:
                linGrBrush.WrapMode = WrapMode.Tile;
                break;
        }

        //setting up colors blend
        ColorBlend paddedBlend = new ColorBlend();

        // pad: stretch the gradient so that its end colors fill the rest of the area
        if (grad.SpreadMethod != "reflect" && grad.SpreadMethod != "repeat")
        {
            float distance1 = 0f;
            float angle1 = 0f;
            // Converts the gradient line to a length and angle, rounds the length to a whole
            // number (2.6 becomes 3), and rebuilds the end point from the start on the same angle.
            GeometryHelper.ToPolar(new PointF(startX, startY), new PointF(stopX, stopY), ref distance1, ref angle1);

            // rounding can fix image corruption on some systems
            distance1 = (float)System.Math.Round(distance1);

            // recompute the end point from the rounded distance
            PointF newEnd = PointF.Empty;
            GeometryHelper.FromPolar(new PointF(startX, startY), distance1, angle1, ref newEnd);
            stopX = newEnd.X;
            stopY = newEnd.Y;

            // gradientBox is the box spanned by the line, made positive-sized below, so start (1,
            // 1) to stop (0, 0) gives X 0 and Width 1.
            RectangleF gradientBox = new RectangleF(startX,
                startY,
                stopX - startX,
                stopY - startY);

            if (gradientBox.Width < 0)
            {
                gradientBox.X += gradientBox.Width;
                gradientBox.Width = -gradientBox.Width;
            }
            if (gradientBox.Height < 0)
            {
                gradientBox.Y += gradientBox.Height;
                gradientBox.Height = -gradientBox.Height;
            }

            RectangleF unit = new RectangleF(0, 0, 1, 1);

            // The box is joined with the unit square, then inflated by its height on x and its
            // width on y, so it reaches well past both; a union of (0, 0, 1, 1) becomes (-1, -1,
            // 3, 3).
            RectangleF biggerGradBox = RectangleF.Union(gradientBox, unit);
            biggerGradBox.Inflate(biggerGradBox.Height, biggerGradBox.Width);

            // set up corners
            PointF[] sides ={
				new PointF(biggerGradBox.Left, biggerGradBox.Top),
				new PointF(biggerGradBox.Right, biggerGradBox.Top),
				new PointF(biggerGradBox.Right, biggerGradBox.Bottom),
				new PointF(biggerGradBox.Left, biggerGradBox.Bottom)};

            PointF startPoint = new PointF(startX, startY);
            PointF stopPoint = new PointF(stopX, stopY);

            PointF[] pts = new PointF[sides.Length];

            //find where gradLine Intersects with bounding trapezoid of unit obj
            for (int i = 0; i < pts.Length; i++)
            {
                // Each side of the inflated box, taken from one corner to the next, is intersected
                // with the gradient line.
                pts[i] = GeometryHelper.LineIntersection(sides[i], sides[(i + 1) % sides.Length], startPoint, stopPoint);
            }

            // find out point on bounding trapezoid nearest to gradientstop and farthest
            var sortedPts = new System.Collections.Generic.List<PointF>(pts);

            // Intersections are ordered along Y when the first two share an X, and along X
            // otherwise; the two inner entries are taken as where the line enters and leaves the
            // box.
            if (pts[0].X == pts[1].X)
            {
                sortedPts.Sort((x, y) => x.Y.CompareTo(y.Y));
            }
            else
            {
                sortedPts.Sort((x, y) => x.X.CompareTo(y.X));
            }

            PointF mid = sortedPts[1];
            PointF stop = sortedPts[2];
            // When sorted entry 1 has X equal to float.MinValue, the next two entries are used
            // instead.
            if (mid.X == float.MinValue) //just in case
            {
                mid = sortedPts[2];
                stop = sortedPts[3];
            }

            // gradient needs to be in the right order for right result
            if (startPoint.X > stopPoint.X && mid.X < stop.X)
            {
                PointF temp = stop;
                stop = mid;
                mid = temp;
            }

            if (startPoint.Y > stopPoint.Y && mid.Y < stop.Y)
            {
                PointF temp = stop;
                stop = mid;
                mid = temp;
            }

            // we have 3 segments, calculate their length to determine new offsets
            float segm1 = (float)GeometryHelper.Distance(mid, startPoint);
            float segm2 = (float)GeometryHelper.Distance(startPoint, stopPoint);
            float segm3 = (float)GeometryHelper.Distance(stopPoint, stop);

            float distSum = segm1 + segm2 + segm3;

            //but we also need to add two more offsets
            paddedBlend.Colors = new Color[colors.Colors.Length + 2];

            for (int i = 0; i < colors.Colors.Length; i++)
            {
                paddedBlend.Colors[i + 1] = colors.Colors[i];
            }

            paddedBlend.Colors[0] = colors.Colors[0];
            paddedBlend.Colors[paddedBlend.Colors.Length - 1] =
                colors.Colors[colors.Colors.Length - 1];

            paddedBlend.Positions = new float[colors.Positions.Length + 2];
            paddedBlend.Positions[0] = 0.0f;
            paddedBlend.Positions[paddedBlend.Positions.Length - 1] = 1.0f;

            for (int i = 0; i < colors.Positions.Length; i++)
            {
                // Each stop is remapped onto the longer line as (offset * segm2 + segm1) / total.
                // With segments 1, 2 and 1, offsets 0 and 1 move to 0.25 and 0.75, and the added
                // entries at 0 and 1 repeat the end colours out to the box edges.
                paddedBlend.Positions[i + 1] =
                    ((colors.Positions[i] * segm2) + segm1) / distSum;
            }

            // fix stuff from above so the linear gradient works
            mid.X = (float)System.Math.Round(mid.X, 5, System.MidpointRounding.AwayFromZero);
            mid.Y = (float)System.Math.Round(mid.Y, 5, System.MidpointRounding.AwayFromZero);
            stop.X = (float)System.Math.Round(stop.X, 5, System.MidpointRounding.AwayFromZero);
            stop.Y = (float)System.Math.Round(stop.Y, 5, System.MidpointRounding.AwayFromZero);

            // The replacement brush runs from edge to edge, and its colours are left empty because
            // the padded blend supplies them.
            linGrBrush = new LinearGradientBrush(mid, stop, Color.Empty, Color.Empty);

            LinGrBrushTransform = linGrBrush.Transform;
            // The new brush gets the same gradient and bbox transform as the first one.
            LinGrBrushTransform.Multiply(gradTransform, MatrixOrder.Append);
            linGrBrush.Transform = LinGrBrushTransform;
            LinGrBrushTransform.Dispose();

            // set new colors
            colors = paddedBlend;
        }

        // finally, transform this gradient to object's space
        // and set up the colors
        Matrix tfm1 = linGrBrush.Transform;
        // The element's transform is appended last, after the gradient and bbox mapping.
        Matrix tfm2 = TransformHelper.GetTransforms(elem, true, false);
        tfm1.Multiply(tfm2, MatrixOrder.Append);
        linGrBrush.Transform = tfm1;
        tfm1.Dispose();

        // In reflect and repeat modes this is the stop blend passed in; in pad mode it is the
        // padded one.
        linGrBrush.InterpolationColors = colors;
        return linGrBrush;
    }

    /// <summary>
    /// Get the linear gradient brush whose coordinates are given in user space
    /// </summary>
    /// <param name="grad">The gradient from which the gradient brush is created</param>
    /// <param name="colors">The colors for the brush</param>
    /// <param name="elem">Element to which the brush will be applied</param>
    /// <returns>The created brush</returns>
    public LinearGradientBrush CreateBoundingBoxLinearBrush(SvgLinearGradient grad, ColorBlend colors, SvgElement elem)
    {
        // Gradient coordinates are used as they are, without a bbox mapping; the bounds only size
        // the padding box below.
        RectangleF bbox = elem.GetBounds();

        // Keeping all the matrix stuff
        Matrix gradTransform = TransformHelper.GetTransforms(grad, true, false);

        // fix linear gradient so it doesn't crash
        float startX = (float)System.Math.Round(grad.X1, 5, System.MidpointRounding.AwayFromZero);
        float startY = (float)System.Math.Round(grad.Y1, 5, System.MidpointRounding.AwayFromZero);
        float stopX = (float)System.Math.Round(grad.X2, 5, System.MidpointRounding.AwayFromZero);
        float stopY = (float)System.Math.Round(grad.Y2, 5, System.MidpointRounding.AwayFromZero);

        // if start and stop positions are the same, fill with the last color
        if (System.Math.Abs(startX - stopX) < float.Epsilon && System.Math.Abs(startY - stopY) < float.Epsilon)
        {
            return new LinearGradientBrush(
                new PointF(0, 0),
                new PointF(1, 1),
                colors.Colors[colors.Colors.Length - 1],
                colors.Colors[colors.Colors.Length - 1]);
        }

        Color fromColor = Color.Black;
        Color toColor = Color.Black;

        if (grad.GradientColors.Length > 0)
        {
            fromColor = grad.GradientColors[0];
        }

        if (grad.GradientColors.Length > 1)
        {
            toColor = grad.GradientColors[1];
        }

        LinearGradientBrush linGrBrush = new LinearGradientBrush(
            new PointF(startX, startY),
            new PointF(stopX, stopY),
            fromColor,
            toColor);

        Matrix LinGrBrushTransform = linGrBrush.Transform;
        LinGrBrushTransform.Multiply(gradTransform, MatrixOrder.Append);
        linGrBrush.Transform = LinGrBrushTransform;
        LinGrBrushTransform.Dispose();

        // set the wrap mode
        switch (grad.SpreadMethod)
        {
            case "reflect":
                linGrBrush.WrapMode = WrapMode.TileFlipXY;
                break;
            case "repeat":
                linGrBrush.WrapMode = WrapMode.Tile;
                break;
            default:
                linGrBrush.WrapMode = WrapMode.Tile;
                break;
        }

        // pad: stretch the gradient so that its end colors fill the rest of the area
        if (grad.SpreadMethod != "reflect" && grad.SpreadMethod != "repeat")
        {
            float distance1 = 0f;
            float angle1 = 0f;
            GeometryHelper.ToPolar(new PointF(startX, startY), new PointF(stopX, stopY), ref distance1, ref angle1);
            distance1 = (float)System.Math.Round(distance1);

            // recompute the end point from the rounded distance
            PointF newEnd = PointF.Empty;
            GeometryHelper.FromPolar(new PointF(startX, startY), distance1, angle1, ref newEnd);
            stopX = newEnd.X;
            stopY = newEnd.Y;

            RectangleF gradientBox = new RectangleF(startX,
                startY,
                stopX - startX,
                stopY - startY);

            if (gradientBox.Width < 0)
            {
                gradientBox.X += gradientBox.Width;
                gradientBox.Width = -gradientBox.Width;
            }
            if (gradientBox.Height < 0)
            {
                gradientBox.Y += gradientBox.Height;
                gradientBox.Height = -gradientBox.Height;
            }

            // Unlike the unit-square variant, the padding box joins the gradient box with the
            // element bounds, and mid and stop are not rounded before the new brush is built.
            RectangleF unit = bbox;
            RectangleF biggerBbox = RectangleF.Union(gradientBox, unit);
            biggerBbox.Inflate(biggerBbox.Height, biggerBbox.Width);

            PointF[] bbSides ={
				new PointF(biggerBbox.Left, biggerBbox.Top),
				new PointF(biggerBbox.Right, biggerBbox.Top),
				new PointF(biggerBbox.Right, biggerBbox.Bottom),
				new PointF(biggerBbox.Left, biggerBbox.Bottom)};

            PointF start2 = new PointF(startX, startY);
            PointF stop2 = new PointF(stopX, stopY);

            PointF[] pts = new PointF[bbSides.Length];

            for (int i = 0; i < pts.Length; i++)
            {
                // The side intersection, ordering and swap steps here match
                // CreateUserSpaceLinearBrush.
                pts[i] = GeometryHelper.LineIntersection(bbSides[i], bbSides[(i + 1) % bbSides.Length], start2, stop2);
            }
            var sortedPts = new System.Collections.Generic.List<PointF>(pts);

            if (pts[0].X == pts[1].X)
            {
                sortedPts.Sort((x, y) => x.Y.CompareTo(y.Y));
            }
            else
            {
                sortedPts.Sort((x, y) => x.X.CompareTo(y.X));
            }

            PointF mid = sortedPts[1];
            PointF stop = sortedPts[2];
            if (mid.X == float.MinValue) //just in case
            {
                mid = sortedPts[2];
                stop = sortedPts[3];
            }

            // gradient needs to be in the right order
            if (start2.X > stop2.X && mid.X < stop.X)
            {
                PointF temp = stop;
                stop = mid;
                mid = temp;
            }

            if (start2.Y > stop2.Y && mid.Y < stop.Y)
            {
                PointF temp = stop;
                stop = mid;
                mid = temp;
            }

            // we have 3 segments, get their length to determine new offsets
            float segm1 = (float)GeometryHelper.Distance(mid, start2);
            float segm2 = (float)GeometryHelper.Distance(start2, stop2);
            float segm3 = (float)GeometryHelper.Distance(stop2, stop);

            float distSum = segm1 + segm2 + segm3;

            //but also need to add two more offsets
            ColorBlend paddedBlend = new ColorBlend();
            paddedBlend.Colors = new Color[colors.Colors.Length + 2];

            for (int i = 0; i < colors.Colors.Length; i++)
            {
                paddedBlend.Colors[i + 1] = colors.Colors[i];
            }

            paddedBlend.Colors[0] = colors.Colors[0];
            paddedBlend.Colors[paddedBlend.Colors.Length - 1] =
                colors.Colors[colors.Colors.Length - 1];

            paddedBlend.Positions = new float[colors.Positions.Length + 2];
            paddedBlend.Positions[0] = 0.0f;
            paddedBlend.Positions[paddedBlend.Positions.Length - 1] = 1.0f;

            for (int i = 0; i < colors.Positions.Length; i++)
            {
                paddedBlend.Positions[i + 1] =
                    ((colors.Positions[i] * segm2) + segm1) / distSum;
            }

            linGrBrush = new LinearGradientBrush(mid, stop, Color.Empty, Color.Empty);

            LinGrBrushTransform = linGrBrush.Transform;
            LinGrBrushTransform.Multiply(gradTransform, MatrixOrder.Append);
            linGrBrush.Transform = LinGrBrushTransform;
            LinGrBrushTransform.Dispose();

            colors = paddedBlend;
        }

        // finally, transform this gradient to object's space
        // and set the colors
        Matrix tfm1 = linGrBrush.Transform;
        Matrix tfm2 = TransformHelper.GetTransforms(elem, true, false);
        tfm1.Multiply(tfm2, MatrixOrder.Append);
        linGrBrush.Transform = tfm1;
        tfm1.Dispose();

        linGrBrush.InterpolationColors = colors;
        return linGrBrush;
    }

    #endregion // LINEAR GRADIENTS

    #region PATTERNS

    public TextureBrush CreatePatternBrush(SvgElement elem, SvgPattern pattern)
	{
		// The exact string "userSpaceOnUse" selects CreateBoundingBoxPatternBrush; any other value
		// selects CreateUserSpacePatternBrush, which sizes the tile from the element bounds.
		if (pattern.PatternUnits == "userSpaceOnUse")
		{
			return CreateBoundingBoxPatternBrush(pattern, elem);
		}
		else
		{
			return CreateUserSpacePatternBrush(pattern, elem);
		}
	}

	/// <summary>
	/// Renders one tile, sized directly by the pattern's Width and Height, into a bitmap and wraps
	/// it in a texture brush placed at the pattern's X and Y.
	/// </summary>
	public TextureBrush CreateBoundingBoxPatternBrush(SvgPattern pattern, SvgElement elem)
	{
		// if the pattern uses xlink, check whether to copy
		// children and attributes from referenced pattern
		pattern.CopyElementsFromXLink();

		RectangleF elemBBox = elem.GetBounds();
		float tileWidth = pattern.Width;
		float tileHeight = pattern.Height;

		// Sizes are truncated to whole pixels, so 10.7 gives 10; a size that truncates to 0 makes
		// the Bitmap constructor throw.
		Bitmap bmp = new Bitmap((int)tileWidth, (int)tileHeight);

		Graphics gBmp = Graphics.FromImage(bmp);
		GdiGraphics newGraphics = new GdiGraphics(gBmp);

		newGraphics.SmoothingMode = SmoothingMode.AntiAlias;

		// apply the transformations from the viewbox
		// to the tile graphics
		RectangleF viewRect = pattern.ViewBox;
		// A non-empty viewBox maps its own rectangle onto the tile. Scale and Translate both
		// prepend, so points are shifted by minus the viewBox origin first and then scaled.
		// Example: viewBox (10, 10, 50, 50) on a 100-unit tile gives scale 2, sending (10, 10) to
		// (0, 0) and (60, 60) to (100, 100).
		if (!viewRect.IsEmpty)
		{
			Matrix m = new Matrix();
			float scaleX = pattern.Width / viewRect.Width;
			float scaleY = pattern.Height / viewRect.Height;
			m.Scale(scaleX, scaleY);
			m.Translate(-viewRect.X, -viewRect.Y);
			newGraphics.MultiplyTransform(m, MatrixOrder.Prepend);
		}

		// Render all elements from the pattern to the bitmap
		int size = pattern.Elements.Count;
		// Each top-level child goes through RenderPatternElement, which recurses into containers
		// and draws leaves with the same DrawElement that Draw uses.
		for (int i = 0; i < size; i++)
			RenderPatternElement(pattern, pattern.Elements[i], elemBBox, newGraphics);

		((IDisposable)newGraphics).Dispose();

		// Create a bitmap fill using the new bitmap
		TextureBrush texBrush = new TextureBrush(bmp);
		// TranslateTransform prepends, so the tile is offset by the pattern's X and Y before the
		// element transform, and then the pattern transform, are appended.
		texBrush.TranslateTransform(pattern.X, pattern.Y);
		Matrix rendererTransform = texBrush.Transform;
		Matrix newTransform = TransformHelper.GetTransforms(elem, true, false);
		rendererTransform.Multiply(newTransform, MatrixOrder.Append);
		texBrush.Transform = rendererTransform;
		rendererTransform.Dispose();

		Matrix patternTransformMatrix = TransformHelper.GetTransforms(pattern, true, false);
		texBrush.MultiplyTransform(patternTransformMatrix, MatrixOrder.Append);

		return texBrush;
	}

	/// <summary>
	/// Variant whose Width, Height, X and Y are fractions of the element's bounding box.
	/// </summary>
	public TextureBrush CreateUserSpacePatternBrush(SvgPattern pattern, SvgElement elem)
	{
		// if the pattern uses xlink, check whether to copy
        // children and attributes from referenced pattern
		pattern.CopyElementsFromXLink();

		RectangleF elemBBox = elem.GetBounds();
		// Tile size is the fraction times the bounds, so Width 0.25 on a 200-wide element gives a
		// 50-pixel tile; no viewBox is applied in this variant.
		float tileWidth = pattern.Width*elemBBox.Width;
		float tileHeight = pattern.Height*elemBBox.Height;

		Bitmap bmp = new Bitmap((int)tileWidth, (int)tileHeight);
		Graphics gBmp = Graphics.FromImage(bmp);

		GdiGraphics newGraphics = new GdiGraphics(gBmp);
		newGraphics.SmoothingMode = SmoothingMode.AntiAlias;

		// Render all elements from the pattern to the bitmap
		int size = pattern.Elements.Count;
		for (int i = 0; i < size; i++)
			RenderPatternElement(pattern, pattern.Elements[i], elemBBox, newGraphics);

		((IDisposable)newGraphics).Dispose();

		// Create a bitmap fill using the new bitmap
		TextureBrush texBrush = new TextureBrush(bmp);
		// The tile starts at the bbox corner plus the fractional offset, so X 0.1 on bounds at 20
		// with width 200 gives 40.
		texBrush.TranslateTransform(
			elemBBox.X+elemBBox.Width*pattern.X,
			elemBBox.Y+elemBBox.Height*pattern.Y);

		Matrix patternTransformMatrix = TransformHelper.GetTransforms(pattern, true, false);
		texBrush.MultiplyTransform(patternTransformMatrix, MatrixOrder.Append);

		// Here the pattern transform is appended before the element transform, the reverse of the
		// order in CreateBoundingBoxPatternBrush.
		Matrix rendererTransform = texBrush.Transform;
		Matrix elemTransform = TransformHelper.GetTransforms(elem, true, false);
		rendererTransform.Multiply(elemTransform, MatrixOrder.Append);
		texBrush.Transform = rendererTransform;
		rendererTransform.Dispose();

		return texBrush;
	}

	/// <summary>
	/// Draws one pattern child into the tile graphics, walking containers depth first.
	/// </summary>
	void RenderPatternElement(SvgPattern pattern, SvgElement elem,
						RectangleF elemBBox, IGraphics gr)
	{
		if (elem is SvgContainer)
		{
			int size = ((SvgContainer)elem).Elements.Count;
			for (int i = 0; i < size; i++)
				RenderPatternElement(pattern,
					((SvgContainer)elem).Elements[i], elemBBox, gr);
			// Containers themselves draw nothing; only their leaves are drawn.
			return;
		}

		// Non-container children are expected to have a Path, and the clone is kept so the scaling
		// below can be undone once the child is drawn.
		GraphicsPath oldPath = (GraphicsPath)elem.Path.Clone();
		if (pattern.PatternContentUnits == "userSpaceOnUse")
		{
			// With userSpaceOnUse content units and no viewBox, the child's path is scaled in
			// place by the element's width and height, so a 0.5 coordinate becomes 100 on a
			// 200-wide element.
			if (pattern.ViewBox.IsEmpty)
			{
				float width = elemBBox.Width;
				float height = elemBBox.Height;
				Matrix m = new Matrix(width, 0, 0, height, 0, 0);
				elem.Path.Transform(m);
			}
		}

		// Text children reach labelRenderer here, so they need an earlier Draw call.
		DrawElement(gr, elem);

		// Putting the saved clone back matters because Transform changed the shared path in place;
		// without it, every new brush would scale the child again.
		elem.Path = oldPath;
	}

	#endregion // PATTERNS
}
