/*
 * Turns GDI+ drawing values into SVG attribute text. Static helpers convert between GraphicsUnit
 * values by way of inches, using the screen DPI from GDI for pixels. They also map colours,
 * alignments, pens and brushes to strings from StringTable, place images inside bounds, and fill
 * in hatch pattern nodes. An instance is an IFormatProvider and ICustomFormatter, so passing it to
 * string.Format sends each placeholder through Format. Format picks a conversion by format string
 * and multiplies numbers by Scale only when the current unit has no suffix. The instance also
 * hands out increasing ids through NextId.
 */
using System;
using System.Collections;
using System.IO;
using IxvoTran.Drawing;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using IxvoTran.Svg;
using System.Xml;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Globalization;

namespace A
{
	/// <summary>
	/// Unit conversion and value formatting helpers for SVG output.
	/// </summary>
	sealed class SvgFormatter : IFormatProvider, ICustomFormatter
	{
		/// <summary>
		/// Built in the constructor with the caller's decimal separator. Format uses it for every
		/// numeric result except pen widths and the plain numeric branch.
		/// </summary>
		public NumberFormatInfo NumberFormat = null;

        /// <summary>
        /// These four Win32 imports are used together by GetScreenDpi: find the active window, get
        /// its device context, read its DPI, then release the context.
        /// </summary>
        [DllImport("gdi32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, EntryPoint = "GetDeviceCaps", SetLastError = true)]
        public static extern int GetDeviceCaps(IntPtr hDC, int index);

        [DllImport("User32.DLL", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, EntryPoint = "GetActiveWindow", SetLastError = true)]
        public static extern IntPtr GetActiveWindow();

        [DllImport("User32.DLL", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, EntryPoint = "GetDC", SetLastError = true) ]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, EntryPoint = "ReleaseDC", SetLastError = true)]
        internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        /// <summary>
        /// Scale becomes the number of pixels in one `unit`, times the page scale. The decimal
        /// separator is StringTable entry 1, and the font scale is 1. Example: unit Inch at 96 DPI
        /// with PageScale 1 gives Scale 96. The same unit Millimeter gives 96/25.4 ≈ 3.78.
        /// </summary>
        public SvgFormatter(Graphics graphics, GraphicsUnit unit)
            :
            this(SvgFormatter.GetUnitScale(unit, GraphicsUnit.Pixel) * graphics.PageScale, StringTable.Get(1), unit, 1f)
		{
		}

		// document unit to pixel scale factor
		public float Scale = 1.0f / 12.0f;
		/// <summary>
		/// Multiplies font sizes in Format and in the FontScale property.
		/// </summary>
		float fontScale = 1.0f;
        /// <summary>
        /// Because NextId pre-increments, the first id is 257. After ResetID the next id is 1.
        /// </summary>
        long nextId = 0x100L;
		/// <summary>
		/// Decides how numbers are written. A unit with a suffix leaves values unscaled and adds
		/// the suffix. A unit without one multiplies values by Scale.
		/// </summary>
		GraphicsUnit unit = GraphicsUnit.Millimeter;		

		/// <summary>
		/// Ctor. Sets up the scale, unit and number format used for formatting.
		/// </summary>
		/// <param name="argPixelPerMillimeter"></param>
		/// <param name="argDecimalSep"></param>
		/// <param name="argUnit"></param>
		/// <param name="argFontScale"></param>
		public SvgFormatter(float argPixelPerMillimeter, string argDecimalSep, GraphicsUnit argUnit, float argFontScale)
		{
			// Stored as given. The Graphics constructor passes pixels per `unit` times PageScale,
			// not always pixels per millimetre.
			this.Scale = argPixelPerMillimeter;
			unit = argUnit; // affects future conversions
			fontScale = argFontScale;
			
			// setup the numberformatinfo we'll be using
			NumberFormat = new NumberFormatInfo();
			// Only the decimal separator is customised. A new NumberFormatInfo keeps
			// culture-independent defaults for everything else.
			NumberFormat.NumberDecimalSeparator = argDecimalSep;
		}

        public static float Spacing = 5f;
        /// <summary>
        /// Builds one text of 100 copies of entry 1034 and another of 50 copies, then measures
        /// both. Subtracting twice the short width from the long width cancels the part that grows
        /// with the copy count. What is left is the fixed extra width, which is divided by the
        /// short text's length minus one. Example with a one-character entry: widths 510 and 260
        /// give |510 − 520| / 49 ≈ 0.204. Any exception, such as a failed measurement, returns 0.
        /// </summary>
        public static float MeasureCharSpacing(IxvoTran.Drawing.GdiGraphics graphics, Font font)
        {
            string longText = "";
            string shortText = "";
            float spacing;
            float count = 100f;
            try
            {
                for (int i = 0; i < count; i++)
                {
                    longText += StringTable.Get(1034);
                }
                // count / 2f is 50, so this loop runs 50 times.
                for (int j = 0; j < count / 2f; j++)
                {
                    shortText += StringTable.Get(1034);
                }
                SizeF longSize = graphics.MeasureString(longText, font);
                SizeF shortSize = graphics.MeasureString(shortText, font);
                spacing = Math.Abs(longSize.Width - shortSize.Width * 2f) / (float)(shortText.Length - 1);
            }
            catch (Exception)
            {
                spacing = 0f;
            }
            return spacing;
        }

        /// <summary>
        /// Returns half the measured width of entry 3940, or 0 if measuring throws.
        /// </summary>
        public static float MeasureHalfWidth(IxvoTran.Drawing.GdiGraphics graphics, Font font)
        {
            float width;
            try
            {
                width = graphics.MeasureString(StringTable.Get(3940), font).Width/2;
            }
            catch (Exception)
            {
                width = 0f;
            }
            return width;
        }

        /// <summary>
        /// Returns true only for the units that GetUnitSuffix maps to a table entry (Inch,
        /// Millimeter, Pixel, Point), provided those entries are non-empty.
        /// </summary>
        public static bool HasUnitSuffix(GraphicsUnit unit)
        {
            return SvgFormatter.GetUnitSuffix(unit) != "";
        }

        public static string GetUnitSuffix(GraphicsUnit unit)
        {
            string result = "";
            // Display, Document, World and any value not listed give an empty suffix.
            switch (unit)
            {
                case GraphicsUnit.Display:
                    result = "";
                    break;
                case GraphicsUnit.Document:
                    result = "";
                    break;
                case GraphicsUnit.Inch:
                    result = StringTable.Get(3943);
                    break;
                case GraphicsUnit.Millimeter:
                    result = StringTable.Get(3948);
                    break;
                case GraphicsUnit.Pixel:
                    result = StringTable.Get(3953);
                    break;
                case GraphicsUnit.Point:
                    result = StringTable.Get(3958);
                    break;
                case GraphicsUnit.World:
                    result = "";
                    break;
            }
            return result;
        }


        /// <summary>
        /// Resolves pixel units against the current screen DPI. That DPI is read from GDI on every
        /// call.
        /// </summary>
        public static double ConvertUnits(double value, GraphicsUnit fromUnit, GraphicsUnit toUnit, GraphicsUnit worldUnit)
        {
            return SvgFormatter.ConvertUnits(value, fromUnit, toUnit, worldUnit, SvgFormatter.GetScreenDpi());
        }

        /// <summary>
        /// Converts by way of inches with fixed rates per inch: Display 75, Document 300,
        /// Millimeter 25.4, Point 72, Pixel `dpi`. Example: 10 mm to Point is 10 / 25.4 ≈ 0.3937
        /// in, times 72 ≈ 28.35.
        /// </summary>
        public static double ConvertUnits(double value, GraphicsUnit fromUnit, GraphicsUnit toUnit, GraphicsUnit worldUnit, float dpi)
        {
            double result = 0.0;
            double inches = 0.0;
            try
            {
                // World is replaced by worldUnit before comparing. If worldUnit is itself World,
                // neither switch matches and the result is 0.
                if (fromUnit == GraphicsUnit.World)
                {
                    fromUnit = worldUnit;
                }
                if (toUnit == GraphicsUnit.World)
                {
                    toUnit = worldUnit;
                }
                // When both units are the same, the value is returned unchanged, with no rounding
                // through inches.
                if (toUnit != fromUnit)
                {
                    // A unit that is not listed leaves inches at 0, so the result is 0.
                    switch (fromUnit)
                    {
                        case GraphicsUnit.Display:
                            inches = value / 75.0;
                            break;
                        case GraphicsUnit.Document:
                            inches = value / 300.0;
                            break;
                        case GraphicsUnit.Inch:
                            inches = value;
                            break;
                        case GraphicsUnit.Millimeter:
                            inches = value / 25.4;
                            break;
                        case GraphicsUnit.Pixel:
                            inches = value / (double)dpi;
                            break;
                        case GraphicsUnit.Point:
                            inches = value / 72.0;
                            break;
                    }
                    switch (toUnit)
                    {
                        case GraphicsUnit.Display:
                            result = inches * 75.0;
                            break;
                        case GraphicsUnit.Document:
                            result = inches * 300.0;
                            break;
                        case GraphicsUnit.Inch:
                            result = inches;
                            break;
                        case GraphicsUnit.Millimeter:
                            result = inches * 25.4;
                            break;
                        case GraphicsUnit.Pixel:
                            result = inches * (double)dpi;
                            break;
                        case GraphicsUnit.Point:
                            result = inches * 72.0;
                            break;
                    }
                }
                else
                {
                    result = value;
                }
            }
            catch (Exception ex)
            {
                // Errors are only traced. The method then returns whatever result held, which is 0
                // unless the conversion had already finished.
                Trace.WriteLine(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Starts from entry 3963 as a fallback. Color.Transparent is matched with Color equality,
        /// which compares the named state as well as ARGB, so an unnamed colour with zero alpha is
        /// not caught here. All other colours are formatted from R, G and B only; alpha is dropped.
        /// </summary>
        public static string ColorToSvg(Color color)
		{
            string text = StringTable.Get(3963);
			try
			{
				if (color == Color.Transparent)
				{
                    text = StringTable.Get(726);
				}
				else
				{
                    text = string.Format(StringTable.Get(3978), color.R, color.G, color.B);
				}
			}
			catch (Exception ex)
			{
                Trace.WriteLine(string.Format(StringTable.Get(1876), StringTable.Get(4017), ex.Message));
			}
            // A colour with zero alpha whose formatted text equals entry 4058 gets the same output
            // as Color.Transparent.
            if (text == StringTable.Get(4058) && (int)color.A == 0)
			{
                text = StringTable.Get(726);
			}
			return text;
		}

        /// <summary>
        /// Center, Far and Near each map to a table entry; any other value gives an empty string.
        /// </summary>
        public static string AlignmentToSvg(StringAlignment alignment)
        {
            string result = "";
            switch (alignment)
            {
                case StringAlignment.Center:
                    result = StringTable.Get(4073);
                    break;
                case StringAlignment.Far:
                    result = StringTable.Get(4110);
                    break;
                case StringAlignment.Near:
                    result = StringTable.Get(4141);
                    break;
            }
            return result;
        }

        /// <summary>
        /// First chooses path data, pattern width and height, and an optional dash array for the
        /// style. Then, when both patternNode and document are given, writes width and height onto
        /// patternNode. It reuses the first child named entry 684, or adds one in namespaceUri, and
        /// sets that child's path and dash attributes. Returns that child, or null when patternNode
        /// or document is null. patternNode is changed in place, not replaced. Numbers use the
        /// invariant culture, so decimals always use a point.
        /// </summary>
        public static XmlNode CreateHatchPattern(HatchStyle style, float size, ref XmlNode patternNode, XmlDocument document, string namespaceUri)
        {
            string pathData = string.Format(CultureInfo.InvariantCulture, StringTable.Get(4176), size);
            string patternWidth = string.Format(CultureInfo.InvariantCulture, StringTable.Get(1216), size);
            string patternHeight = string.Format(CultureInfo.InvariantCulture, StringTable.Get(1216), size);
            string dashArray = "";
            XmlNode pathNode = null;
            switch (style)
            {
                case HatchStyle.DottedGrid:
                    // The dotted grid uses a dash array of size/5 three times. Size 10 gives 2, 2,
                    // 2.
                    dashArray = string.Format(CultureInfo.InvariantCulture, StringTable.Get(4521), size / 5f, size / 5f, size / 5f);
                    break;
                case HatchStyle.Cross:
                    pathData = string.Format(CultureInfo.InvariantCulture, StringTable.Get(4176), size);
                    break;
                case HatchStyle.DashedHorizontal:
                    // Dashed styles use a dash array of size/3 twice. Size 12 gives 4 and 4.
                    dashArray = string.Format(CultureInfo.InvariantCulture, StringTable.Get(4243), size / 3f, size / 3f);
                    pathData = string.Format(CultureInfo.InvariantCulture, StringTable.Get(4262), size, size / 2f);
                    break;
                case HatchStyle.Horizontal:
                case HatchStyle.LightHorizontal:
                case HatchStyle.DarkHorizontal:
                    pathData = string.Format(CultureInfo.InvariantCulture, StringTable.Get(4262), size, size / 2f);
                    break;
                case HatchStyle.HorizontalBrick:
                    pathData = string.Format(CultureInfo.InvariantCulture, StringTable.Get(4297), size, size / 2f);
                    patternWidth = string.Format(CultureInfo.InvariantCulture, StringTable.Get(1216), size);
                    // The brick pattern tile is half as tall as it is wide. Size 20 gives width 20
                    // and height 10.
                    patternHeight = string.Format(CultureInfo.InvariantCulture, StringTable.Get(1216), size / 2f);
                    break;
                case HatchStyle.DashedVertical:
                    dashArray = string.Format(CultureInfo.InvariantCulture, StringTable.Get(4243), size / 3f, size / 3f);
                    pathData = string.Format(CultureInfo.InvariantCulture, StringTable.Get(4364), size, size / 2f);
                    break;
                case HatchStyle.Vertical:
                case HatchStyle.LightVertical:
                case HatchStyle.DarkVertical:
                    pathData = string.Format(CultureInfo.InvariantCulture, StringTable.Get(4364), size, size / 2f);
                    break;
                case HatchStyle.LightUpwardDiagonal:
                case HatchStyle.DarkUpwardDiagonal:
                    pathData = string.Format(CultureInfo.InvariantCulture, StringTable.Get(4399), size, size / 2f);
                    break;
                case HatchStyle.DashedUpwardDiagonal:
                    dashArray = string.Format(CultureInfo.InvariantCulture, StringTable.Get(4243), size / 3f, size / 3f);
                    pathData = string.Format(CultureInfo.InvariantCulture, StringTable.Get(4399), size, size / 2f);
                    break;
                case HatchStyle.DashedDownwardDiagonal:
                    dashArray = string.Format(CultureInfo.InvariantCulture, StringTable.Get(4243), size / 3f, size / 3f);
                    pathData = string.Format(CultureInfo.InvariantCulture, StringTable.Get(4430), size, size / 2f);
                    break;
                case HatchStyle.LightDownwardDiagonal:
                case HatchStyle.DarkDownwardDiagonal:
                    pathData = string.Format(CultureInfo.InvariantCulture, StringTable.Get(4430), size, size / 2f);
                    break;
                case HatchStyle.BackwardDiagonal:
                    pathData = string.Format(CultureInfo.InvariantCulture, StringTable.Get(4459), size);
                    break;
                case HatchStyle.ForwardDiagonal:
                    pathData = string.Format(CultureInfo.InvariantCulture, StringTable.Get(4490), size);
                    break;
                case HatchStyle.DiagonalCross:
                    pathData = string.Format(CultureInfo.InvariantCulture, StringTable.Get(4552), size, size / 2f);
                    break;
                case HatchStyle.Percent05:
                    // Percent05 passes four values: 0.4·size, size/2, 0.6·size, size/2. Size 10
                    // gives 4, 5, 6, 5.
                    pathData = string.Format(CultureInfo.InvariantCulture, StringTable.Get(4615), new object[]
						{
							size * 0.4f,
							size / 2f,
							size * 0.6f,
							size / 2f
						});
                    break;
                default:
                    // Styles without their own case use the same entry as Cross. The extra size/2
                    // argument is passed but only used if the entry has a second placeholder.
                    pathData = string.Format(CultureInfo.InvariantCulture, StringTable.Get(4176), size, size / 2f);
                    break;
            }
            if (patternNode != null && document != null)
            {
                // Each attribute is created only if it is missing, so calling again on the same
                // node overwrites values instead of adding duplicates.
                if (patternNode.Attributes[StringTable.Get(1050)] == null)
                {
                    patternNode.Attributes.Append(document.CreateAttribute(StringTable.Get(1050)));
                }
                patternNode.Attributes[StringTable.Get(1050)].Value = patternWidth;
                if (patternNode.Attributes[StringTable.Get(1061)] == null)
                {
                    patternNode.Attributes.Append(document.CreateAttribute(StringTable.Get(1061)));
                }
                patternNode.Attributes[StringTable.Get(1061)].Value = patternHeight;
                // Only the first matching child is updated. Any later children with the same name
                // are left as they are.
                foreach (XmlNode child in patternNode.ChildNodes)
                {
                    if (child.Name == StringTable.Get(684))
                    {
                        pathNode = child;
                        break;
                    }
                }
                if (pathNode == null)
                {
                    // Adds the new path element after the current last child, so it ends up as the
                    // last or only child.
                    pathNode = patternNode.InsertAfter(document.CreateNode(XmlNodeType.Element, StringTable.Get(684), namespaceUri), patternNode.LastChild);
                }
                if (pathNode != null)
                {
                    if (pathNode.Attributes[StringTable.Get(693)] == null)
                    {
                        pathNode.Attributes.Append(document.CreateAttribute(StringTable.Get(693)));
                    }
                    pathNode.Attributes[StringTable.Get(693)].Value = pathData;
                    // A style without dashes leaves any existing dash attribute on a reused path
                    // node unchanged.
                    if (dashArray != "")
                    {
                        if (pathNode.Attributes[StringTable.Get(855)] == null)
                        {
                            pathNode.Attributes.Append(document.CreateAttribute(StringTable.Get(855)));
                        }
                        pathNode.Attributes[StringTable.Get(855)].Value = dashArray;
                    }
                }
            }
            return pathNode;
        }

        /// <summary>
        /// Returns how many toUnit equal one fromUnit. Equal units return 1 without asking GDI for
        /// the DPI. Example: Inch to Pixel at 96 DPI gives 96.
        /// </summary>
        public static float GetUnitScale(GraphicsUnit fromUnit, GraphicsUnit toUnit)
        {
            if (fromUnit != toUnit)
            {
                return (float)SvgFormatter.ConvertUnits(1.0, fromUnit, toUnit, GraphicsUnit.Pixel, SvgFormatter.GetScreenDpi());
            }
            return 1f;
        }


        public static float GetScreenDpi()
        {
            IntPtr hWnd = SvgFormatter.GetActiveWindow();
            IntPtr hDC = SvgFormatter.GetDC(hWnd);
            // 88 is the GDI LOGPIXELSX index: horizontal pixels per logical inch, usually 96 at
            // 100% scaling. GetDC with no active window returns the screen's device context.
            float result = (float)SvgFormatter.GetDeviceCaps(hDC, 88);
            SvgFormatter.ReleaseDC(hWnd, hDC);
            return result;
        }

        /// <summary>
        /// fontScale is multiplied by Scale only when the unit has a suffix, which is the opposite
        /// of Format's numeric branches. Example: fontScale 1, Scale 3.78, unit Millimeter gives
        /// 3.78; unit Display gives 1.
        /// </summary>
        internal float FontScale
        {
            get
            {
                float result = this.fontScale;
                if (SvgFormatter.HasUnitSuffix(this.unit))
                {
                    result *= this.Scale;
                }
                return result;
            }
        }

        /// <summary>
        /// Returns false and leaves every output untouched when bounds is empty. Otherwise it sets
        /// width and height to the image's native size in device units, then sets x and y, and in
        /// some modes width and height, from align. Returns false for an unlisted align, after
        /// width and height have already been written, and also on any exception.
        /// </summary>
        public static bool GetImagePlacement(Image image, RectangleF bounds, ImageAlign align, ref float width, ref float height, ref float x, ref float y)
        {
            bool result;
            try
            {
                if (bounds.Equals(RectangleF.Empty))
                {
                    result = false;
                }
                else
                {
                    x = 0f;
                    y = 0f;
                    Graphics graphics = Graphics.FromHwnd(SvgFormatter.GetActiveWindow());
                    SvgFormatter.PrepareGraphics(graphics);
                    // Pixels divided by the image's own DPI gives inches. Multiplying by the
                    // window's DPI and page scale gives the size on that surface. Example: 300 px
                    // at 300 DPI is 1 inch, which becomes 96 at 96 DPI with PageScale 1.
                    RectangleF imageRect = RectangleF.FromLTRB(0f, 0f, image.Size.Width / image.HorizontalResolution * graphics.DpiX * graphics.PageScale, image.Size.Height / image.VerticalResolution * graphics.DpiY * graphics.PageScale);
                    RectangleF deviceRect = SvgFormatter.TransformToDevice(graphics, imageRect);
                    width = deviceRect.Width;
                    height = deviceRect.Height;
                    graphics.Dispose();
                    switch (align)
                    {
                        case ImageAlign.TopLeft:
                            x = bounds.Left;
                            y = bounds.Top;
                            break;
                        case ImageAlign.BottomLeft:
                            x = bounds.Left;
                            y = bounds.Bottom - height;
                            break;
                        case ImageAlign.TopRight:
                            x = bounds.Right - width;
                            y = bounds.Top;
                            break;
                        case ImageAlign.BottomRight:
                            x = bounds.Right - width;
                            y = bounds.Bottom - height;
                            break;
                        case ImageAlign.Center:
                            // Centres by averaging the free space. Bounds 0–100 with width 40
                            // gives x = 30.
                            x = (bounds.Right + bounds.Left - width) / 2f;
                            y = (bounds.Bottom + bounds.Top - height) / 2f;
                            break;
                        case ImageAlign.TopCenter:
                            x = bounds.X + bounds.Width / 2f - width / 2f;
                            y = bounds.Y;
                            break;
                        case ImageAlign.BottomCenter:
                            x = bounds.X + bounds.Width / 2f - width / 2f;
                            y = bounds.Bottom - height;
                            break;
                        case ImageAlign.MiddleLeft:
                            x = bounds.X;
                            y = bounds.Y + bounds.Height / 2f - height / 2f;
                            break;
                        case ImageAlign.MiddleRight:
                            x = bounds.Right - width;
                            y = bounds.Y + bounds.Height / 2f - height / 2f;
                            break;
                        case ImageAlign.Fit:
                            {
                                // Fit keeps the aspect ratio and fills one dimension. Example:
                                // bounds 100×50 (ratio 2) and a 200×200 image (ratio 1) give
                                // height 50, width 50, y = top and x = left + 25.
                                float boundsHeight = bounds.Bottom - bounds.Top;
                                float boundsWidth = bounds.Right - bounds.Left;
                                // Zero-height bounds skip fitting and keep the native size at x =
                                // y = 0.
                                if (boundsHeight != 0f)
                                {
                                    float boundsRatio = boundsWidth / boundsHeight;
                                    float imageRatio = width / height;
                                    if (boundsRatio > imageRatio)
                                    {
                                        height = boundsHeight;
                                        width = imageRatio * height;
                                        y = bounds.Top;
                                        x = (bounds.Right + bounds.Left - width) / 2f;
                                    }
                                    else
                                    {
                                        width = boundsWidth;
                                        // A zero image ratio sets only width; height keeps its
                                        // native value and x and y stay 0.
                                        if (imageRatio != 0f)
                                        {
                                            height = width / imageRatio;
                                            x = bounds.Left;
                                            y = (bounds.Bottom + bounds.Top - height) / 2f;
                                        }
                                    }
                                }
                                break;
                            }
                        case ImageAlign.Stretch:
                            width = bounds.Right - bounds.Left;
                            height = bounds.Bottom - bounds.Top;
                            x = bounds.Left;
                            y = bounds.Top;
                            break;
                        // Tile only anchors at the top-left and keeps the native size; the
                        // repeating is left to the caller.
                        case ImageAlign.Tile:
                            x = bounds.Left;
                            y = bounds.Top;
                            break;
                        default:
                            result = false;
                            return result;
                    }
                    result = true;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format(StringTable.Get(1876), StringTable.Get(4654), ex.Message));
                result = false;
            }
            return result;
        }

        public static void PrepareGraphics(Graphics graphics)
        {
        }

        /// <summary>
        /// Maps all four corners from world to device space but builds the rectangle from corners 0
        /// and 2 only. With rotation or shear, the result is not the full bounding box of the four
        /// corners.
        /// </summary>
        public static RectangleF TransformToDevice(Graphics graphics, RectangleF rect)
        {
            PointF[] points = new PointF[4];
            points[0] = new PointF(rect.Left, rect.Top);
            points[1] = new PointF(rect.Right, rect.Top);
            points[2] = new PointF(rect.Right, rect.Bottom);
            points[3] = new PointF(rect.Left, rect.Bottom);
            graphics.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, points);
            return RectangleF.FromLTRB(points[0].X, points[0].Y, points[2].X, points[2].Y);
        }

        /// <summary>
        /// Returns null for a null image or when saving fails. Otherwise it encodes the image as
        /// PNG and returns those bytes in Base64.
        /// </summary>
        public static string ImageToBase64(Image image)
        {
            if (image == null)
            {
                return null;
            }
            try
            {
                MemoryStream memoryStream = new MemoryStream();
                image.Save(memoryStream, ImageFormat.Png);
                return Convert.ToBase64String(memoryStream.ToArray());
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format(StringTable.Get(1876), StringTable.Get(4699), ex.Message));
                return null;
            }
        }

        /// <summary>
        /// Casting truncates toward zero, so (2.7, -1.5) becomes (2, -1).
        /// </summary>
        public static Point[] ToPoints(PointF[] points)
        {
            ArrayList arrayList = new ArrayList();
            foreach (PointF point in points)
            {
                arrayList.Add(new Point((int)point.X, (int)point.Y));
            }
            return arrayList.ToArray(typeof(Point)) as Point[];
        }

        public static PointF[] ToPointFs(Point[] points)
        {
            ArrayList arrayList = new ArrayList();
            foreach (Point point in points)
            {
                arrayList.Add(new PointF((float)point.X, (float)point.Y));
            }
            return arrayList.ToArray(typeof(PointF)) as PointF[];
        }

        /// <summary>
        /// Counts char as numeric but not decimal, so a decimal argument skips the numeric branches
        /// in Format.
        /// </summary>
        public static bool IsNumericType(Type type)
        {
            return type == typeof(int) || type == typeof(uint) || type == typeof(long) || type == typeof(ulong) || type == typeof(short) || type == typeof(ushort) || type == typeof(byte) || type == typeof(sbyte) || type == typeof(char) || type == typeof(float) || type == typeof(double);
        }

        /// <summary>
        /// A null pen and any exception, such as an unsupported brush type thrown by GetBrushColor,
        /// both give Color.Transparent.
        /// </summary>
        public static Color GetPenColor(Pen pen)
        {
            Color result = Color.Transparent;
            try
            {
                if (pen != null)
                {
                    result = ((pen.Brush == null) ? pen.Color : SvgFormatter.GetBrushColor(pen.Brush));
                }
            }
            catch (Exception ex)
            {
                result = Color.Transparent;
                Trace.WriteLine(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Reduces any brush to one colour. Solid gives its colour; a linear gradient gives its
        /// first blend colour or first linear colour; hatch gives its background; a path gradient
        /// gives its centre; texture gives white. Any other brush type throws ArgumentException.
        /// </summary>
        public static Color GetBrushColor(Brush brush)
        {
            Color result;
            if (brush is SolidBrush)
            {
                result = (brush as SolidBrush).Color;
            }
            else if (brush is LinearGradientBrush)
            {
                bool hasInterpolationColors = false;
                try
                {
                    // Reading InterpolationColors can throw when no blend colours are set. That
                    // case counts as having none, so LinearColors is used instead.
                    hasInterpolationColors = (((LinearGradientBrush)brush).InterpolationColors != null);
                }
                catch (Exception)
                {
                    hasInterpolationColors = false;
                }
                if (hasInterpolationColors)
                {
                    result = (brush as LinearGradientBrush).InterpolationColors.Colors[0];
                }
                else
                {
                    result = (brush as LinearGradientBrush).LinearColors[0];
                }
            }
            else if (brush is HatchBrush)
            {
                result = (brush as HatchBrush).BackgroundColor;
            }
            else if (brush is PathGradientBrush)
            {
                result = (brush as PathGradientBrush).CenterColor;
            }
            else
            {
                if (!(brush is TextureBrush))
                {
                    throw new ArgumentException(StringTable.Get(4724));
                }
                result = Color.White;
            }
            return result;
        }

        public static bool IsPathClosed(GraphicsPath path)
        {
            // 128 is the PathPointType.CloseSubpath flag, checked on the last point only. An empty
            // path makes the index -1 and throws.
            return (path.PathTypes[path.PathTypes.Length - 1] & 128) != 0;
        }

        public long NextId()
        {
            return ++this.nextId;
        }

        public void ResetID()
        {
            this.nextId = 0L;
        }

        #region IFormatProvider Members

        /// <summary>
        /// Returning itself for ICustomFormatter is what makes string.Format call Format below.
        /// Every other format type is answered by the current culture.
        /// </summary>
        public object GetFormat(Type argType)
        {
            if (argType == typeof(ICustomFormatter))
            {
                return this;
            }
            return System.Globalization.CultureInfo.CurrentCulture.GetFormat(argType);
        }

        #endregion

        #region ICustomFormatter Members

        /// <summary>
        /// The format string is trimmed and compared with table entries. The first six entries
        /// choose a type-specific output and fall back to ToString when the argument's type does
        /// not match. After that, numeric arguments become a double and may be scaled. Other
        /// arguments use IFormattable or ToString. A null argument throws at GetType, so callers
        /// must not pass null.
        /// </summary>
        public string Format(string formatString, object argToBeFormatted, IFormatProvider provider)
        {
            if (formatString != null)
            {
                if (formatString.Trim() == StringTable.Get(4785))
                {
                    if (SvgFormatter.IsNumericType(argToBeFormatted.GetType()))
                    {
                        // This call passes no provider, so it uses the current culture rather than
                        // NumberFormat.
                        return string.Format(StringTable.Get(4790), argToBeFormatted);
                    }
                    return argToBeFormatted.ToString();
                }
                else if (formatString.Trim() == StringTable.Get(4803))
                {
                    if (argToBeFormatted is StringAlignment)
                    {
                        return string.Format(StringTable.Get(1216), SvgFormatter.AlignmentToSvg((StringAlignment)argToBeFormatted));
                    }
                    return argToBeFormatted.ToString();
                }
                else if (formatString.Trim() == StringTable.Get(4810))
                {
                    if (argToBeFormatted is Color)
                    {
                        return string.Format(StringTable.Get(1216), SvgFormatter.ColorToSvg((Color)argToBeFormatted));
                    }
                    return argToBeFormatted.ToString();
                }
                else if (formatString.Trim() == StringTable.Get(4817))
                {
                    if (argToBeFormatted is Pen)
                    {
                        return string.Format(StringTable.Get(1216), SvgFormatter.ColorToSvg(SvgFormatter.GetPenColor(argToBeFormatted as Pen)));
                    }
                    return argToBeFormatted.ToString();
                }
                else if (formatString.Trim() == StringTable.Get(4826))
                {
                    if (argToBeFormatted is Brush)
                    {
                        return string.Format(StringTable.Get(1216), SvgFormatter.ColorToSvg(SvgFormatter.GetBrushColor(argToBeFormatted as Brush)));
                    }
                    return argToBeFormatted.ToString();
                }
                else if (formatString.Trim() == StringTable.Get(4835))
                {
                    Pen pen = argToBeFormatted as Pen;
                    if (pen != null)
                    {
                        float width = pen.Width;
                        // Pen width is written with the invariant culture, independent of the
                        // configured decimal separator.
                        return string.Format(CultureInfo.InvariantCulture, StringTable.Get(1216), width);
                    }
                    return argToBeFormatted.ToString();
                }
            }
            double value = 0.0;
            if (SvgFormatter.IsNumericType(argToBeFormatted.GetType()))
            {
                try
                {
                    if (argToBeFormatted is float)
                    {
                        value = (float)argToBeFormatted;
                    }
                    else if (argToBeFormatted is double)
                    {
                        value = (double)argToBeFormatted;
                    }
                    else if (argToBeFormatted is long)
                    {
                        value = (long)argToBeFormatted;
                    }
                    else
                    {
                        value = argToBeFormatted is char ? (char)argToBeFormatted : Convert.ToDouble(argToBeFormatted);
                    }
                }
                catch (Exception ex)
                {
                    // If conversion fails, value stays 0 and formatting goes on with 0.
                    Trace.WriteLine(ex.Message);
                }
                if (formatString != null)
                {
                    if (formatString.Trim() == StringTable.Get(4844))
                    {
                        // Scaled only when the unit has no suffix. Example: Scale 3.78 with unit
                        // Display turns 10 into 37.8, while unit Millimeter leaves 10.
                        return string.Format(this.NumberFormat, StringTable.Get(1216), value * ((!SvgFormatter.HasUnitSuffix(this.unit)) ? this.Scale : 1f));
                    }
                    if (formatString.Trim() == StringTable.Get(4847))
                    {
                        // Multiplies by fontScale, then by Scale when the unit has no suffix, and
                        // adds the unit suffix when there is one. Example: 12 with fontScale 1 and
                        // unit Millimeter gives 12 followed by the Millimeter suffix.
                        return string.Format(this.NumberFormat, StringTable.Get(4852), value * (double)this.fontScale * ((!SvgFormatter.HasUnitSuffix(this.unit)) ? this.Scale : 1f), (!SvgFormatter.HasUnitSuffix(this.unit)) ? "" : SvgFormatter.GetUnitSuffix(this.unit));
                    }
                }
                // Numbers with any other format, or with none, are written unscaled using
                // NumberFormat.
                return string.Format(this.NumberFormat, StringTable.Get(1216), value);
            }
            if (argToBeFormatted is IFormattable)
            {
                // Non-numeric formattable values get the original format string and provider.
                return (argToBeFormatted as IFormattable).ToString(formatString, provider);
            }
            return argToBeFormatted.ToString();
        }

        #endregion
	}
}
