/*
 * Turns drawing and document state into PDF syntax. PdfFormatter is the format provider that every
 * string.Format call here passes in. Its Format method maps custom specifiers to scaled numbers,
 * object references, page trees, cross-reference tables, color and matrix fragments, and hex
 * stream data. It also owns the counter that hands out object IDs. PdfObject is the base of every
 * output object: its constructor takes an ID from the document's formatter and calls Register on
 * the document, and Write records the stream offset that the cross-reference command later reads.
 * PdfHyperlink, PdfImage and PdfImageHolder override GetContent and read shared state from
 * PdfGlobals. PdfObjectCollection and PdfObjectTable keep per-page lists and the document's ID map
 * in step.
 */
using System;
using System.Text;
using System.Drawing;
using System.Globalization;
using System.Collections;
using IxvoTran.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Pdf.Internals
{
	/// <summary>
	/// Serves as both the IFormatProvider handed to string.Format and the ICustomFormatter it
	/// returns, so every placeholder in a format string passed with this provider is routed through
	/// Format. Because Format may call string.Format again with this same provider, one template
	/// can expand nested objects such as a page and its bounds rectangle.
	/// </summary>
	internal class PdfFormatter : ICustomFormatter, IFormatProvider
    {
        /// <summary>
        /// Read by Unit and Scale; Scale needs this to be a PdfGraphics.
        /// </summary>
        private readonly IGraphics graphics;
        /// <summary>
        /// A new NumberFormatInfo starts from invariant values, and only the separator and digit
        /// count are changed. Numbers written with it therefore don't follow the current culture.
        /// </summary>
        private readonly NumberFormatInfo numberFormat;
        /// <summary>
        /// NextId pre-increments, so with this start value the first ID issued is 11. IDs 1 and 2
        /// are fixed for the catalog and pages root in PdfObject.AllocateId.
        /// </summary>
        private int counter = 10;
        public PdfFormatter(IGraphics graphics)
        {
            // Rejected here because Unit and Scale dereference the graphics later, long after
            // construction.
            if (graphics == null)
            {
                throw new ArgumentNullException(StringTable.Get(8736), StringTable.Get(15261));
            }
            this.graphics = graphics;
            numberFormat = new NumberFormatInfo();
            numberFormat.NumberDecimalSeparator = StringTable.Get(15364);
            numberFormat.NumberDecimalDigits = 2;
        }
        public NumberFormatInfo NumberFi
        {
            get
            {
                return numberFormat;
            }
        }
        /// <summary>
        /// Walks the path one subpath at a time and emits one fragment per GDI+ point type, reading
        /// each type's coordinates from the figure's own point array. The result is one string for
        /// the whole path.
        /// </summary>
        public string FormatPath(GraphicsPath path)
        {
            StringBuilder result = new StringBuilder();
            try
            {
                if (path == null)
                {
                    throw new NullReferenceException(StringTable.Get(14312));
                }
                // A path with fewer than two points, such as a lone start point, is refused before
                // iteration begins.
                if (path.PathPoints.Length < 2)
                {
                    throw new ArgumentOutOfRangeException(StringTable.Get(14361));
                }
                using (GraphicsPathIterator iterator = new GraphicsPathIterator(path))
                {
                    // Starts from the first subpath, so each call always walks the whole path.
                    iterator.Rewind();
                    for (int subpath = 0; subpath < iterator.SubpathCount; subpath++)
                    {
                        using (GraphicsPath figure = new GraphicsPath())
                        {
                            bool closed;
                            // Copies the next figure into its own GraphicsPath, so index positions
                            // below are relative to that figure rather than to the whole path.
                            iterator.NextSubpath(figure, out closed);
                            int index = 0;
                            PointF[] points = figure.PathPoints;
                            while (index < figure.PathTypes.Length)
                            {
                                byte pointType = figure.PathTypes[index];
                                switch (pointType)
                                {
                                    // Type 0 marks the first point of a figure and takes one
                                    // coordinate pair.
                                    case 0:
                                        {
                                            PointF start = points[index];
                                            result.AppendFormat(this, StringTable.Get(14432), start.X, start.Y);
                                            break;
                                        }
                                    // Type 129 is a line point with the 0x80 close-subpath flag
                                    // set; it is written with the same line template as a plain
                                    // line point.
                                    case 1:
                                    case 129:
                                        {
                                            PointF end = points[index];
                                            result.AppendFormat(this, StringTable.Get(14461), end.X, end.Y);
                                            break;
                                        }
                                    // A Bezier segment uses this point and the next two. With
                                    // types [0,3,3,3], index 1 reads points 1, 2 and 3; the two
                                    // extra steps here plus the loop's own step then move index to
                                    // 4, ending the loop.
                                    case 3:
                                    case 131:
                                        {
                                            PointF control1 = points[index];
                                            PointF control2 = points[index + 1];
                                            PointF end = points[index + 2];
                                            // Uses this formatter as the provider, so the
                                            // template's specifiers can scale or trim each
                                            // coordinate through Format.
                                            result.AppendFormat(this, StringTable.Get(14492), new object[]
                                            {
                                        control1.X,
                                        control1.Y,
                                        control2.X,
                                        control2.Y,
                                        end.X,
                                        end.Y
                                            });
                                            index += 2;
                                            break;
                                        }
                                    // Type 2 points produce no output; the loop just steps past
                                    // them.
                                    case 2:
                                        {
                                            break;
                                        }
                                }
                                index++;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return result.ToString();
        }
        /// <summary>
        /// The first pass formats points 0 and 1 together with one template. Each later pass
        /// formats its own point with the line template that FormatPath also uses. For three points
        /// the fragments therefore cover p0 with p1, then p1, then p2.
        /// </summary>
        public string FormatPolyline(PointF[] points)
        {
            string result = "";
            try
            {
                if (points == null)
                {
                    throw new NullReferenceException(StringTable.Get(14571));
                }
                // At least two points are needed because the first pass reads points[index + 1].
                if (points.Length < 2)
                {
                    throw new ArgumentOutOfRangeException(StringTable.Get(14618));
                }
                for (int index = 0; index < points.Length; index++)
                {
                    if (index == 0)
                    {
                        result += string.Format(this, StringTable.Get(14681), new object[]
                        {
                            points[index].X,
                            points[index].Y,
                            points[index + 1].X,
                            points[index + 1].Y
                        });
                    }
                    else
                    {
                        result += string.Format(this, StringTable.Get(14461), points[index].X, points[index].Y);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return result;
        }
        public GraphicsUnit Unit
        {
            get
            {
                return graphics.PageUnit;
            }
        }
        /// <summary>
        /// Multiplies the unit and user scales of the graphics. Both as-casts yield null for any
        /// IGraphics that isn't a PdfGraphics, and the property access then throws.
        /// </summary>
        public float Scale
        {
            get
            {
                return (graphics as PdfGraphics).UnitScale * (graphics as PdfGraphics).UserScale;
            }
        }
        /// <summary>
        /// After SetCounter(n), the next NextId returns n + 1.
        /// </summary>
        public void SetCounter(int value)
        {
            counter = value;
        }
        /// <summary>
        /// Pre-increments, so each call returns a new value: counter 10 gives 11, then 12.
        /// </summary>
        public int NextId()
        {
            return ++counter;
        }
        /// <summary>
        /// Returns the highest ID handed out so far without consuming one. The trailer and
        /// cross-reference commands add 1 to it to count entries including ID 0.
        /// </summary>
        public int CurrentId()
        {
            return counter;
        }
        /// <summary>
        /// Returns itself only when asked for a custom formatter, which makes string.Format send
        /// each argument to Format. All other format requests fall back to the current culture.
        /// </summary>
        public object GetFormat(Type formatType)
        {
            if (!(formatType == typeof(ICustomFormatter)))
            {
                return CultureInfo.CurrentCulture.GetFormat(formatType);
            }
            return this;
        }
        /// <summary>
        /// IFormattable values keep their standard format string and provider; any other value uses
        /// plain ToString, and a null arg throws there.
        /// </summary>
        private string FormatDefault(string format, object arg, IFormatProvider provider)
        {
            if (!(arg is IFormattable))
            {
                return arg.ToString();
            }
            return (arg as IFormattable).ToString(format, provider);
        }
        /// <summary>
        /// Strips trailing zeros and then a bare trailing dot, but only when a '.' is present. For
        /// example, "12.500" becomes "12.5", "3.000" becomes "3", and "40" stays as it is.
        /// </summary>
        private static string TrimZeros(string value)
        {
            if (value.IndexOf('.') == -1)
            {
                return value;
            }
            int last = value.Length - 1;
            while (value[last] == '0')
            {
                last--;
            }
            return value.Substring(0, value[last] == '.' ? last : last + 1);
        }
        /// <summary>
        /// Parses the placeholder's format string. A specifier of kind 0 is treated as an ordinary
        /// .NET format; any other kind yields a command number that picks a case below. Cases whose
        /// argument has the wrong type mostly return an empty string instead of throwing.
        /// </summary>
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            FormatSpecifier specifier = FormatSpecifier.Parse(format);
            string result = "";
            string references = "";
            if (specifier.Kind == 0)
            {
                return FormatDefault(format, arg, formatProvider);
            }
            int command = FormatSpecifier.GetCommand(specifier);
            switch (command)
            {
                // Consumes a new object ID each time this specifier is formatted, whatever the
                // argument is, so formatting the same template twice advances the counter twice.
                case 1:
                    {
                        int id = NextId();
                        result = id.ToString();
                        break;
                    }
                case 2:
                    {
                        // Numeric values are multiplied by Scale before formatting. With Scale
                        // 0.75, an argument of 100 is written from 75.
                        if (PdfHelper.IsNumeric(arg))
                        {
                            result = string.Format(numberFormat, StringTable.Get(14740), Convert.ToDouble(arg) * Scale);
                        }
                        else
                        {
                            result = arg.ToString();
                        }
                        break;
                    }
                case 4:
                    {
                        // Builds an indirect reference from the object's ID with generation number
                        // 0.
                        if (arg is PdfObject)
                        {
                            result = string.Format(PdfGlobals.ReferenceFormat, (arg as PdfObject).ID, 0);
                        }
                        else
                        {
                            result = "";
                        }
                        break;
                    }
                case 5:
                    {
                        if (arg is PdfObject)
                        {
                            result = PdfGlobals.ObjectHeader;
                        }
                        else
                        {
                            result = "";
                        }
                        break;
                    }
                case 6:
                    {
                        if (PdfHelper.IsNumeric(arg))
                        {
                            // Case 6 and case 28 differ only in their template; both pass the
                            // result through TrimZeros.
                            result = TrimZeros(string.Format(numberFormat, StringTable.Get(14747), Convert.ToDouble(arg)));
                        }
                        else
                        {
                            result = arg.ToString();
                        }
                        break;
                    }
                case 28:
                    {
                        if (PdfHelper.IsNumeric(arg))
                        {
                            result = TrimZeros(string.Format(numberFormat, StringTable.Get(14760), Convert.ToDouble(arg)));
                        }
                        else
                        {
                            result = arg.ToString();
                        }
                        break;
                    }
                case 7:
                    {
                        if (arg is byte[])
                        {
                            // Writes the byte array's length, not its contents; the contents are
                            // written by the caller next to this fragment.
                            result = string.Format(PdfGlobals.StreamLengthFormat, (arg as byte[]).Length);
                        }
                        else
                        {
                            result = "";
                        }
                        break;
                    }
                case 8:
                    {
                        if (arg is byte[])
                        {
                            result = PdfGlobals.StreamTemplate;
                        }
                        else
                        {
                            result = "";
                        }
                        break;
                    }
                case 9:
                    {
                        // Writes one reference line per page in collection order. The final CR/LF
                        // is trimmed so that PagesFormat controls what follows the list, and the
                        // page count is passed with it. A non-collection argument leaves the
                        // result empty.
                        if (arg is PdfPageCollection)
                        {
                            foreach (PdfPage page in arg as PdfPageCollection)
                            {
                                result += string.Format(PdfGlobals.ReferenceLineFormat, page.ID);
                            }
                            references = result.TrimEnd(new char[]
                        {
                            '\r',
                            '\n'
                        });
                            result = string.Format(PdfGlobals.PagesFormat, references, (arg as PdfPageCollection).Count);
                        }
                        break;
                    }
                case 10:
                    {
                        // Page bounds start at the origin with the page size. The ID, bounds and
                        // page are all passed back through this provider, so PageFormat's own
                        // specifiers format them recursively.
                        RectangleF pageBounds = new RectangleF(0f, 0f, (arg as PdfPage).PageSize.Width, (arg as PdfPage).PageSize.Height);
                        if (arg is PdfPage)
                        {
                            result = string.Format(this, PdfGlobals.PageFormat, new object[]
                            {
                            (arg as PdfPage).ID,
                            pageBounds,
                            (arg as PdfPage),
                            pageBounds
                            });
                        }
                        else
                        {
                            result = "";
                        }
                        break;
                    }
                case 11:
                    {
                        if (arg is RectangleF)
                        {
                            RectangleF rect = (RectangleF)arg;
                            if (arg is RectangleF)
                            {
                                // The rectangle's X, Y, Width and Height go through this provider,
                                // so the template's specifiers can scale each one.
                                result = string.Format(this, PdfGlobals.RectangleFormat, new object[]
                                {
                                rect.X,
                                rect.Y,
                                rect.Width,
                                rect.Height
                                });
                            }
                            else
                            {
                                result = "";
                            }
                        }
                        break;
                    }
                case 12:
                    {
                        // A missing pen gets a fixed string from the table.
                        if (arg == null)
                        {
                            result = StringTable.Get(9448);
                        }
                        else if (arg is System.Drawing.Pen)
                        {
                            System.Drawing.Pen pen = arg as System.Drawing.Pen;
                            // A zero-width pen is written as width 1; a width of 2.5 is passed
                            // through unchanged.
                            float width = pen.Width == 0f ? 1f : pen.Width;
                            result = string.Format(this, StringTable.Get(14773), width);
                        }
                        break;
                    }
                case 13:
                    {
                        if (arg != null && arg is System.Drawing.Pen)
                        {
                            // Passes true for pen colors here, while case 14 passes false for
                            // brush colors.
                            result = PdfHelper.FormatColor(PdfHelper.GetPenColor(arg as System.Drawing.Pen), true);
                        }
                        break;
                    }
                case 14:
                    {
                        if (arg != null && arg is System.Drawing.Brush)
                        {
                            result = PdfHelper.FormatColor(PdfHelper.GetBrushColor(arg as System.Drawing.Brush), false);
                        }
                        break;
                    }
                case 15:
                case 16:
                    {
                        if (arg is Color)
                        {
                            // Case 16 sends the same flag value that pens use in case 13, and case
                            // 15 sends the value that brushes use.
                            result = PdfHelper.FormatColor((Color)arg, FormatSpecifier.GetCommand(specifier) == 16);
                        }
                        else
                        {
                            result = "";
                        }
                        break;
                    }
                case 17:
                    {
                        if (arg is PdfDocument)
                        {
                            // The trailer size is the last issued ID plus one; for example, a last
                            // ID of 25 gives 26.
                            result = string.Format(PdfGlobals.TrailerFormat, (arg as PdfDocument).Formatter.CurrentId() + 1, (arg as PdfDocument).TrailerData);
                        }
                        else
                        {
                            result = "";
                        }
                        break;
                    }
                case 18:
                    {
                        if (arg is PdfDocument)
                        {
                            PdfObject entry = null;
                            // Writes one entry for every ID from 0 to the last issued ID
                            // inclusive. Each ID is looked up through the document's indexer, and
                            // IDs with no object, such as 0 or, with the default counter, 3
                            // through 10, get offset 0 and the other marker string. Present
                            // objects report the Offset that Write recorded, so every object must
                            // be written before this runs.
                            int lastId = (arg as PdfDocument).Formatter.CurrentId();
                            result += string.Format(PdfGlobals.XrefHeaderFormat, lastId + 1);
                            for (int id = 0; id <= lastId; id++)
                            {
                                entry = (arg as PdfDocument)[id];
                                result += string.Format(PdfGlobals.XrefEntryFormat, entry == null ? 0L : entry.Offset, 0, entry == null ? StringTable.Get(14787) : StringTable.Get(14784));
                            }
                        }
                        break;
                    }
                case 19:
                    {
                        // Casts without a type check and chooses between two table strings by
                        // IsSinglePage.
                        result = string.Format(PdfGlobals.PageLayoutFormat, (arg as PdfDocument).IsSinglePage ? StringTable.Get(14885) : StringTable.Get(14790));
                        break;
                    }
                case 20:
                    {
                        if (arg is PdfPage)
                        {
                            // Only paths, text, image holders and operator objects are listed as
                            // page content. The bracketing strings are added even when none are
                            // found.
                            foreach (PdfObject item in (arg as PdfPage).Objects)
                            {
                                if (item.ObjectType == PdfObjectTypeEnum.Path || item.ObjectType == PdfObjectTypeEnum.Text || item.ObjectType == PdfObjectTypeEnum.ImageHolder || item.ObjectType == PdfObjectTypeEnum.Operator)
                                {
                                    result += string.Format(PdfGlobals.ReferenceLineFormat, item.ID);
                                }
                            }
                            result = StringTable.Get(14976) + result.TrimEnd(new char[]
                        {
                            '\r',
                            '\n'
                        }) + StringTable.Get(14979);
                        }
                        break;
                    }
                case 21:
                    {
                        if (arg is Matrix)
                        {
                            result = PdfHelper.FormatMatrix(arg as Matrix, this);
                        }
                        else
                        {
                            result = "";
                        }
                        break;
                    }
                case 22:
                    {
                        if (arg is PdfPage)
                        {
                            foreach (PdfObject item in (arg as PdfPage).Objects)
                            {
                                // Cases 22, 23 and 25 each collect a different object type
                                // (patterns, fonts, images) under their own opening string. They
                                // are wrapped only when at least one entry was found, so a page
                                // without such objects yields an empty string.
                                if (item.ObjectType == PdfObjectTypeEnum.Pattern)
                                {
                                    result += string.Format(PdfGlobals.ResourceEntryFormat, item.Name, item.ID);
                                }
                            }
                            if (result != "")
                            {
                                result = StringTable.Get(14982) + result.TrimEnd(new char[]
                            {
                            '\r',
                            '\n'
                            }) + StringTable.Get(15009);
                            }
                        }
                        break;
                    }
                case 23:
                    {
                        if (arg is PdfPage)
                        {
                            foreach (PdfObject item in (arg as PdfPage).Objects)
                            {
                                if (item.ObjectType == PdfObjectTypeEnum.Font)
                                {
                                    result += string.Format(PdfGlobals.ResourceEntryFormat, item.Name, item.ID);
                                }
                            }
                            if (result != "")
                            {
                                result = StringTable.Get(15022) + result.TrimEnd(new char[]
                            {
                            '\r',
                            '\n'
                            }) + StringTable.Get(15009);
                            }
                        }
                        break;
                    }
                case 24:
                    {
                        if (arg is int[])
                        {
                            IntArrayAppender appender = new IntArrayAppender();
                            appender.Builder = new StringBuilder();
                            // Each int is appended through IntArrayAppender. Trailing spaces are
                            // trimmed before the result is wrapped, and an empty array yields an
                            // empty result.
                            Array.ForEach(arg as int[], new Action<int>(appender.Append));
                            result = appender.Builder.ToString();
                            if (result != "")
                            {
                                result = StringTable.Get(14976) + result.TrimEnd(new char[]
                            {
                            ' '
                            }) + StringTable.Get(14979);
                            }
                        }
                        break;
                    }
                case 25:
                    {
                        if (arg is PdfPage)
                        {
                            foreach (PdfObject item in (arg as PdfPage).Objects)
                            {
                                if (item.ObjectType == PdfObjectTypeEnum.Image)
                                {
                                    result += string.Format(PdfGlobals.ResourceEntryFormat, item.Name, item.ID);
                                }
                            }
                            if (result != "")
                            {
                                result = StringTable.Get(15043) + result.TrimEnd(new char[]
                            {
                            '\r',
                            '\n'
                            }) + StringTable.Get(15009);
                            }
                        }
                        break;
                    }
                case 26:
                    {
                        if (arg is PdfPage)
                        {
                            // Cases 26 and 27 hand the filtering and wrapping to
                            // PdfHelper.FormatResources, choosing graphics-state objects or
                            // hyperlinks respectively.
                            result = PdfHelper.FormatResources(arg as PdfPage, PdfGlobals.ResourceEntryFormat, PdfGlobals.ExtGStateFormat, PdfObjectTypeEnum.GraphicsState);
                        }
                        break;
                    }
                case 27:
                    {
                        if (arg is PdfPage)
                        {
                            result = PdfHelper.FormatResources(arg as PdfPage, StringTable.Get(15070), PdfGlobals.AnnotationFormat, PdfObjectTypeEnum.Hyperlink);
                        }
                        break;
                    }
                case 29:
                    {
                        string hex = "";
                        long length = 0L;
                        if (arg is byte[])
                        {
                            // BitConverter.ToString gives hyphen-separated byte pairs; a
                            // string-table entry is removed from them, and the length written is
                            // the character count of what remains. A non-byte argument is still
                            // formatted, with length 0 and empty text.
                            hex = BitConverter.ToString(arg as byte[]);
                            hex = hex.Replace(StringTable.Get(8818), "");
                            length = hex.Length;
                        }
                        else
                        {
                            result = "";
                        }
                        result = string.Format(PdfGlobals.HexStringFormat, length, hex);
                        break;
                    }
                case 30:
                    {
                        result = string.Empty;
                        if (arg is byte[])
                        {
                            // Encodes the bytes with PdfHelper.EncodeBytes before the same hex
                            // conversion. The global formatter is used here instead of this
                            // instance.
                            string encoded = BitConverter.ToString(PdfHelper.EncodeBytes(arg as byte[])).Replace(StringTable.Get(8818), "");
                            result = string.Format(PdfGlobals.Formatter, StringTable.Get(15089), encoded.Length, encoded);
                        }
                        break;
                    }
                default:
                    {
                        // Command numbers with no case of their own are formatted as ordinary
                        // values.
                        result = FormatDefault(format, arg, formatProvider);
                        break;
                    }
            }
            return result;
        }
        /// <summary>
        /// Gives Array.ForEach an Action&lt;int&gt; that writes into a shared StringBuilder.
        /// Builder must be assigned before Append is first called.
        /// </summary>
        private sealed class IntArrayAppender
        {
            public StringBuilder Builder;
            public IntArrayAppender()
            {
            }
            internal void Append(int value)
            {
                // The text built from the value is then passed to AppendFormat as a format string
                // with no arguments.
                Builder.AppendFormat(string.Format(StringTable.Get(19567), value), new object[0]);
            }
        }
    }
	/// <summary>
	/// A link annotation covering the bounds of a text or path object, converted into page
	/// coordinates at construction time.
	/// </summary>
	internal class PdfHyperlink : PdfObject
    {
        private const string PageLinkPrefix = "page://";
        private readonly PdfObject target;
        private string content = "";
        private readonly string url = "";
        private readonly RectangleF bounds = RectangleF.Empty;
        private readonly RectangleF linkBounds = RectangleF.Empty;
        /// <summary>
        /// The base constructor reads target.Page before anything else runs, so the target must be
        /// non-null and already attached to a page. Only PdfText and PdfPath targets are accepted.
        /// </summary>
        public PdfHyperlink(PdfObject target, string url)
            : base(PdfObjectTypeEnum.Hyperlink, target.Page)
        {
            this.target = target;
            this.url = url;
            if (target is PdfText)
            {
                bounds = (target as PdfText).TextBounds;
            }
            else
            {
                if (target is PdfPath)
                {
                    bounds = (target as PdfPath).PathBounds;
                }
                else
                {
                    throw new ArgumentException(string.Format(StringTable.Get(15382), target.GetType().ToString()));
                }
            }
            // Only the top-left and bottom-right corners are mapped: first through the current
            // graphics transform, then through the page matrix. They are then rebuilt into a
            // rectangle with FromLTRB.
            PointF[] corners = new PointF[]
            {
                new PointF(bounds.Left, bounds.Top),
                new PointF(bounds.Right, bounds.Bottom)
            };
            // The Matrix returned by Transform is disposed once the points have been mapped.
            using (Matrix transform = PdfGlobals.CurrentGraphics.Transform)
                transform.TransformPoints(corners);
            PdfGlobals.PageMatrix.TransformPoints(corners);
            linkBounds = RectangleF.FromLTRB(corners[0].X, corners[0].Y, corners[1].X, corners[1].Y);
        }
        public override byte[] GetContent()
        {
            // The annotation text is built on the first call and cached in content, so later calls
            // reuse it even if the pages change. A URL that starts with the table prefix becomes a
            // link to a page ID in this document; any other URL is written as a URI link.
            if (string.IsNullOrEmpty(content))
            {
                content = (url.StartsWith(StringTable.Get(15367)) ? string.Format(PdfGlobals.Formatter, PdfGlobals.PageLinkFormat, new object[]
                {
                linkBounds.Left,
                linkBounds.Top,
                linkBounds.Right,
                linkBounds.Bottom,
                Document.Pages[GetPageIndex(url)].ID
                }) : string.Format(PdfGlobals.Formatter, PdfGlobals.UriLinkFormat, new object[]
                {
                linkBounds.Left,
                linkBounds.Top,
                linkBounds.Right,
                linkBounds.Bottom,
                url,
                0
                }));
            }
            byte[] data = null;
            data = PdfHelper.Combine(new object[]
            {
            content
            });
            return PdfHelper.Combine(new object[]
            {
            data
            });
        }
        /// <summary>
        /// Parses the number after the prefix and clamps it to the existing pages: with 3 pages, a
        /// suffix of 7 gives 2 and -4 gives 0. A suffix that isn't a number also gives 0.
        /// </summary>
        private int GetPageIndex(string link)
        {
            int index;
            if (int.TryParse(link.Remove(0, StringTable.Get(15367).Length), out index))
            {
                index = Math.Max(0, Math.Min(index, Document.Pages.Count - 1));
                return index;
            }
            return 0;
        }
    }
    /// <summary>
    /// An image object. Normal images are rescaled for their target bounds and, when JPEG output is
    /// off, get a separate mask image if they aren't fully opaque.
    /// </summary>
    internal class PdfImage : PdfObject
    {
        public readonly Image SourceImage;
        public readonly PdfImage Mask;
        private readonly byte[] maskBytes;
        private bool opaque;
        private bool isMask;
        public PdfImage(Image image, RectangleF bounds, PdfPage page)
            : this(image, bounds, page, false)
        {
        }
        /// <summary>
        /// Field initializers run before either constructor body, so the assignment in the
        /// constructor replaces this default.
        /// </summary>
        public readonly RectangleF Bounds = RectangleF.Empty;
        public PdfImage(Image image, RectangleF bounds, PdfPage page, bool mask)
            : base(PdfObjectTypeEnum.Image, page)
        {
            // Clones first. For a non-mask image the clone is disposed and replaced by a scaled
            // copy made from the caller's image.
            SourceImage = image.Clone() as Image;
            Bounds = bounds;
            if (!mask)
            {
                SourceImage.Dispose();
                SourceImage = PdfHelper.ScaleImage(image, Bounds, PdfGlobals.CurrentGraphics.Graphics.Graphics, PdfGlobals.CurrentGraphics.UnitScale);
                if (!PdfGlobals.JpegImages)
                {
                    // GetMask also reports through opaque whether the image has any transparency.
                    // A mask image is created only when it does.
                    maskBytes = PdfHelper.GetMask(SourceImage, ref opaque);
                    if (!opaque)
                    {
                        // The mask is built from the scaled SourceImage and added to the same
                        // page. Its ID is allocated after this image's, because the base
                        // constructor has already run.
                        Mask = new PdfImage(SourceImage, bounds, page, true);
                        page.AddObject(Mask);
                    }
                }
            }
            else
            {
                // A mask image keeps its clone unscaled and stores only its computed mask bytes.
                IsMask = mask;
                maskBytes = PdfHelper.GetMask(SourceImage, ref opaque);
            }
        }
        public byte[] MaskBytes
        {
            get
            {
                return maskBytes;
            }
        }
        public bool IsMask
        {
            get
            {
                return isMask;
            }
            set
            {
                isMask = value;
            }
        }
        public bool IsMasked
        {
            get
            {
                return Mask != null;
            }
        }
        public override byte[] GetContent()
        {
            // In JPEG mode every image, masks included, is JPEG-encoded. Otherwise a mask writes
            // its stored mask bytes, and a normal image is encoded by PdfHelper.
            byte[] data = PdfGlobals.JpegImages ? PdfHelper.EncodeJpeg(SourceImage, IsMask) : (IsMask ? maskBytes : PdfHelper.EncodeImage(SourceImage, IsMask));
            // The header carries the pixel size, name and data length. Mask and normal images use
            // different table strings, and a masked image refers to its mask by Mask.ID.
            string header = string.Format(PdfGlobals.ImageFormat, new object[]
            {
            SourceImage.Width,
            SourceImage.Height,
            Name,
            data.Length,
            IsMask ? StringTable.Get(15462) : StringTable.Get(15443),
            PdfGlobals.JpegImages ? StringTable.Get(15516) : (IsMasked ? string.Format(StringTable.Get(15483), Mask.ID) : ""),
            PdfGlobals.JpegImages ? StringTable.Get(15559) : ""
            });
            return PdfHelper.Combine(new object[]
            {
            header,
            StringTable.Get(15604),
            data,
            StringTable.Get(2583)
            });
        }
    }
    /// <summary>
    /// Places an image on a page. It points at a PdfImage, shared per page when ReuseImages is set,
    /// and builds the drawing content that positions that image.
    /// </summary>
    internal class PdfImageHolder : PdfObject
    {
        public readonly Image SourceImage;
        public readonly PdfImage ImageObject;
        public readonly RectangleF Bounds = RectangleF.Empty;
        public readonly RectangleF ImageBounds = RectangleF.Empty;
        public string Content = "";
        public PdfImageHolder(PdfPage page, Image image, RectangleF bounds)
            : base(PdfObjectTypeEnum.ImageHolder, page)
        {
            ImageAlign align = ImageAlign.Stretch;
            SourceImage = image;
            Bounds = bounds;
            if (!PdfGlobals.CurrentGraphics.Clip.IsInfinite(PdfGlobals.CurrentGraphics.Graphics.Graphics))
            {
                align = ImageAlign.Stretch;
            }
            ImageBounds = PdfHelper.AlignImage(image, Bounds, align);
            // Reuse is keyed on the Image instance, so only the same object is shared; an
            // equal-looking copy creates a new PdfImage.
            if (PdfGlobals.CurrentGraphics.ReuseImages)
            {
                if (Page.ImageIds.ContainsKey(image))
                {
                    ImageObject = Document.Objects[(long)Page.ImageIds[image]] as PdfImage;
                }
                else
                {
                    ImageObject = new PdfImage(image, ImageBounds, page);
                    Document.ActivePage.AddObject(ImageObject);
                    Page.ImageIds.Add(image, ImageObject.ID);
                }
            }
            else
            {
                ImageObject = new PdfImage(image, ImageBounds, page);
                Document.ActivePage.AddObject(ImageObject);
            }
            // PDF images fill a unit square, so the current transform is moved to the lower-left
            // corner and scaled by width and negative height. For bounds (10,20,100,50) this
            // translates by (10,70) and scales by (100,-50), mapping (0,0) to (10,70) and (1,1) to
            // (110,20).
            Matrix placement = PdfGlobals.CurrentGraphics.Transform.Clone();
            placement.Translate(ImageBounds.Left, ImageBounds.Bottom);
            placement.Scale(ImageBounds.Width, -1f * ImageBounds.Height);
            // The matrix is formatted into Content immediately, so it can be disposed straight
            // afterwards.
            Content = string.Format(PdfGlobals.Formatter, PdfGlobals.ImageHolderFormat, Page.PageTransform, placement, ImageObject.Name);
            placement.Dispose();
        }
        /// <summary>
        /// Static counterpart that returns only the PdfImage. Under a finite clip the bounds are
        /// intersected with the clip bounds and stretched; otherwise the image is fitted.
        /// </summary>
        public static PdfImage GetImage(PdfPage page, Image image, RectangleF bounds)
        {
            ImageAlign align = ImageAlign.Fit;
            RectangleF imageBounds = RectangleF.Empty;
            PdfImage result = null;
            if (!PdfGlobals.CurrentGraphics.Clip.IsInfinite(PdfGlobals.CurrentGraphics.Graphics.Graphics))
            {
                bounds.Intersect(PdfGlobals.CurrentGraphics.ClipBounds);
                align = ImageAlign.Stretch;
            }
            imageBounds = PdfHelper.AlignImage(image, bounds, align);
            if (PdfGlobals.CurrentGraphics.ReuseImages)
            {
                if (page.ImageIds.ContainsKey(image))
                {
                    result = page.Document.Objects[(long)page.ImageIds[image]] as PdfImage;
                }
                else
                {
                    result = new PdfImage(image, imageBounds, page);
                    page.Document.ActivePage.AddObject(result);
                    page.ImageIds.Add(image, result.ID);
                }
            }
            else
            {
                result = new PdfImage(image, imageBounds, page);
                page.Document.ActivePage.AddObject(result);
            }
            return result;
        }
        public override byte[] GetContent()
        {
            // The page's clip region comes before the placement content. The pair is wrapped
            // between two formatted strings that receive the combined data as their argument.
            byte[] data = PdfHelper.Combine(new object[]
            {
            Page.PageClipRegion,
            Content
            });
            return PdfHelper.Combine(new object[]
            {
            string.Format(Document.Formatter, StringTable.Get(8317), data),
            data,
            string.Format(Document.Formatter, StringTable.Get(8330), data)
            });
        }
    }
	/// <summary>
	/// Base for every numbered PDF object. It carries the ID, its byte offset once written, the
	/// owning page, and the transform and rotation that were current when it was created.
	/// </summary>
	internal class PdfObject : PdfElement, IComparable
    {
        /// <summary>
        /// SavedTransform and Angle are snapshots taken from PdfGlobals in the constructor; later
        /// changes to the globals don't affect them.
        /// </summary>
        public readonly Matrix SavedTransform;
        public readonly float Angle;
        public PdfObject Parent;
        private long id;
        private long collectionId;
        private long offset;
        private PdfPage page;
        public readonly PdfDocument Document;
        public Matrix LocalTransform;
        public readonly PdfObjectTypeEnum ObjectType = PdfObjectTypeEnum.Object;
        /// <summary>
        /// Page and Document are set before AllocateId, because allocation reads ObjectType and the
        /// document's formatter. The ID is then in place before Register is called.
        /// </summary>
        public PdfObject(PdfObjectTypeEnum type, PdfPage page)
        {
            if (page == null)
            {
                throw new ArgumentNullException(StringTable.Get(15807), StringTable.Get(15816));
            }
            ObjectType = type;
            Page = page;
            Document = page.Document;
            id = AllocateId();
            Document.Register(this);
            SavedTransform = (PdfGlobals.CurrentTransform == null ? null : PdfGlobals.CurrentTransform.Clone());
            Angle = PdfGlobals.RotationAngle;
        }
        /// <summary>
        /// Objects built from the document alone have no page, so IsRootItem is false for them.
        /// </summary>
        public PdfObject(PdfObjectTypeEnum type, PdfDocument document)
        {
            if (document == null)
            {
                throw new ArgumentNullException(StringTable.Get(15807), StringTable.Get(15869));
            }
            ObjectType = type;
            Document = document;
            id = AllocateId();
            Document.Register(this);
            SavedTransform = (PdfGlobals.CurrentTransform == null ? null : PdfGlobals.CurrentTransform.Clone());
            Angle = PdfGlobals.RotationAngle;
        }
        public bool IsRotated
        {
            get
            {
                return !(Angle == 0f);
            }
        }
        /// <summary>
        /// Maps a positive angle a to (360 - a) % 360 and a negative angle to its absolute value.
        /// For example, 90 gives 270, -90 gives 90, and 360 gives 0.
        /// </summary>
        public float NormalizedAngle
        {
            get
            {
                if (!IsRotated)
                {
                    return 0f;
                }
                if (!(Angle < 0f))
                {
                    return (360f - Angle) % 360f;
                }
                return Math.Abs(Angle);
            }
        }
        public long ID
        {
            get
            {
                return id;
            }
        }
        /// <summary>
        /// Builds the name from the ID, so two objects never share a name while their IDs differ.
        /// </summary>
        public string Name
        {
            get
            {
                return string.Format(StringTable.Get(15621), ID);
            }
        }
        public long CollectionID
        {
            get
            {
                return collectionId;
            }
            set
            {
                collectionId = value;
            }
        }
        public long Offset
        {
            get
            {
                return offset;
            }
            set
            {
                offset = value;
            }
        }
        public PdfPage Page
        {
            get
            {
                if (Document == null)
                {
                    return null;
                }
                return page;
            }
            set
            {
                page = value;
            }
        }
        public bool IsRootItem
        {
            get
            {
                return Page != null;
            }
        }
        /// <summary>
        /// The catalog always gets 1 and the pages root 2. Every other object consumes one value
        /// from the formatter's counter, so creating an object also advances the IDs seen by the
        /// trailer and cross-reference commands.
        /// </summary>
        private long AllocateId()
        {
            long result = 0L;
            switch (ObjectType)
            {
                case PdfObjectTypeEnum.Catalog:
                    {
                        result = 1L;
                        break;
                    }
                case PdfObjectTypeEnum.PagesRoot:
                    {
                        result = 2L;
                        break;
                    }
                default:
                    {
                        result = Document.Formatter.NextId();
                        break;
                    }
            }
            return result;
        }
        /// <summary>
        /// Only the catalog and pages root produce data here, by formatting the document or its
        /// pages through the formatter. Every other type returns null unless a subclass overrides
        /// this.
        /// </summary>
        public virtual byte[] GetContent()
        {
            byte[] data = null;
            switch (ObjectType)
            {
                case PdfObjectTypeEnum.Catalog:
                    {
                        data = PdfHelper.Combine(new object[]
                        {
                        string.Format(Document.Formatter, StringTable.Get(15642), Document)
                        });
                        break;
                    }
                case PdfObjectTypeEnum.PagesRoot:
                    {
                        data = PdfHelper.Combine(new object[]
                        {
                        string.Format(Document.Formatter, StringTable.Get(15657), Document.Pages)
                        });
                        break;
                    }
            }
            return data;
        }
        public void Write(PdfOutputStream stream)
        {
            byte[] data = null;
            // The offset is taken before anything is written, so it points at the object's header.
            // The cross-reference command reads it later.
            offset = stream.Position;
            data = PdfHelper.Combine(new object[]
            {
            string.Format(Document.Formatter, StringTable.Get(15670), this),
            GetContent(),
            string.Format(Document.Formatter, StringTable.Get(15687), this)
            });
            if (data != null)
            {
                stream.Write(data);
            }
        }
        public int CompareTo(object obj)
        {
            if (!(obj is PdfObject))
            {
                throw new ArgumentException(StringTable.Get(15704));
            }
            // Orders objects by ID using the sign of the difference, which is cast to int.
            return (int)(id - (obj as PdfObject).ID);
        }
    }
	/// <summary>
	/// A page's list of objects. Hooks keep each item's CollectionID and the document's object
	/// table in step with changes to the list.
	/// </summary>
	internal class PdfObjectCollection : CollectionBase
    {
        private readonly PdfPage page;
        private readonly IComparer comparer = new PdfObjectComparer();
        public PdfObjectCollection(PdfPage page)
        {
            this.page = page;
        }
        public void Sort()
        {
            if (comparer == null)
            {
                throw new ArgumentNullException(StringTable.Get(15930), StringTable.Get(15947));
            }
            // Sorts InnerList directly, which bypasses the collection hooks, so CollectionID
            // values are not renumbered by sorting.
            InnerList.Sort(comparer);
        }
        public PdfObject this[int index]
        {
            get
            {
                return (PdfObject)List[index];
            }
            set
            {
                List[index] = value;
            }
        }
        public int Add(PdfObject item)
        {
            return List.Add(item);
        }
        public int IndexOf(PdfObject item)
        {
            return List.IndexOf(item);
        }
        public void Insert(int index, PdfObject item)
        {
            List.Insert(index, item);
        }
        public void Remove(PdfObject item)
        {
            List.Remove(item);
        }
        public bool Contains(PdfObject item)
        {
            return List.Contains(item);
        }
        /// <summary>
        /// Records the index at insertion; Add inserts at the end. The value isn't updated when
        /// later inserts or removals shift the item.
        /// </summary>
        protected override void OnInsert(int index, object value)
        {
            if (value is PdfObject)
            {
                (value as PdfObject).CollectionID = index;
            }
        }
        /// <summary>
        /// Removing an item from the page also drops it from the document's object table.
        /// </summary>
        protected override void OnRemove(int index, object value)
        {
            page.Document.Objects.Remove(value as PdfObject);
        }
        /// <summary>
        /// Replacing an item swaps it in the document table: the old value's ID entry is removed
        /// and the new object is stored.
        /// </summary>
        protected override void OnSet(int index, object oldValue, object newValue)
        {
            if (newValue is PdfObject)
            {
                (newValue as PdfObject).CollectionID = index;
            }
            page.Document.Objects.Remove(oldValue as PdfObject);
            if (newValue is PdfObject)
            {
                page.Document.Objects.Store(newValue as PdfObject);
            }
        }
        /// <summary>
        /// Overridden with an empty body, so nulls and non-PdfObject values pass the CollectionBase
        /// validation step.
        /// </summary>
        protected override void OnValidate(object value)
        {
        }
    }
	/// <summary>
	/// Maps object IDs to objects for the whole document.
	/// </summary>
	internal class PdfObjectTable : DictionaryBase
    {
        public PdfObjectTable()
        {
        }
        /// <summary>
        /// Adds a new ID or replaces the object already stored under a duplicate ID.
        /// </summary>
        public void Store(PdfObject item)
        {
            if (Dictionary.Contains(item.ID))
            {
                Dictionary[item.ID] = item;
                return;
            }
            Dictionary.Add(item.ID, item);
        }
        /// <summary>
        /// Removing an ID that isn't present does nothing.
        /// </summary>
        public void Remove(PdfObject item)
        {
            if (Dictionary.Contains(item.ID))
            {
                Dictionary.Remove(item.ID);
            }
        }
        public PdfObject this[long ID]
        {
            get
            {
                // A missing ID returns null instead of throwing, which the cross-reference command
                // relies on for unused IDs.
                if (!Dictionary.Contains(ID))
                {
                    return null;
                }
                return (Dictionary[ID] as PdfObject);
            }
            set
            {
                // The setter only replaces existing entries; assigning to an unknown ID is
                // ignored.
                if (Dictionary.Contains(ID))
                {
                    Dictionary[ID] = value;
                }
            }
        }
    }
}
