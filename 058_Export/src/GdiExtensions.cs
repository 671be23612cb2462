/*
 * Extension helpers turn GDI+ drawing state into text and XML for export. Colors, pens, brushes,
 * fonts and string formats become formatted attribute strings, built from the Strings.Lookup and
 * DrawingPrimitive format resources. Graphics paths become numbered path-data entries: ToPathData
 * loads each point and type into a SortedList keyed by index, and BuildPathData walks it. Geometry
 * converters, image alignment and XML element builders support the export. Drawing calls are
 * queued as DrawingPrimitive items through the Add* helpers and ordered by the shared
 * ItemComparer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Xml;
using IxvoTran.Drawing;
using Pen = System.Drawing.Pen;
using Brush = System.Drawing.Brush;
using SolidBrush = System.Drawing.SolidBrush;
using LinearGradientBrush = System.Drawing.Drawing2D.LinearGradientBrush;
using PathGradientBrush = System.Drawing.Drawing2D.PathGradientBrush;
using HatchBrush = System.Drawing.Drawing2D.HatchBrush;

internal static class GdiExtensions
{
	/// <summary>
	/// The second replacement runs on the output of the first, so the order of the two calls
	/// matters. A null input appends nothing and yields an empty string.
	/// </summary>
	internal static string SanitizeText(this string s)
	{
		var sb = new StringBuilder();
		sb.Append(s);
		sb.Replace(Strings.Lookup(7900), Strings.Lookup(2151));
		sb.Replace(Strings.Lookup(483), Strings.Lookup(481));
		return sb.ToString();
	}

	internal static string ToHexRgb(Color c)
	{
		// Each channel goes through the same format string. If the result is only one character
		// long, it is passed through a second format before use.
		var red   = c.R.ToString(Strings.Lookup(453)).Length == 1 ? string.Format(Strings.Lookup(440), c.R.ToString(Strings.Lookup(453))) : c.R.ToString(Strings.Lookup(453));
		var green = c.G.ToString(Strings.Lookup(453)).Length == 1 ? string.Format(Strings.Lookup(440), c.G.ToString(Strings.Lookup(453))) : c.G.ToString(Strings.Lookup(453));
		var blue  = c.B.ToString(Strings.Lookup(453)).Length == 1 ? string.Format(Strings.Lookup(440), c.B.ToString(Strings.Lookup(453))) : c.B.ToString(Strings.Lookup(453));
		return string.Format(Strings.Lookup(491), red, green, blue);
	}

	/// <summary>
	/// Returns the image's position and size within bounds. Only Fit*, Stretch and the zero-height
	/// case change the size; every other mode keeps imgSize. An unlisted alignment leaves the
	/// rectangle at 0,0.
	/// </summary>
	public static RectangleF AlignImageRect(ImageAlign imgAlign, RectangleF bounds, Size imgSize)
	{
		float x = 0;
		float y = 0;
		float x2 = imgSize.Width;
		float y2 = imgSize.Height;

		switch (imgAlign)
		{
			case ImageAlign.TopLeft:
				x = bounds.Left;
				y = bounds.Top;
				break;

			case ImageAlign.BottomLeft:
				x = bounds.Left;
				y = bounds.Bottom - y2;
				break;

			case ImageAlign.TopRight:
				x = bounds.Right - x2;
				y = bounds.Top;
				break;

			case ImageAlign.BottomRight:
				x = bounds.Right - x2;
				y = bounds.Bottom - y2;
				break;

			case ImageAlign.Center:
				// Centering uses the midpoint of the bounds' left and right edges. For example,
				// with Left 10, Right 110 and an image 40 wide, x = (110 + 10 - 40) / 2 = 40.
				x = (bounds.Right + bounds.Left - x2) / 2;
				y = (bounds.Bottom + bounds.Top - y2) / 2;
				break;

			case ImageAlign.TopCenter:
				x = bounds.X + bounds.Width / 2 - x2 / 2;
				y = bounds.Y;
				break;

			case ImageAlign.BottomCenter:
				x = bounds.X + (float)bounds.Width / 2 - (float)x2 / 2;
				y = bounds.Bottom - y2;
				break;

			case ImageAlign.MiddleLeft:
				x = bounds.X;
				y = bounds.Y + bounds.Height / 2 - y2 / 2;
				break;

			case ImageAlign.MiddleRight:
				x = bounds.Right - x2;
				y = bounds.Y + bounds.Height / 2 - y2 / 2;
				break;

			case ImageAlign.Fit:
			case ImageAlign.FitLeft:
			case ImageAlign.FitTop:
			case ImageAlign.FitRight:
			case ImageAlign.FitBottom:
				// Despite its name, boundsRatio holds the bounds width. The ratios compared below
				// are width divided by height.
				var boundsRatio = (float)(bounds.Right - bounds.Left);
				var boundsH = bounds.Bottom - bounds.Top;
				// With zero-height bounds the switch leaves x and y at 0 and the size equal to the
				// image size.
				if (boundsH != 0)
				{
					var boundsMultiplier = boundsRatio / (float)boundsH;
					var imgMultiplier = (float)x2 / y2;

					// If the bounds are relatively wider than the image, the image fills the
					// height and is centered horizontally. For example, bounds 200x100 (ratio 2)
					// and an image of 50x50 (ratio 1) give a 100x100 rectangle at Left+50. FitLeft
					// and FitRight override the x position.
					if (boundsMultiplier > imgMultiplier)
					{
						y2 = boundsH;
						x2 = imgMultiplier * y2;
						y = bounds.Top;
						x = (bounds.Right + bounds.Left - x2) / 2;
						if (imgAlign == ImageAlign.FitLeft)
							x = bounds.Left;
						if (imgAlign == ImageAlign.FitRight)
							x = bounds.Right - x2;
					}
					else
					{
						// Otherwise the image fills the width and is centered vertically. FitTop
						// and FitBottom override the y position.
						x2 = boundsRatio;
						if (imgMultiplier != 0)
						{
							y2 = x2 / imgMultiplier;
							x = bounds.Left;
							y = (bounds.Bottom + bounds.Top - y2) / 2;
							if (imgAlign == ImageAlign.FitTop)
								y = bounds.Top;
							if (imgAlign == ImageAlign.FitBottom)
								y = bounds.Bottom - y2;
						}
					}
				}
				break;

			case ImageAlign.Stretch:
				x2 = bounds.Right - bounds.Left;
				y2 = bounds.Bottom - bounds.Top;
				x = bounds.Left;
				y = bounds.Top;
				break;

			// Tile only anchors one image-sized rectangle at the top-left corner; the repeating
			// happens elsewhere.
			case ImageAlign.Tile:
				x = bounds.Left;
				y = bounds.Top;
				break;
		}
		return new RectangleF(x, y, x2, y2);
	}

	public static bool IsNull(this object obj)
	{
		return (obj == null);
	}

	public static void ForEachItem<T>(this IEnumerable<T> source, Action<T> act)
	{
		foreach (T element in source)
			act(element);
	}

	public static PointF ToPointF(this Point ptArg)
	{
		return new PointF(ptArg.X, ptArg.Y);
	}

	public static Point ToPoint(this PointF ptfArg)
	{
		// Point.Round rounds each coordinate to the nearest integer.
		return Point.Round(ptfArg);
	}

	public static Size ConvertToSize(this SizeF szfArg)
	{
		// SizeF.ToSize truncates, so rectangles converted by ToRectangle have rounded locations
		// but truncated sizes. For example, (1.6, 2.4, 3.7, 4.2) becomes (2, 2, 3, 4).
		return szfArg.ToSize();
	}

	public static SizeF ConvertToSizeF(this Size szArg)
	{
		return new SizeF(szArg.Width, szArg.Height);
	}

	public static Point[] ToPoints(this PointF[] ptfArgs)
	{
		return ptfArgs.Select(ptf => ptf.ToPoint()).ToArray<Point>();
	}

	public static PointF[] ToPointFs(this Point[] ptArgs)
	{
		return ptArgs.Select(pt => pt.ToPointF()).ToArray<PointF>();
	}

	public static RectangleF[] ToRectangleFs(this Rectangle[] rectArgs)
	{
		return rectArgs.Select(rect => rect.ToRectangleF()).ToArray<RectangleF>();
	}

	public static RectangleF ToRectangleF(this Rectangle rectArg)
	{
		var x = rectArg.Location.ToPointF();
		var y = rectArg.Size.ConvertToSizeF();
		return new RectangleF(x, y);
	}

	public static Rectangle ToRectangle(this RectangleF rectfArg)
	{
		var pt = rectfArg.Location.ToPoint();
		var sz = rectfArg.Size.ConvertToSize();
		return new Rectangle(pt, sz);
	}

	/// <summary>
	/// Returns the axis-aligned box around the points. An empty array makes Min throw
	/// InvalidOperationException.
	/// </summary>
	public static RectangleF GetBounds(this PointF[] ptfArgs)
	{
		var minX = ptfArgs.Min((ptf) => ptf.X);
		var minY = ptfArgs.Min((ptf) => ptf.Y);
		var maxX = ptfArgs.Max((ptf) => ptf.X);
		var maxY = ptfArgs.Max((ptf) => ptf.Y);
		return new RectangleF(new PointF(minX, minY), new SizeF(maxX - minX, maxY - minY));
	}

	/// <summary>
	/// A null or identity matrix returns the rectangle unchanged. Otherwise only the top-left and
	/// bottom-right corners are transformed, and the rectangle is rebuilt from them.
	/// </summary>
	public static RectangleF TransformBounds(this RectangleF rectArg, Matrix mx)
	{
		if (mx.IsNull() || mx.IsIdentity)
			return rectArg;
		var pts = new PointF[] 
		{
			new PointF(rectArg.Left, rectArg.Top),
			new PointF(rectArg.Right, rectArg.Bottom)			
		};
		mx.TransformPoints(pts);
		return RectangleF.FromLTRB(pts[0].X, pts[0].Y, pts[1].X, pts[1].Y);
	}

	/// <summary>
	/// Returns the font size in inches. A null font returns 0.
	/// </summary>
	public static double GetFontSizeIn(this Font fntArg, GraphicsUnit graphTarget)
	{
		var normSize = 0.0;
		GraphicsUnit ut = graphTarget;
		if (fntArg.IsNull())
			return normSize;

		// a font measured in world units takes the target unit,
		// otherwise the font's own unit is used
		ut = (fntArg.Unit == GraphicsUnit.World) ? graphTarget : fntArg.Unit;

		// If the target unit is also World, no case matches and the result stays 0. For example, a
		// 12-point font gives 12 / 72 ≈ 0.167.
		switch (ut)
		{ 
			case GraphicsUnit.Pixel:
				normSize = fntArg.Size / MeasureGraphics.CreationTicks;
				break;
			case GraphicsUnit.Inch:
				normSize = fntArg.Size;
				break;
			case GraphicsUnit.Point:
				normSize = fntArg.Size / 72.0f;
				break;
			case GraphicsUnit.Millimeter:
				normSize = fntArg.Size / 25.4;
				break;
			case GraphicsUnit.Document:      // unit = 1/300 inch
				normSize = fntArg.Size / 300.0f;
				break;
			case GraphicsUnit.Display:
				normSize = fntArg.Size / 72.0f;
				break;
		}

		return normSize;
	}

	/// <summary>
	/// Strikeout is not counted. For example, a bold underlined font gives 1 + 4 = 5.
	/// </summary>
	public static long GetStyleFlags(this Font fntArg)
	{
		// text style attribute(s) specified by a combination 
		// of integers that evaluate to:
		// bold 		+1
		// italic 		+2
		// underline 	+4
		long txtStyle = 0;

		if (fntArg.Bold)        
			txtStyle++;
		if (fntArg.Italic) 
			txtStyle += 2;
		if (fntArg.Underline) 
			txtStyle += 4;

		return txtStyle;
	}

	[System.Security.SecuritySafeCritical]
	internal static long ReadNativeValue()
	{
		// The device context is taken from the active window and released before the value
		// returns. The capability read is index 88.
		IntPtr hwnd = NativeMethods.GetActiveWindow();
		IntPtr dc = NativeMethods.GetDC(hwnd);
		long caps = NativeMethods.GetDeviceCaps(dc, 88);
		NativeMethods.ReleaseDC(hwnd, dc);
		return caps;
	}
	#region GDI+ Extended Objects
	public static GraphicsPath RectanglesToPath(this RectangleF[] rcArgs)
	{
		var gp = new GraphicsPath();
		gp.AddRectangles(rcArgs);
		return gp;
	}

	public static GraphicsPath PolygonToPath(this PointF[] ptfArgs)
	{
		var gp = new GraphicsPath();
		gp.AddPolygon(ptfArgs);
		return gp;
	}

	public static GraphicsPath RectangleToPath(this RectangleF rcArg)
	{
		// Wraps the single rectangle in an array so it reuses RectanglesToPath.
		return new RectangleF[] { rcArg }.RectanglesToPath();
	}

	public static GraphicsPath EllipseToPath(this RectangleF rcArg)
	{
		var gp = new GraphicsPath();
		gp.AddEllipse(rcArg);
		return gp;
	}

	public static GraphicsPath PieToPath(Rectangle rcArg, float StartAngle, float SweepAngle)
	{
		var gp = new GraphicsPath();
		gp.AddPie(rcArg, StartAngle, SweepAngle);
		return gp;
	}

	internal static GraphicsPath ClosedCurveToPath(PointF[] ptfArgs, float tension)
	{
		var gp = new GraphicsPath();
		gp.AddClosedCurve(ptfArgs, tension);	
		return gp;
	}
	#endregion

	#region GDI+ Attribute Extensions
	/// <summary>
	/// A separator follows every element, including the last. For example, [1, 2] becomes "1",
	/// separator, "2", separator.
	/// </summary>
	internal static string JoinToString<T>(this T[] elArgs)
	{
		var sb = new StringBuilder();	
		elArgs.ToList()
			.ForEach((el) =>
			{
				sb.Append(el);
				sb.Append(Strings.Lookup(7886));
			});
		return sb.ToString();
	}

	internal static string ToStrokeStyle(this Pen pn, Func<double, float> conversion)
	{
		string output = string.Empty;

		// A null pen or a Color.Transparent pen produces an empty string. The third value is (255
		// − alpha) / 255, so an opaque color gives 0 and alpha 0 gives 1.
		if (!pn.IsNull())
		{
			if (pn.Color != Color.Transparent)
			{
				output = string.Format(CultureInfo.InvariantCulture, DrawingPrimitive.ResourceString9, ToHexRgb(pn.Color), conversion(pn.Width), ((255.0 - (float)pn.Color.A) / 255.0));
			}
		}
		return output;
	}

	internal static string ToFillStyle(this Brush br)
	{
		if (!br.IsNull())
		{
			// The brush color is the blended representative from GetBrushColor. The last argument
			// picks one of two lookup strings, depending on whether that color's alpha is zero.
			return string.Format(CultureInfo.InvariantCulture, DrawingPrimitive.SolidColorFormat, ToHexRgb(br.GetBrushColor()), (255.0 - (float)br.GetBrushColor().A) / 255.0, br.GetBrushColor().A == 0 ? Strings.Lookup(16085) : Strings.Lookup(16100));
		}
		return string.Empty;
	}

	/// <summary>
	/// Averages each channel, including alpha, and rounds to the nearest integer with ties to even.
	/// For example, 255 and 0 give 127.5, which rounds to 128.
	/// </summary>
	internal static Color BlendColors(Color c1, Color c2)
	{
		return Color.FromArgb(
			(int)Math.Round((c1.A + c2.A) / 2.0f),
			(int)Math.Round((c1.R + c2.R) / 2.0f),
			(int)Math.Round((c1.G + c2.G) / 2.0f),
			(int)Math.Round((c1.B + c2.B) / 2.0f));
	}

	/// <summary>
	/// Returns the brush's representative colors and fills the gradient details only for a
	/// LinearGradientBrush. A null or unhandled brush type returns null, with angle 90 and the out
	/// arrays null.
	/// </summary>
	internal static Color[] GetGradientColors(this Brush br, out float angle, out Color[] vColors, out float[] vPostions, out float[] vFactors)
	{
		Color[] clrs = null;
		vPostions = vFactors = null;
		angle = 90.0f;
		vColors = null;

		if (!br.IsNull())
		{
			if (br is SolidBrush)
			{
				clrs = new Color[] { ((SolidBrush)br).Color };
				return clrs;
			}
			if (br is LinearGradientBrush)
			{
				var lgb = br as LinearGradientBrush;

				if (!lgb.Transform.IsNull() && !lgb.Transform.IsIdentity)
				{
					// The angle is the absolute Math.Atan2 of the transform's third and first
					// elements. It is computed only when a non-identity transform exists;
					// otherwise the default of 90 stays.
					angle = (float)Math.Abs(Math.Atan2(lgb.Transform.Elements[2], lgb.Transform.Elements[0]));
				}

				Blend vBld = null;
				ColorBlend vCBld = null;

				clrs = lgb.LinearColors;
				// Reading Blend can throw AccessViolationException here; that is treated as having
				// no blend.
				try { vBld = lgb.Blend; }
				catch (AccessViolationException) { vBld = null; }

				// Blend factors take priority. InterpolationColors is read only when there is no
				// Blend, and an ArgumentException there is treated as having no color blend.
				if (!vBld.IsNull())
				{
					vFactors = vBld.Factors;
				}
				else
				{
					try { vCBld = lgb.InterpolationColors; }
					catch (ArgumentException) { vCBld = null; }

					if (!vCBld.IsNull())
					{
						vPostions = vCBld.Positions;
						vColors = vCBld.Colors;
					}
				}					
				return clrs;
			}
			if (br is PathGradientBrush)
			{
				clrs = new Color[] { ((PathGradientBrush)br).CenterColor };
				return clrs;
			}
			if (br is HatchBrush)
			{
				clrs = new Color[] { ((HatchBrush)br).BackgroundColor };
				return clrs;
			}
		}
		return clrs;
	}

	internal static Color GetBrushColor(this Brush brArg)
	{
		return brArg.GetBrushColorOrDefault(Color.Blue);
	}

	/// <summary>
	/// Blends the first and last returned colors. A single-color brush blends with itself and so is
	/// returned unchanged. For example, red and blue linear colors give (255, 128, 0, 128). A brush
	/// with no colors returns defColor.
	/// </summary>
	internal static Color GetBrushColorOrDefault(this Brush brArg, Color defColor)
	{
		float[] vFactors = null, vPositions = null;
		Color[] vColors = null;
		float angle = 0.0f;

		Color[] clrs = brArg.GetGradientColors(out angle, out vColors, out vFactors, out vPositions);

		if (!clrs.IsNull())
		{
			return BlendColors(clrs[0], clrs[clrs.Length - 1]);
		}
		return defColor;
	}

	public static string ToFormatStyle(this StringFormat sf)
	{
		string sfStr = string.Empty;
		if (!sf.IsNull())
		{
			sfStr = string.Format(CultureInfo.InvariantCulture, DrawingPrimitive.ResourceString10, sf.GetAlignmentName());
		}
		return sfStr;
	}

	public static string GetAlignmentName(this StringFormat sf)
	{
		// The first lookup is both the fallback for a null format and the result for Near
		// alignment.
		var rslt = Strings.Lookup(16030);
		if (!sf.IsNull())
		{
			// horz align
			if (sf.Alignment == StringAlignment.Near)
			{
				rslt = Strings.Lookup(16030);
			}
			else if (sf.Alignment == StringAlignment.Far)
			{ 
				rslt = Strings.Lookup(15986);
			}
			else if (sf.Alignment == StringAlignment.Center)
			{ 
				rslt = Strings.Lookup(15984);
			}
		}
		return rslt;
	}

	/// <summary>
	/// Rewinds the iterator and calls NextSubpath into the same output path until it reports zero
	/// points. It then disposes the iterator and returns that output path.
	/// </summary>
	public static GraphicsPath FlattenSubpaths(this GraphicsPath gp)
	{
		var gpi = new GraphicsPathIterator(gp);
		var gpp = new GraphicsPath();
		bool isClosed = false;                 // subpath not closed
		int nSubPts = 1;                       // 1st iteration

		gpi.Rewind();
		while (nSubPts > 0)
		{
			nSubPts = gpi.NextSubpath(gpp, out isClosed);
		}
		gpi.Dispose();
		return gpp;
	}

	public static string BuildPathData(this SortedList<int, PathSegment> gpdQueue, Func<PointF[], string> append, Func<double, bool, float> convWin, Func<double, bool, float> convRect)
	{
		var output = new StringBuilder();
		int i = 0;
		// Where tests Processed as each item is reached, not up front. The Bezier branch marks
		// later segments processed, which lets the outer loop skip them. The counter i numbers
		// every appended entry.
		gpdQueue.Where(p => p.Value.Processed == false).ForEachItem(p =>
		{
			if (p.Value.IsStart)
			{
				output.AppendFormat(CultureInfo.InvariantCulture, DrawingPrimitive.ResourceString1, ++i, Strings.Lookup(7823), convWin(p.Value.Point.X, false), convRect(p.Value.Point.Y, false));
			}
			if(p.Value.IsLine && !p.Value.IsBezier)
			{
				output.AppendFormat(CultureInfo.InvariantCulture, DrawingPrimitive.ResourceString1, ++i, Strings.Lookup(7311), convWin(p.Value.Point.X, false), convRect(p.Value.Point.Y, false));
			}
			if (p.Value.IsBezier)
			{
				// Collects the run of consecutive Bezier segments starting at the current key,
				// marking each as processed. The entry written uses the run's last point, then its
				// first and second points, so a run needs at least two points.
				var region = gpdQueue.Where(curve => curve.Key >= p.Key).TakeWhile(deadend =>
				{
					if (deadend.Value.IsBezier)
					{
						deadend.Value.MarkProcessed();
						return true;
					}
					return false;
				}).ToList();

				output.AppendFormat(CultureInfo.InvariantCulture, DrawingPrimitive.ResourceString3, ++i, convWin(region.Last().Value.Point.X, true), convRect(region.Last().Value.Point.Y, true), convWin(region[0].Value.Point.X, true), convRect(region[0].Value.Point.Y, true), convWin(region[1].Value.Point.X, true), convRect(region[1].Value.Point.Y, true));
			}
			// The closing entry relies on keys running from 0 to Count − 1, as ToPathData builds
			// them. It draws a line back to the most recent start segment in the list.
			if ((p.Key == gpdQueue.Count - 1) && p.Value.IsEnd)	// closing stroke back to the last start point
			{
				var vRec = gpdQueue.Where(stStart => stStart.Value.IsStart == true).Last();
				var vLine = vRec.Value;
				output.AppendFormat(CultureInfo.InvariantCulture, DrawingPrimitive.ResourceString1, ++i, Strings.Lookup(7311), convWin(vLine.Point.X, false), convRect(vLine.Point.Y, false));
			}

			p.Value.MarkProcessed();
		});
		// Pads with placeholder entries until at least five are numbered. For example, if the loop
		// ended with i = 2, entries 3, 4 and 5 are added.
		while (i <= 4)
		{
			output.AppendFormat(CultureInfo.InvariantCulture, DrawingPrimitive.ResourceString7, ++i);
		}
		return output.ToString();
	}

	public static string ToPathData(this GraphicsPath gp, Func<PointF[], string> append, Func<double, bool, float> convWin, Func<double, bool, float> convRect)
	{
		var output = new StringBuilder();
		// An empty path returns an empty string. Otherwise each point is paired with its type,
		// keyed by index in path order.
		if (gp.PathData.Types.Length > 0)
		{
			SortedList<int, PathSegment> pqGD = new SortedList<int, PathSegment>();	
			for(short i = 0; i < gp.PathTypes.Length; i++)
			{
				pqGD.Add(i, new PathSegment(gp.PathTypes[i], gp.PathPoints[i]));
			}
			output.Append(pqGD.BuildPathData(append, convWin, convRect));
		}
		return output.ToString();
	}

	#endregion

	/// <summary>
	/// Sorts the list in place with the shared ItemComparer. List.Sort is not stable, so items that
	/// compare equal may change order.
	/// </summary>
	internal static void SortRenderItems(this List<DrawingPrimitive> scs)
	{
		scs.Sort(ItemComparer);
	}
	internal static void AddPenPath(this List<DrawingPrimitive> cp, Pen pn, GraphicsPath gp, Matrix mx)
	{ 
		// Each path is passed through FlattenSubpaths before it is stored with its pen and matrix.
		cp.Add(new DrawingPrimitive(pn, FlattenSubpaths(gp), mx));
	}
	internal static void AddBrushPath(this List<DrawingPrimitive> cp, Brush br, GraphicsPath gp, Matrix mx)
	{ 
		cp.Add(new DrawingPrimitive(br, FlattenSubpaths(gp), mx));
	}
	internal static void AddBrushText(this List<DrawingPrimitive> cp, Brush ft, RectangleF rcf, string str, Font fnt, Matrix mx, StringFormat sf)
	{
		cp.Add(new DrawingPrimitive(ft, rcf, str, fnt, mx, sf)); 
	}
	internal static void AddImage(this List<DrawingPrimitive> cp, RectangleF rcf, Image img, Matrix mx, GraphicsUnit gu, ImageAttributes ia)
	{
		cp.Add(new DrawingPrimitive(rcf, img, mx, gu, ia)); 
	}

	public static XmlElement GetOrCreateChild(this XmlElement xel, string s)
	{
		return xel.GetOrCreateChildInNamespace(s, MeasureGraphics.NamespaceUri, MeasureGraphics.NamespaceManager);
	}

	/// <summary>
	/// Looks up the child with an XPath built from a lookup prefix plus the name. If none is found,
	/// a new element is created in nsUri and appended to xel. Repeated calls with the same name
	/// therefore return the existing child.
	/// </summary>
	public static XmlElement GetOrCreateChildInNamespace(this XmlElement xel, string s, string nsUri, System.Xml.XmlNamespaceManager nsM)
	{
		XmlElement outE;
		outE = (XmlElement)xel.SelectSingleNode(Strings.Lookup(15916) + s, nsM);
		if (outE.IsNull())
		{ 
			outE = xel.OwnerDocument.CreateElement(s, nsUri); xel.AppendChild(outE);
		}
		return (outE);
	}

	public static XmlElement AppendElementWithAttributes(this XmlElement xel, string s, string[] sattr, string[] sval)
	{
		return xel.CreateElementWithAttributes(s, sattr, sval, MeasureGraphics.NamespaceUri);
	}

	/// <summary>
	/// Both arrays must be non-null, non-empty and of equal length, or an exception is thrown. The
	/// element is created through xel's owner document but is not attached to xel. A repeated
	/// attribute name leaves one attribute holding the later value.
	/// </summary>
	public static XmlElement CreateElementWithAttributes(this XmlElement xel, string s, string[] sattr, string[] sval, string nsUri)
	{
		if (sattr.IsNull() || sval.IsNull())
		  throw new System.ArgumentNullException(Strings.Lookup(16335));
		if ((sattr.Length != sval.Length) || (sval.Length == 0 || sattr.Length == 0))
		  throw new System.ArgumentOutOfRangeException(Strings.Lookup(16226));
		XmlElement outE = xel.OwnerDocument.CreateElement(s, nsUri);
		if (!outE.IsNull())
		{
			for (int i = 0; i < sattr.Length; ++i)
			{ 
				outE.Attributes.Append(xel.OwnerDocument.CreateAttribute(sattr[i]));
				outE.Attributes[sattr[i]].Value = sval[i];
			}
		}
		return (outE);
	}

	public static XmlElement AppendElementWithPair(this XmlElement xel, string s, string sattr, string sval)
	{
		return xel.CreateElementWithPair(s, sattr, sval, MeasureGraphics.NamespaceUri);
	}

	public static XmlElement CreateElementWithPair(this XmlElement xel, string s, string sattr, string sval, string nsUri)
	{
		// Builds a two-attribute element: the first lookup name takes sattr and the second takes
		// sval.
		return xel.CreateElementWithAttributes(s, new string[] { Strings.Lookup(16173), Strings.Lookup(15602) }, new string[] { sattr, sval }, nsUri);
	}
	#region instance data
	/// <summary>
	/// One shared comparer instance, used by SortRenderItems.
	/// </summary>
	internal static PrimitiveComparer ItemComparer = new PrimitiveComparer();
	#endregion

	/// <summary>
	/// Generic delegate types for calls with more parameters than this set of helpers otherwise
	/// declares.
	/// </summary>
	public delegate void Procedure<T0, T1, T2, T3, T4, T5, T6, T7, T8>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6, T7 p7, T8 p8);
	public delegate T5 Function<T0, T1, T2, T3, T4, T5>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4);
	public delegate T6 Function<T0, T1, T2, T3, T4, T5, T6>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5);
	public delegate T7 Function<T0, T1, T2, T3, T4, T5, T6, T7>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6);
	public delegate T8 Function<T0, T1, T2, T3, T4, T5, T6, T7, T8>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6, T7 p7);
	public delegate T9 Function<T0, T1, T2, T3, T4, T5, T6, T7, T8, T9>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6, T7 p7, T8 p8);
	public delegate T10 Function<T0, T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6, T7 p7, T8 p8, T9 p9);
}
