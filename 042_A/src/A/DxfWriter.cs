/*
 * Turns a diagram into a text file by filling an XML template and then streaming that template
 * out. The constructor loads the template from an embedded resource, finds its section nodes and
 * records the background as the first entity. Each ExportItem call turns one diagram item into
 * text fragments built with string.Format and the nested DxfFormatter, which handles handles,
 * numbers, colours, dash styles and text alignment. Those fragments are stored as child elements
 * of the entities or objects section. Close adds a header value, walks the tree with WriteNode
 * into the ASCII stream and closes it. Callers should check IsInitialized before exporting and
 * call Close once at the end; errors are reported through GetLastError rather than thrown.
 */
namespace A
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Text;
    using System.Threading;
    using System.Windows;
    using System.Windows.Media;
    using System.Xml;
    using IxvoTran.Diagramming.Wpf;
    using CoreColor = System.Windows.Media.Color;
    using Conv = IxvoTran.Geometry2D.Convert;

    /// <summary>
    /// Most public methods catch their own exceptions and store the message in lastError. The
    /// return value, and GetLastError, are the only signs of failure. Output order in the file
    /// follows the order in which entities are appended to the template.
    /// </summary>
    internal sealed class DxfWriter
    {
        // classes
        private sealed class DxfFormatter : System.ICustomFormatter, IFormatProvider
        {
            // fields
            private float scale = 0.083333336f;
            /// <summary>
            /// Only the decimal separator is set on this instance, and it is used for the general
            /// numeric output in Format. A new NumberFormatInfo has culture-independent defaults,
            /// so numbers written through it do not depend on the machine's culture.
            /// </summary>
            private System.Globalization.NumberFormatInfo numberFormat = null;
            /// <summary>
            /// NextHandle increments before returning, so the first handle issued is 0x101 (257).
            /// Later handles count up from there for the life of the writer.
            /// </summary>
            private long handle = 0x100L;
            /// <summary>
            /// Boxed long values, added only while recordHandles is true. They are written back out
            /// by the handle-list specifier in Format.
            /// </summary>
            private ArrayList handles = null;
            /// <summary>
            /// ExportShape switches this on around BuildPath and off after it, so only handles
            /// issued while that shape's outline is formatted end up in the list.
            /// </summary>
            private bool recordHandles = false;

            // .ctor
            public DxfFormatter(float scale, string decimalSeparator)
            {
                // DxfWriter passes its unitScale of 1, so the scaling prefix in Format leaves
                // values unchanged for this writer. The 0.083333336 initializer is always
                // overwritten here.
                this.scale = scale;
                this.numberFormat = new System.Globalization.NumberFormatInfo();
                this.numberFormat.NumberDecimalSeparator = decimalSeparator;
            }

            // methods
            public void RecordHandles(bool record)
            {
                // The list is created lazily here and also in NextHandle, so either call order
                // works.
                if (null == this.handles)
                {
                    this.handles = new ArrayList();
                }
                // Starting a recording clears the previous list. Stopping keeps the list, so a
                // template formatted afterwards can still write it out until the next
                // RecordHandles(true).
                if (record)
                {
                    this.handles.Clear();
                }
                this.recordHandles = record;
            }

            /// <summary>
            /// Returning this for ICustomFormatter makes string.Format(formatter, ...) send every
            /// placeholder through Format below. Any other format request falls back to the current
            /// culture.
            /// </summary>
            public object GetFormat(System.Type argType)
            {
                if (argType == typeof(System.ICustomFormatter))
                {
                    return this;
                }
                return System.Globalization.CultureInfo.CurrentCulture.GetFormat(argType);
            }

            /// <summary>
            /// DxfWriter.NextHandle delegates here, so handles issued directly and handles issued
            /// through the formatter's handle specifier share one counter and do not repeat within
            /// a writer.
            /// </summary>
            public long NextHandle()
            {
                this.handle++;
                if (this.recordHandles)
                {
                    if (null == this.handles)
                    {
                        this.handles = new ArrayList();
                    }
                    // The long is boxed into the ArrayList and unboxed with a (long) cast when the
                    // list is formatted.
                    this.handles.Add(this.handle);
                }
                return this.handle;
            }

            /// <summary>
            /// Returns true exactly for the types in the list. Checked case by case, the trailing
            /// double test can only be reached after a listed type has already matched, so it never
            /// changes the result.
            /// </summary>
            private static bool IsNumeric(System.Type type)
            {
                // True for the listed integral types, char and float, and for double through the
                // test's last term, so double arguments take the scaled numeric branch too.
                if (!(((((((type == typeof(int)) || (type == typeof(uint))) || ((type == typeof(long)) || (type == typeof(ulong)))) || ((type == typeof(short)) || (type == typeof(ushort)))) || ((type == typeof(byte)) || (type == typeof(sbyte)))) || (type == typeof(char))) || (type == typeof(float))) && (type != typeof(double)))
                {
                    // Reached by every type outside the list, double included. A double argument
                    // therefore skips the scaled numeric branch of Format and ends in the
                    // type-specific or IFormattable branches.
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Checks are made in a fixed order: first three specifiers that depend only on the
            /// format string, then numeric arguments, then Color, Font, DashStyle and StringFormat
            /// arguments, and finally the IFormattable or ToString fallback. A null argument throws
            /// at GetType, and the exception reaches the caller of string.Format.
            /// </summary>
            public string Format(string formatString, object argToBeFormatted, System.IFormatProvider provider)
            {
                if (formatString != null)
                {
                    // The handle specifier ignores the argument entirely. Each placeholder
                    // carrying it uses up a fresh handle, and while recording it also adds that
                    // handle to the list.
                    if (formatString.Trim() == ZOA.U(6458))
                    {
                        return string.Format(ZOA.U(6465), this.NextHandle());
                    }
                }
                if (formatString != null)
                {
                    if (formatString.Trim() == ZOA.U(6486))
                    {
                        // A non-numeric argument under this specifier is written with plain
                        // ToString.
                        if (!IsNumeric(argToBeFormatted.GetType()))
                        {
                            return argToBeFormatted.ToString();
                        }
                        // Numbers under this specifier are neither scaled nor passed through
                        // numberFormat. This string.Format call takes the current culture.
                        return string.Format(ZOA.U(6491), argToBeFormatted);
                    }
                }
                if (formatString != null)
                {
                    if (formatString.Trim() == ZOA.U(6504))
                    {
                        // When no handles have been recorded, the handle-list placeholder produces
                        // nothing instead of an empty wrapper.
                        if (this.handles == null)
                        {
                            return "";
                        }
                        if (this.handles.Count == 0)
                        {
                            return "";
                        }
                        string str = "";
                        int index = 0;
                        // Each recorded handle is formatted separately and appended. With two
                        // handles, for example, the string holds two fragments and the wrapper
                        // below receives 2 as the count.
                        while (index < this.handles.Count)
                        {
                            str = str + string.Format(ZOA.U(6513), (long) this.handles[index]);
                            index++;
                        }
                        return string.Format(ZOA.U(6540), this.handles.Count, str);
                    }
                }
                // Stays 0.0 if none of the unboxing casts below succeeds.
                double number = 0.0;
                if (IsNumeric(argToBeFormatted.GetType()))
                {
                    try
                    {
                        // Unboxing needs the exact boxed type. Every type other than float, double
                        // and long goes to the int cast.
                        if (argToBeFormatted is float)
                        {
                            number = (float) argToBeFormatted;
                        }
                        else if (argToBeFormatted is double)
                        {
                            number = (double) argToBeFormatted;
                        }
                        else if (argToBeFormatted is long)
                        {
                            number = (long) argToBeFormatted;
                        }
                        else
                        {
                            // Only a boxed int unboxes here. For the other listed types the cast
                            // throws, the empty catch swallows it, and the value written is 0.0.
                            number = (int) argToBeFormatted;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    if (formatString != null)
                    {
                        // Scaling applies only when the trimmed specifier starts with the
                        // ZOA.U(6565) prefix. With a scale of 0.5, for example, 10 would be
                        // written as 5; this writer uses a scale of 1.
                        if (formatString.Trim().StartsWith(ZOA.U(6565)))
                        {
                            number *= this.scale;
                        }
                    }
                    // This is the only branch that uses numberFormat, so the configured decimal
                    // separator appears only in numbers formatted here.
                    return string.Format(this.numberFormat, ZOA.U(6568), number);
                }
                if (argToBeFormatted is System.Windows.Media.Color)
                {
                    if (formatString != null)
                    {
                        if (formatString.Trim() == ZOA.U(6575))
                        {
                            // A colour is written as the index of its nearest palette entry, found
                            // by GetColorIndex, not as its RGB value.
                            return string.Format(ZOA.U(6568), DxfWriter.GetColorIndex((System.Windows.Media.Color) argToBeFormatted));
                        }
                    }
                }
                if (argToBeFormatted is IxvoTran.Diagramming.Wpf.Font)
                {
                    if (formatString != null)
                    {
                        if (formatString.Trim() == ZOA.U(6582))
                        {
                            // A Font argument under this specifier produces an empty string, so no
                            // font data reaches the output through it.
                            return "";
                        }
                    }
                }
                if (argToBeFormatted is System.Windows.Media.DashStyle)
                {
                    if (formatString != null)
                    {
                        if (formatString.Trim() == ZOA.U(6593))
                        {
                            // Only a style equal to DashStyles.Solid under == gets the fixed solid
                            // text. Any other dash style is written as its ToString text in upper
                            // case.
                            if ((System.Windows.Media.DashStyle) argToBeFormatted == System.Windows.Media.DashStyles.Solid)
                            {
                                return ZOA.U(6614);
                            }
                            string str3 = argToBeFormatted.ToString();
                            return str3.ToUpper();
                        }
                    }
                }
                if ((argToBeFormatted is IxvoTran.Diagramming.Wpf.StringFormat) && (formatString != null))
                {
                    if (formatString.Trim() == ZOA.U(6635))
                    {
                        // The flags must equal FitBlackBox exactly, as set by WriteText when
                        // fitBox is true. In that case the fixed code replaces the computed
                        // alignment.
                        if ((argToBeFormatted as IxvoTran.Diagramming.Wpf.StringFormat).FormatFlags == IxvoTran.Diagramming.Wpf.StringFormatFlags.FitBlackBox)
                        {
                            return ZOA.U(6642);
                        }
                        IxvoTran.Diagramming.Wpf.StringAlignment horizontal = (argToBeFormatted as IxvoTran.Diagramming.Wpf.StringFormat).Alignment;
                        IxvoTran.Diagramming.Wpf.StringAlignment vertical = (argToBeFormatted as IxvoTran.Diagramming.Wpf.StringFormat).LineAlignment;
                        // The vertical alignment picks the base value and a horizontal Center adds
                        // 1. Examples: Near/Near gives 1, Center/Center gives 5, Far vertical with
                        // Center horizontal gives 8. Horizontal Near and Far both leave the base
                        // unchanged, and a vertical value outside the three cases leaves 0.
                        long alignmentCode = 0L;
                        switch (vertical)
                        {
                            case IxvoTran.Diagramming.Wpf.StringAlignment.Near:
                                alignmentCode = 1L;
                                break;

                            case IxvoTran.Diagramming.Wpf.StringAlignment.Center:
                                alignmentCode = 4L;
                                break;

                            case IxvoTran.Diagramming.Wpf.StringAlignment.Far:
                                alignmentCode = 7L;
                                break;
                        }
                        switch (horizontal)
                        {
                            case IxvoTran.Diagramming.Wpf.StringAlignment.Near:
                                break;

                            case IxvoTran.Diagramming.Wpf.StringAlignment.Center:
                                alignmentCode += 1;
                                break;

                            case IxvoTran.Diagramming.Wpf.StringAlignment.Far:
                                break;
                        }
                        return alignmentCode.ToString();
                    }
                }
                // For IFormattable values, including double, the specifier and provider go to the
                // value's own ToString. An unknown specifier can therefore reach a standard .NET
                // format parser.
                if (argToBeFormatted is System.IFormattable)
                {
                    return (argToBeFormatted as System.IFormattable).ToString(formatString, provider);
                }
                return argToBeFormatted.ToString();
            }
        }

        /// <summary>
        /// Win32 imports used by GetScreenDpi and GetWindowHandle. SetLastError is set, but none of
        /// the code here reads the error value.
        /// </summary>
        internal class NativeMethods
        {
            [DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps", ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
            internal static extern int GetDeviceCaps(IntPtr hdc, int index);

            [DllImport("user32.dll", EntryPoint = "GetActiveWindow", ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
            internal static extern IntPtr GetActiveWindow();

            [DllImport("user32.dll", EntryPoint = "GetDC", ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
            internal static extern IntPtr GetDC(IntPtr hWnd);

            [DllImport("user32.dll", EntryPoint = "ReleaseDC", ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
            internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hdc);
        }

        public enum ExportMode : int
        {
            Default = 0,
            Outline = 1,
            Filled = 2
        }

        /// <summary>
        /// Tells FormatPoints how to write a point array: per consecutive pair for Line and
        /// ClosedLine, per point for Spline and ControlPoints, and as bare vertices for Polyline
        /// and Vertices. Points has no case in FormatPoints.
        /// </summary>
        public enum EntityKind : int
        {
            Line = 0,
            ClosedLine = 1,
            Polyline = 2,
            Points = 3,
            Spline = 4,
            Vertices = 5,
            ControlPoints = 6
        }

        // Static fields
        private static string ImageLayer;
        /// <summary>
        /// Layer names are filled once by the static constructor. BackgroundLayer is also used as
        /// the XML element name of the background entity.
        /// </summary>
        private static string TextLayer;
        private static string ShapeLayer;
        private static string LinkLayer;
        private static string FillLayer;
        private static string BackgroundLayer;
        /// <summary>
        /// A 256-entry palette. GetColorIndex returns the position of the closest entry, and that
        /// position is what the colour specifier writes.
        /// </summary>
        private static CoreColor[] AciColors;

        // Instance fields
        private int currentId = 0;
        /// <summary>
        /// Guards currentId for NextId, CurId and SetCurrentId.
        /// </summary>
        private object idLock = new object();
        /// <summary>
        /// Holds the message of the most recent caught exception. It is never cleared, so it can
        /// describe an earlier failure after later calls succeed.
        /// </summary>
        private string lastError = "";
        /// <summary>
        /// Set to true only as the last step of a constructor run that did not throw.
        /// </summary>
        private bool initialized = false;
        /// <summary>
        /// Null after Close, or after a constructor failure that had already opened the file.
        /// </summary>
        private StreamWriter writer = null;
        private DxfFormatter formatter = null;
        /// <summary>
        /// Holds the template loaded from the embedded resource. Exported entities are appended to
        /// it, and the whole tree is written out on Close.
        /// </summary>
        private XmlDocument document = null;
        /// <summary>
        /// rootNode and the section nodes are found by FindSection in the constructor. All later
        /// AddEntity, AddObject and SetValue calls append beneath them.
        /// </summary>
        private XmlNode rootNode = null;
        private XmlNode headerNode = null;
        private XmlNode section2Node = null;
        private XmlNode section3Node = null;
        private XmlNode section4Node = null;
        private XmlNode entitiesNode = null;
        private XmlNode section6Node = null;
        private XmlNode section5Node = null;
        private XmlNode objectsNode = null;
        /// <summary>
        /// Its Bounds.Height is used throughout to flip y, as in y' = Height - y, and it supplies
        /// MeasureUnit, Font and MeasureString.
        /// </summary>
        private IxvoTran.Diagramming.Wpf.Diagram diagram = null;
        /// <summary>
        /// Passed to DxfFormatter; a value of 1 makes the scaling prefix leave numbers unchanged.
        /// </summary>
        private float unitScale = 1f;
        /// <summary>
        /// The constructor sets this to true. When false, ExportText only builds outline figures
        /// and writes no text.
        /// </summary>
        private bool writeText = false;
        private bool exportImages = true;
        /// <summary>
        /// imageFolder and imageSuffix are combined with an entity id by ExportImage into the path
        /// of each saved image.
        /// </summary>
        private string imageFolder = "";
        private string imageSuffix = "";
        /// <summary>
        /// Set from GetScreenDpi in the constructor and passed to ConvertUnits, whose result
        /// depends only on the units.
        /// </summary>
        private float screenDpi = 0f;

        // Static initializer
        static DxfWriter()
        {
            // Runs once per AppDomain before first use, so the layer names and palette are ready
            // before any instance formats a colour.
            DxfWriter.ImageLayer = ZOA.U(6336);
            DxfWriter.TextLayer = ZOA.U(6355);
            DxfWriter.ShapeLayer = ZOA.U(6370);
            DxfWriter.LinkLayer = ZOA.U(6389);
            DxfWriter.FillLayer = ZOA.U(6408);
            DxfWriter.BackgroundLayer = ZOA.U(6429);
            // Entry i is palette index i. White appears at indices 0, 7 and 255, so GetColorIndex
            // decides which of them wins.
            CoreColor[] colorArray = new CoreColor[]
            {
                CoreColor.FromRgb(255, 255, 255), CoreColor.FromRgb(255, 0, 0), CoreColor.FromRgb(255, 255, 0), CoreColor.FromRgb(0, 255, 0), CoreColor.FromRgb(0, 255, 255),
                CoreColor.FromRgb(0, 0, 255), CoreColor.FromRgb(255, 0, 255), CoreColor.FromRgb(255, 255, 255), CoreColor.FromRgb(128, 128, 128), CoreColor.FromRgb(192, 192, 192),
                CoreColor.FromRgb(255, 0, 0), CoreColor.FromRgb(255, 127, 127), CoreColor.FromRgb(204, 0, 0), CoreColor.FromRgb(204, 102, 102), CoreColor.FromRgb(153, 0, 0),
                CoreColor.FromRgb(153, 76, 76), CoreColor.FromRgb(127, 0, 0), CoreColor.FromRgb(127, 63, 63), CoreColor.FromRgb(76, 0, 0), CoreColor.FromRgb(76, 38, 38),
                CoreColor.FromRgb(255, 63, 0), CoreColor.FromRgb(255, 159, 127), CoreColor.FromRgb(204, 51, 0), CoreColor.FromRgb(204, 127, 102), CoreColor.FromRgb(153, 38, 0),
                CoreColor.FromRgb(153, 95, 76), CoreColor.FromRgb(127, 31, 0), CoreColor.FromRgb(127, 79, 63), CoreColor.FromRgb(76, 19, 0), CoreColor.FromRgb(76, 47, 38),
                CoreColor.FromRgb(255, 127, 0), CoreColor.FromRgb(255, 191, 127), CoreColor.FromRgb(204, 102, 0), CoreColor.FromRgb(204, 153, 102), CoreColor.FromRgb(153, 76, 0),
                CoreColor.FromRgb(153, 114, 76), CoreColor.FromRgb(127, 63, 0), CoreColor.FromRgb(127, 95, 63), CoreColor.FromRgb(76, 38, 0), CoreColor.FromRgb(76, 57, 38),
                CoreColor.FromRgb(255, 191, 0), CoreColor.FromRgb(255, 223, 127), CoreColor.FromRgb(204, 153, 0), CoreColor.FromRgb(204, 178, 102), CoreColor.FromRgb(153, 114, 0),
                CoreColor.FromRgb(153, 133, 76), CoreColor.FromRgb(127, 95, 0), CoreColor.FromRgb(127, 111, 63), CoreColor.FromRgb(76, 57, 0), CoreColor.FromRgb(76, 66, 38),
                CoreColor.FromRgb(255, 255, 0), CoreColor.FromRgb(255, 255, 127), CoreColor.FromRgb(204, 204, 0), CoreColor.FromRgb(204, 204, 102), CoreColor.FromRgb(153, 153, 0),
                CoreColor.FromRgb(153, 153, 76), CoreColor.FromRgb(127, 127, 0), CoreColor.FromRgb(127, 127, 63), CoreColor.FromRgb(76, 76, 0), CoreColor.FromRgb(76, 76, 38),
                CoreColor.FromRgb(191, 255, 0), CoreColor.FromRgb(223, 255, 127), CoreColor.FromRgb(153, 204, 0), CoreColor.FromRgb(178, 204, 102), CoreColor.FromRgb(114, 153, 0),
                CoreColor.FromRgb(133, 153, 76), CoreColor.FromRgb(95, 127, 0), CoreColor.FromRgb(111, 127, 63), CoreColor.FromRgb(57, 76, 0), CoreColor.FromRgb(66, 76, 38),
                CoreColor.FromRgb(127, 255, 0), CoreColor.FromRgb(191, 255, 127), CoreColor.FromRgb(102, 204, 0), CoreColor.FromRgb(153, 204, 102), CoreColor.FromRgb(76, 153, 0),
                CoreColor.FromRgb(114, 153, 76), CoreColor.FromRgb(63, 127, 0), CoreColor.FromRgb(95, 127, 63), CoreColor.FromRgb(38, 76, 0), CoreColor.FromRgb(57, 76, 38),
                CoreColor.FromRgb(63, 255, 0), CoreColor.FromRgb(159, 255, 127), CoreColor.FromRgb(51, 204, 0), CoreColor.FromRgb(127, 204, 102), CoreColor.FromRgb(38, 153, 0),
                CoreColor.FromRgb(95, 153, 76), CoreColor.FromRgb(31, 127, 0), CoreColor.FromRgb(79, 127, 63), CoreColor.FromRgb(19, 76, 0), CoreColor.FromRgb(47, 76, 38),
                CoreColor.FromRgb(0, 255, 0), CoreColor.FromRgb(127, 255, 127), CoreColor.FromRgb(0, 204, 0), CoreColor.FromRgb(102, 204, 102), CoreColor.FromRgb(0, 153, 0),
                CoreColor.FromRgb(76, 153, 76), CoreColor.FromRgb(0, 127, 0), CoreColor.FromRgb(63, 127, 63), CoreColor.FromRgb(0, 76, 0), CoreColor.FromRgb(38, 76, 38),
                CoreColor.FromRgb(0, 255, 63), CoreColor.FromRgb(127, 255, 129), CoreColor.FromRgb(0, 204, 51), CoreColor.FromRgb(102, 204, 127), CoreColor.FromRgb(0, 153, 38),
                CoreColor.FromRgb(76, 153, 95), CoreColor.FromRgb(0, 127, 31), CoreColor.FromRgb(63, 127, 79), CoreColor.FromRgb(0, 76, 19), CoreColor.FromRgb(38, 76, 47),
                CoreColor.FromRgb(0, 255, 127), CoreColor.FromRgb(127, 255, 191), CoreColor.FromRgb(0, 204, 102), CoreColor.FromRgb(102, 204, 153), CoreColor.FromRgb(0, 153, 76),
                CoreColor.FromRgb(76, 153, 114), CoreColor.FromRgb(0, 127, 63), CoreColor.FromRgb(63, 127, 95), CoreColor.FromRgb(0, 76, 38), CoreColor.FromRgb(38, 76, 57),
                CoreColor.FromRgb(0, 255, 191), CoreColor.FromRgb(127, 255, 223), CoreColor.FromRgb(0, 204, 153), CoreColor.FromRgb(102, 204, 178), CoreColor.FromRgb(0, 153, 114),
                CoreColor.FromRgb(76, 153, 133), CoreColor.FromRgb(0, 127, 95), CoreColor.FromRgb(63, 127, 111), CoreColor.FromRgb(0, 76, 57), CoreColor.FromRgb(38, 76, 66),
                CoreColor.FromRgb(0, 255, 255), CoreColor.FromRgb(127, 255, 255), CoreColor.FromRgb(0, 204, 204), CoreColor.FromRgb(102, 204, 204), CoreColor.FromRgb(0, 153, 153),
                CoreColor.FromRgb(76, 153, 153), CoreColor.FromRgb(0, 127, 127), CoreColor.FromRgb(63, 127, 127), CoreColor.FromRgb(0, 76, 76), CoreColor.FromRgb(38, 76, 76),
                CoreColor.FromRgb(0, 191, 255), CoreColor.FromRgb(127, 223, 255), CoreColor.FromRgb(0, 153, 204), CoreColor.FromRgb(102, 178, 204), CoreColor.FromRgb(0, 114, 153),
                CoreColor.FromRgb(76, 133, 153), CoreColor.FromRgb(0, 95, 127), CoreColor.FromRgb(63, 111, 127), CoreColor.FromRgb(0, 57, 76), CoreColor.FromRgb(38, 66, 76),
                CoreColor.FromRgb(0, 127, 255), CoreColor.FromRgb(127, 191, 255), CoreColor.FromRgb(0, 102, 204), CoreColor.FromRgb(102, 153, 204), CoreColor.FromRgb(0, 76, 153),
                CoreColor.FromRgb(76, 114, 153), CoreColor.FromRgb(0, 63, 127), CoreColor.FromRgb(63, 95, 127), CoreColor.FromRgb(0, 38, 76), CoreColor.FromRgb(38, 57, 76),
                CoreColor.FromRgb(0, 63, 255), CoreColor.FromRgb(127, 159, 255), CoreColor.FromRgb(0, 51, 204), CoreColor.FromRgb(102, 127, 204), CoreColor.FromRgb(0, 38, 153),
                CoreColor.FromRgb(76, 95, 153), CoreColor.FromRgb(0, 31, 127), CoreColor.FromRgb(63, 79, 127), CoreColor.FromRgb(0, 19, 76), CoreColor.FromRgb(38, 47, 76),
                CoreColor.FromRgb(0, 0, 255), CoreColor.FromRgb(127, 127, 255), CoreColor.FromRgb(0, 0, 204), CoreColor.FromRgb(102, 102, 204), CoreColor.FromRgb(0, 0, 153),
                CoreColor.FromRgb(76, 76, 153), CoreColor.FromRgb(0, 0, 127), CoreColor.FromRgb(63, 63, 127), CoreColor.FromRgb(0, 0, 76), CoreColor.FromRgb(38, 38, 76),
                CoreColor.FromRgb(63, 0, 255), CoreColor.FromRgb(159, 127, 255), CoreColor.FromRgb(51, 0, 204), CoreColor.FromRgb(127, 102, 204), CoreColor.FromRgb(38, 0, 153),
                CoreColor.FromRgb(95, 76, 153), CoreColor.FromRgb(31, 0, 127), CoreColor.FromRgb(79, 63, 127), CoreColor.FromRgb(19, 0, 76), CoreColor.FromRgb(47, 38, 76),
                CoreColor.FromRgb(127, 0, 255), CoreColor.FromRgb(191, 127, 255), CoreColor.FromRgb(102, 0, 204), CoreColor.FromRgb(153, 102, 204), CoreColor.FromRgb(76, 0, 153),
                CoreColor.FromRgb(114, 76, 153), CoreColor.FromRgb(63, 0, 127), CoreColor.FromRgb(95, 63, 127), CoreColor.FromRgb(38, 0, 76), CoreColor.FromRgb(57, 38, 76),
                CoreColor.FromRgb(191, 0, 255), CoreColor.FromRgb(223, 127, 255), CoreColor.FromRgb(153, 0, 204), CoreColor.FromRgb(178, 102, 204), CoreColor.FromRgb(114, 0, 153),
                CoreColor.FromRgb(133, 76, 153), CoreColor.FromRgb(95, 0, 127), CoreColor.FromRgb(111, 63, 127), CoreColor.FromRgb(57, 0, 76), CoreColor.FromRgb(66, 38, 76),
                CoreColor.FromRgb(255, 0, 255), CoreColor.FromRgb(255, 127, 255), CoreColor.FromRgb(204, 0, 204), CoreColor.FromRgb(204, 102, 204), CoreColor.FromRgb(153, 0, 153),
                CoreColor.FromRgb(153, 76, 153), CoreColor.FromRgb(127, 0, 127), CoreColor.FromRgb(127, 63, 127), CoreColor.FromRgb(76, 0, 76), CoreColor.FromRgb(76, 38, 76),
                CoreColor.FromRgb(255, 0, 191), CoreColor.FromRgb(255, 127, 223), CoreColor.FromRgb(204, 0, 153), CoreColor.FromRgb(204, 102, 178), CoreColor.FromRgb(153, 0, 114),
                CoreColor.FromRgb(153, 76, 133), CoreColor.FromRgb(127, 0, 95), CoreColor.FromRgb(127, 63, 111), CoreColor.FromRgb(76, 0, 57), CoreColor.FromRgb(76, 38, 66),
                CoreColor.FromRgb(255, 0, 127), CoreColor.FromRgb(255, 127, 191), CoreColor.FromRgb(204, 0, 102), CoreColor.FromRgb(204, 102, 153), CoreColor.FromRgb(153, 0, 76),
                CoreColor.FromRgb(153, 76, 114), CoreColor.FromRgb(127, 0, 63), CoreColor.FromRgb(127, 63, 95), CoreColor.FromRgb(76, 0, 38), CoreColor.FromRgb(76, 38, 57),
                CoreColor.FromRgb(255, 0, 63), CoreColor.FromRgb(255, 127, 159), CoreColor.FromRgb(204, 0, 51), CoreColor.FromRgb(204, 102, 127), CoreColor.FromRgb(153, 0, 38),
                CoreColor.FromRgb(153, 76, 95), CoreColor.FromRgb(127, 0, 31), CoreColor.FromRgb(127, 63, 79), CoreColor.FromRgb(76, 0, 19), CoreColor.FromRgb(76, 38, 47),
                CoreColor.FromRgb(51, 51, 51), CoreColor.FromRgb(91, 91, 91), CoreColor.FromRgb(132, 132, 132), CoreColor.FromRgb(173, 173, 173), CoreColor.FromRgb(214, 214, 214),
                CoreColor.FromRgb(255, 255, 255)
            };
            DxfWriter.AciColors = colorArray;
        }

        // .ctor
        public DxfWriter(string fileName, IxvoTran.Diagramming.Wpf.Diagram diagram, bool option, bool exportImages, string imageFolder, string imageSuffix)
        {
            // No exception leaves the constructor body. Any failure sets initialized to false and
            // stores its message in lastError, so callers must check IsInitialized.
            try
            {
                // The target file is created or truncated before the template is read. A failed
                // initialization therefore still leaves an empty file behind.
                this.writer = new StreamWriter(fileName, false, System.Text.Encoding.ASCII);
                this.writeText = true;
                this.exportImages = exportImages;
                // The formatter must exist before the background entity is formatted below.
                this.formatter = new DxfFormatter(this.unitScale, ZOA.U(5556));
                this.diagram = diagram;
                this.imageFolder = imageFolder;
                this.imageSuffix = imageSuffix;
                this.document = new XmlDocument();
                // With a null resolver, LoadXml does not fetch external resources referenced by
                // the template.
                this.document.XmlResolver = null;
                StreamReader reader = null;
                try
                {
                    // A missing resource makes the reader constructor throw. Every failure in this
                    // block is replaced by the single exception at the catch below.
                    reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream(ZOA.U(5559)), System.Text.Encoding.ASCII);
                    if (null == reader)
                    {
                        throw new Exception(ZOA.U(5658));
                    }
                    string xml = reader.ReadToEnd();
                    // An empty template is rejected before parsing.
                    if (xml == "")
                    {
                        throw new Exception(ZOA.U(5693));
                    }
                    this.document.LoadXml(xml);
                    // The screen query sits inside the same try, so a failure here is reported
                    // with the same template-loading message.
                    this.screenDpi = this.GetScreenDpi();
                }
                catch (Exception)
                {
                    // The inner exception's message is dropped; lastError receives only this
                    // message.
                    throw new Exception(ZOA.U(5730));
                }
                finally
                {
                    if (null != reader)
                    {
                        reader.Dispose();
                    }
                }
                this.rootNode = this.document.DocumentElement;
                if (null == this.rootNode)
                {
                    throw new Exception(ZOA.U(5811));
                }
                // FindSection throws when a path has no match, so one missing section aborts
                // initialization. The flags are always true if execution gets past these calls.
                bool flag = this.FindSection(ZOA.U(5854), ref this.headerNode);
                bool flag2 = this.FindSection(ZOA.U(5867), ref this.section2Node);
                bool flag3 = this.FindSection(ZOA.U(5880), ref this.section3Node);
                bool flag4 = this.FindSection(ZOA.U(5907), ref this.section4Node);
                bool flag5 = this.FindSection(ZOA.U(5932), ref this.section5Node);
                bool flag6 = this.FindSection(ZOA.U(5957), ref this.section6Node);
                bool flag7 = this.FindSection(ZOA.U(5970), ref this.entitiesNode);
                bool flag8 = this.FindSection(ZOA.U(5987), ref this.objectsNode);
                // The background is appended before any item, so it comes first in the entities
                // section and therefore first in the output.
                XmlNode node = this.entitiesNode.AppendChild(this.document.CreateNode(System.Xml.XmlNodeType.Element, DxfWriter.BackgroundLayer, ""));
                if (null != node)
                {
                    // The arguments are the four corners of the diagram's bounds, (0,0), (W,0),
                    // (0,H) and (W,H), then the back brush colour (white by default), the layer
                    // name and 0x63. The corners that are int zeros take the formatter's numeric
                    // branch, while the double width and height take the IFormattable fallback.
                    node.InnerText = string.Format(this.formatter, ZOA.U(6002), new object[] { 0, 0, this.diagram.Bounds.Width, 0, 0, this.diagram.Bounds.Height, this.diagram.Bounds.Width, this.diagram.Bounds.Height, this.GetBrushColor(this.diagram.BackBrush, System.Windows.Media.Colors.White), DxfWriter.BackgroundLayer, 0x63 });
                }
                this.initialized = true;
            }
            catch (Exception exception2)
            {
                this.initialized = false;
                this.lastError = exception2.Message;
                // Closes the partly opened file so a failed writer does not hold the handle.
                if (null != this.writer)
                {
                    this.writer.Close();
                    this.writer = null;
                }
            }
        }

        // methods
        [System.Security.SecuritySafeCritical]
        internal long GetScreenDpi()
        {
            // If no window is active, the handle is zero, and GetDC with a zero handle returns the
            // DC for the whole screen.
            IntPtr hWnd = NativeMethods.GetActiveWindow();
            IntPtr hdc = NativeMethods.GetDC(hWnd);
            // Reads device capability index 0x58 from that DC and returns it as the dpi value.
            long dpi = NativeMethods.GetDeviceCaps(hdc, 0x58);
            // The DC is released before returning, so every call pairs GetDC with ReleaseDC.
            NativeMethods.ReleaseDC(hWnd, hdc);
            return dpi;
        }

        /// <summary>
        /// Solid brushes give their colour, linear gradients the average of their first two stops,
        /// and radial gradients their first stop. Null and every other brush type give
        /// defaultColor. A linear gradient with fewer than two stops throws.
        /// </summary>
        private CoreColor GetBrushColor(Brush brush, CoreColor defaultColor)
        {
            if (null != brush)
            {
                SolidColorBrush solid = brush as SolidColorBrush;
                if (null != solid)
                {
                    return solid.Color;
                }
                LinearGradientBrush linear = brush as LinearGradientBrush;
                if (null != linear)
                {
                    return BlendColors(linear.GradientStops[0].Color, linear.GradientStops[1].Color);
                }
                RadialGradientBrush radial = brush as RadialGradientBrush;
                if (null != radial)
                {
                    return radial.GradientStops[0].Color;
                }
            }
            return defaultColor;
        }

        /// <summary>
        /// The unit is passed to the Font constructor, which means the font size is interpreted in
        /// the diagram's measure unit wherever this is called.
        /// </summary>
        private IxvoTran.Diagramming.Wpf.Font CreateFont(string familyName, double size, GraphicsUnit unit, FontStyle style, FontWeight weight)
        {
            IxvoTran.Diagramming.Wpf.Font font = new IxvoTran.Diagramming.Wpf.Font(familyName, size, unit);
            font.Style = style;
            font.Weight = weight;
            return font;
        }

        /// <summary>
        /// Left and Justify map to Near, Right to Far, Top to Near and Bottom to Far. Any other
        /// value keeps the default's setting. Combined with the formatter, Top plus Left becomes
        /// code 1 and Center plus Center becomes 5.
        /// </summary>
        private IxvoTran.Diagramming.Wpf.StringFormat CreateStringFormat(TextAlignment textAlignment, AlignmentY verticalAlignment)
        {
            IxvoTran.Diagramming.Wpf.StringFormat format = IxvoTran.Diagramming.Wpf.StringFormat.GenericDefault;
            switch (textAlignment)
            {
                case TextAlignment.Center:
                    format.Alignment = IxvoTran.Diagramming.Wpf.StringAlignment.Center;
                    break;

                case TextAlignment.Left:
                case TextAlignment.Justify:
                    format.Alignment = IxvoTran.Diagramming.Wpf.StringAlignment.Near;
                    break;

                case TextAlignment.Right:
                    format.Alignment = IxvoTran.Diagramming.Wpf.StringAlignment.Far;
                    break;
            }
            switch (verticalAlignment)
            {
                case AlignmentY.Bottom:
                    format.LineAlignment = IxvoTran.Diagramming.Wpf.StringAlignment.Far;
                    break;

                case AlignmentY.Center:
                    format.LineAlignment = IxvoTran.Diagramming.Wpf.StringAlignment.Center;
                    break;

                case AlignmentY.Top:
                    format.LineAlignment = IxvoTran.Diagramming.Wpf.StringAlignment.Near;
                    break;
            }
            return format;
        }

        /// <summary>
        /// A null unit on either side is replaced by defaultUnit before converting. The dpi
        /// argument has no effect on the result.
        /// </summary>
        public static double ConvertUnits(double value, GraphicsUnit fromUnit, GraphicsUnit toUnit, GraphicsUnit defaultUnit, float dpi)
        {
            if (null == fromUnit)
            {
                fromUnit = defaultUnit;
            }
            if (null == toUnit)
            {
                toUnit = defaultUnit;
            }
            return fromUnit.Convert(value, toUnit);
        }

        /// <summary>
        /// Uses the sum of absolute R, G and B differences; alpha is ignored. Because the test is
        /// &lt;=, ties go to the highest index. Pure white matches indices 0, 7 and 255 at distance
        /// 0 and returns 255, and (250,5,5) ties indices 1 and 10 at distance 15 and returns 10.
        /// </summary>
        public static int GetColorIndex(CoreColor color)
        {
            int index = 0;
            int minDistance = 0;
            for (int i = 0; i < 256; i++)
            {
                int distance = Math.Abs(color.R - AciColors[i].R) + Math.Abs(color.G - AciColors[i].G) + Math.Abs(color.B - AciColors[i].B);
                // The first entry seeds the minimum, so the scan always picks some index even if
                // every distance is large.
                if (i == 0)
                {
                    minDistance = distance;
                }
                if (distance <= minDistance)
                {
                    minDistance = distance;
                    index = i;
                }
            }
            return index;
        }

        /// <summary>
        /// The header value must be appended before WriteNode runs so that it is written with the
        /// header section. SetValue is not guarded, so calling Close after a constructor that
        /// failed before the header section was found throws.
        /// </summary>
        public bool Close()
        {
            bool flag = this.SetValue(this.headerNode, ZOA.U(185), string.Format(this.formatter, ZOA.U(202), new object[] { 0 }));
            // The returned bool is WriteNode's result only. It is false if any node write failed,
            // or if the writer is already null and the first write throws inside WriteNode.
            bool written = this.WriteNode(this.rootNode);
            if (null != this.writer)
            {
                // The trailer is written after the whole template tree, so it is always the last
                // text in the file.
                this.writer.Write(ZOA.U(245));
                this.writer.Flush();
                this.writer.Close();
                this.writer = null;
            }
            return written;
        }

        public bool IsInitialized()
        {
            return this.initialized;
        }

        public string GetLastError()
        {
            return this.lastError;
        }

        /// <summary>
        /// Any failure, such as null or empty input, an unsupported kind or a bad spline point
        /// count, returns an empty string and records the message. Callers that pass this result to
        /// AddEntity then add nothing.
        /// </summary>
        public string FormatPoints(System.Windows.Point[] points, CoreColor color, string layer, EntityKind kind, DashStyle dashStyle, double weight)
        {
            string result = "";
            try
            {
                if (null == points)
                {
                    throw new Exception(ZOA.U(262));
                }
                if (points.Length == 0)
                {
                    throw new Exception(ZOA.U(311));
                }
                // A closed ring is detected when the first and last points are equal. This flag
                // matters only for the Polyline wrapper.
                bool closed = points[0] == points[points.Length - 1];
                // Line and ClosedLine emit one entry per consecutive pair, so 4 points give 3
                // segments. The other kinds emit one entry per point.
                long count = (kind == EntityKind.Line || kind == EntityKind.ClosedLine) ? points.Length - 1 : points.Length;
                for (int i = 0; i < count; i++)
                {
                    switch (kind)
                    {
                        case EntityKind.Line:
                        case EntityKind.ClosedLine:
                            // Reads points[i + 1], which is why the loop count for these kinds is
                            // one less than the number of points.
                            result += string.Format(this.formatter, ZOA.U(362), new object[] { color, layer, points[i].X, points[i].Y, points[i + 1].X, points[i + 1].Y, dashStyle });
                            break;

                        case EntityKind.Spline:
                            // Spline points use template ZOA.U(620) with a fixed weight of 16.
                            // ControlPoints use the same template with the caller's weight and
                            // without a dash style.
                            result += string.Format(this.formatter, ZOA.U(620), new object[] { points[i].X, points[i].Y, layer, 16, color, dashStyle });
                            break;

                        case EntityKind.ControlPoints:
                            result += string.Format(this.formatter, ZOA.U(620), new object[] { points[i].X, points[i].Y, layer, weight, color });
                            break;

                        case EntityKind.Polyline:
                        case EntityKind.Vertices:
                            // Polyline and Vertices write bare coordinates only. Colour and layer
                            // are supplied by the wrapper or hatch that embeds them.
                            result += string.Format(this.formatter, ZOA.U(864), new object[] { points[i].X, points[i].Y });
                            break;

                        default:
                            // EntityKind.Points, and any other unlisted value, ends here, so
                            // FormatPoints returns an empty string for it.
                            throw new Exception(ZOA.U(909));
                    }
                }
                if (kind == EntityKind.ClosedLine)
                {
                    // Adds the last-to-first edge. Four points of an open square therefore produce
                    // four lines. If the input is already closed, this edge has zero length.
                    result += string.Format(this.formatter, ZOA.U(362), new object[] { color, layer, points[points.Length - 1].X, points[points.Length - 1].Y, points[0].X, points[0].Y, dashStyle });
                }
                if (kind == EntityKind.Polyline)
                {
                    // The per-vertex text is wrapped with the colour, layer, vertex count and a
                    // closed or open code chosen by the ring test above.
                    result = string.Format(this.formatter, ZOA.U(962), new object[] { color, layer, points.Length, result, closed ? ZOA.U(1197) : ZOA.U(1194), dashStyle });
                }
                if (kind == EntityKind.Spline)
                {
                    PathFigure figure = new PathFigure();
                    figure.StartPoint = points[0];
                    // Expects a start point followed by groups of three, that is 1 + 3k points.
                    // Seven points give two cubic segments, (1,2,3) and (4,5,6). Any other count
                    // reads past the end, and the catch returns an empty string.
                    for (int i = 1; i < points.Length; i += 3)
                    {
                        figure.Segments.Add(new BezierSegment(points[i], points[i + 1], points[i + 2], true));
                    }
                    figure = figure.GetFlattenedPathFigure();
                    System.Windows.Point[] flattened = IxvoTran.Utilities.Flatten(figure);
                    // The per-point text with weight 16 is kept, and the flattened curve is added
                    // as control points with weight 8 through a recursive call. That call records
                    // its own errors and returns an empty string on failure.
                    result = string.Format(this.formatter, ZOA.U(1200), new object[] { layer, color, result, this.FormatPoints(flattened, color, layer, EntityKind.ControlPoints, dashStyle, 8.0), dashStyle });
                }
            }
            catch (Exception exception)
            {
                result = "";
                this.lastError = exception.Message;
            }
            return result;
        }

        /// <summary>
        /// Copies each point and flips its y against the diagram height. With a height of 100, y =
        /// 20 becomes 80. A null collection leaves the result null, which FormatPoints then
        /// rejects.
        /// </summary>
        private System.Windows.Point[] ToDxfPoints(IxvoTran.Diagramming.Wpf.PointCollection points)
        {
            System.Windows.Point[] result = null;
            try
            {
                result = new System.Windows.Point[points.Count];
                for (int i = 0; i < points.Count; i++)
                {
                    result[i] = points[i];
                    result[i].Y = this.diagram.Bounds.Height - points[i].Y;
                }
            }
            catch (Exception exception)
            {
                this.lastError = exception.Message;
            }
            return result;
        }

        /// <summary>
        /// Only the presence of the ZOA.U(1518) attribute matters, not its value. A null node is
        /// caught and gives false.
        /// </summary>
        public static bool HasExportAttribute(XmlNode node)
        {
            bool result = false;
            try
            {
                if (null != node.Attributes)
                {
                    if (null != node.Attributes[ZOA.U(1518)])
                    {
                        result = true;
                    }
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Most output is added to the entities and objects sections as a side effect. For tables,
        /// containers and tree views the returned string stays null even on success, so only
        /// GetLastError shows whether a failure happened.
        /// </summary>
        public string ExportItem(DiagramItem item)
        {
            string result = null;
            Rect bounds;
            CoreColor fill, frame;
            PathFigure figure;
            Rect captionRect = Rect.Empty;
            try
            {
                if (item is ShapeNode)
                {
                    ShapeNode node = (ShapeNode)item;
                    figure = new PathFigure();
                    result = "";
                    // The outline pass uses the node's runtime index as its id and a SkyBlue
                    // fallback fill.
                    fill = this.GetBrushColor(node.Brush, System.Windows.Media.Colors.SkyBlue);
                    this.ExportShape(node, 0f, ref figure, ref result, node.Shape.Outline, fill, node.RuntimeIndex);
                    // The result is reset between passes, so the returned text is only the
                    // decorations' outline.
                    result = "";
                    // A transparent fill makes IsTransparent true inside ExportShape, so
                    // decorations get an outline but no fill hatch.
                    this.ExportShape(node, 0f, ref figure, ref result, node.Shape.Decorations, System.Windows.Media.Colors.Transparent, this.NextId);
                    try
                    {
                        if (null != node.Shape.ShapeDecorations)
                        {
                            foreach (ShapeDecoration decoration in node.Shape.ShapeDecorations)
                            {
                                string content = "";
                                PathFigure decorationFigure = new PathFigure();
                                // Each decoration gets its own fill colour and id. The text it
                                // produces is not needed here because ExportShape adds its
                                // entities itself.
                                this.ExportShape(node, 0f, ref decorationFigure, ref content, decoration.Elements, this.GetBrushColor(decoration.Brush, System.Windows.Media.Colors.SkyBlue), this.NextId);
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        // Failures in decorations go to the trace log only. lastError is not
                        // changed, and the export continues with the image and text.
                        System.Diagnostics.Trace.WriteLine(exception.Message);
                    }
                    if (null != node.Image)
                    {
                        // The image is exported with a clone of the node's image under a fresh
                        // handle.
                        this.ExportImage(node.Bounds, node.Image.Clone(), this.NextHandle(), node.ImageAlign, this.GetBrushColor(this.diagram.BackBrush, System.Windows.Media.Colors.White));
                    }
                    this.ExportText(node);
                }
                else if (item is DiagramLink)
                {
                    DiagramLink link = (DiagramLink)item;
                    Brush stroke = link.Stroke;
                    // Control points are flipped to y-up before formatting. Bezier links become a
                    // spline built from their control points, and every other shape becomes
                    // individual lines.
                    result = this.FormatPoints(this.ToDxfPoints(link.ControlPoints), this.GetBrushColor(stroke, System.Windows.Media.Colors.Black), DxfWriter.LinkLayer, link.Shape == LinkShape.Bezier ? EntityKind.Spline : EntityKind.Line, link.StrokeDashStyle, link.StrokeThickness);
                    // An empty FormatPoints result makes AddEntity fail quietly; the text and end
                    // shapes are still exported.
                    this.AddEntity(string.Format(ZOA.U(1539), link.RuntimeIndex), result);
                    this.ExportText(link);
                    this.ExportBaseShape(link);
                    this.ExportHeadShape(link);
                    this.ExportIntermediateShapes(link);
                }
                else if (item is TableNode)
                {
                    // Cells already covered by an earlier cell's row or column span are kept here
                    // so they are not drawn twice.
                    ArrayList exported = new ArrayList();
                    TableNode table = (TableNode)item;
                    Brush stroke = table.Stroke;
                    bounds = table.Bounds;
                    int row = table.CurrentScrollRow;
                    int column = 0;
                    double cellWidth = 0.0;
                    double left = bounds.X;
                    double top = bounds.Y;
                    double width = bounds.Width;
                    fill = this.GetBrushColor(table.Brush, System.Windows.Media.Colors.LightGray);
                    // The whole table area is filled first, with a transparent frame, so the fill
                    // comes before the cells and borders in the output.
                    this.ExportRect(bounds, table.RuntimeIndex, System.Windows.Media.Colors.Transparent, fill, table.StrokeDashStyle);
                    if (table.CaptionHeight != 0.0)
                    {
                        this.ExportText(table);
                        captionRect = new Rect(left, top, width, table.CaptionHeight);
                    }
                    double x = left;
                    double y = top + table.CaptionHeight;
                    int autoColumns = 0;
                    double fixedWidth = 0.0;
                    // Auto-width columns share the width left after the fixed columns. For
                    // example, a width of 300 with fixed widths totalling 100 and two auto columns
                    // gives each auto column 100.
                    foreach (TableNode.Column tableColumn in table.Columns)
                    {
                        if (tableColumn.ColumnStyle == ColumnStyle.AutoWidth)
                        {
                            autoColumns++;
                        }
                        else
                        {
                            fixedWidth += tableColumn.Width;
                        }
                    }
                    for (; row < table.Rows.Count; row++)
                    {
                        // y advances by the previous row's height before the current row is
                        // placed. The first row exported starts directly below the caption.
                        double rowHeight = (row != table.CurrentScrollRow) ? table.Rows[row - 1].Height : 0.0;
                        y += rowHeight;
                        // The break test uses that previous row's height. With Y = 0, a height of
                        // 100, a caption of 20 and 30-unit rows, rows 0 and 1 are placed at y = 20
                        // and 50, and row 2 stops the loop because 80 > 70.
                        if (y > table.Bounds.Bottom - rowHeight)
                        {
                            break;
                        }
                        for (column = 0; column < table.Columns.Count; column++)
                        {
                            if (column != 0)
                            {
                                // x advances by the previous column's Width property, including
                                // for auto-width columns.
                                x += table.Columns[column - 1].Width;
                            }
                            TableNode.Cell cell = table[column, row];
                            if (exported.Contains(cell))
                            {
                                continue;
                            }
                            double cellHeight = 0.0;
                            // The height is the sum of the spanned rows' heights. The width is
                            // recomputed for every spanned row, so it ends up as one row's sum of
                            // the spanned column widths.
                            for (int spanRow = row; spanRow < row + cell.RowSpan; spanRow++)
                            {
                                cellHeight += table.Rows[spanRow].Height;
                                cellWidth = 0.0;
                                bool firstAuto = true;
                                for (int spanColumn = column; spanColumn < column + cell.ColumnSpan; spanColumn++)
                                {
                                    double columnWidth;
                                    // The test reads the anchor column, not spanColumn. The auto
                                    // share therefore applies to at most the first spanned column,
                                    // and only when the anchor column is auto-width.
                                    if (table.Columns[column].ColumnStyle == ColumnStyle.AutoWidth && firstAuto)
                                    {
                                        columnWidth = (table.Bounds.Width - fixedWidth) / autoColumns;
                                        firstAuto = false;
                                    }
                                    else
                                    {
                                        columnWidth = table.Columns[spanColumn].Width;
                                    }
                                    cellWidth += columnWidth;
                                    // Every covered cell, the anchor included, is marked so the
                                    // column loop skips it later.
                                    exported.Add(table[spanColumn, spanRow]);
                                }
                            }
                            // With no auto columns, the last column absorbs any slack. For
                            // example, a width of 300 with fixed columns 100 and 150 makes the
                            // last cell 150 + 50 = 200 wide.
                            if (autoColumns == 0 && column == table.Columns.Count - 1)
                            {
                                cellWidth += table.Bounds.Width - fixedWidth;
                            }
                            Rect cellRect = new Rect(x, y, cellWidth, cellHeight);
                            // CellFrameStyle.None gives a transparent frame, which makes
                            // ExportRect skip the cell outline but keep the fill.
                            frame = (table.CellFrameStyle == CellFrameStyle.None) ? System.Windows.Media.Colors.Transparent : this.GetBrushColor(stroke, System.Windows.Media.Colors.Black);
                            this.ExportRect(cellRect, table.RuntimeIndex, frame, fill, table.StrokeDashStyle);
                            this.ExportText(cell, table, cellRect);
                            if (null != cell.Image)
                            {
                                this.ExportImage(cellRect, cell.Image.Clone(), this.NextHandle(), cell.ImageAlign, this.GetBrushColor(table.Brush, System.Windows.Media.Colors.LightGray));
                            }
                        }
                        x = left;
                    }
                    // The caption frame and the outer frame are drawn after all cells with a
                    // transparent fill, so they appear after the cell entities.
                    if (table.CaptionHeight != 0.0)
                    {
                        this.ExportRect(captionRect, table.RuntimeIndex, this.GetBrushColor(stroke, System.Windows.Media.Colors.Black), System.Windows.Media.Colors.Transparent, table.StrokeDashStyle);
                    }
                    this.ExportRect(bounds, table.RuntimeIndex, this.GetBrushColor(stroke, System.Windows.Media.Colors.Black), System.Windows.Media.Colors.Transparent, table.StrokeDashStyle);
                }
                else if (item is ContainerNode)
                {
                    ContainerNode container = (ContainerNode)item;
                    // The container is exported as a temporary table with no rows but the same
                    // bounds, caption, brush and runtime index. Only its frame, fill and caption
                    // are written.
                    TableNode table = new TableNode(this.diagram);
                    table.SetRuntimeIndex(item.RuntimeIndex);
                    table.Bounds = container.Bounds;
                    table.RowCount = 0;
                    table.Caption = container.Caption;
                    table.Brush = container.Brush;
                    return this.ExportItem(table);
                }
                else if (item is TreeViewNode)
                {
                    TreeViewNode treeView = (TreeViewNode)item;
                    // Only root items are exported, one row each with their text, in a single
                    // column. Child items are not included.
                    TableNode table = new TableNode(this.diagram);
                    table.SetRuntimeIndex(item.RuntimeIndex);
                    table.Bounds = treeView.Bounds;
                    table.Caption = treeView.Caption;
                    table.Brush = treeView.Brush;
                    table.RowCount = treeView.RootItems.Count;
                    table.ColumnCount = 1;
                    for (int i = 0; i < table.RowCount; i++)
                    {
                        table[0, i].Text = treeView.RootItems[i].Text;
                    }
                    return this.ExportItem(table);
                }
                else
                {
                    // Any other item type is exported as a rectangle shape with the item's bounds,
                    // brush and text.
                    ShapeNode node = new ShapeNode(this.diagram);
                    node.SetRuntimeIndex(item.RuntimeIndex);
                    node.Bounds = item.GetBounds();
                    node.Shape = Shapes.Rectangle;
                    node.Brush = item.Brush;
                    node.Text = item.Text;
                    return this.ExportItem(node);
                }
            }
            catch (Exception exception)
            {
                result = null;
                this.lastError = exception.Message;
            }
            return result;
        }

        /// <summary>
        /// Entities appear in the output in the order they are added.
        /// </summary>
        public bool AddEntity(string name, string content)
        {
            return this.AddNode(name, content, this.entitiesNode);
        }

        public bool AddObject(string name, string content)
        {
            return this.AddNode(name, content, this.objectsNode);
        }

        /// <summary>
        /// Null or empty names and content are rejected with a recorded message and a false result.
        /// A name that is not a valid XML element name makes CreateNode throw, which gives the same
        /// result.
        /// </summary>
        public bool AddNode(string name, string content, XmlNode parent)
        {
            bool result = false;
            try
            {
                if (null == name)
                {
                    throw new Exception(ZOA.U(1562));
                }
                if (name == "")
                {
                    throw new Exception(ZOA.U(1562));
                }
                if (null == content)
                {
                    throw new Exception(ZOA.U(1617));
                }
                if (content == "")
                {
                    throw new Exception(ZOA.U(1617));
                }
                // The element is appended after any existing children, which keeps the output
                // order equal to the call order.
                XmlNode node = parent.AppendChild(this.document.CreateNode(System.Xml.XmlNodeType.Element, name, ""));
                if (null != node)
                {
                    node.InnerText = content;
                    result = true;
                }
            }
            catch (Exception exception)
            {
                result = false;
                this.lastError = exception.Message;
            }
            return result;
        }

        /// <summary>
        /// Returns null for nodes whose name matches one of the three ZOA strings and for nodes
        /// without attributes. A missing attribute throws at .Value and returns an empty string,
        /// recording the message. WriteNode treats null and empty differently.
        /// </summary>
        private string GetAttribute(XmlNode node, string name)
        {
            string result = null;
            try
            {
                if (node.Name == ZOA.U(1674))
                {
                    return null;
                }
                if (node.Name == ZOA.U(1693))
                {
                    return null;
                }
                if (node.Name == ZOA.U(1702))
                {
                    return null;
                }
                if (null != node.Attributes)
                {
                    result = node.Attributes[name].Value.ToString();
                }
            }
            catch (Exception exception)
            {
                result = "";
                this.lastError = exception.Message;
            }
            return result;
        }

        /// <summary>
        /// Counts leaf nodes with non-empty text anywhere below node. For example, an element with
        /// two child elements that each hold text counts 2, because each text node is a leaf.
        /// </summary>
        private long CountContent(XmlNode node)
        {
            long count = 0L;
            try
            {
                if (null == node)
                {
                    return count;
                }
                if (node.ChildNodes.Count == 0)
                {
                    if (node.InnerText != "")
                    {
                        count++;
                    }
                    return count;
                }
                foreach (XmlNode child in node.ChildNodes)
                {
                    count += this.CountContent(child);
                }
            }
            catch (Exception)
            {
            }
            return count;
        }

        /// <summary>
        /// A node without the export attribute is written only if it is a leaf or its first child
        /// is text, and then as its InnerText. Such a node with child elements is not descended
        /// into, so its whole subtree is left out.
        /// </summary>
        private bool WriteNode(XmlNode node)
        {
            string text = "";
            bool result = true;
            if (null == node)
            {
                return false;
            }
            try
            {
                bool isLeaf = false;
                bool isExportNode = HasExportAttribute(node);
                if (node.ChildNodes.Count == 0)
                {
                    isLeaf = true;
                }
                else if (node.FirstChild.NodeType == System.Xml.XmlNodeType.Text)
                {
                    isLeaf = true;
                }
                // Export nodes with no text anywhere beneath them write neither an opening nor a
                // closing marker, so empty sections disappear from the output.
                if (isExportNode && this.CountContent(node) != 0L)
                {
                    text = this.GetAttribute(node, ZOA.U(1709));
                    if (null != text)
                    {
                        // A missing attribute gives an empty string, which selects the default
                        // text; a null skips the marker. The node name is upper-cased into the
                        // marker.
                        text = string.Format(ZOA.U(1722), (text == "") ? ZOA.U(1755) : text, node.Name.ToString().ToUpper());
                        if (this.CountContent(node) != 0L)
                        {
                            this.writer.Write(text);
                        }
                    }
                }
                if (isLeaf)
                {
                    if (isExportNode)
                    {
                        // For an element, Value is null, so an export leaf writes its markers but
                        // no body.
                        if (null != text && null != node.Value)
                        {
                            text = node.Value.ToString();
                            this.writer.Write(text);
                        }
                    }
                    else if (node.InnerText != "")
                    {
                        this.writer.Write(node.InnerText);
                    }
                }
                else if (isExportNode)
                {
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        // A failing child sets the result to false, but the remaining siblings are
                        // still written.
                        if (!this.WriteNode(child))
                        {
                            result = false;
                        }
                    }
                }
                if (isExportNode && this.CountContent(node) != 0L)
                {
                    text = this.GetAttribute(node, ZOA.U(1770));
                    if (null != text)
                    {
                        // The closing marker uses the same null and empty rules as the opening
                        // one, with its own default text.
                        text = string.Format(ZOA.U(1781), (text == "") ? ZOA.U(1798) : text);
                        this.writer.Write(text);
                    }
                }
            }
            catch (Exception exception)
            {
                result = false;
                this.lastError = exception.Message;
            }
            return result;
        }

        /// <summary>
        /// Always appends a new element, so calling it twice with the same name gives two elements.
        /// A null parent throws instead of returning false.
        /// </summary>
        public bool SetValue(XmlNode parent, string name, string text)
        {
            XmlNode node = parent.AppendChild(this.document.CreateNode(System.Xml.XmlNodeType.Element, name, ""));
            if (null != node)
            {
                node.InnerText = text;
            }
            else
            {
                throw new Exception(string.Format(ZOA.U(1811), name));
            }
            return true;
        }

        public bool ExportText(object item)
        {
            // Table cells need an owner table and a non-empty rect, so a cell passed through this
            // overload returns false.
            return this.ExportText(item, null, Rect.Empty);
        }

        /// <summary>
        /// Collects the text, colour, id, bounds, font, alignment and angle for the item type, then
        /// hands them to WriteText. When writeText is false, it builds the text outline figure but
        /// writes nothing and returns false.
        /// </summary>
        public bool ExportText(object item, object owner, Rect rect)
        {
            System.Windows.Point[] outline = null;
            CoreColor color;
            string text;
            long id;
            Rect bounds;
            IxvoTran.Diagramming.Wpf.Font font;
            IxvoTran.Diagramming.Wpf.StringFormat format;
            double angle = 0.0;
            bool result = false;
            try
            {
                PathFigure figure = new PathFigure();
                if (item is ShapeNode)
                {
                    ShapeNode node = (ShapeNode)item;
                    text = node.PlainText;
                    color = this.GetBrushColor(node.TextBrush, System.Windows.Media.Colors.Black);
                    id = node.RuntimeIndex;
                    bounds = node.Bounds;
                    font = this.CreateFont(node.FontFamily.Source, node.FontSize, this.diagram.MeasureUnit, node.FontStyle, node.FontWeight);
                    format = this.CreateStringFormat(node.TextAlignment, node.TextVerticalAlignment);
                    // The rotation angle is used as given for shapes. Tables and cells always use
                    // 0.
                    angle = node.RotationAngle;
                    if (!this.writeText)
                    {
                        // Not used when writeText is true; then text is written as a text entity
                        // instead of an outline.
                        this.GetTextAreaFigure(node, 0f, ref figure);
                        outline = IxvoTran.Utilities.Flatten(figure);
                    }
                }
                else if (item is TableNode.Cell)
                {
                    TableNode.Cell cell = item as TableNode.Cell;
                    if (null == cell)
                    {
                        return false;
                    }
                    TableNode table = owner as TableNode;
                    if (null == table)
                    {
                        return false;
                    }
                    if (rect == Rect.Empty)
                    {
                        return false;
                    }
                    text = cell.PlainText;
                    color = this.GetBrushColor(cell.TextBrush, System.Windows.Media.Colors.Black);
                    // A handle is taken for every cell, even one whose text turns out to be empty.
                    id = this.NextHandle();
                    font = this.CreateFont(cell.FontFamily.Source, cell.FontSize, this.diagram.MeasureUnit, cell.FontStyle, cell.FontWeight);
                    if (null == font)
                    {
                        font = this.CreateFont(table.FontFamily.Source, table.FontSize, this.diagram.MeasureUnit, table.FontStyle, table.FontWeight);
                    }
                    format = this.CreateStringFormat(cell.TextAlignment, cell.TextVerticalAlignment);
                    angle = 0.0;
                    if (!this.writeText)
                    {
                        this.GetRectFigure(rect, ref figure);
                        outline = IxvoTran.Utilities.Flatten(figure);
                    }
                    bounds = rect;
                }
                else if (item is DiagramLink)
                {
                    DiagramLink link = (DiagramLink)item;
                    text = link.Text;
                    color = this.GetBrushColor(link.TextBrush, System.Windows.Media.Colors.Black);
                    id = link.RuntimeIndex;
                    font = this.CreateFont(link.FontFamily.Source, link.FontSize, this.diagram.MeasureUnit, link.FontStyle, link.FontWeight);
                    format = this.CreateStringFormat(link.TextAlignment, link.TextVerticalAlignment);
                    CoreColor textColor = this.GetBrushColor(link.TextBrush, System.Windows.Media.Colors.Black);
                    // The rectangle and angle come from GetLinkTextRect, which sets the angle
                    // through the ref parameter.
                    rect = this.GetLinkTextRect(link.Shape, link.TextStyle, link.ControlPoints, textColor, link.SegmentCount, link.Text, link, ref angle);
                    bounds = rect;
                    if (!this.writeText)
                    {
                        // On the outline path the rectangle grows by 1 in each direction and a
                        // non-zero angle is mirrored, for example 30 to 330.
                        rect.Width += 1.0;
                        rect.Height = rect.Height + 1.0;
                        bounds = rect;
                        if (angle != 0.0)
                        {
                            angle = 360.0 - angle;
                        }
                        this.GetRectFigure(rect, ref figure);
                        outline = IxvoTran.Utilities.Flatten(figure);
                    }
                }
                else if (item is TableNode)
                {
                    TableNode table = (TableNode)item;
                    text = table.CaptionPlainText;
                    color = this.GetBrushColor(table.CaptionBrush, System.Windows.Media.Colors.Black);
                    id = this.NextHandle();
                    // The caption occupies the top strip of the table's bounds, CaptionHeight
                    // tall.
                    rect = new Rect(table.Bounds.X, table.Bounds.Y, table.Bounds.Width, table.CaptionHeight);
                    bounds = rect;
                    font = this.CreateFont(table.FontFamily.Source, table.FontSize, this.diagram.MeasureUnit, table.FontStyle, table.FontWeight);
                    format = this.CreateStringFormat(table.TextAlignment, table.TextVerticalAlignment);
                    angle = 0.0;
                    if (!this.writeText)
                    {
                        this.GetRectFigure(rect, ref figure);
                        outline = IxvoTran.Utilities.Flatten(figure);
                    }
                }
                else
                {
                    return false;
                }
                if (text == "")
                {
                    // Empty text counts as success and adds no entity. Null text continues and is
                    // rejected by WriteText.
                    return true;
                }
                if (null == font)
                {
                    font = this.diagram.Font;
                }
                if (this.writeText)
                {
                    return this.WriteText(id, bounds, text, color, font, format, true, angle, false);
                }
            }
            catch (Exception exception)
            {
                result = false;
                this.lastError = exception.Message;
            }
            return result;
        }

        /// <summary>
        /// Returns false for empty or null text and for any exception. Messages here are not stored
        /// in lastError. The AddEntity result is ignored, so true can be returned even when no
        /// entity was added.
        /// </summary>
        public bool WriteText(long id, Rect bounds, string text, CoreColor color, IxvoTran.Diagramming.Wpf.Font font, IxvoTran.Diagramming.Wpf.StringFormat format, bool multiline, double angle, bool fitBox)
        {
            double height;
            string content;
            if (text == "")
            {
                return false;
            }
            if (null == text)
            {
                return false;
            }
            if (null == font)
            {
                font = this.diagram.Font;
            }
            try
            {
                // The text height is the font size converted to the diagram's measure unit.
                height = ConvertUnits(font.Size, font.Unit, this.diagram.MeasureUnit, this.diagram.MeasureUnit, this.screenDpi);
                if (fitBox)
                {
                    // This changes the caller's StringFormat object, so a later use of the same
                    // object also produces the fixed FitBlackBox alignment code.
                    format.FormatFlags = IxvoTran.Diagramming.Wpf.StringFormatFlags.FitBlackBox;
                }
                if (multiline)
                {
                    // The two ZOA.U(1880) and ZOA.U(1886) sequences are both replaced with
                    // ZOA.U(1883) before the text is embedded.
                    text = text.Replace(ZOA.U(1880), ZOA.U(1883));
                    text = text.Replace(ZOA.U(1886), ZOA.U(1883));
                    // x is the left edge, or the horizontal centre when alignment is Center. y is
                    // the flipped vertical centre: with a diagram height of 200 and bounds top 40
                    // and height 20, y = 200 - 50 = 150. The height is written at 0.6 of the font
                    // height, and the angle is negated.
                    content = string.Format(this.formatter, ZOA.U(1889), new object[]
                    {
                        color,
                        bounds.Left + ((format.Alignment == IxvoTran.Diagramming.Wpf.StringAlignment.Center) ? bounds.Width / 2.0 : 0.0),
                        this.diagram.Bounds.Height - (bounds.Top + bounds.Height / 2.0),
                        bounds.Width,
                        format,
                        ZOA.U(1197),
                        "",
                        font,
                        text,
                        "",
                        height * 0.6,
                        bounds.Width / 2.0,
                        bounds.Height / 2.0,
                        -1.0 * angle,
                        ZOA.U(2295),
                        DxfWriter.TextLayer
                    });
                }
                else
                {
                    // Single-line text is anchored at the flipped top-left, moved right by a
                    // quarter of the width when rotated. The flipped bottom-right corner is also
                    // passed as a second point.
                    content = string.Format(this.formatter, ZOA.U(2312), new object[]
                    {
                        color,
                        (angle != 0.0) ? bounds.Left + bounds.Width / 4.0 : bounds.Left,
                        this.diagram.Bounds.Height - bounds.Top,
                        bounds.Width,
                        ZOA.U(1194),
                        (angle != 0.0) ? ZOA.U(1197) : ZOA.U(1194),
                        "",
                        font,
                        text,
                        "",
                        height,
                        bounds.Width,
                        bounds.Height,
                        angle,
                        ZOA.U(2295),
                        DxfWriter.TextLayer,
                        bounds.Left + bounds.Width,
                        this.diagram.Bounds.Height - (bounds.Top + bounds.Height),
                        (angle != 0.0) ? ZOA.U(1197) : ZOA.U(2746)
                    });
                }
                bool flag = this.AddEntity(string.Format(ZOA.U(2749), id), content);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Alpha 0 always counts as transparent, and a ShapeNode with Transparent set does too.
        /// With a null item only alpha is checked.
        /// </summary>
        public static bool IsTransparent(CoreColor color, DiagramItem item)
        {
            if (color.A == 0)
            {
                return true;
            }
            if (item is ShapeNode)
            {
                if ((item as ShapeNode).Transparent)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Point is a struct, so the cloned array has independent copies and the input array is
        /// left unchanged. With rect at (10,20), the point (15,25) becomes (5,5).
        /// </summary>
        private System.Windows.Point[] OffsetPoints(System.Windows.Point[] points, Rect rect)
        {
            System.Windows.Point[] result = (System.Windows.Point[])points.Clone();
            for (int i = 0; i < result.Length; i++)
            {
                result[i].X -= rect.X;
                result[i].Y -= rect.Y;
            }
            return result;
        }

        /// <summary>
        /// Each channel is averaged and rounded, and alpha is forced to 255. Red (255,0,0) and blue
        /// (0,0,255) give (128,0,128), because Math.Round sends 127.5 to the even value 128.
        /// </summary>
        public static CoreColor BlendColors(CoreColor first, CoreColor second)
        {
            return CoreColor.FromArgb(0xff, (byte)Math.Round((double)((first.R + second.R) / 2f)), (byte)Math.Round((double)((first.G + second.G) / 2f)), (byte)Math.Round((double)((first.B + second.B) / 2f)));
        }

        /// <summary>
        /// Returns a rectangle of the measured text size, up to a width of 10000, centred on an
        /// anchor point. For Rotate, the angle is also set. For any style other than Rotate and
        /// Center, x and y stay 0, so the rectangle is centred on the diagram origin.
        /// </summary>
        private Rect GetLinkTextRect(LinkShape shape, LinkTextStyle textStyle, IxvoTran.Diagramming.Wpf.PointCollection points, CoreColor color, int segmentCount, string text, ITextAttributes attributes, ref double angle)
        {
            IxvoTran.Diagramming.Wpf.StringFormat format = IxvoTran.Diagramming.Wpf.StringFormat.GenericDefault;
            format.Alignment = IxvoTran.Diagramming.Wpf.StringAlignment.Center;
            format.LineAlignment = IxvoTran.Diagramming.Wpf.StringAlignment.Far;
            double x = 0.0;
            double y = 0.0;
            angle = 0.0;
            Size size = this.diagram.MeasureString(text, attributes, 10000);
            if (textStyle == LinkTextStyle.Rotate)
            {
                // Starts near the middle of the point list. With 4 points, the start index is 1.
                int index = points.Count / 2 - 1;
                int step = 1;
                int longest = index;
                double length = 0.0;
                double maxLength = 0.0;
                // Cascading links, and polyline links with an odd number of segments, place the
                // label on a segment. Other non-Bezier links place it on the middle vertex.
                bool overLongest = shape == LinkShape.Cascading || (shape == LinkShape.Polyline && segmentCount % 2 == 1);
                if (shape != LinkShape.Bezier)
                {
                    if (overLongest)
                    {
                        do
                        {
                            Conv.CartesianToPolar(points[index], points[index + 1], ref angle, ref length);
                            if (length > maxLength)
                            {
                                maxLength = length;
                                longest = index;
                            }
                            index += step;
                            // The step alternates sign and grows, so the index visits m, m+1, m-1,
                            // m+2, m-2 and so on. The loop stops at the ends of the list or once
                            // the last segment checked is at least as long as the text, and the
                            // longest segment seen is kept.
                            step = -Math.Sign(step) * (Math.Abs(step) + 1);
                            if (index < 0 || index >= points.Count - 1)
                            {
                                break;
                            }
                        }
                        while (size.Width > length);
                        index = longest;
                        x = (points[index].X + points[index + 1].X) / 2.0;
                        y = (points[index].Y + points[index + 1].Y) / 2.0;
                    }
                    else
                    {
                        // For the vertex case the middle point is used. With 5 points, the index
                        // goes from 1 to 2, and the angle below averages segments 1-2 and 2-3.
                        index++;
                        x = points[index].X;
                        y = points[index].Y;
                    }
                }
                else if (segmentCount % 2 == 1)
                {
                    // Bezier points come in groups of three per segment. With 3 segments (10
                    // points) the index becomes (4 + 1) / 4 = 1, the middle segment, sampled at t
                    // = 0.5.
                    index = (index + 1) / 4;
                    System.Windows.Point point = IxvoTran.Utilities.GetBezierPt(points, index, 0.5);
                    x = point.X;
                    y = point.Y;
                }
                else
                {
                    index = (index + 1) / 4;
                    // With an even segment count the label sits on the shared point between two
                    // curves. With 2 segments (7 points) the index becomes 0 and the point is
                    // points[3].
                    System.Windows.Point point = points[(index + 1) * 3];
                    x = point.X;
                    y = point.Y;
                }
                if (shape != LinkShape.Bezier)
                {
                    if (overLongest)
                    {
                        System.Windows.Point from = points[index];
                        System.Windows.Point to = points[index + 1];
                        Conv.CartesianToPolar(from, to, ref angle, ref length);
                    }
                    else
                    {
                        double nextLength = 0.0;
                        double nextAngle = 0.0;
                        Conv.CartesianToPolar(points[index - 1], points[index], ref angle, ref length);
                        Conv.CartesianToPolar(points[index], points[index + 1], ref nextAngle, ref nextLength);
                        angle = (angle + nextAngle) / 2.0;
                    }
                }
                else if (segmentCount % 2 == 1)
                {
                    System.Windows.Point from = IxvoTran.Utilities.GetBezierPt(points, index, 0.45f);
                    System.Windows.Point to = IxvoTran.Utilities.GetBezierPt(points, index, 0.55f);
                    Conv.CartesianToPolar(from, to, ref angle, ref length);
                }
                else
                {
                    // The angle spans the joint, from t = 0.95 on one segment to t = 0.05 on the
                    // next.
                    System.Windows.Point from = IxvoTran.Utilities.GetBezierPt(points, index, 0.95f);
                    System.Windows.Point to = IxvoTran.Utilities.GetBezierPt(points, index + 1, 0.05f);
                    Conv.CartesianToPolar(from, to, ref angle, ref length);
                }
                // The angle is compared against 90 and 270, so it is handled as degrees. For
                // example, 30 becomes 150, which lies between 90 and 270 and is turned into -30 to
                // keep the text from reading upside down.
                angle = 180.0 - angle;
                if (angle > 90.0 && angle < 270.0)
                {
                    angle = angle - 180.0;
                }
            }
            else if (textStyle == LinkTextStyle.Center)
            {
                // With an odd count the middle point is used. With an even count the midpoint of
                // the two middle points is used; for 4 points, that is the average of points 1 and
                // 2.
                if (points.Count % 2 == 1)
                {
                    x = points[points.Count / 2].X;
                    y = points[points.Count / 2].Y;
                }
                else
                {
                    x = points[points.Count / 2 - 1].X + points[points.Count / 2].X;
                    y = points[points.Count / 2 - 1].Y + points[points.Count / 2].Y;
                    x /= 2.0;
                    y /= 2.0;
                }
            }
            else if (textStyle == LinkTextStyle.Follow)
            {
                Size followSize = this.diagram.MeasureString(text, attributes, 10000);
                followSize.Width = followSize.Width + LinkGeometry.MillimeterToUnits(this.diagram.MeasureUnit);
                followSize.Height = followSize.Height + LinkGeometry.MillimeterToUnits(this.diagram.MeasureUnit);
            }
            return new Rect(x - size.Width / 2.0, y - size.Height / 2.0, size.Width, size.Height);
        }

        /// <summary>
        /// Uses the shape's text area elements when present and its outline otherwise. The content
        /// passed is null, so no entity text is produced. A node without a shape makes BuildPath
        /// fail and return false.
        /// </summary>
        public bool GetTextAreaFigure(ShapeNode node, float offset, ref PathFigure figure)
        {
            string content = null;
            ElementTemplate[] elements = null;
            if (null != node.Shape)
            {
                if (null != node.Shape.TextArea)
                {
                    elements = node.Shape.TextArea;
                }
                else
                {
                    elements = node.Shape.Outline;
                }
            }
            Brush stroke = node.Stroke;
            return this.BuildPath(node.Bounds, false, elements, this.GetBrushColor(stroke, System.Windows.Media.Colors.Black), -node.RotationAngle + node.ShapeOrientation, node.StrokeDashStyle, node.StrokeThickness, (double)offset, false, ref figure, ref content);
        }

        /// <summary>
        /// Gives an unrotated, unflipped closed rectangle figure and produces no entity text.
        /// </summary>
        public bool GetRectFigure(Rect rect, ref PathFigure figure)
        {
            string content = null;
            return this.BuildPath(rect, true, null, System.Windows.Media.Colors.Transparent, 0.0, System.Windows.Media.DashStyles.Solid, 1.0, 0.0, false, ref figure, ref content);
        }

        /// <summary>
        /// Does nothing and returns false for null or empty elements. Handles issued while the
        /// outline is formatted are recorded in the formatter, and the list stays available to the
        /// hatch formatted afterwards.
        /// </summary>
        public bool ExportShape(ShapeNode node, float offset, ref PathFigure figure, ref string content, ElementTemplate[] elements, CoreColor fill, int id)
        {
            bool result = false;
            Brush stroke = node.Stroke;
            if (null != elements && elements.Length > 0)
            {
                double angle = -node.RotationAngle + node.ShapeOrientation;
                this.formatter.RecordHandles(true);
                result = this.BuildPath(node.Bounds, false, elements, this.GetBrushColor(stroke, System.Windows.Media.Colors.Black), angle, node.StrokeDashStyle, node.StrokeThickness, (double)offset, true, ref figure, ref content);
                this.formatter.RecordHandles(false);
                if (!IsTransparent(fill, node))
                {
                    // The hatch boundary comes from the final figure, which BuildPath has already
                    // rotated and flipped.
                    System.Windows.Point[] points = IxvoTran.Utilities.Flatten(figure);
                    string hatch = string.Format(this.formatter, ZOA.U(2770), new object[] { DxfWriter.FillLayer, ZOA.U(3218), ZOA.U(1197), ZOA.U(1197), ZOA.U(1197), ZOA.U(3229), ZOA.U(1194), ZOA.U(1197), points.Length, this.FormatPoints(points, fill, DxfWriter.FillLayer, EntityKind.Vertices, System.Windows.Media.DashStyles.Solid, 1.0), fill });
                    bool flag = this.AddEntity(string.Format(ZOA.U(3232), id), hatch);
                }
                // A Transparent node keeps its fill hatch but does not get an outline entity. An
                // empty content string also adds nothing, because AddNode rejects it.
                if (!node.Transparent)
                {
                    bool flag2 = this.AddEntity(string.Format(ZOA.U(3253), id), content);
                }
            }
            return result;
        }

        public bool BuildPath(Rect bounds, bool isRect, ElementTemplate[] elements, CoreColor color, double angle, DashStyle dashStyle, double weight, double offset, bool flip, ref PathFigure figure, ref string content)
        {
            // Uses the shape layer and rotates around the centre of bounds.
            return this.BuildPath(bounds, isRect, elements, color, angle, dashStyle, weight, offset, flip, ref figure, ref content, DxfWriter.ShapeLayer);
        }

        public bool BuildPath(Rect bounds, bool isRect, ElementTemplate[] elements, CoreColor color, double angle, DashStyle dashStyle, double weight, double offset, bool flip, ref PathFigure figure, ref string content, string layer)
        {
            // Passes ShapeLayer as the layer and the centre of bounds as the rotation centre.
            return this.BuildPath(bounds, isRect, elements, color, angle, dashStyle, weight, offset, flip, ref figure, ref content, DxfWriter.ShapeLayer, CenterOf(bounds));
        }

        /// <summary>
        /// Gives the point where the next element's segment has to start: the last flattened point,
        /// or StartPoint when the figure has no segments or nothing could be flattened.
        /// </summary>
        private System.Windows.Point GetEndPoint(PathFigure figure)
        {
            if (figure.Segments.Count < 1)
            {
                return figure.StartPoint;
            }
            System.Windows.Point[] points = IxvoTran.Utilities.Flatten(figure);
            if (null == points || points.Length < 1)
            {
                return figure.StartPoint;
            }
            return points[points.Length - 1];
        }

        /// <summary>
        /// Appends the elements to figure, adds each element's text to content, then rotates and
        /// optionally flips both the points and the figure. On return, figure has been replaced by
        /// its transformed, flattened form. A null content turns off the closed-outline fallback.
        /// Failures return false without a message.
        /// </summary>
        public bool BuildPath(Rect bounds, bool isRect, ElementTemplate[] elements, CoreColor color, double angle, DashStyle dashStyle, double weight, double offset, bool flip, ref PathFigure figure, ref string content, string layer, System.Windows.Point center)
        {
            bool noContent;
            System.Windows.Point[] points;
            bool result;
            string part = "";
            PathFigure segment = new PathFigure();
            try
            {
                if (null == figure)
                {
                    throw new Exception(ZOA.U(3272));
                }
                // Captured before the loop, because appending parts turns a null content into a
                // string.
                noContent = null == content;
                if (isRect)
                {
                    // The rectangle path is a closed four-corner figure. It produces no
                    // per-element parts, so content comes only from the fallback below.
                    figure.StartPoint = bounds.TopLeft;
                    figure.Segments.Add(new LineSegment(bounds.TopRight, true));
                    figure.Segments.Add(new LineSegment(bounds.BottomRight, true));
                    figure.Segments.Add(new LineSegment(bounds.BottomLeft, true));
                    figure.IsClosed = true;
                }
                else
                {
                    if (null == elements)
                    {
                        throw new Exception(ZOA.U(3345));
                    }
                    bool first = true;
                    foreach (ElementTemplate element in elements)
                    {
                        if (first)
                        {
                            figure.StartPoint = element.GetStartPoint(bounds);
                            first = false;
                        }
                        if (element is ArcTemplate)
                        {
                            ArcTemplate arc = (ArcTemplate)element;
                            // Arc bounds are percentages of bounds, so a width divided by 200
                            // gives the radius. With bounds 200x100 and an arc bounds of 50x50,
                            // the radii are 50 and 25.
                            double radiusX = bounds.Width * (arc.Bounds.Width / 200.0);
                            double radiusY = bounds.Height * (arc.Bounds.Height / 200.0);
                            double centerX = bounds.X + bounds.Width * (arc.Bounds.X / 100.0) + radiusX;
                            double centerY = bounds.Y + bounds.Height * (arc.Bounds.Y / 100.0) + radiusY;
                            // The arc is added to the figure before its centre is rotated, so the
                            // figure is transformed only once, at the end.
                            element.UpdatePath(figure, bounds);
                            if (angle != 0.0)
                            {
                                System.Windows.Point[] arcCenter = new System.Windows.Point[] { new System.Windows.Point((float)centerX, (float)centerY) };
                                this.TransformPoints(angle, center, false, ref arcCenter);
                                centerX = arcCenter[0].X;
                                centerY = arcCenter[0].Y;
                            }
                            // For circles the angles are written in degrees without normalizing. A
                            // start of 0 and a sweep of 90 with no rotation give 180 + 0 + 270 =
                            // 450 to 540.
                            double startAngle = 180.0 + arc.StartAngle + (360.0 - arc.SweepAngle) - angle;
                            double endAngle = startAngle + arc.SweepAngle;
                            if (radiusX != radiusY)
                            {
                                double start = (arc.StartAngle < 0.0) ? 360.0 - Math.Abs(arc.StartAngle) : arc.StartAngle;
                                // The major-axis vector lies along x when the arc is wider and
                                // along y when it is taller. It is negated when the start angle
                                // falls in [0,90) or [180,270). The last argument is the
                                // minor-to-major ratio, for example 25/50 = 0.5.
                                double majorX = (radiusX < radiusY) ? 0.0 : radiusX;
                                double majorY = (radiusX < radiusY) ? radiusY : 0.0;
                                if ((start >= 0.0 && start < 90.0) || (start >= 180.0 && start < 270.0))
                                {
                                    majorX *= -1.0;
                                    majorY *= -1.0;
                                }
                                startAngle = arc.StartAngle + angle;
                                endAngle = startAngle + arc.SweepAngle;
                                if (arc.SweepAngle >= 270.0 && arc.SweepAngle < 360.0)
                                {
                                    if (radiusY > radiusX)
                                    {
                                        startAngle = arc.StartAngle + angle + 90.0 + (360.0 - arc.SweepAngle);
                                        endAngle = arc.StartAngle + angle + 90.0;
                                    }
                                }
                                else if (arc.SweepAngle >= 180.0)
                                {
                                    if (radiusY > radiusX)
                                    {
                                        startAngle -= 90.0;
                                        endAngle -= 90.0;
                                    }
                                }
                                // Elliptical arcs get their angles in radians, while circles above
                                // get degrees. The centre's y is flipped against the diagram
                                // height.
                                part = string.Format(this.formatter, ZOA.U(3430), new object[] { centerX, this.diagram.Bounds.Height - centerY, 0, startAngle * Math.PI / 180.0, endAngle * Math.PI / 180.0, DxfWriter.ShapeLayer, color, majorX, majorY, (radiusX < radiusY) ? radiusX / radiusY : radiusY / radiusX });
                            }
                            else
                            {
                                part = string.Format(this.formatter, ZOA.U(3734), new object[] { centerX, this.diagram.Bounds.Height - centerY, radiusX, startAngle, endAngle, DxfWriter.ShapeLayer, color });
                            }
                        }
                        else if (element is BezierTemplate)
                        {
                            segment = new PathFigure();
                            segment.StartPoint = this.GetEndPoint(figure);
                            // The element is added to segment before figure, because GetEndPoint
                            // has just read figure's end as segment's start.
                            element.UpdatePath(segment, bounds);
                            element.UpdatePath(figure, bounds);
                            points = this.GetTransformedPoints(angle, center, segment);
                            System.Windows.Point[] flattened = IxvoTran.Utilities.Flatten(segment);
                            // The curve is written twice: its transformed points as weight-16
                            // control points, and its flattened, untransformed points as weight-8
                            // points.
                            part = string.Format(this.formatter, ZOA.U(4004), new object[] { layer, color, this.FormatPoints(points, color, layer, EntityKind.ControlPoints, dashStyle, 16.0), this.FormatPoints(flattened, color, layer, EntityKind.ControlPoints, dashStyle, 8.0) });
                        }
                        else if (element is LineTemplate)
                        {
                            segment = new PathFigure();
                            segment.StartPoint = this.GetEndPoint(figure);
                            element.UpdatePath(segment, bounds);
                            element.UpdatePath(figure, bounds);
                            points = this.GetTransformedPoints(angle, center, segment);
                            // Straight elements always use a solid style and weight 1, whatever
                            // dashStyle was passed.
                            part = this.FormatPoints(points, color, layer, EntityKind.Line, System.Windows.Media.DashStyles.Solid, 1.0);
                        }
                        content = content + part;
                    }
                }
                points = IxvoTran.Utilities.Flatten(figure);
                // The points are transformed with the same flip as the figure, so the fallback
                // outline matches the figure's final position.
                this.TransformPoints(angle, center, flip, ref points);
                this.TransformFigure(angle, center, flip, ref figure);
                if (!noContent)
                {
                    // The closed-line fallback is used only when content was requested and no
                    // element produced any text.
                    if (content == "")
                    {
                        content = this.FormatPoints(points, color, layer, EntityKind.ClosedLine, dashStyle, weight);
                    }
                }
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// With Prepend, the last transform added is applied first. Each point is rotated by -angle
        /// around center, then y is negated and moved by the diagram height, so y' = H - y. With no
        /// rotation and H = 100, (10,30) becomes (10,70). The array elements are changed in place.
        /// </summary>
        public bool TransformPoints(double angle, System.Windows.Point center, bool flip, ref System.Windows.Point[] points)
        {
            bool result;
            try
            {
                System.Windows.Media.Matrix matrix = new System.Windows.Media.Matrix();
                if (flip)
                {
                    matrix.TranslatePrepend(0.0, this.diagram.Bounds.Height);
                    matrix.ScalePrepend(1.0, -1.0);
                }
                if (angle != 0.0)
                {
                    matrix.RotateAtPrepend(-angle, center.X, center.Y);
                }
                matrix.Transform(points);
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Uses the same matrix as TransformPoints. The caller's figure is replaced by the first
        /// flattened figure, so arcs and curves become line segments. If flattening gives no
        /// figure, the original is kept.
        /// </summary>
        private bool TransformFigure(double angle, System.Windows.Point center, bool flip, ref PathFigure figure)
        {
            bool result;
            try
            {
                System.Windows.Media.Matrix matrix = new System.Windows.Media.Matrix();
                if (flip)
                {
                    matrix.TranslatePrepend(0.0, this.diagram.Bounds.Height);
                    matrix.ScalePrepend(1.0, -1.0);
                }
                if (angle != 0.0)
                {
                    matrix.RotateAtPrepend(-angle, center.X, center.Y);
                }
                PathGeometry geometry = new PathGeometry();
                geometry.Figures.Add(figure);
                geometry.Transform = new MatrixTransform(matrix);
                PathGeometry flattenedPathGeometry = geometry.GetFlattenedPathGeometry();
                if (flattenedPathGeometry.Figures.Count > 0)
                {
                    figure = flattenedPathGeometry.Figures[0];
                }
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Points are always flipped here. An exception returns null, which FormatPoints then
        /// reports as its null-input error.
        /// </summary>
        public System.Windows.Point[] GetTransformedPoints(double angle, System.Windows.Point center, PathFigure figure)
        {
            System.Windows.Point[] pointArray;
            try
            {
                pointArray = IxvoTran.Utilities.Flatten(figure);
                this.TransformPoints(angle, center, true, ref pointArray);
            }
            catch (Exception)
            {
                pointArray = null;
            }
            return pointArray;
        }

        public bool ExportImage(Rect rect, System.Windows.Media.ImageSource image, long id)
        {
            // Uses centred alignment and a fully transparent white background.
            return this.ExportImage(rect, image, id, ImageAlign.Center, CoreColor.FromArgb(0, 0xff, 0xff, 0xff));
        }

        /// <summary>
        /// Returns true without output when image export is off or the image is null. Exceptions
        /// return false without setting lastError.
        /// </summary>
        public bool ExportImage(Rect rect, System.Windows.Media.ImageSource image, long id, ImageAlign align, CoreColor background)
        {
            string path = "";
            try
            {
                string xml;
                double width;
                double height;
                double x;
                double y;
                if (!this.exportImages)
                {
                    return true;
                }
                width = height = x = y = 0.0;
                if (null == image)
                {
                    return true;
                }
                System.Windows.Rect bounds = new System.Windows.Rect(rect.X, rect.Y, rect.Width, rect.Height);
                // If alignment fails, the image keeps the target rect as its size and position.
                if (this.GetImageBounds(image, bounds, align, ref width, ref height, ref x, ref y))
                {
                    bounds.Width = width;
                    bounds.Height = height;
                    bounds.X = x;
                    bounds.Y = y;
                }
                path = string.Format(ZOA.U(4278), this.imageFolder, id, this.imageSuffix);
                // The image is written to disk before the entities are added, so a later failure
                // can leave the file behind without an entity that references it.
                IxvoTran.Utilities.SaveJpeg(image as System.Windows.Media.Imaging.BitmapSource, path);

                xml = string.Format(this.formatter, ZOA.U(4309), new object[] { id, path, bounds.Width, bounds.Height });
                // The placing entity is added only if the object definition was accepted, so
                // entities never refer to a missing definition.
                if (this.AddObject(string.Format(ZOA.U(4557), id), xml))
                {
                    // The position uses the flipped bottom edge as its y. With H = 500 and bounds
                    // y = 100 and height 50, y = 500 - 150 = 350.
                    xml = string.Format(this.formatter, ZOA.U(4576), new object[] { bounds.X, (this.diagram.Bounds.Height - bounds.Bottom), id, DxfWriter.ImageLayer, bounds.Width, bounds.Height });
                    this.AddEntity(string.Format(ZOA.U(4910), id), xml);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The path is evaluated with SelectSingleNode relative to the root. A missing node throws,
        /// so this never returns false.
        /// </summary>
        public bool FindSection(string path, ref XmlNode node)
        {
            node = this.rootNode.SelectSingleNode(path);
            if (null == node)
            {
                throw new Exception(string.Format(ZOA.U(4929), path));
            }
            return true;
        }

        public long NextHandle()
        {
            return this.formatter.NextHandle();
        }

        /// <summary>
        /// The rectangle is built flipped. A fill hatch is added unless the fill is transparent,
        /// and the frame outline unless the frame is transparent. Each is added to the entities
        /// section separately under the same id.
        /// </summary>
        private bool ExportRect(Rect rect, long id, CoreColor frame, CoreColor fill, DashStyle dashStyle)
        {
            bool result;
            string str;
            PathFigure figure = null;
            try
            {
                figure = new PathFigure();
                str = "";
                if (this.BuildPath(rect, true, null, frame, 0.0, dashStyle, 1.0, 0.0, true, ref figure, ref str))
                {
                    if (!IsTransparent(fill, null))
                    {
                        // Removing duplicates drops repeated corners and the closing point before
                        // the vertices are counted for the hatch.
                        System.Windows.Point[] points = RemoveDuplicates(IxvoTran.Utilities.Flatten(figure));
                        string xml = string.Format(this.formatter, ZOA.U(4970), new object[] { DxfWriter.FillLayer, ZOA.U(3218), ZOA.U(1197), ZOA.U(1197), ZOA.U(1197), ZOA.U(3229), ZOA.U(1194), ZOA.U(1197), points.Length, this.FormatPoints(points, fill, DxfWriter.FillLayer, DxfWriter.EntityKind.Vertices, System.Windows.Media.DashStyles.Solid, 1.0), fill });
                        this.AddEntity(string.Format(ZOA.U(3232), id), xml);
                    }
                    if (!IsTransparent(frame, null))
                    {
                        this.AddEntity(string.Format(ZOA.U(5422), id), str);
                    }
                }
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Compares the first and last X and Y exactly. An empty array throws.
        /// </summary>
        public static bool IsClosed(System.Windows.Point[] points)
        {
            if (points[0].X != points[points.Length - 1].X)
            {
                return false;
            }
            if (points[0].Y != points[points.Length - 1].Y)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Drops points equal to the previous one. Because previous starts as (0,0), a first point
        /// at the origin is also dropped. Then the last point is removed if it equals the first.
        /// [(1,1),(2,1),(2,1),(1,1)] becomes [(1,1),(2,1)]. An input that ends up empty throws at
        /// list[0].
        /// </summary>
        public static System.Windows.Point[] RemoveDuplicates(System.Windows.Point[] points)
        {
            System.Windows.Point previous = new System.Windows.Point();
            ArrayList list = new ArrayList();
            foreach (System.Windows.Point current in points)
            {
                bool isNew = true;
                if (current == previous)
                {
                    isNew = false;
                }
                if (isNew)
                {
                    list.Add(current);
                }
                previous = current;
            }
            if (((System.Windows.Point) list[0]) == ((System.Windows.Point) list[list.Count - 1]))
            {
                list.RemoveAt(list.Count - 1);
            }
            return ((list.Clone() as ArrayList).ToArray(typeof(System.Windows.Point)) as System.Windows.Point[]);
        }

        [SecuritySafeCritical]
        private static IntPtr GetWindowHandle()
        {
            return DxfWriter.NativeMethods.GetActiveWindow();
        }

        /// <summary>
        /// Places the image at its natural size inside rect according to align. An empty rect or an
        /// unknown alignment returns false so the caller keeps rect. For Center with rect
        /// (0,0,200,100) and a 50x20 image, x = 75 and y = 40.
        /// </summary>
        public bool GetImageBounds(System.Windows.Media.ImageSource image, Rect rect, ImageAlign align, ref double width, ref double height, ref double x, ref double y)
        {
            bool result;
            try
            {
                Rect imageRect;
                if (rect.Equals(Rect.Empty))
                {
                    return false;
                }
                x = 0.0;
                y = 0.0;
                imageRect = IxvoTran.Utilities.FromLTRB(0.0, 0.0, image.Width, image.Height);
                width = imageRect.Width;
                height = imageRect.Height;
                switch (align)
                {
                    case ImageAlign.TopLeft:
                        x = rect.Left;
                        y = rect.Top;
                        break;

                    case ImageAlign.BottomLeft:
                        x = rect.Left;
                        y = rect.Bottom - height;
                        break;

                    case ImageAlign.TopRight:
                        x = rect.Right - width;
                        y = rect.Top;
                        break;

                    case ImageAlign.BottomRight:
                        x = rect.Right - width;
                        y = rect.Bottom - height;
                        break;

                    case ImageAlign.Center:
                        x = (rect.Right + rect.Left - width) / 2.0;
                        y = (rect.Bottom + rect.Top - height) / 2.0;
                        break;

                    case ImageAlign.TopCenter:
                        x = (rect.X + (rect.Width / 2.0)) - (width / 2.0);
                        y = rect.Y;
                        break;

                    case ImageAlign.BottomCenter:
                        x = (rect.X + (rect.Width / 2.0)) - (width / 2.0);
                        y = rect.Bottom - height;
                        break;

                    case ImageAlign.MiddleLeft:
                        x = rect.X;
                        y = (rect.Y + (rect.Height / 2.0)) - (height / 2.0);
                        break;

                    case ImageAlign.MiddleRight:
                        x = rect.Right - width;
                        y = (rect.Y + (rect.Height / 2.0)) - (height / 2.0);
                        break;

                    case ImageAlign.Fit:
                        {
                            double rectHeight = rect.Bottom - rect.Top;
                            double rectWidth = rect.Right - rect.Left;
                            // A zero-height rect leaves the natural size at (0,0).
                            if (rectHeight == 0.0)
                            {
                                break;
                            }
                            double rectRatio = rectWidth / rectHeight;
                            double imageRatio = width / height;
                            // Fit keeps the aspect ratio and truncates sizes to whole numbers. A
                            // 200x100 rect with a 100x100 image takes the first branch: height
                            // 100, width 100, centred at x = 50 when left is 0.
                            if (rectRatio > imageRatio)
                            {
                                height = (int) rectHeight;
                                width = (int) (imageRatio * height);
                                y = rect.Top;
                                x = (rect.Right + rect.Left - width) / 2.0;
                            }
                            else
                            {
                                width = (int) rectWidth;
                                if (imageRatio == 0.0)
                                {
                                    break;
                                }
                                height = (int) (width / imageRatio);
                                x = rect.Left;
                                y = (rect.Bottom + rect.Top - height) / 2.0;
                            }
                            break;
                        }
                    case ImageAlign.Stretch:
                        width = rect.Right - rect.Left;
                        height = rect.Bottom - rect.Top;
                        x = rect.Left;
                        y = rect.Top;
                        break;

                    // Tile places a single image at natural size at the top-left corner.
                    case ImageAlign.Tile:
                        x = rect.Left;
                        y = rect.Top;
                        break;

                    default:
                        return false;
                }
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// The top-left corner is flipped, and the original size is added downward from it. With H
        /// = 100, (10,20,30,40) becomes the rect from (10,80) to (40,120).
        /// </summary>
        private void FlipRect(ref Rect rect)
        {
            System.Windows.Media.Matrix matrix = new System.Windows.Media.Matrix();
            matrix.TranslatePrepend(0.0, this.diagram.Bounds.Height);
            matrix.ScalePrepend(1.0, -1.0);
            System.Windows.Point[] pts = new System.Windows.Point[] { new System.Windows.Point(rect.Left, rect.Top), new System.Windows.Point(rect.Right, rect.Bottom) };
            matrix.Transform(pts);
            rect = IxvoTran.Utilities.FromLTRB(pts[0].X, pts[0].Y, pts[0].X + rect.Width, pts[0].Y + rect.Height);
        }

        public static System.Windows.Point MidPoint(System.Windows.Point first, System.Windows.Point second)
        {
            return new System.Windows.Point((first.X + second.X) / 2.0, (first.Y + second.Y) / 2.0);
        }

        public static System.Windows.Point CenterOf(Rect rect)
        {
            return new System.Windows.Point(rect.X + (rect.Width / 2.0), rect.Y + (rect.Height / 2.0));
        }

        public bool ExportHeadShape(DiagramLink link)
        {
            // -2 selects the head shape at the last control point.
            return this.ExportLinkShape(link, -2);
        }

        public bool ExportBaseShape(DiagramLink link)
        {
            // -1 selects the base shape at the first control point.
            return this.ExportLinkShape(link, -1);
        }

        public void ExportIntermediateShapes(DiagramLink link)
        {
            // Segment indexes from 0 place a shape at the midpoint of points i and i+1.
            for (int i = 0; i < link.SegmentCount; i++)
            {
                this.ExportLinkShape(link, i);
            }
        }

        /// <summary>
        /// The shape is sized as a square of its configured size. It is placed with its top edge at
        /// the anchor, centred horizontally, then rotated around the anchor to follow the line from
        /// points[index] to points[anchorIndex]. Returns false when the selected shape is not set;
        /// otherwise returns the last BuildPath result.
        /// </summary>
        public bool ExportLinkShape(DiagramLink link, int segment)
        {
            IxvoTran.Diagramming.Wpf.Shape baseShape = null;
            System.Windows.Media.Brush stroke = null;
            System.Windows.Media.Brush penBrush = null;
            System.Windows.Size decorationsSize = System.Windows.Size.Empty;
            System.Windows.Point to = new System.Windows.Point();
            int anchorIndex = 0;
            int index = 0;
            if (segment == -2)
            {
                if (null == link.HeadShape)
                {
                    return false;
                }
                baseShape = link.HeadShape;
                stroke = link.HeadStroke ?? ((DiagramItem)link).Stroke;
                penBrush = ((null != link.HeadPen) ? link.HeadPen.Brush : ((DiagramItem)link).Stroke);
                decorationsSize = new System.Windows.Size(link.HeadShapeSize, link.HeadShapeSize);
                anchorIndex = link.ControlPoints.Count - 1;
                index = link.ControlPoints.Count - 2;
                to = new System.Windows.Point(link.ControlPoints[anchorIndex].X, link.ControlPoints[anchorIndex].Y);
            }
            else if (segment == -1)
            {
                if (null == link.BaseShape)
                {
                    return false;
                }
                baseShape = link.BaseShape;
                // The base shape also takes its colours from the head stroke and head pen.
                stroke = link.HeadStroke ?? ((DiagramItem)link).Stroke;
                penBrush = ((null != link.HeadPen) ? link.HeadPen.Brush : ((DiagramItem)link).Stroke);
                decorationsSize = new System.Windows.Size(link.BaseShapeSize, link.BaseShapeSize);
                anchorIndex = 0;
                index = 1;
                to = new System.Windows.Point(link.ControlPoints[anchorIndex].X, link.ControlPoints[anchorIndex].Y);
            }
            else
            {
                if (null == link.IntermediateShape)
                {
                    return false;
                }
                baseShape = link.IntermediateShape;
                // Intermediate shapes use the link's fill brush as their first colour choice.
                stroke = ((DiagramItem)link).Brush;
                penBrush = ((null != link.HeadPen) ? link.HeadPen.Brush : ((DiagramItem)link).Stroke);
                decorationsSize = new System.Windows.Size(link.IntermediateShapeSize, link.IntermediateShapeSize);
                anchorIndex = segment + 1;
                index = segment;
                to = MidPoint(link.ControlPoints[index], link.ControlPoints[anchorIndex]);
            }
            Rect rect = new Rect(to.X, to.Y, decorationsSize.Width, decorationsSize.Height);
            rect.Offset((-1.0 * decorationsSize.Width) / 2.0, 0.0);
            double rotation = 0.0;
            double distance = 0.0;
            string polylineData = string.Empty;
            string xml = string.Empty;
            bool result = false;
            PathFigure figure = new PathFigure();
            // The fill colour is the stroke colour, falling back to the pen colour, which in turn
            // falls back to black.
            CoreColor fillC = this.GetBrushColor(stroke, this.GetBrushColor(penBrush, System.Windows.Media.Colors.Black));
            Conv.CartesianToPolar(link.ControlPoints[index], link.ControlPoints[anchorIndex], ref rotation, ref distance);
            // 90 degrees is subtracted from the polar angle of the direction toward the anchor
            // before rotating the shape.
            rotation -= 90.0;
            if (null != baseShape.Decorations)
            {
                figure = new PathFigure();
                polylineData = string.Empty;
                result = this.BuildPath(rect, false, baseShape.Decorations, fillC, rotation, ((DiagramItem)link).StrokeDashStyle, ((DiagramItem)link).StrokeThickness, 0.0, true, ref figure, ref polylineData, DxfWriter.LinkLayer, to);
                // Decorations and outline get separate entity names built from the runtime index
                // and segment code, so head, base and each intermediate shape do not collide.
                bool flag2 = this.AddEntity(string.Format(ZOA.U(5445), ((DiagramItem)link).RuntimeIndex, segment), polylineData);
            }
            if (null != baseShape.Outline)
            {
                figure = new PathFigure();
                polylineData = string.Empty;
                result = this.BuildPath(rect, false, baseShape.Outline, fillC, rotation, ((DiagramItem)link).StrokeDashStyle, ((DiagramItem)link).StrokeThickness, 0.0, true, ref figure, ref polylineData, DxfWriter.LinkLayer, to);
                bool flag3 = this.AddEntity(string.Format(ZOA.U(5482), ((DiagramItem)link).RuntimeIndex, segment), polylineData);
                polylineData = string.Empty;
                // The hatch is built from the outline's final, transformed figure with duplicates
                // and the closing point removed.
                System.Windows.Point[] source = RemoveDuplicates(IxvoTran.Utilities.Flatten(figure));
                polylineData = this.FormatPoints(source, fillC, DxfWriter.FillLayer, DxfWriter.EntityKind.Vertices, System.Windows.Media.DashStyles.Solid, 1.0);
                string str4 = string.Format(this.formatter, ZOA.U(4970), new object[] { DxfWriter.FillLayer, ZOA.U(3218), ZOA.U(1197), ZOA.U(1197), ZOA.U(1197), ZOA.U(3229), ZOA.U(1194), ZOA.U(1197), source.Length, polylineData, fillC });
                if (str4 != "")
                {
                    this.AddEntity(string.Format(ZOA.U(5519), ((DiagramItem)link).RuntimeIndex, segment), str4);
                }
            }
            return result;
        }

        /// <summary>
        /// Resets the counter that NextId hands out from, under the same lock as NextId and CurId.
        /// </summary>
        public void SetCurrentId(int id)
        {
            bool lockTaken = false;
            try
            {
                // The ref lockTaken form means Monitor.Exit runs only if the lock was actually
                // taken.
                Monitor.Enter(this.idLock, ref lockTaken);
                this.currentId = id;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this.idLock);
                }
            }
        }

        /// <summary>
        /// Returns the current value and then increments it. Starting from 0, successive reads give
        /// 0, 1, 2.
        /// </summary>
        public int NextId
        {
            get
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this.idLock, ref lockTaken);
                    int num = this.currentId;
                    this.currentId = num + 1;
                    return num;
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this.idLock);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the value the next NextId call will return, without changing it.
        /// </summary>
        public int CurId
        {
            get
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this.idLock, ref lockTaken);
                    return this.currentId;
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this.idLock);
                    }
                }
            }
        }
    }
}
