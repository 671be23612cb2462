/*
 * Formats values as text: numbers, colors, pens, brushes and alignments, with optional unit
 * scaling. It also holds static helpers for GraphicsUnit conversion, screen DPI, text measurement,
 * hatch-pattern XML attributes, image placement and brush colors. An instance is its own
 * IFormatProvider, so string.Format with it sends each "{0:spec}" item to Format, which dispatches
 * on the spec. Instance state is InchScale, the font factor, the unit and a NumberFormatInfo whose
 * decimal separator the constructor sets. Unit conversions pass through inches, and pixels use the
 * DPI of the active window's device context.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using IxvoTran.Drawing;
using IxvoTran.Svg;

internal sealed class UnitFormatter : ICustomFormatter, IFormatProvider
{
	/// <summary>
	/// Multiplier for measurements whose unit has no name. Both constructors overwrite this
	/// default.
	/// </summary>
	public /*internal*/ float InchScale = 1f / 12f;
	private float fontFactor = 1f;
	public NumberFormatInfo NumberFormat;
	/// <summary>
	/// The first NextID call returns 257; after ResetID the next call returns 1.
	/// </summary>
	private long lastId = 255 + 1;
	private GraphicsUnit unit = GraphicsUnit.Millimeter;

	/// <summary>
	/// The scale is the pixel count of one graphicsUnit at screen DPI, times PageScale; for
	/// example, Millimeter at 96 DPI with PageScale 1 gives 96 / 25.4 ≈ 3.78.
	/// </summary>
	public UnitFormatter(Graphics graph, GraphicsUnit graphicsUnit)
		: this(GetUnitConversionFactor(graphicsUnit, GraphicsUnit.Pixel) * graph.PageScale, "O19NG9QhKj5Ck3Ma3/QAJA==", graphicsUnit, 1.0f)
	{ }

	public UnitFormatter(float defaultScale, string decimalSeparator, GraphicsUnit graphicsUnit, float fontScale)
	{
		InchScale = defaultScale;
		unit = graphicsUnit;
		fontFactor = fontScale;

		NumberFormat = new NumberFormatInfo();
		NumberFormat.NumberDecimalSeparator = decimalSeparator;
	}

	public long NextID() => ++lastId;

	public void ResetID()
	{
		lastId = 0;
	}

	/// <summary>
	/// Returning this for ICustomFormatter is what makes composite formatting call Format; any
	/// other format type is served by the current culture.
	/// </summary>
	public object GetFormat(Type formatType)
	{
		if (formatType == typeof(ICustomFormatter))
			return this;

		return CultureInfo.CurrentCulture.GetFormat(formatType);
	}

	/// <summary>
	/// Named specifiers are tried first, and each falls back to arg.ToString() when arg has another
	/// type. A null arg throws at the first GetType or ToString call. Specifiers are compared after
	/// Trim, so " M " matches "M".
	/// </summary>
	public string Format(string format, object arg, IFormatProvider formatProvider)
	{
		if (format != null)
		{
			if (format.Trim() == "Default")
			{
				// This path alone uses the current culture and adds no quotes; for example,
				// 3.14159 becomes "3.14" written with the culture's separator.
				if (IsNumericType(arg.GetType()))
					return string.Format("{0:0.00}", arg);
				else
					return arg.ToString();
			}
			else if (format.Trim() == "StringAlignment")
			{
				if (arg is StringAlignment)
				{
					return string.Format("\"{0}\"", AlignmentToString((StringAlignment)arg));
				}
				else
					return arg.ToString();
			}
			else if (format.Trim() == "Color")
			{
				if (arg is Color)
				{
					return string.Format("\"{0}\"", ColorToString((Color)arg));
				}
				else
					return arg.ToString();
			}
			else if (format.Trim() == "Pen")
			{
				if (arg is Pen)
				{
					return string.Format("\"{0}\"", ColorToString(PenColor(arg as Pen)));
				}
				else
					return arg.ToString();
			}
			else if (format.Trim() == "Brush")
			{
				if (arg is Brush)
				{
					return string.Format("\"{0}\"", ColorToString(BrushColor(arg as Brush)));
				}
				else
					return arg.ToString();
			}
			else if (format.Trim() == "PenWidth")
			{
				if (arg is Pen)
				{
					// A zero-width pen is written as 1 / InchScale / fontFactor for named units
					// (InchScale 2, factor 1 gives 0.5), otherwise as 1. The invariant culture
					// always writes a '.' separator here.
					return string.Format(CultureInfo.InvariantCulture, "\"{0}\"", (arg as Pen).Width == 0 ? (HasUnitName(unit) ? 1f / InchScale / fontFactor : 1f) : (arg as Pen).Width);
				}
				else
					return arg.ToString();
			}
		}

		double d = 0;
		// Numeric args reach here when no named specifier matched. The result uses NumberFormat,
		// so its decimal separator is the one set in the constructor.
		if (IsNumericType(arg.GetType()))
		{
			try
			{
				// The cast is chosen by runtime type. Other numeric types, including char, are
				// converted to double. The catch leaves d at 0 on failure.
				if (arg is float)
					d = (float)arg;
				else if (arg is double)
					d = (double)arg;
				else if (arg is long)
					d = (long)arg;
				else
					d = arg is char ? (char)arg : Convert.ToDouble(arg, CultureInfo.InvariantCulture);
			}
			catch (Exception) { }

			if (format != null)
			{
				// Measurement
				if (format.Trim() == "M")
				{
					// InchScale is applied only for units without a name: with World and InchScale
					// 0.5, d = 10 gives "5" in quotes, while Millimeter leaves 10.
					return string.Format(NumberFormat, "\"{0}\"", d * (HasUnitName(unit) ? 1f : InchScale));
				}
				// Text(font Size)
				else if (format.Trim() == "T")
				{
					// The result is d × fontFactor, times InchScale when the unit has no name,
					// with two decimals and the unit name after it. For an unnamed unit a trailing
					// space stays after the number.
					return string.Format(NumberFormat, "{0:0.00} {1}", d * fontFactor * (HasUnitName(unit) ? 1f : InchScale), HasUnitName(unit) ? GetUnitName(unit) : "");
				}
			}

			// Any other specifier, or none, gives the raw number in quotes.
			return string.Format(NumberFormat, "\"{0}\"", d);
		}

		// This covers non-numeric formattables such as decimal, which IsNumericType leaves out.
		// The original format and provider are passed through.
		if (arg is IFormattable)
			return ((IFormattable)arg).ToString(format, formatProvider);

		return arg.ToString();
	}

	[DllImport("gdi32.dll", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
	public static extern int GetDeviceCaps(nint hDC, int iIndex);

	[DllImport("User32.DLL", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
	public static extern nint GetActiveWindow();

	[DllImport("User32.DLL", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
	public static extern nint GetDC(nint hWnd);

	[DllImport("user32.dll", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	internal static extern int ReleaseDC(nint hWnd, nint hDC);

	public static float DefaultScale = 5.0f;

	/// <summary>
	/// Example: if 100 samples measure 60 and 50 samples measure 35, the result is 25 / 50 = 0.5.
	/// </summary>
	public static float MeasureSpaceWidth(GdiGraphics g, Font f)
	{
		string text = "";
		string text1 = "";
		float width;
		const float spaceCount = 100;  // Number of white spaces used as sample.

		try
		{
			for (int i = 0; i < spaceCount; i++)
				text += Strings.GetString(39034);

			for (int i = 0; i < spaceCount / 2; i++)
				text1 += Strings.GetString(39034);

			// Trailing spaces are left out of a measurement by default, so they are counted here.
			SizeF bounds, bounds1;
			using (StringFormat format = new StringFormat(StringFormat.GenericDefault))
			{
				format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
				bounds = g.MeasureString(text, f, PointF.Empty, format);
				bounds1 = g.MeasureString(text1, f, PointF.Empty, format);
			}
			// Comparing 100 spaces against 50 spaces cancels any fixed padding MeasureString
			// adds, leaving only the per-space width. The result is divided by 50. Any failure
			// yields 0.
			width = Math.Abs(bounds.Width - bounds1.Width) / (spaceCount - spaceCount / 2);
		}
		catch (Exception) { width = 0; }

		return width;
	}

	/// <summary>
	/// Half the measured width of resource string 39016, in the units of g; any exception gives 0.
	/// </summary>
	public static float MeasureSampleWidth(GdiGraphics g, Font f)
	{
		float width;

		try
		{
			width = g.MeasureString(Strings.GetString(39016), f).Width / 2;
		}
		catch (Exception) { width = 0; }

		return width;
	}

	/// <summary>
	/// World, Document, Display and any value not in the switch map to "", so they count as having
	/// no name.
	/// </summary>
	public static bool HasUnitName(GraphicsUnit gu)
	{
		return GetUnitName(gu) != "";
	}

	public static string GetUnitName(GraphicsUnit gu)
	{
		string sUnit = "";
		switch (gu)
		{
			case GraphicsUnit.World:
				sUnit = "";
				break;
			case GraphicsUnit.Document:
				sUnit = "";
				break;
			case GraphicsUnit.Millimeter:
				sUnit = Strings.GetString(39005);
				break;
			case GraphicsUnit.Point:
				sUnit = Strings.GetString(38999);
				break;
			case GraphicsUnit.Inch:
				sUnit = Strings.GetString(39008);
				break;
			case GraphicsUnit.Pixel:
				sUnit = Strings.GetString(39002);
				break;
			case GraphicsUnit.Display:
				sUnit = "";
				break;
		}

		return sUnit;
	}

	/// <summary>
	/// The DPI is queried fresh on each call, so Pixel results follow the current active window's
	/// device context.
	/// </summary>
	public static double ConvertUnit(double value, GraphicsUnit srcUnit, GraphicsUnit targetUnit, GraphicsUnit graphUnit)
	{
		return ConvertUnitWithDpi(value, srcUnit, targetUnit, graphUnit, GetScreenDpi());
	}

	/// <summary>
	/// World is first replaced by graphUnit, then the value is converted to inches and out again.
	/// For example, 10 mm gives 10 / 25.4 ≈ 0.394 in, and × 72 ≈ 28.35 points. Equal units return
	/// value unchanged. A unit with no case, such as World when graphUnit is World, leaves o or
	/// result at 0, so 0 is returned.
	/// </summary>
	public static double ConvertUnitWithDpi(double value, GraphicsUnit srcUnit, GraphicsUnit targetUnit, GraphicsUnit graphUnit, float dpi)
	{
		double o = 0;
		double result = 0;
		try
		{
			srcUnit = srcUnit == GraphicsUnit.World ? graphUnit : srcUnit;
			targetUnit = targetUnit == GraphicsUnit.World ? graphUnit : targetUnit;

			if (targetUnit != srcUnit)
			{
				switch (srcUnit)
				{
					case GraphicsUnit.Document: o = value / 300.0; break;
					case GraphicsUnit.Inch: o = value; break;
					case GraphicsUnit.Display: o = value / 75.0; break;
					case GraphicsUnit.Millimeter: o = value / 25.4; break;
					case GraphicsUnit.Pixel: o = value / dpi; break;
					case GraphicsUnit.Point: o = value / 72; break;
				}

				switch (targetUnit)
				{
					case GraphicsUnit.Document: result = o * 300.0; break;
					case GraphicsUnit.Inch: result = o; break;
					case GraphicsUnit.Display: result = o * 75.0; break;
					case GraphicsUnit.Millimeter: result = o * 25.4; break;
					case GraphicsUnit.Pixel: result = o * dpi; break;
					case GraphicsUnit.Point: result = o * 72; break;
				}

			}
			else
				result = value;
		}
		catch (Exception) { }

		return result;
	}

	/// <summary>
	/// Alpha is dropped, so a red with any opacity gives "rgb(255,0,0)". Color equality also
	/// compares the known-color identity, so only the named Transparent matches the first test.
	/// </summary>
	public static string ColorToString(Color value)
	{
		string sResult = "White";

		try
		{
			if (value == Color.Transparent)
				sResult = "Transparent";
			else
			{
				sResult = string.Format("rgb({0},{1},{2})",
					value.R, value.G, value.B);
			}
		}
		catch (Exception) { }

		if (sResult == "#ffffff" && value.A == 0)
			sResult = "Transparent";

		return sResult;
	}

	/// <summary>
	/// Near, Center and Far map to resource strings; any other value gives "".
	/// </summary>
	public static string AlignmentToString(StringAlignment sa)
	{
		string result = "";

		switch (sa)
		{
			case StringAlignment.Near:
				result = Strings.GetString(39733);
				break;
			case StringAlignment.Center:
				result = Strings.GetString(38940);
				break;
			case StringAlignment.Far:
				result = Strings.GetString(39751);
				break;
		}

		return result;
	}

	/// <summary>
	/// Builds transform strings from lineSpace with the invariant culture. When node and doc are
	/// both non-null, it writes two attributes on node and finds or creates the hatch child, then
	/// sets that child's transform and any extra attribute. It returns the child, or null when node
	/// or doc is null. The pattern-units and pattern-transform strings share one template.
	/// </summary>
	public static XmlNode ApplyHatchPattern(HatchStyle hatch, float lineSpace, ref XmlNode node,
		XmlDocument doc, string nodeName)
	{
		string sTransform = string.Format(CultureInfo.InvariantCulture, Strings.GetString(39710), lineSpace);
		string sPatternUnits = string.Format(CultureInfo.InvariantCulture, Strings.GetString(39927), lineSpace);
		string sPatternTransform = string.Format(CultureInfo.InvariantCulture, Strings.GetString(39927), lineSpace);
		string sAdditionalTransform = "";
		XmlNode hatchNode = null;

		// Dashed styles add an extra value built from lineSpace / 3 twice; for example, lineSpace
		// 6 gives 2 and 2, with a transform from 6 and 3. DottedGrid sets only the extra value,
		// from lineSpace / 5 three times, and keeps the initial transform. HorizontalBrick alone
		// halves the pattern-transform value.
		switch (hatch)
		{
			case HatchStyle.Cross:
				sTransform = string.Format(CultureInfo.InvariantCulture, Strings.GetString(39710), lineSpace);
				break;
			case HatchStyle.DashedHorizontal:
				sAdditionalTransform = string.Format(CultureInfo.InvariantCulture, Strings.GetString(39923), lineSpace / 3, lineSpace / 3);
				sTransform = string.Format(CultureInfo.InvariantCulture, Strings.GetString(39913), lineSpace, lineSpace / 2);
				break;
			case HatchStyle.Horizontal:
			case HatchStyle.LightHorizontal:
			case HatchStyle.DarkHorizontal:
				sTransform = string.Format(CultureInfo.InvariantCulture, Strings.GetString(39913), lineSpace, lineSpace / 2);
				break;
			case HatchStyle.HorizontalBrick:
				sTransform = string.Format(CultureInfo.InvariantCulture, Strings.GetString(39893), lineSpace, lineSpace / 2);
				sPatternUnits = string.Format(CultureInfo.InvariantCulture, Strings.GetString(39927), lineSpace);
				sPatternTransform = string.Format(CultureInfo.InvariantCulture, Strings.GetString(39927), lineSpace / 2);
				break;
			case HatchStyle.DashedVertical:
				sAdditionalTransform = string.Format(CultureInfo.InvariantCulture, Strings.GetString(39923), lineSpace / 3, lineSpace / 3);
				sTransform = string.Format(CultureInfo.InvariantCulture, Strings.GetString(39813), lineSpace, lineSpace / 2);
				break;
			case HatchStyle.Vertical:
			case HatchStyle.LightVertical:
			case HatchStyle.DarkVertical:
				sTransform = string.Format(CultureInfo.InvariantCulture, Strings.GetString(39813), lineSpace, lineSpace / 2);
				break;
			case HatchStyle.LightUpwardDiagonal:
			case HatchStyle.DarkUpwardDiagonal:
				sTransform = string.Format(CultureInfo.InvariantCulture, Strings.GetString(39539), lineSpace, lineSpace / 2);
				break;
			case HatchStyle.DashedUpwardDiagonal:
				sAdditionalTransform = string.Format(CultureInfo.InvariantCulture, Strings.GetString(39923), lineSpace / 3, lineSpace / 3);
				sTransform = string.Format(CultureInfo.InvariantCulture, Strings.GetString(39539), lineSpace, lineSpace / 2);
				break;
			case HatchStyle.DashedDownwardDiagonal:
				sAdditionalTransform = string.Format(CultureInfo.InvariantCulture, Strings.GetString(39923), lineSpace / 3, lineSpace / 3);
				sTransform = string.Format(CultureInfo.InvariantCulture, Strings.GetString(39523), lineSpace, lineSpace / 2);
				break;
			case HatchStyle.LightDownwardDiagonal:
			case HatchStyle.DarkDownwardDiagonal:
				sTransform = string.Format(CultureInfo.InvariantCulture, Strings.GetString(39523), lineSpace, lineSpace / 2);
				break;
			case HatchStyle.BackwardDiagonal:
				sTransform = string.Format(CultureInfo.InvariantCulture, Strings.GetString(39508), lineSpace);
				break;
			case HatchStyle.ForwardDiagonal:
				sTransform = string.Format(CultureInfo.InvariantCulture, Strings.GetString(39492), lineSpace);
				break;
			case HatchStyle.DottedGrid:
				sAdditionalTransform = string.Format(CultureInfo.InvariantCulture, Strings.GetString(39476), lineSpace / 5, lineSpace / 5, lineSpace / 5);
				break;
			case HatchStyle.DiagonalCross:
				sTransform = string.Format(CultureInfo.InvariantCulture, Strings.GetString(39460), lineSpace, lineSpace / 2);
				break;
			case HatchStyle.Percent05:
				sTransform = string.Format(CultureInfo.InvariantCulture, Strings.GetString(39428), lineSpace * 0.4f, lineSpace / 2, lineSpace * 0.6f, lineSpace / 2);
				break;
			default:
				sTransform = string.Format(CultureInfo.InvariantCulture, Strings.GetString(39710), lineSpace, lineSpace / 2);
				break;
		}

		// Each attribute is created if it is absent and then overwritten, so repeated calls update
		// values instead of duplicating them.
		if (node != null && doc != null)
		{
			if (node.Attributes[Strings.GetString(39664)] == null)
				node.Attributes.Append(doc.CreateAttribute(Strings.GetString(39664)));
			node.Attributes[Strings.GetString(39664)].Value = sPatternUnits;

			if (node.Attributes[Strings.GetString(39658)] == null)
				node.Attributes.Append(doc.CreateAttribute(Strings.GetString(39658)));
			node.Attributes[Strings.GetString(39658)].Value = sPatternTransform;

			// The first child with the hatch name is reused. Otherwise a new element is created
			// with nodeName as its namespace URI and placed after the last child; on a node with
			// no children InsertAfter with a null reference puts it first.
			foreach (XmlNode xn in node.ChildNodes)
			{
				if (xn.Name == Strings.GetString(39651))
				{
					hatchNode = xn;
					break;
				}
			}

			// Hatch element.
			hatchNode = hatchNode == null ?
				node.InsertAfter(doc.CreateNode(XmlNodeType.Element,
				Strings.GetString(39651),
				nodeName), node.LastChild) : hatchNode;

			if (hatchNode != null)
			{
				if (hatchNode.Attributes["transform"] == null)
					hatchNode.Attributes.Append(doc.CreateAttribute(Strings.GetString(39646)));
				hatchNode.Attributes[Strings.GetString(39646)].Value = sTransform;

				// When the style sets no extra value, any attribute of that name left from an
				// earlier call stays unchanged.
				if (sAdditionalTransform != "")
				{
					if (hatchNode.Attributes[Strings.GetString(39565)] == null)
						hatchNode.Attributes.Append(doc.CreateAttribute(Strings.GetString(39565)));
					hatchNode.Attributes[Strings.GetString(39565)].Value = sAdditionalTransform;
				}
			}
		}

		return hatchNode;
	}

	/// <summary>
	/// Same units return 1 without a DPI query. Otherwise one unit of gu is converted, with World
	/// read as Pixel; for example, Inch to Pixel at 96 DPI gives 96.
	/// </summary>
	public static float GetUnitConversionFactor(GraphicsUnit gu, GraphicsUnit to)
	{
		if (gu != to)
			return (float)ConvertUnitWithDpi(1, gu, to, GraphicsUnit.Pixel, GetScreenDpi());

		return 1;
	}

	/// <summary>
	/// The device context is acquired and released around a single query. With no active window the
	/// handle is 0, and GetDC then returns the screen's context.
	/// </summary>
	public static float GetScreenDpi()
	{
		// Gets the DPI of the active window.
		nint handle = GetActiveWindow();
		nint hdc;
		float dpi;

		// Gets device context of active window.
		hdc = GetDC(handle);

		// Gets DPI for the device context.
		dpi = GetDeviceCaps(hdc, 88);

		// Release the device context.
		ReleaseDC(handle, hdc); 

		return dpi;
	}

	/// <summary>
	/// InchScale is multiplied in only when the unit has a name; for example, Millimeter with
	/// InchScale 2 and fontFactor 1.5 gives 3.
	/// </summary>
	internal float FontScale
	{
		get
		{
			float result = fontFactor;
			if (HasUnitName(unit))
				result *= InchScale;
			return result;
		}
	}

	/// <summary>
	/// Returns false for an empty rectangle, an alignment not in the switch, or any exception.
	/// Otherwise it writes the image's device-space size to width and height and the top-left
	/// placement to x and y. For example, Center in a rectangle from 0 to 100 with width 40 gives x
	/// = 30.
	/// </summary>
	public static bool TryAlignImage(Image i, RectangleF placementRect, 
		ImageAlign alignment, ref float width, ref float height, 
		ref float x, ref float y)
	{
		if (placementRect.Equals(RectangleF.Empty))
			return false;

		x = 0;
		y = 0;

		try
		{
			// Calculate image extents in canvas coordinates.
			using Graphics g = Graphics.FromHwnd(GetActiveWindow());
			PrepareGraphics(g);
			// Pixels divided by resolution give inches, and multiplying by DpiX gives device
			// pixels; for example, 300 px at 300 DPI on a 96 DPI screen with PageScale 1 gives 96.
			var rc = RectangleF.FromLTRB(0, 0,
				i.Size.Width * g.PageScale / i.HorizontalResolution * g.DpiX,
				i.Size.Height * g.PageScale / i.VerticalResolution * g.DpiY);

			// Apply transformation to get final image extents.
			rc = GetTransformedBounds(g, rc);
			width = rc.Width;
			height = rc.Height;

			switch (alignment)
			{
				case ImageAlign.TopLeft:
					x = placementRect.Left;
					y = placementRect.Top;
					break;
				case ImageAlign.BottomLeft:
					x = placementRect.Left;
					y = placementRect.Bottom - height;
					break;
				case ImageAlign.TopRight:
					x = placementRect.Right - width;
					y = placementRect.Top;
					break;
				case ImageAlign.BottomRight:
					x = placementRect.Right - width;
					y = placementRect.Bottom - height;
					break;
				case ImageAlign.Center:
					x = (placementRect.Right + placementRect.Left - width) / 2;
					y = (placementRect.Bottom + placementRect.Top - height) / 2;
					break;
				case ImageAlign.TopCenter:
					x = placementRect.X + placementRect.Width / 2 - width / 2;
					y = placementRect.Y;
					break;
				case ImageAlign.BottomCenter:
					x = placementRect.X + placementRect.Width / 2 - width / 2;
					y = placementRect.Bottom - height;
					break;
				case ImageAlign.MiddleLeft:
					x = placementRect.X;
					y = placementRect.Y + placementRect.Height / 2 - height / 2;
					break;
				case ImageAlign.MiddleRight:
					x = placementRect.Right - width;
					y = placementRect.Y + placementRect.Height / 2 - height / 2;
					break;
				// When the rectangle is wider than the image in aspect ratio, the image fills the
				// height and is centred horizontally. Otherwise it fills the width and is centred
				// vertically. For example, a 200×100 rectangle and a 50×50 image give 100×100 at
				// left + 50. A zero-height rectangle leaves x and y at 0 and still returns true.
				case ImageAlign.Fit:
					{
						float r = placementRect.Bottom - placementRect.Top;
						float l = placementRect.Right - placementRect.Left;
						if (r == 0)
							break;

						float ar = l / r, ai = width / height;

						if (ar > ai)
						{
							height = r;
							width = ai * height;
							y = placementRect.Top;
							x = (placementRect.Right + placementRect.Left - width) / 2;
						}
						else
						{
							width = l;
							if (ai == 0)
								break;

							height = width / ai;
							x = placementRect.Left;
							y = (placementRect.Bottom + placementRect.Top - height) / 2;
						}
					}
					break;
				case ImageAlign.Stretch:
					width = placementRect.Right - placementRect.Left;
					height = placementRect.Bottom - placementRect.Top;
					x = placementRect.Left;
					y = placementRect.Top;
					break;
				// Tile only anchors at the top-left corner and keeps the measured size.
				case ImageAlign.Tile:
					x = placementRect.Left;
					y = placementRect.Top;
					break;
				default:
					return false;
			}

			return true;
		}
		catch (Exception) { return false; }
	}

	public static void PrepareGraphics(Graphics g)
	{
	}

	/// <summary>
	/// All four corners go from world to device space, but the result spans only from the
	/// transformed top-left corner to the transformed bottom-right corner.
	/// </summary>
	public static RectangleF GetTransformedBounds(Graphics g, RectangleF rc)
	{
		var points = new PointF[]
		{
			new PointF(rc.Left, rc.Top),
			new PointF(rc.Right, rc.Top),
			new PointF(rc.Right, rc.Bottom),
			new PointF(rc.Left, rc.Bottom)
		};

		g.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, points);

		return RectangleF.FromLTRB(points[0].X, points[0].Y, points[2].X, points[2].Y);
	}

	/// <summary>
	/// The image is encoded as PNG. A null image or any save failure returns null.
	/// </summary>
	public static string ImageToBase64(Image i)
	{
		if (i == null)
			return null;

		try
		{
			MemoryStream ms = new MemoryStream();
			i.Save(ms, ImageFormat.Png);

			return Convert.ToBase64String(ms.ToArray());
		}
		catch (Exception) 
		{ }

		return null;
	}

	/// <summary>
	/// The int casts truncate toward zero; for example, (1.9, -1.9) becomes (1, -1).
	/// </summary>
	public static Point[] ToPoints(PointF[] points)
	{
		ArrayList ret = new ArrayList();
		foreach (PointF p in points)
			ret.Add(new Point((int)p.X, (int)p.Y));
		return ret.ToArray(typeof(Point)) as Point[];
	}

	public static PointF[] ToPointFs(Point[] points)
	{
		ArrayList ret = new ArrayList();
		foreach (Point p in points)
			ret.Add(new PointF(p.X, p.Y));
		return ret.ToArray(typeof(PointF)) as PointF[];
	}

	/// <summary>
	/// Only exact matches count, so decimal, enums and nullable numbers are not numeric here.
	/// </summary>
	public static bool IsNumericType(Type t)
	{
		if (t == typeof(int) || t == typeof(uint) || t == typeof(long) ||
			t == typeof(ulong) || t == typeof(short) || t == typeof(ushort) ||
			t == typeof(byte) || t == typeof(sbyte) || t == typeof(char) ||
			t == typeof(float) || t == typeof(double))
			return true;

		return false;
	}

	/// <summary>
	/// The pen's brush takes precedence over its color. A null pen, or an exception such as
	/// BrushColor's for an unknown brush kind, gives Transparent.
	/// </summary>
	public static Color PenColor(Pen p)
	{
		Color result = Color.Transparent;

		try
		{
			if (p != null)
				result = p.Brush != null ? BrushColor(p.Brush) : p.Color;
		}
		catch (Exception) { result = Color.Transparent; }

		return result;
	}

	/// <summary>
	/// Picks one representative color per brush kind: the first interpolation color, else the first
	/// linear color, then the hatch background, the path centre, or White for textures. Other brush
	/// types throw ArgumentException. Reading InterpolationColors is guarded, so any exception
	/// falls back to LinearColors[0].
	/// </summary>
	public static Color BrushColor(Brush b)
	{
		Color result;

		if (b is SolidBrush)
			result = (b as SolidBrush).Color;
		else if (b is LinearGradientBrush)
		{
			bool hasInterpolationColors = false;
			try
			{
				hasInterpolationColors = (b as LinearGradientBrush).InterpolationColors != null;
			}
			catch (Exception) { hasInterpolationColors = false; }

			if (hasInterpolationColors)
				result = (b as LinearGradientBrush).InterpolationColors.Colors[0];
			else
				result = (b as LinearGradientBrush).LinearColors[0];
		}
		else if (b is HatchBrush)
			result = (b as HatchBrush).BackgroundColor;
		else if (b is PathGradientBrush)
			result = (b as PathGradientBrush).CenterColor;
		else if (b is TextureBrush)
			result = Color.White;
		else
			throw new ArgumentException(Strings.GetString(34061));

		return result;
	}

	/// <summary>
	/// Tests the close-subpath flag 0x80 on the last point's type only. An empty path throws
	/// IndexOutOfRangeException at index -1.
	/// </summary>
	public static bool IsPathClosed(GraphicsPath gr)
	{
		return (gr.PathTypes[gr.PathTypes.Length - 1] & 0x80) != 0;
	}
}
