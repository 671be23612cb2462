/*
 * Draws an Svg document's visible elements into a WPF DrawingContext and builds WPF gradient
 * brushes from SVG gradient definitions. Render makes a new TextLayoutRenderer for each call and
 * walks the elements, and RenderElement sends each one by kind. Text goes to that helper, images
 * draw themselves, and path shapes and their markers go through Draw, which applies the context
 * scale around each geometry. The brush builders copy gradient stops, scale their alpha by the
 * element's fill opacity, and choose absolute or bounding-box mapping from the gradient's units
 * string, combining the gradient's and element's matrices where needed.
 */
using System;
using System.IO;
using System.Runtime;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using IxvoTran.Svg;

/// <summary>
/// Renders the visible elements of an Svg document onto a drawing context.
/// </summary>
internal class SvgRenderer
{
	/// <summary>
	/// Supplies the element list that Render walks, and the Width and Height that
	/// CreateObjectBoundsRadialBrush uses to resolve percentage values.
	/// </summary>
	IxvoTran.Svg.Svg svg;
	/// <summary>
	/// Replaced on each Render call, and RenderElement uses it for text, so Render must run before
	/// any element is drawn.
	/// </summary>
	TextLayoutRenderer helper;

	public SvgRenderer(Svg svg)
	{
		this.svg = svg;
	}

	// Render Block
	public void Render(DrawingContext dc, System.Windows.Media.Matrix contextScale)
	{
		helper = new TextLayoutRenderer(svg);
		foreach (SvgElement element in svg.VisibleElements)
		{
			// Elements coming from VisibleElements are still filtered on their own Visible flag,
			// and only those are drawn.
			if (element.Visible)
			{
				// Drawing element;
				RenderElement(dc, element, contextScale);
			}
		}
	}

	private void RenderElement(DrawingContext dc, SvgElement element, System.Windows.Media.Matrix contextScale)
	{
		// The opacity layer is pushed only when Opacity is not 1, and the closing Pop uses the
		// same test, so each push is matched by exactly one pop.
		if (element.Opacity != 1)
			dc.PushOpacity(element.Opacity);

		if (element is SvgText)
		{
			helper.DrawTextSpans(dc, element, contextScale);
		}
		else if (element is SvgImage)
		{
			((SvgImage)(element)).Draw(dc);
		}
		else if (element.Path != null)
		{
			// Drawing Polygon
			var path = element.Path.Clone();
			// Draw sets FillRule on the geometry it receives, so passing a clone leaves
			// element.Path as it was; marker paths are passed directly and get their FillRule set
			// in place.
			Draw(dc, element, path, element.Pen, contextScale);

			// Drawing Markers
			foreach (GdiMarker marker in element.Markers)
				Draw(dc, marker.SvgMarker, marker.Path, marker.Pen, contextScale);
		}

		if (element.Opacity != 1)
			dc.Pop();
	}

	// Drawing Context work
	private void Draw(DrawingContext dc, SvgElement element, PathGeometry path, System.Windows.Media.Pen pen, System.Windows.Media.Matrix contextScale)
	{
		// Geometry with neither a brush nor a pen is not drawn; a pen alone draws the outline.
		if (path != null)
		{
			if (element.Brush != null || pen != null)
			{
				// "evenodd" fills alternately; every other value is the nonzero winding rule.
				if (element.FillRule == "evenodd")
					path.FillRule = FillRule.EvenOdd;
				else
					path.FillRule = FillRule.Nonzero;
				// The scale is pushed for this one geometry and popped in finally, so each Draw
				// leaves the context stack as it found it even when DrawGeometry throws.
				dc.PushTransform(new MatrixTransform(contextScale));
				try
				{
					// An OutOfMemoryException from drawing is caught and dropped, so that geometry
					// is skipped and rendering goes on with the next element.
					dc.DrawGeometry(element.Brush, pen, path);
				}
				catch (OutOfMemoryException)
				{
				}
				finally
				{
					dc.Pop();
				}
			}
		}
	}


	// Matrix Type
	public System.Windows.Media.Matrix GetElementTransform(SvgElement element)
	{
		// The element's matrix comes first, then a translation built from the clone attributes x
		// and y is appended. For example, x "10" and y "5" shift every mapped point by (10, 5)
		// after the element's own transform.
		System.Windows.Media.Matrix _temp = SvgTransformHandler.ComputeMatrix(element, true, false);
		Matrix matNew = System.Windows.Media.Matrix.Identity;

		if (element.CloneAttributes != null)
		{
			if (element.CloneAttributes.ContainsKey("x"))
			{
				double x = Double.Parse((string)element.CloneAttributes["x"]);
				matNew.Translate(x, 0);
			}
			if (element.CloneAttributes.ContainsKey("y"))
			{
				double y = Double.Parse((string)element.CloneAttributes["y"]);
				matNew.Translate(0, y);
			}
		}
		_temp.Append(matNew);
		return _temp;
	}

	// Radial Gradient
	public System.Windows.Media.RadialGradientBrush CreateRadialGradientBrush(SvgElement element,
	  SvgRadialGradient gradient)
	{
		// This brush only gathers the stops; its GradientStops collection is then handed to the
		// radial brush that is returned.
		System.Windows.Media.LinearGradientBrush _temp = new System.Windows.Media.LinearGradientBrush();
		var opacity = element.FillOpacity;
		if (opacity != 1)
		{
			for (int i = 0; i < gradient.GradientColors.Length; i++)
			{
				System.Windows.Media.Color _c = gradient.GradientColors[i];
				// Stop alpha is scaled by fill opacity and truncated by the byte cast: opacity 0.5
				// and A 255 give 127. Colors and offsets are read by the same index, so
				// GradientOffsets needs at least as many entries as GradientColors.
				System.Windows.Media.Color _color = System.Windows.Media.Color.FromArgb((byte)(opacity * gradient.GradientColors[i].A), _c.R, _c.G, _c.B);
				_temp.GradientStops.Add(new GradientStop(_color, gradient.GradientOffsets[i]));
			}
		}
		else
		{
			for (int i = 0; i < gradient.GradientColors.Length; i++)
			{
				_temp.GradientStops.Add(new GradientStop(gradient.GradientColors[i], gradient.GradientOffsets[i]));
			}
		}
		// "userSpaceOnUse" leads to the builder with Absolute mapping and document-based
		// percentages; every other value leads to the bounding-box builder.
		if (gradient.GradientUnits == "userSpaceOnUse")
			return CreateObjectBoundsRadialBrush(gradient, _temp, element);
		else
			return CreateUserSpaceRadialBrush(gradient, _temp, element);
	}

	/// <summary>
	/// Only the exact strings "reflect" and "repeat" are recognized; anything else, null included,
	/// falls back to Pad.
	/// </summary>
	private static GradientSpreadMethod GradientSpread(string spread)
	{
		if (spread == "reflect")
			return GradientSpreadMethod.Reflect;
		else if (spread == "repeat")
			return GradientSpreadMethod.Repeat;
		return GradientSpreadMethod.Pad;
	}

	public System.Windows.Media.RadialGradientBrush CreateObjectBoundsRadialBrush(SvgRadialGradient element, System.Windows.Media.LinearGradientBrush grad, SvgElement el)
	{
		System.Windows.Media.Matrix _temp = SvgTransformHandler.ComputeMatrix(el, true, false);
		System.Windows.Media.Matrix _tempGradient = SvgTransformHandler.ComputeMatrix(element, true, false);
		// Append makes the gradient's own matrix apply first and the element's matrix after it.
		_tempGradient.Append(_temp);

		System.Windows.Media.RadialGradientBrush gradient = new System.Windows.Media.RadialGradientBrush();
		gradient.MappingMode = System.Windows.Media.BrushMappingMode.Absolute;
		gradient.SpreadMethod = GradientSpread(element.SpreadMethod);

		double cx = element.CX;
		double cy = element.CY;
		double r = element.R;

		// Percentages are resolved against the document size: cx 50% with Width 200 gives 100. A
		// percentage radius uses width for X and height for Y, so on a non-square document the
		// circle becomes an ellipse.
		if (element.IsCxPercent())
			cx = cx * svg.Width / 100;
		if (element.IsCyPercent())
			cy = cy * svg.Height / 100;
		if (element.IsRPercent())
		{
			gradient.RadiusX = r * svg.Width / 100;
			gradient.RadiusY = r * svg.Height / 100;
		}
		else
		{
			gradient.RadiusX = r;
			gradient.RadiusY = r;
		}
		// Origin and center get the same point, so the focal point always sits at the center.
		gradient.GradientOrigin = new System.Windows.Point(cx, cy);
		gradient.Center = new System.Windows.Point(cx, cy);
		gradient.GradientStops = grad.GradientStops;
		gradient.Transform = new MatrixTransform(_tempGradient);
		return gradient;
	}
	public System.Windows.Media.RadialGradientBrush CreateUserSpaceRadialBrush(SvgRadialGradient element, System.Windows.Media.LinearGradientBrush grad, SvgElement el)
	{
		System.Windows.Media.Matrix _tempGradient = SvgTransformHandler.ComputeMatrix(element, true, false);
		System.Windows.Media.RadialGradientBrush gradient = new System.Windows.Media.RadialGradientBrush();

		// Here coordinates are read relative to the filled shape's bounding box, so percentages
		// become fractions of it, e.g. 50% gives 0.5.
		gradient.MappingMode = System.Windows.Media.BrushMappingMode.RelativeToBoundingBox;
		gradient.SpreadMethod = GradientSpread(element.SpreadMethod);

		double cx = element.CX;
		double cy = element.CY;
		double r = element.R;

		// Percentages turn into fractions here, while plain numbers are used unchanged and
		// therefore count as fractions of the bounding box too.
		if (element.IsCxPercent())
			cx = cx / 100;
		if (element.IsCyPercent())
			cy = cy / 100;

		if (element.IsRPercent())
		{
			gradient.RadiusX = r / 100;
			gradient.RadiusY = r / 100;
		}
		else
		{
			gradient.RadiusX = r;
			gradient.RadiusY = r;
		}
		gradient.GradientOrigin = new System.Windows.Point(cx, cy);
		gradient.Center = new System.Windows.Point(cx, cy);
		gradient.GradientStops = grad.GradientStops;
		gradient.Transform = new MatrixTransform(_tempGradient);
		return gradient;
	}

	// Linear Gradient
	public System.Windows.Media.LinearGradientBrush CreateLinearGradientBrush(SvgElement element,
	   SvgLinearGradient gradient)
	{
		System.Windows.Media.LinearGradientBrush _temp = new System.Windows.Media.LinearGradientBrush();
		var opacity = element.FillOpacity;
		if (opacity != 1)
		{
			for (int i = 0; i < gradient.GradientColors.Length; i++)
			{
				_temp.GradientStops.Add(new GradientStop(
				 System.Windows.Media.Color.FromArgb
				 ((byte)(opacity *
				 gradient.GradientColors[i].A),
				 gradient.GradientColors[i].R,
				 gradient.GradientColors[i].G,
				 gradient.GradientColors[i].B),
				 gradient.GradientOffsets[i]));
			}
		}
		else
		{
			for (int i = 0; i < gradient.GradientColors.Length; i++)
			{
				_temp.GradientStops.Add(new GradientStop(gradient.GradientColors[i], gradient.GradientOffsets[i]));
			}
		}
		// "objectBoundingBox" gets Absolute mapping with the element's matrix appended; every
		// other value gets bounding-box mapping with only the gradient's matrix.
		if (gradient.GradientUnits == "objectBoundingBox")
			return CreateObjectBoundsLinearBrush(gradient, _temp, element);
		else
			return CreateUserSpaceLinearBrush(gradient, _temp, element);
	}

	public System.Windows.Media.LinearGradientBrush CreateUserSpaceLinearBrush(SvgLinearGradient element, System.Windows.Media.LinearGradientBrush grad, SvgElement el)
	{
		System.Windows.Media.Matrix _temp = SvgTransformHandler.ComputeMatrix(element, true, false);
		System.Windows.Media.LinearGradientBrush gradient = new System.Windows.Media.LinearGradientBrush();
		gradient.SpreadMethod = GradientSpread(element.SpreadMethod);
		gradient.MappingMode = System.Windows.Media.BrushMappingMode.RelativeToBoundingBox;
		// X1 through Y2 are used as stored, with no percentage conversion, in both linear
		// builders.
		gradient.StartPoint = new System.Windows.Point(element.X1, element.Y1);
		gradient.EndPoint = new System.Windows.Point(element.X2, element.Y2);
		gradient.GradientStops = grad.GradientStops;
		gradient.Transform = new MatrixTransform(_temp);
		return gradient;
	}

	public System.Windows.Media.LinearGradientBrush CreateObjectBoundsLinearBrush(SvgLinearGradient element, System.Windows.Media.LinearGradientBrush grad, SvgElement el)
	{
		System.Windows.Media.Matrix _temp = SvgTransformHandler.ComputeMatrix(el, true, false);
		System.Windows.Media.Matrix _tempGradient = SvgTransformHandler.ComputeMatrix(element, true, false);
		_tempGradient.Append(_temp);

		System.Windows.Media.LinearGradientBrush gradient = new System.Windows.Media.LinearGradientBrush();
		gradient.SpreadMethod = GradientSpread(element.SpreadMethod);
		gradient.MappingMode = System.Windows.Media.BrushMappingMode.Absolute;
		gradient.StartPoint = new System.Windows.Point(element.X1, element.Y1);
		gradient.EndPoint = new System.Windows.Point(element.X2, element.Y2);
		gradient.GradientStops = grad.GradientStops;
		gradient.Transform = new MatrixTransform(_tempGradient);
		return gradient;
	}

	// Pattern
	public System.Windows.Media.Brush CreatePatternBrush(SvgElement element, SvgPattern pattern)
	{
		// Only the exact string "userSpaceObjectBounds" picks the first builder, and both builders
		// return a fully transparent SolidColorBrush.
		if (pattern.PatternUnits == "userSpaceObjectBounds")
			return CreateObjectBoundsPatternBrush(pattern, element);
		else
			return CreateUserSpacePatternBrush(pattern, element);
	}
	public System.Windows.Media.Brush CreateObjectBoundsPatternBrush(SvgPattern pattern, SvgElement element)
	{
		return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
	}
	public System.Windows.Media.Brush CreateUserSpacePatternBrush(SvgPattern pattern, SvgElement element)
	{
		return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
	}
}
