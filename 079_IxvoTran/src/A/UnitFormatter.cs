/*
 * Turns GDI+ drawing values into text for SVG output: unit conversion through inches using the
 * screen dpi, color, alignment and hatch-pattern strings, image placement and PNG-to-Base64
 * encoding. An instance is both IFormatProvider and ICustomFormatter, so passing it to
 * String.Format sends each placeholder through Format. Format picks a conversion by the trimmed
 * format string and applies UnitScale, fontScaleFactor, the unit suffix and NumberFormat. The
 * static helpers read no instance state; the instance also hands out increasing ids through NextID
 * and ResetID.
 */
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Globalization;
using System.Xml;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System;
using ImageAlign = IxvoTran.Svg.ImageAlign;

namespace A
{
    /// <summary>
    /// Conversion and other static functions.
    /// </summary>
    internal sealed class UnitFormatter : ICustomFormatter, IFormatProvider
    {
        /// <summary>
        /// GetPPI calls these four in sequence: active window, its device context, the capability
        /// query, then release of the context.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps", ExactSpelling = true, SetLastError = true)]
        public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        [DllImport("User32.DLL", EntryPoint = "GetActiveWindow", ExactSpelling = true, SetLastError = true)]
        public static extern IntPtr GetActiveWindow();

        [DllImport("User32.DLL", EntryPoint = "GetDC", ExactSpelling = true, SetLastError = true)]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "ReleaseDC", ExactSpelling = true, SetLastError = true)]
        internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
        
        /// <summary>
        /// Multiplier applied to lengths in Format; both constructors overwrite this initial value,
        /// the first one by chaining to the second.
        /// </summary>
        public float UnitScale = 0.083333336f;
        float fontScaleFactor = 1.0f;
        /// <summary>
        /// NextID pre-increments, so a fresh instance hands out 257 first; after ResetID the next
        /// id is 1.
        /// </summary>
        long lastId = 256;
        GraphicsUnit unit = GraphicsUnit.Millimeter;

        public static float PatternSize = 5f;

        /// <summary>
        /// The scale is the size of one graphicsUnit in pixels at screen dpi times PageScale, e.g.
        /// Inch at 96 dpi with PageScale 1 gives 96; the decimal separator comes from GSI.K(1) and
        /// the font scale is 1.
        /// </summary>
        public UnitFormatter(Graphics graphics, GraphicsUnit graphicsUnit)
            : this(GetUnitsScale(graphicsUnit, GraphicsUnit.Pixel) * graphics.PageScale,
            GSI.K(1), graphicsUnit, 1f)
        {
        }

        /// <summary>
        /// Despite its name, dpi is stored as UnitScale and used only as a multiplier; fontScale is
        /// kept separately and read by FontScale and Format.
        /// </summary>
        public UnitFormatter(float dpi, string decimalSeparator,
            GraphicsUnit graphicsUnit, float fontScale)
        {
            UnitScale = dpi;
            unit = graphicsUnit;
            fontScaleFactor = fontScale;

            // A new NumberFormatInfo with only the decimal separator changed; Format passes it to
            // String.Format for numeric output.
            NumberFormat = new NumberFormatInfo();
            NumberFormat.NumberDecimalSeparator = decimalSeparator;
        }

        /// <summary>
        /// Example: fontScaleFactor 1.5 and UnitScale 2 give 3 for Millimeter and 1.5 for Display.
        /// </summary>
        internal float FontScale
        {
            get
            {
                float fScale = fontScaleFactor;
                // For units that have an SVG suffix, font sizes are multiplied by UnitScale on top of the
                // font scale.
                if (IsUnitAccepted(unit))
                {
                    fScale *= UnitScale;
                }

                return fScale;
            }
        }

        /// <summary>
        /// Measures the spacing between characters for the given font.
        /// </summary>
        public static float GetLetterSpacing(IxvoTran.Drawing.GdiGraphics graphics, Font font)
        {
            string longText = "";
            string shortText = "";
            float spacing;
            // A float count makes the second loop bound 50, so the long text holds 100 copies and
            // the short one 50.
            float count = 100f;

            try
            {
                for (int i = 0; i < count; i++)
                {
                    longText += GSI.K(937);
                }
                for (int i = 0; i < count / 2; i++)
                {
                    shortText += GSI.K(937);
                }

                SizeF longSize = graphics.MeasureString(longText, font);
                SizeF shortSize = graphics.MeasureString(shortText, font);
                // Twice the short width minus the long width cancels the per-character widths and
                // leaves what is added once per MeasureString call, spread over the short text's
                // gaps; with a one-character sample, 410 and 210 give |410 − 420| / 49 ≈ 0.204.
                spacing = Math.Abs(longSize.Width - shortSize.Width * 2) / (shortText.Length - 1);
            }
            catch (Exception)
            {
                // Any failure in building or measuring yields 0 instead of an exception.
                spacing = 0f;
            }

            return spacing;
        }

        /// <summary>
        /// Measures half the width of a sample string for the given font.
        /// </summary>
        public static float GetWordSpacing(IxvoTran.Drawing.GdiGraphics graphics, Font font)
        {
            float width;

            try
            {
                // Half of the measured width of one fixed sample string; a failure yields 0.
                width = graphics.MeasureString(GSI.K(3810), font).Width / 2;
            }
            catch (Exception)
            {
                width = 0f;
            }

            return width;
        }

        /// <summary>
        /// Returns the string that is used to represent the graphic's unit.
        /// </summary>
        /// <param name="u">The unit for which to return string represntation.</param>
        /// <returns>The unit's string representation.</returns>
        public static string UnitName2Css(GraphicsUnit u)
        {
            // Display, Document, World and any unlisted unit map to an empty string. IsUnitAccepted relies on
            // this to mean "no SVG unit suffix".
            var uc = "";
            switch (u)
            {
                case GraphicsUnit.Display: uc = ""; break;
                case GraphicsUnit.Document: uc = ""; break;
                // The suffixes come from the string buffer; only these four units can give a
                // non-empty result, which IsUnitAccepted checks.
                case GraphicsUnit.Inch: uc = GSI.K(3813); break;
                case GraphicsUnit.Millimeter: uc = GSI.K(3818); break;
                case GraphicsUnit.Pixel: uc = GSI.K(3823); break;
                case GraphicsUnit.Point: uc = GSI.K(3828); break;
                case GraphicsUnit.World: uc = ""; break;
            }

            return uc;
        }

        /// <summary>
        /// Converts from one GraphicsUnit to another.
        /// </summary>
        /// <param name="from">Initial value.</param>
        /// <param name="fromUnit">GraphicsUnit of the initial value.</param>
        /// <param name="toUnit">To units.</param>
        /// <param name="defaultUnit">The unit to which Unit.World units are converted.</param>
        /// <returns>The given value in specified units.</returns>
        public static double Unit2Unit(double @from, GraphicsUnit fromUnit, GraphicsUnit toUnit, GraphicsUnit defaultUnit)
        {
            // Reads the screen dpi through GetPPI on every call, which opens and releases a device
            // context each time.
            return Unit2Unit(@from, fromUnit, toUnit, defaultUnit, GetPPI());
        }

        /// <summary>
        /// Converts from one GraphicsUnit to another.
        /// </summary>
        /// <param name="from">Initial value.</param>
        /// <param name="fromUnit">GraphicsUnit of the initial value.</param>
        /// <param name="toUnit">To units.</param>
        /// <param name="defaultUnit">The unit to which Unit.World units are converted.</param>
        /// <param name="dpi">The dots per inut to be used in the conversion process.</param>
        /// <returns>The given value in specified units.</returns>
        public static double Unit2Unit(double @from, GraphicsUnit fromUnit, GraphicsUnit toUnit,
            GraphicsUnit defaultUnit, float dpi)
        {
            double v = 0.0;
            double i = 0.0;

            try
            {
                // World is replaced on both sides before the comparison, so with defaultUnit Pixel
                // a World-to-Pixel call returns the value unchanged.
                fromUnit = fromUnit == GraphicsUnit.World ? defaultUnit : fromUnit;
                toUnit = toUnit == GraphicsUnit.World ? defaultUnit : toUnit;
                if (toUnit != fromUnit)
                {
                    // Inches are the common step: the value is divided into inches here and
                    // multiplied out below; e.g. 10 mm → 10/25.4 ≈ 0.3937 in → ×72 ≈ 28.35 points.
                    switch (fromUnit)
                    {
                        case GraphicsUnit.Display: i = (from / 75); break;
                        case GraphicsUnit.Document: i = (from / 300); break;
                        case GraphicsUnit.Inch: i = from; break;
                        case GraphicsUnit.Millimeter: i = (from / 25.4); break;
                        // dpi is the caller's value; a unit not listed in either switch leaves i
                        // or v at 0, so the result is 0.
                        case GraphicsUnit.Pixel: i = (from / dpi); break;
                        case GraphicsUnit.Point: i = (from / 72); break;
                    }

                    switch (toUnit)
                    {
                        case GraphicsUnit.Display: v = (i * 75); break;
                        case GraphicsUnit.Document: v = (i * 300); break;
                        case GraphicsUnit.Inch: v = i; break;
                        case GraphicsUnit.Millimeter: v = (i * 25.4); break;
                        case GraphicsUnit.Pixel: v = (i * dpi); break;
                        case GraphicsUnit.Point: v = (i * 72); break;
                    }
                }
                else
                {
                    v = from;
                }
            }
            catch (Exception ex)
            {
                // On an exception the message is traced and v, still 0 or partly set, is returned.
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
            return v;
        }

        /// <summary>
        /// Returns a hexadecimal string representation of the given color.
        /// </summary>
        /// <param name="t">The color for which to return representation.</param>
        /// <returns>Hexadecimal string representation of the given color.</returns>
        public static string Color2Str(Color t)
        {
            // E starts from a default string; Color.Transparent gets its own string, and any other
            // color is formatted from R, G and B only, so alpha does not reach the text.
            string E = GSI.K(3833);
            try
            {
                if (t == Color.Transparent)
                {
                    E = GSI.K(726);
                }
                else
                {
                    E = string.Format(GSI.K(3848), t.R, t.G, t.B);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format(GSI.K(1779),
                    GSI.K(3887), ex.Message));
            }

            // Color's == compares more than the ARGB value, so a color built with alpha 0 differs
            // from Color.Transparent and is caught here when its RGB text matches this value.
            if (E == GSI.K(3928))
            {
                if (t.A == 0)
                {
                    E = GSI.K(726);
                }
            }

            return E;
        }

        /// <summary>
        /// Returns SVG-compatible alignment string.
        /// </summary>
        /// <param name="a">The alignment option.</param>
        /// <returns>SVG-compatible string.</returns>
        public static string Align2Str(StringAlignment a)
        {
            // An alignment not listed gives an empty string.
            string c = "";
            switch (a)
            {
                case StringAlignment.Center: c = GSI.K(3943); break;
                case StringAlignment.Far: c = GSI.K(3980); break;
                case StringAlignment.Near: c = GSI.K(4011); break;
            }
            return c;
        }

        /// <summary>
        /// Generates a hatch pattern given a stock GDI+ hatch style.
        /// </summary>
        /// <param name="style">The GDI+ hatch style.</param>
        /// <param name="size">The size of the pattern.</param>
        /// <param name="fg">The 'out-of-brush' XML node. If non-null and not a definition, it will be converted to one.</param>
        /// <param name="doc">The XmlDocument instance. Used to create the node that defined the hatch brush.</param>
        /// <param name="parentNode">The parent XmlNode instance - could be a definition node (svg defs) or the actual out-of-brush node</param>
        /// <returns>An XmlNode instance that holds the hatch pattern definition.</returns>
        public static XmlNode HatchStyle2String(HatchStyle style, float size,
            ref XmlNode fg, XmlDocument doc, string parentNode)
        {
            // Each pattern is made of a path template filled with size (and size/2 or other
            // fractions) plus, for dashed and dotted styles, a stroke dash pattern; the defaults
            // below are kept for any style the switch leaves unchanged.
            string pathData = String.Format(CultureInfo.InvariantCulture,
                GSI.K(4046), size);
            // dashArray and gapArray both default to size; only HorizontalBrick changes the gap,
            // to size/2.
            string dashArray = String.Format(CultureInfo.InvariantCulture, GSI.K(1119), size);
            string gapArray = String.Format(CultureInfo.InvariantCulture, GSI.K(1119), size);

            string strokeDashArray = "";

            XmlNode defNode = null;

            // String.Format ignores arguments a template does not use, so the same template can be
            // passed one or two values, as Cross and the default case do.
            switch (style)
            {
                case HatchStyle.Cross:
                    pathData = String.Format(CultureInfo.InvariantCulture,
                        GSI.K(4046), size);
                    break;
                case HatchStyle.DashedHorizontal:
                    // Dashed styles use size/3 for both dash and gap, e.g. size 6 gives 2 and 2.
                    strokeDashArray = String.Format(CultureInfo.InvariantCulture,
                        GSI.K(4113), (size / 3), (size / 3));
                    pathData = String.Format(CultureInfo.InvariantCulture,
                        GSI.K(4132), size, size / 2);
                    break;
                case HatchStyle.Horizontal:
                case HatchStyle.LightHorizontal:
                case HatchStyle.DarkHorizontal:
                    pathData = String.Format(CultureInfo.InvariantCulture,
                        GSI.K(4132), size, size / 2);
                    break;
                case HatchStyle.HorizontalBrick:
                    pathData = String.Format(CultureInfo.InvariantCulture,
                        GSI.K(4167), size, size / 2);
                    dashArray = String.Format(CultureInfo.InvariantCulture, GSI.K(1119), size);
                    gapArray = String.Format(CultureInfo.InvariantCulture, GSI.K(1119), size / 2);
                    break;
                case HatchStyle.DashedVertical:
                    strokeDashArray = String.Format(CultureInfo.InvariantCulture,
                        GSI.K(4113), (size / 3), (size / 3));
                    pathData = String.Format(CultureInfo.InvariantCulture,
                        GSI.K(4234), size, size / 2);
                    break;
                case HatchStyle.Vertical:
                case HatchStyle.LightVertical:
                case HatchStyle.DarkVertical:
                    pathData = String.Format(CultureInfo.InvariantCulture,
                        GSI.K(4234), size, size / 2);
                    break;
                case HatchStyle.LightUpwardDiagonal:
                case HatchStyle.DarkUpwardDiagonal:
                    pathData = String.Format(CultureInfo.InvariantCulture,
                        GSI.K(4269), size, size / 2);
                    break;
                case HatchStyle.DashedUpwardDiagonal:
                    strokeDashArray = String.Format(CultureInfo.InvariantCulture,
                        GSI.K(4113), (size / 3), (size / 3));
                    pathData = String.Format(CultureInfo.InvariantCulture,
                        GSI.K(4269), size, size / 2);
                    break;
                case HatchStyle.DashedDownwardDiagonal:
                    strokeDashArray = String.Format(CultureInfo.InvariantCulture,
                        GSI.K(4113), (size / 3), (size / 3));
                    pathData = String.Format(CultureInfo.InvariantCulture,
                        GSI.K(4300), size, size / 2);
                    break;
                case HatchStyle.LightDownwardDiagonal:
                case HatchStyle.DarkDownwardDiagonal:
                    pathData = String.Format(CultureInfo.InvariantCulture, GSI.K(4300), size, size / 2);
                    break;
                case HatchStyle.BackwardDiagonal:
                    pathData = String.Format(CultureInfo.InvariantCulture, GSI.K(4329), size);
                    break;
                case HatchStyle.ForwardDiagonal:
                    pathData = String.Format(CultureInfo.InvariantCulture, GSI.K(4360), size);
                    break;
                case HatchStyle.DiagonalCross:
                    pathData = String.Format(CultureInfo.InvariantCulture, GSI.K(4422), size, size / 2);
                    break;
                case HatchStyle.Percent05:
                    // Percent05 fills four positions: 0.4×size and 0.6×size across at size/2, e.g.
                    // size 5 gives 2, 2.5, 3, 2.5.
                    pathData = String.Format(CultureInfo.InvariantCulture, GSI.K(4485), size * 0.4f, size / 2, size * 0.6f, size / 2);
                    break;
                case HatchStyle.DottedGrid:
                    // DottedGrid keeps the default path and only adds a dash pattern of three
                    // size/5 values.
                    strokeDashArray = String.Format(CultureInfo.InvariantCulture,
                                    GSI.K(4391), size / 5, size / 5, size / 5);
                    break;
                case HatchStyle.Percent10:
                case HatchStyle.Percent20:
                case HatchStyle.Percent25:
                case HatchStyle.Percent30:
                case HatchStyle.Percent40:
                case HatchStyle.Percent50:
                case HatchStyle.Percent60:
                case HatchStyle.Percent70:
                case HatchStyle.Percent75:
                case HatchStyle.Percent80:
                case HatchStyle.Percent90:
                case HatchStyle.WideDownwardDiagonal:
                case HatchStyle.WideUpwardDiagonal:
                case HatchStyle.NarrowVertical:
                case HatchStyle.NarrowHorizontal:
                default:
                    pathData = String.Format(CultureInfo.InvariantCulture,
                          GSI.K(4046), size, size / 2);
                    break;
            }

            // Without both fg and doc nothing is written and null is returned; fg is changed in
            // place and the ref variable itself is not reassigned here.
            if (fg != null && doc != null)
            {
                // modify the xml node to describe a pattern
                if (fg.Attributes[GSI.K(953)] == null)
                    fg.Attributes.Append(doc.CreateAttribute(GSI.K(953)));
                // Each attribute is created when missing and then overwritten, so repeated calls
                // replace earlier values.
                fg.Attributes[GSI.K(953)].Value = dashArray;

                if (fg.Attributes[GSI.K(964)] == null)
                    fg.Attributes.Append(doc.CreateAttribute(GSI.K(964)));
                fg.Attributes[GSI.K(964)].Value = gapArray;

                // Only the first child with the matching name is reused.
                foreach (XmlNode n in fg.ChildNodes)
                {
                    if (n.Name == GSI.K(684))
                    {
                        defNode = n;
                        break;
                    }
                }

                // The third CreateNode argument is the namespace URI, so parentNode names a
                // namespace, not a node; when fg has no children LastChild is null and InsertAfter
                // puts the new node first.
                defNode = defNode != null ? defNode : fg.InsertAfter(
                    doc.CreateNode(XmlNodeType.Element, GSI.K(684), parentNode), fg.LastChild);

                if (defNode != null)
                {
                    if (defNode.Attributes[GSI.K(693)] == null)
                        defNode.Attributes.Append(doc.CreateAttribute(GSI.K(693)));
                    defNode.Attributes[GSI.K(693)].Value = pathData;

                    // The dash attribute is written only for styles that set one; a value left
                    // from an earlier call stays otherwise.
                    if (strokeDashArray != "")
                    {
                        if (defNode.Attributes[GSI.K(855)] == null)
                            defNode.Attributes.Append(doc.CreateAttribute(GSI.K(855)));
                        defNode.Attributes[GSI.K(855)].Value = strokeDashArray;
                    }
                }
            }

            return defNode;
        }

        /// <summary>
        /// Returns conversion factor between the given units.
        /// </summary>
        /// <param name="graphicsUnit">The source units.</param>
        /// <param name="metafileUnit">The metafile units.</param>
        /// <returns>The conversion factor.</returns>
        public static float GetUnitsScale(GraphicsUnit graphicsUnit, GraphicsUnit metafileUnit)
        {
            // Gives the size of one graphicsUnit in metafileUnit at screen dpi, with World read as
            // Pixel; e.g. Point to Pixel at 96 dpi gives 96/72 ≈ 1.333.
            if (graphicsUnit != metafileUnit)
            {
                return (float)Unit2Unit(1,
                    graphicsUnit, metafileUnit, GraphicsUnit.Pixel, GetPPI());
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// True exactly when UnitName2Css gives a non-empty suffix; Display, Document and World
        /// give false.
        /// </summary>
        public static bool IsUnitAccepted(GraphicsUnit g)
        {
            return UnitName2Css(g) != "";
        }

        /// <summary>
        /// Returns the resolution of active graphics context.
        /// </summary>
        /// <returns>The resolution of the current screen in dpi.</returns>
        public static float GetPPI()
        {
            // When no window of this thread is active the handle is zero, and GetDC(0) returns the
            // screen's device context.
            var wnd = GetActiveWindow();
            var hdc = GetDC(wnd);
            var dpi = GetDeviceCaps(hdc, 88);
            // The context is released before returning; the integer capability value is returned
            // as a float.
            int i = ReleaseDC(wnd, hdc);

            return dpi;
        }

        /// <summary>
        /// Measures the image in world units of a screen Graphics and places it inside r according
        /// to align, writing the results to w, h, x and y; returns false for an empty r, an
        /// alignment not handled or any exception.
        /// </summary>
        public static bool GetImageDim(Image i, RectangleF r, ImageAlign align,
            ref float w, ref float h, ref float x, ref float y)
        {
            bool result;
            Graphics g = null;

            try
            {
                // Returning here leaves all four outputs as the caller passed them.
                if (r.Equals(RectangleF.Empty))
                {
                    return false;
                }

                x = 0f;
                y = 0f;

                // The Graphics is disposed in finally, which also runs for the early returns
                // inside this try.
                g = Graphics.FromHwnd(GetActiveWindow());
                setTransforms(g);

                // Image pixels divided by the image's own resolution give inches, times the screen
                // dpi and PageScale give device units; e.g. 200 px at 96 dpi on a 96 dpi screen
                // with PageScale 1 gives 200.
                RectangleF source = RectangleF.FromLTRB(
                    0,
                    0,
                    i.Size.Width / i.HorizontalResolution * g.DpiX * g.PageScale,
                    i.Size.Height / i.VerticalResolution * g.DpiY * g.PageScale);

                RectangleF dst = deviceToDoc(g, source);
                w = dst.Width;
                h = dst.Height;

                // Example for Center: r from (10,10) to (110,60) and a 40×20 image give x =
                // (110+10−40)/2 = 40 and y = (60+10−20)/2 = 25.
                switch (align)
                {
                    case ImageAlign.TopLeft:
                        x = r.Left;
                        y = r.Top;
                        break;

                    case ImageAlign.BottomLeft:
                        x = r.Left;
                        y = r.Bottom - h;
                        break;

                    case ImageAlign.TopRight:
                        x = r.Right - w;
                        y = r.Top;
                        break;

                    case ImageAlign.BottomRight:
                        x = r.Right - w;
                        y = r.Bottom - h;
                        break;

                    case ImageAlign.Center:
                        x = (r.Right + r.Left - w) / 2;
                        y = (r.Bottom + r.Top - h) / 2;
                        break;

                    case ImageAlign.TopCenter:
                        x = r.X + r.Width / 2 - w / 2;
                        y = r.Y;
                        break;

                    case ImageAlign.BottomCenter:
                        x = r.X + r.Width / 2 - w / 2;
                        y = r.Bottom - h;
                        break;

                    case ImageAlign.MiddleLeft:
                        x = r.X;
                        y = r.Y + r.Height / 2 - h / 2;
                        break;

                    case ImageAlign.MiddleRight:
                        x = r.Right - w;
                        y = r.Y + r.Height / 2 - h / 2;
                        break;

                    // The aspect ratios are compared: a rectangle wider than the image fills its
                    // height and centers across, otherwise it fills the width and centers
                    // vertically; r 200×100 with a 50×50 image gives h = 100, w = 100, x =
                    // Left+50.
                    case ImageAlign.Fit:
                        float heightRatio = r.Bottom - r.Top;
                        float widthRatio = r.Right - r.Left;
                        // A zero-height rectangle leaves the measured size at (0,0); a zero image
                        // ratio sets only w, keeping h and the origin at 0.
                        if (heightRatio != 0)
                        {
                            float ratio = widthRatio / heightRatio;
                            float ratio2 = w / h;

                            if (ratio > ratio2)
                            {
                                h = heightRatio;
                                w = ratio2 * h;
                                y = r.Top;
                                x = (r.Right + r.Left - w) / 2;
                            }
                            else
                            {
                                w = widthRatio;
                                if (ratio2 != 0)
                                {
                                    h = w / ratio2;
                                    x = r.Left;
                                    y = (r.Bottom + r.Top - h) / 2;
                                }
                            }
                        }
                        break;

                    case ImageAlign.Stretch:
                        w = r.Right - r.Left;
                        h = r.Bottom - r.Top;
                        x = r.Left;
                        y = r.Top;
                        break;

                    // Tile keeps the measured size and anchors it at the rectangle's top-left.
                    case ImageAlign.Tile:
                        x = r.Left;
                        y = r.Top;
                        break;

                    default:
                        return false;
                }

                result = true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(String.Format(GSI.K(1779),
                    GSI.K(4524), ex.Message));
                result = false;
            }
            finally
            {
                if (g != null)
                    g.Dispose();
            }

            return result;
        }

        public static void setTransforms(Graphics g)
        {
        }

        /// <summary>
        /// Maps a device-space rectangle into world space; only the first and third corners form
        /// the result, so under a rotating transform it is not a bounding box of all four.
        /// </summary>
        public static RectangleF deviceToDoc(Graphics g, RectangleF r)
        {
            PointF[] points = new PointF[4];
            points[0].X = r.Left;
            points[0].Y = r.Top;
            points[1].X = r.Right;
            points[1].Y = r.Top;
            points[2].X = r.Right;
            points[2].Y = r.Bottom;
            points[3].X = r.Left;
            points[3].Y = r.Bottom;

            g.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, points);

            return RectangleF.FromLTRB(points[0].X, points[0].Y, points[2].X, points[2].Y);
        }

        /// <summary>
        /// Encodes the image as PNG in memory and returns it as Base64; a null image or a failure
        /// in saving returns null, the failure being traced.
        /// </summary>
        public static string Image2String(Image i)
        {
            if (i == null)
            {
                return null;
            }

            try
            {
                var m = new System.IO.MemoryStream();
                i.Save(m, ImageFormat.Png);

                return Convert.ToBase64String(m.ToArray());
            }
            catch (Exception ex)
            {
                Trace.WriteLine(String.Format(GSI.K(1779), GSI.K(4569), ex.Message));
            }

            return null;
        }

        /// <summary>
        /// The int casts truncate toward zero, so 2.7 becomes 2 and −2.7 becomes −2.
        /// </summary>
        public static Point[] PtFromPtF(PointF[] h)
        {
            ArrayList p = new ArrayList();
            foreach (PointF e in h)
            {
                p.Add(new Point((int)e.X, (int)e.Y));
            }

            return p.ToArray(typeof(Point)) as Point[];
        }

        public static PointF[] PtFFromPt(Point[] h)
        {
            ArrayList p = new ArrayList();
            foreach (Point e in h)
            {
                p.Add(new PointF(e.X, e.Y));
            }

            return p.ToArray(typeof(PointF)) as PointF[];
        }

        /// <summary>
        /// char counts as numeric here, and decimal and bool do not; Format relies on this list to
        /// choose its numeric path.
        /// </summary>
        public static bool IsNumericType(Type t)
        {
            if (t == typeof(int) ||
                t == typeof(uint) ||
                t == typeof(long) ||
                t == typeof(ulong) ||
                t == typeof(short) ||
                t == typeof(ushort) ||
                t == typeof(byte) ||
                t == typeof(sbyte) ||
                t == typeof(char) ||
                t == typeof(float) ||
                t == typeof(double))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A pen's brush, when set, takes precedence over its Color; a null pen or any exception,
        /// including an unsupported brush type, gives Transparent.
        /// </summary>
        public static Color ColorFromPen(Pen p)
        {
            Color fillColor = Color.Transparent;

            try
            {
                if (p != null)
                {
                    fillColor = p.Brush != null ? ColorFromBrush(p.Brush) : p.Color;
                }
            }
            catch (Exception ex)
            {
                fillColor = Color.Transparent;
                Trace.WriteLine(ex.Message);
            }

            return fillColor;
        }

        /// <summary>
        /// Picks one representative color per brush type: the solid color, the first gradient or
        /// interpolation color, the hatch background, the path center, or white for a texture.
        /// </summary>
        public static Color ColorFromBrush(Brush b)
        {
            Color fillColor;

            if (b is SolidBrush)
            {
                fillColor = (b as SolidBrush).Color;
            }
            else if (b is LinearGradientBrush)
            {
                bool multiColored = false;
                // Reading InterpolationColors can throw; a throw is treated like no interpolation,
                // and the first of LinearColors is used.
                try
                {
                    multiColored = (b as LinearGradientBrush).InterpolationColors != null;
                }
                catch (Exception)
                {
                    multiColored = false;
                }

                if (multiColored)
                {
                    fillColor = (b as LinearGradientBrush).InterpolationColors.Colors[0];
                }
                else
                {
                    fillColor = (b as LinearGradientBrush).LinearColors[0];
                }
            }
            else if (b is HatchBrush)
            {
                fillColor = (b as HatchBrush).BackgroundColor;
            }
            else if (b is PathGradientBrush)
            {
                fillColor = (b as PathGradientBrush).CenterColor;
            }
            else if (b is TextureBrush)
            {
                fillColor = Color.White;
            }
            else
            {
                // Any other brush type, and a null brush, ends here because every is test above
                // fails.
                throw new ArgumentException(GSI.K(4594));
            }

            return fillColor;
        }

        public static bool IsPathClosed(GraphicsPath p)
        {
            // Only the last point's type is checked for the CloseSubpath flag; an empty path makes
            // the index −1 and throws.
            return (p.PathTypes[p.PathTypes.Length - 1] & (byte)PathPointType.CloseSubpath) != 0;
        }

        /// <summary>
        /// Set by the constructor; only its decimal separator differs from a default
        /// NumberFormatInfo, and it is used for numeric output in Format.
        /// </summary>
        public NumberFormatInfo NumberFormat;

        public long NextID()
        {
            return ++lastId;
        }

        public void ResetID()
        {
            this.lastId = 0;
        }

        #region IFormatProvider Members

        /// <summary>
        /// Returning this for ICustomFormatter is what makes String.Format call Format below; other
        /// requests go to the current culture.
        /// </summary>
        public object GetFormat(Type argType)
        {
            if (argType == typeof(ICustomFormatter))
            {
                return this;
            }

            return CultureInfo.CurrentCulture.GetFormat(argType);
        }

        #endregion

        #region ICustomFormatter Members

        /// <summary>
        /// The trimmed format string selects a tagged conversion first (number text, alignment,
        /// color, pen color, brush color, pen width); a tag with an argument of another type falls
        /// back to ToString. Other numbers are formatted with NumberFormat, and non-numbers go to
        /// IFormattable or ToString. A null argument throws on GetType.
        /// </summary>
        public string Format(string formatString, object argToBeFormatted, IFormatProvider provider)
        {
            if (formatString != null)
            {
                if (formatString.Trim() == GSI.K(4655))
                {
                    if (IsNumericType(argToBeFormatted.GetType()))
                    {
                        // This path does not pass NumberFormat, so the current culture's separator
                        // applies.
                        return String.Format(GSI.K(4660), argToBeFormatted);
                    }
                    else
                    {
                        return argToBeFormatted.ToString();
                    }
                }

                if (formatString.Trim() == GSI.K(4673))
                {
                    if (argToBeFormatted is StringAlignment)
                    {
                        return String.Format(GSI.K(1119), Align2Str((StringAlignment)argToBeFormatted));
                    }
                    else
                    {
                        return argToBeFormatted.ToString();
                    }
                }

                if (formatString.Trim() == GSI.K(4680))
                {
                    if (argToBeFormatted is Color)
                    {
                        return String.Format(GSI.K(1119), Color2Str((Color)argToBeFormatted));
                    }
                    else
                    {
                        return argToBeFormatted.ToString();
                    }
                }

                if (formatString.Trim() == GSI.K(4687))
                {
                    if (argToBeFormatted is Pen)
                    {
                        return String.Format(GSI.K(1119), Color2Str(ColorFromPen(argToBeFormatted as Pen)));
                    }
                    else
                    {
                        return argToBeFormatted.ToString();
                    }
                }

                if (formatString.Trim() == GSI.K(4696))
                {
                    if (argToBeFormatted is Brush)
                    {
                        return String.Format(GSI.K(1119), Color2Str(ColorFromBrush(argToBeFormatted as Brush)));
                    }
                    else
                    {
                        return argToBeFormatted.ToString();
                    }
                }

                if (formatString.Trim() == GSI.K(4705))
                {
                    Pen p = argToBeFormatted as Pen;
                    if (p != null)
                    {
                        // A zero-width pen is drawn 1 unit wide. For units with a suffix, this is
                        // divided by UnitScale and the font scale. Other widths are divided by UnitScale, so with
                        // UnitScale 2, a width of 4 gives 2.
                        return String.Format(CultureInfo.InvariantCulture, GSI.K(1119),
                            p.Width == 0 ? (IsUnitAccepted(unit) ? 1 / UnitScale / fontScaleFactor : 1) : ((p.Width) / UnitScale));
                    }
                    else
                    {
                        return argToBeFormatted.ToString();
                    }
                }
            }

            double d = 0.0;
            if (IsNumericType(argToBeFormatted.GetType()))
            {
                try
                {
                    // Other numeric types are converted to double; a char gives its code value.
                    if (argToBeFormatted is float)
                    {
                        d = (float)argToBeFormatted;
                    }
                    else if (argToBeFormatted is double)
                    {
                        d = (double)argToBeFormatted;
                    }
                    else if (argToBeFormatted is long)
                    {
                        d = (long)argToBeFormatted;
                    }
                    else
                    {
                        d = argToBeFormatted is char ? (char)argToBeFormatted : Convert.ToDouble(argToBeFormatted, CultureInfo.InvariantCulture);
                    }
                }
                catch (Exception ex)
                {
                    // A failed conversion leaves d at 0.
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }

                if (formatString != null)
                {
                    // With UnitScale 2, a value of 5 gives 10 for Display and 5 for Millimeter.
                    if (formatString.Trim() == GSI.K(4714))
                    {
                        // UnitScale is applied only for units without a suffix. With a suffix, the value
                        // already carries its own unit.
                        return String.Format(NumberFormat, GSI.K(1119), d * (IsUnitAccepted(unit) ? 1 : UnitScale));
                    }

                    if (formatString.Trim() == GSI.K(4717))
                    {
                        // The font size is d × fontScaleFactor, times UnitScale only without a
                        // suffix: 12 with factor 1.5 gives 18 plus the pixel suffix for Pixel, or
                        // 36 with no suffix for Display when UnitScale is 2.
                        return String.Format(NumberFormat, GSI.K(4722),
                            (d * fontScaleFactor * (IsUnitAccepted(unit) ? 1 : UnitScale)), IsUnitAccepted(unit) ? UnitName2Css(unit) : "");
                    }
                }

                // Numbers without a matching tag are written unscaled, using the instance's
                // decimal separator.
                return String.Format(NumberFormat, GSI.K(1119), d);
            }
            else
            {
                if (argToBeFormatted is IFormattable)
                {
                    // The caller's format string and provider are passed on unchanged.
                    return (argToBeFormatted as IFormattable).ToString(formatString, provider);
                }
                else
                {
                    return argToBeFormatted.ToString();
                }
            }
        }

        #endregion
    }
}
