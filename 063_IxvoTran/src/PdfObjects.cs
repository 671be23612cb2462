using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.InteropServices;
using IxvoTran.Drawing;
using IxvoTran.Pdf;

/// <summary>
/// This class represents a special graphics state object,
/// in which the PDF document stores all used pen/brush colors,
/// for additional control of transparency.
/// </summary>
class GraphicsStateObject : PdfObject
{
    /// <summary>
    /// The pen's page becomes the owner page, so a PathGraphic whose Page is null makes the base
    /// constructor throw ArgumentNullException.
    /// </summary>
    public GraphicsStateObject(PathGraphic pen)
        : base(PdfObjectTypeEnum.GraphicsState, pen.Page)
    {
        source = pen;
    }

    /// <summary>
    /// The pen color used to create this graphics state object.
    /// </summary>
    public Color PenColor
    {
        // Returns Color.Empty when no source is attached; its alpha of zero would yield an opacity
        // of 0.00.
        get { return (source != null) ? (source as PathGraphic).PenColor : Color.Empty; }
    }

    /// <summary>
    /// The brush color used to create this graphics state object.
    /// </summary>
    public Color BrushColor
    {
        get { return (source != null) ? (source as PathGraphic).BrushColor : Color.Empty; }
    }

    /// <inheritdoc/>
    /// <remarks>
    /// Returns the graphics state dictionary holding the ca value of the brush color
    /// for filled paths, or the CA value of the pen color otherwise.
    /// </remarks>
    public override byte[] GetContent()
    {
        // The dictionary carries a single entry, either the fill alpha or the stroke alpha, chosen
        // by whether the source path is filled.
        StringBuilder colorString = new StringBuilder();

        // Create brush color string:
        colorString.Append((source as PathGraphic).IsFill ? String.Format(PdfGlobals.es.NumberFi, "/ca {0:F2} ", BrushColor.A / 255f) : String.Format(PdfGlobals.es.NumberFi, "/CA {0:F2} ", PenColor.A / 255f));

        // Both branches above always append text, so this fallback never runs while the source is
        // a PathGraphic.
        if (colorString.Length == 0)
            colorString.Append("/Default");

        return PdfHelper.rw(new object[] { String.Format(PdfGlobals.dt, colorString) });
    }
}

/// <summary>
/// Maps the format keys understood by <c>PdfFormatProvider</c> to their numeric identifiers.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
class PdfNameId
{
    /// <summary>
    /// Each constant is the position of a format key in OperatorValues, so the order of that array
    /// must match these values one for one.
    /// </summary>
    public const int Entry0 = 0;
    public const int Entry1 = 1;
    public const int Entry2 = 2;
    public const int Entry3 = 3;
    public const int Entry4 = 4;
    public const int Entry5 = 5;
    public const int Entry6 = 6;
    public const int Entry7 = 7;
    public const int Entry8 = 8;
    public const int Entry9 = 9;
    public const int Entry10 = 10;
    public const int Entry11 = 11;
    public const int Entry12 = 12;
    public const int Entry13 = 13;
    public const int Entry14 = 14;
    public const int Entry15 = 15;
    public const int Entry16 = 16;
    public const int Entry17 = 17;
    public const int Entry18 = 18;
    public const int Entry19 = 19;
    public const int Entry20 = 20;
    public const int Entry21 = 21;
    public const int Entry22 = 22;
    public const int Entry23 = 23;
    public const int Entry24 = 24;
    public const int Entry25 = 25;
    public const int Entry26 = 26;
    public const int Entry27 = 27;
    public const int Entry28 = 28;
    public const int Entry29 = 29;
    public const int Entry30 = 30;

    private static string[] OperatorValues;
    private static Dictionary<string, int> DictionaryValues;

    /// <summary>
    /// The identifier held by this instance.
    /// </summary>
    public int Index;

    static PdfNameId()
    {
        // The array holds 31 keys, one per constant Entry0 to Entry30; adding a key means adding a
        // constant at the same position.
        OperatorValues = new string[]{
            StringDecoder.aad(16641), StringDecoder.aad(16671), StringDecoder.aad(16674), StringDecoder.aad(16678),
            StringDecoder.aad(16677), StringDecoder.aad(16856), StringDecoder.aad(16399), StringDecoder.aad(16407),
            StringDecoder.aad(16410), StringDecoder.aad(16438), StringDecoder.aad(16504), StringDecoder.aad(16511),
            StringDecoder.aad(16519), StringDecoder.aad(16520), StringDecoder.aad(16525), StringDecoder.aad(16534),
            StringDecoder.aad(21170), StringDecoder.aad(21173), StringDecoder.aad(21183), StringDecoder.aad(21184),
            StringDecoder.aad(21188), StringDecoder.aad(21198), StringDecoder.aad(21202), StringDecoder.aad(21204),
            StringDecoder.aad(21214), StringDecoder.aad(21219), StringDecoder.aad(21220), StringDecoder.aad(21231),
            StringDecoder.aad(21238), StringDecoder.aad(21237), StringDecoder.aad(21241),
        };
        // A key listed twice would map to the later index, because the indexer overwrites earlier
        // entries.
        DictionaryValues = new Dictionary<string, int>();
        for (int i = 0; i < OperatorValues.Length; i++)
            DictionaryValues[OperatorValues[i]] = i;
    }
    private static string GetString(PdfNameId pdfOperator)
    {
        // An Index outside 0 to 30 throws IndexOutOfRangeException; there is no range check here.
        return (string)OperatorValues[pdfOperator.Index];
    }
    /// <summary>
    /// A null or unknown key maps to 0, so it is formatted by the default path instead of failing.
    /// </summary>
    private static int GetInt(string val)
    {
        int ret = 0;
        try
        {
            if (val == null)
                return ret;
            if (DictionaryValues.TryGetValue(val, out ret))
                return ret;
            return 0; //not found
        }
        catch (Exception)
        {
            ret = 0;
        }
        return ret;
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="PdfNameId"/> class.
    /// </summary>
    /// <param name="pdfOperator">The format key to be assigned to this instance.</param>
    public PdfNameId(string pdfOperator)
    {
        Index = GetInt(pdfOperator);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfNameId"/> class.
    /// </summary>
    /// <param name="i">The integer value to be assigned to this instance.</param>
    public PdfNameId(int i)
    {
        Index = i;
    }

    /// <summary>
    /// Converts an instance to its format key.
    /// </summary>
    /// <param name="po">The instance that must be converted to string.</param>
    /// <returns>The format key.</returns>
    public static implicit operator string(PdfNameId po)
    {
        // A null instance throws NullReferenceException when its Index is read.
        return GetString(po);
    }

    /// <summary>
    /// Converts a format key to an instance.
    /// </summary>
    /// <param name="s">The format key.</param>
    /// <returns>A new instance of the class <c>PdfNameId</c>.</returns>
    public static implicit operator PdfNameId(string s)
    {
        // Every string, including ordinary numeric format strings such as "F2", converts through
        // here, and unknown ones become Entry0.
        return new PdfNameId(s);
    }

    /// <summary>
    /// Converts an instance to an integer.
    /// </summary>
    /// <param name="po">The instance to convert.</param>
    /// <returns>The identifier of the instance.</returns>
    public static implicit operator int(PdfNameId po)
    {
        return po.Index;
    }

    /// <summary>
    /// Converts an integer to an instance.
    /// </summary>
    /// <param name="i">The identifier.</param>
    /// <returns>A new instance of the class <c>PdfNameId</c>.</returns>
    public static implicit operator PdfNameId(int i)
    {
        return new PdfNameId(i);
    }
}

/// <summary>
/// Specialization of IFormatProvider and ICustomFormatter
/// that provides methods for formatting PDF object properties.
/// </summary>
/// <remarks>
/// Use an instance of this class for formatting PDF file content.
/// Looks for the constant denoting the descired property and
/// returns its string representation.
/// </remarks>
class PdfFormatProvider : ICustomFormatter, IFormatProvider
{
    private readonly IGraphics mGraph;
    private readonly NumberFormatInfo mNumberInfo;

    /// <summary>
    /// The number format used for PDF content.
    /// </summary>
    public NumberFormatInfo NumberFi
    {
        get { return mNumberInfo; }
    }

    /// <summary>
    /// Returns a string that represents the path, containing only elements CurveTo, LineTo and MoveTo
    /// </summary>
    public string FormatPath(GraphicsPath GPath)
    {
        // Subpaths are read one at a time so each keeps its own start point; each emits an "m"
        // followed by its segments.
        StringBuilder pathData = new StringBuilder();
        try
        {
            if (GPath == null)
                throw new NullReferenceException("path is null");

            // Reading PathPoints copies the whole point array, so this check costs a full copy of
            // the path.
            if (GPath.PathPoints.Length < 2)
                throw new ArgumentOutOfRangeException("path must have at least two points");

            using (GraphicsPathIterator gpathIt = new GraphicsPathIterator(GPath))
            {
                gpathIt.Rewind();
                for (int i = 0; i < gpathIt.SubpathCount; i++)
                {
                    using (GraphicsPath subPath = new GraphicsPath())
                    {
                        gpathIt.NextSubpath(subPath, out bool isClosed);
                        for (int j = 0; j < subPath.PathTypes.Length; j++)
                        {
                            // PathPoints is read again for every point, copying the subpath array
                            // each time; index j lines up with PathTypes only because both come
                            // from the same subpath.
                            PointF[] points = subPath.PathPoints;
                            PathPointType pathType = (PathPointType)subPath.PathTypes[j];
                            switch (pathType)
                            {
                                case PathPointType.Start:
                                    PointF start = points[j];
                                    // Each start and line segment begins with CRLF so every
                                    // operator sits on its own line.
                                    pathData.AppendFormat(this, "\r\n{0:F2} {1:F2} m", start.X, start.Y);
                                    break;
                                case PathPointType.Line:
                                case PathPointType.Line | PathPointType.CloseSubpath:
                                    PointF end = points[j];
                                    pathData.AppendFormat(this, "\r\n{0:F2} {1:F2} l", end.X, end.Y);
                                    break;
                                case PathPointType.Bezier:
                                // Close flags are handled after the subpath, where closed subpaths
                                // emit "h".
                                case PathPointType.Bezier | PathPointType.CloseSubpath://Both should be processed the same way
                                    PointF bezierStart = points[j];
                                    PointF bezierEnd = points[j + 1];
                                    PointF bezierEndEnd = points[j + 2];

                                    // This string begins with CRLF, so the "c" operator sits on
                                    // its own line.
                                    pathData.AppendFormat(this, "\r\n{0:F2} {1:F2} {2:F2} {3:F2} {4:F2} {5:F2} c",
                                                           bezierStart.X, bezierStart.Y,
                                                           bezierEnd.X, bezierEnd.Y,
                                                           bezierEndEnd.X, bezierEndEnd.Y);
                                    // The next two points belong to this curve.
                                    j += 2;
                                    break;
                                default:
                                    break;
                            }
                        }
                        if (isClosed)
                            pathData.Append("\r\nh");

                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Rethrowing with "throw ex" resets the stack trace to this method.
            throw ex;
        }
        return pathData.ToString();
    }

    /// <summary>
    /// Returns a string that represents the polygon, containing only elements LineTo and MoveTo
    /// </summary>
    public string FormatPoints(PointF[] GPath)
    {
        // Repeated string concatenation costs time in proportion to the square of the point count
        // on long polygons.
        string pathData = "";
        try
        {
            if (GPath == null)
                throw new NullReferenceException("path is null");

            if (GPath.Length < 2)
                throw new ArgumentOutOfRangeException("path must have at least two points");

            // Example: points (0,0),(1,1),(2,2) give "0.00 0.00 m", then "1.00 1.00 l", and
            // finally "2.00 2.00 l".
            for (int i = 0; i < GPath.Length; i++)
            {
                // The first pass emits the move to the first point; each later pass emits one
                // line segment.
                if (i == 0)
                    pathData += string.Format(this, "{0:F2} {1:F2} m\r\n", GPath[i].X, GPath[i].Y);
                else
                    pathData += string.Format(this, "{0:F2} {1:F2} l\r\n", GPath[i].X, GPath[i].Y);
            }

        }
        catch (Exception ex)
        {
            throw ex;
        }
        return pathData;
    }

    /// <summary>
    /// Page Units.
    /// </summary>
    public GraphicsUnit Unit
    {
        get { return mGraph.PageUnit; }
    }

    /// <summary>
    /// Scaling factor of the current transformation.
    /// </summary>
    public float Scale
    {
        // Throws if the graphics is not a PdfGraphics. The result is the product of the unit scale
        // and the user scale; for example 2 × 1.5 gives 3.
        get { return ((mGraph as PdfGraphics).UnitScale * (mGraph as PdfGraphics).UserScale); }
    }

    /// <summary>
    /// Starts at 10, so the first NextCounter call returns 11 unless SetCounter runs first.
    /// </summary>
    int mObjectInStreamCount = 10;
    /// <summary>
    /// Sets the current object counter
    /// </summary>
    public void SetCounter(int count)
    {
        mObjectInStreamCount = count;
    }
    /// <summary>
    /// Increments the current object counter
    /// </summary>
    public int NextCounter()
    {
        // Pre-increment means each call returns a number never handed out before by this counter,
        // until SetCounter resets it.
        return ++mObjectInStreamCount;
    }
    /// <summary>
    /// Gets the current object counter
    /// </summary>
    public int CurrentCounter()
    {
        return mObjectInStreamCount;
    }

    /// <summary>
    /// Initializes a newly created instance of <c>PdfFormatProvider</c> using the specified <c>IGraphics</c> reference.
    /// </summary>
    public PdfFormatProvider(IGraphics graph)
    {
        if (graph == null)
            throw new ArgumentNullException("graph", "is null");

        mGraph = graph;

        // Uses a fixed "." decimal separator so numbers in the PDF do not depend on the current
        // culture, for example "0.50" and never "0,50".
        mNumberInfo = new NumberFormatInfo();
        mNumberInfo.NumberDecimalSeparator = ".";
        mNumberInfo.NumberDecimalDigits = 2;
    }

    /// <summary>.
    /// Returns the object specified by <c>formatType</c> converted to a <see cref="String"/>.
    /// </summary>
    /// <param name="formatType">The desired property.</param>
    /// <returns>If <c>formatType</c> denotes the custom formatter, 
    /// the current instance will be returned.</returns>
    public object GetFormat(Type formatType)
    {
        // The ICustomFormatter request returns this instance and the NumberFormatInfo request the
        // fixed number format; every other request falls back to the current culture.
        if (formatType == typeof(NumberFormatInfo))
            return mNumberInfo;
        return (formatType == typeof(ICustomFormatter)) ?
            this : CultureInfo.CurrentCulture.GetFormat(formatType);
    }

    string ObjectToString(string format, object arg, IFormatProvider formatProvider)
    {
        if (arg is IFormattable)
            return ((IFormattable)arg).ToString(format, formatProvider);
        else
            return arg.ToString();
    }

    /// <summary>
    /// Trims fractional zeros and drops a trailing dot: "1.50" becomes "1.5" and "2.00" becomes
    /// "2". Values without a dot, such as "100", are left unchanged.
    /// </summary>
    static string RemoveTrailingZeros(string value)
    {
        if (value.IndexOf('.') == -1)
            return value;

        int end = value.Length - 1;
        // Stops at the dot at the latest, because a dot is known to be present.
        for (; value[end] == '0'; end--) ;

        return value.Substring(0, (value[end] == '.') ? end : end + 1);
    }

    /// <summary>
    /// Converts the value of a specified object to an equivalent string representation using specified format
    /// information and formatting conventions.
    /// </summary>
    /// <param name="format">
    /// A format string that contains formatting information and constants 
    /// that specify the property of the current instance to return as a string.
    /// </param>
    /// <param name="arg">An object to format.</param>
    /// <param name="formatProvider">An object that supplies format information about the current instance.</param>
    /// <returns>
    /// A string containing the formatted equivalent of the current instance.
    /// </returns>
    public string Format(string format, object arg, IFormatProvider formatProvider)
    {
        // The format string itself selects the operation. Any string that is not a known key goes
        // to Entry0 and is formatted normally.
        PdfNameId pdfOperator = format;

        string result = "", v = "";
        // The default case.
        if (pdfOperator.Index == PdfNameId.Entry0)
            return ObjectToString(format, arg, formatProvider);

        switch ((int)pdfOperator)
        {
            case PdfNameId.Entry1:
                // Every formatting pass with this key consumes a new object number, so formatting
                // the same text twice gives two different numbers.
                int id = NextCounter();
                result = id.ToString();
                break;
            case PdfNameId.Entry2:
                // Numeric arguments are multiplied by Scale before formatting; with a Scale of 2,
                // the value 3 becomes "6.00 0 R".
                result = (PdfHelper.rr(arg)) ? string.Format(mNumberInfo, "{0:F2} 0 R", Convert.ToDouble(arg) * Scale) : arg.ToString();
                break;
            case PdfNameId.Entry4:
                result = (arg is PdfObject) ? string.Format(PdfGlobals.cv, (arg as PdfObject).ID, 0) : "";
                break;
            case PdfNameId.Entry5:
                result = (arg is PdfObject) ? PdfGlobals.cw : "";
                break;
            case PdfNameId.Entry6:
                // The trailing "R" follows the number after zero trimming; "1.50" becomes "1.5 R".
                // The entry below does the same with " 0 R".
                result = (PdfHelper.rr(arg)) ? RemoveTrailingZeros(string.Format(mNumberInfo, "{0:F2}", Convert.ToDouble(arg))) + " R" : arg.ToString();
                break;
            case PdfNameId.Entry28:
                result = (PdfHelper.rr(arg)) ? RemoveTrailingZeros(string.Format(mNumberInfo, "{0:F2}", Convert.ToDouble(arg))) + " 0 R" : arg.ToString();
                break;
            case PdfNameId.Entry7:
                result = (arg is byte[]) ? string.Format(PdfGlobals.cx, (arg as byte[]).Length) : "";
                break;
            case PdfNameId.Entry8:
                result = (arg is byte[]) ? PdfGlobals.cz : "";
                break;
            case PdfNameId.Entry9:
                if (arg is PdfPageCollection)
                {
                    foreach (PdfPage page in (arg as PdfPageCollection))
                        result += string.Format(PdfGlobals.ct, page.ID);

                    v = result.TrimEnd(new char[] { '\r', '\n' });
                    result = string.Format(PdfGlobals.cm, v, (arg as PdfPageCollection).Count);
                }
                break;
            case PdfNameId.Entry10:
                // The cast runs before the type check below, so a non-page argument throws
                // NullReferenceException rather than returning an empty string.
                RectangleF pageRect = new RectangleF(0f, 0f, (arg as PdfPage).MarginBounds.Width, (arg as PdfPage).MarginBounds.Height);
                result = (arg is PdfPage) ? string.Format(this, PdfGlobals.co, (arg as PdfPage).ID, pageRect, arg as PdfPage, pageRect) : "";
                break;
            case PdfNameId.Entry11:
                if (arg is RectangleF)
                {
                    RectangleF rect = (RectangleF)arg;
                    result = string.Format(this, PdfGlobals.cq, rect.X, rect.Y, rect.Width, rect.Height);
                }
                break;
            case PdfNameId.Entry12:
                if (arg == null)
                    result = "0.00 w";
                else if (arg is Pen)
                {
                    Pen p = arg as Pen;
                    // A zero-width pen is written as width 1, and a null pen as "0.00 w".
                    float width = p.Width == 0 ? 1f : p.Width;
                    result = string.Format(this, "{0:F2} w", width);
                }
                break;
            case PdfNameId.Entry13:
                if (arg != null && arg is Pen)
                    result = PdfHelper.ti(PdfHelper.tj(arg as Pen), true);
                break;
            case PdfNameId.Entry14:
                if (arg != null && arg is Brush)
                    result = PdfHelper.ti(PdfHelper.tn(arg as Brush), false);
                break;
            case PdfNameId.Entry15:
            case PdfNameId.Entry16:
                // Entry16 selects the stroke form and Entry15 the fill form.
                result = (arg is Color) ? PdfHelper.ti((Color)arg, (int)pdfOperator == PdfNameId.Entry16) : "";
                break;
            case PdfNameId.Entry17:
                // The size value is the last issued object number plus one, which counts object 0.
                result = (arg is PdfDocumentWriter) ? string.Format(PdfGlobals.cp,
                    (arg as PdfDocumentWriter).context.CurrentCounter() + 1,
                    (arg as PdfDocumentWriter).XrefPosition) : "";
                break;
            case PdfNameId.Entry18:
                if (arg is PdfDocumentWriter)
                {
                    PdfObject entry = null;
                    int count = (arg as PdfDocumentWriter).context.CurrentCounter();
                    // The entry count likewise includes object 0. The loop runs from 0 through the
                    // last number, and numbers missing from the writer are written with offset 0
                    // and the other status keyword.
                    result += string.Format(PdfGlobals.cr, count + 1);
                    for (int i = 0; i <= count; i++)
                    {
                        entry = (arg as PdfDocumentWriter)[i];
                        result += string.Format(PdfGlobals.cs, entry == null ? 0L : entry.Offset, 0,
                            entry == null ? StringDecoder.aad(21015) : StringDecoder.aad(21498));
                    }
                }
                break;
            case PdfNameId.Entry19:
                // Throws NullReferenceException when arg is not a PdfDocumentWriter.
                result = string.Format(PdfGlobals.cl, (arg as PdfDocumentWriter).IsSinglePage ? StringDecoder.aad(21061) : StringDecoder.aad(21013));
                break;
            case PdfNameId.Entry20:
                if (arg is PdfPage)
                {
                    // Only content-producing object types are listed; resources such as fonts and
                    // images are excluded.
                    foreach (PdfObject pObj in (arg as PdfPage).Objects)
                        if (pObj.ObjectType == PdfObjectTypeEnum.Path ||
                            pObj.ObjectType == PdfObjectTypeEnum.Text ||
                            pObj.ObjectType == PdfObjectTypeEnum.ImageHolder ||
                            pObj.ObjectType == PdfObjectTypeEnum.Operator)
                            result += string.Format(PdfGlobals.ct, pObj.ID);
                    // Trailing line breaks are trimmed and one CRLF is wrapped around the result,
                    // so an empty page yields "\r\n\r\n".
                    result = "\r\n" + result.TrimEnd(new char[] { '\r', '\n' }) + "\r\n";
                }
                break;
            case PdfNameId.Entry21:
                if (arg is Matrix)
                    result = PdfHelper.th(arg as Matrix, this);
                break;
            case PdfNameId.Entry22:
                if (arg is PdfPage)
                {
                    foreach (PdfObject pm in (arg as PdfPage).Objects)
                    {
                        if (pm.ObjectType == PdfObjectTypeEnum.Pattern)
                            result += string.Format(PdfGlobals.cu, pm.Name, pm.ID);
                    }
                    // The /Shading header appears only when at least one pattern exists, so an
                    // empty resource category is omitted.
                    if (result != "")
                        result = "\r\n/Shading " + result.TrimEnd(new char[] { '\r', '\n' }) + "\r\n";
                }
                break;
            case PdfNameId.Entry23:
                if (arg is PdfPage)
                {
                    foreach (PdfObject font in (arg as PdfPage).Objects)
                    {
                        if (font.ObjectType == PdfObjectTypeEnum.Font)
                            result += string.Format(PdfGlobals.cu, font.Name, font.ID);
                    }
                    if (result != "")
                        result = "\r\n/Font " + result.TrimEnd(new char[] { '\r', '\n' }) + "\r\n";
                }
                break;
            case PdfNameId.Entry24:
                if (arg is int[])
                {
                    StringBuilder sb = new StringBuilder();
                    // Each ID is followed by " 0 R " on its own line, and the final space is
                    // trimmed afterwards.
                    Array.ForEach<int>(arg as int[], delegate (int id_) { sb.AppendFormat("\r\n" + "{0} 0 R ", id_); });
                    result = sb.ToString();
                    if (result != "")
                        result = "\r\n" + result.TrimEnd(new char[] { ' ' }) + "\r\n";
                }
                break;
            case PdfNameId.Entry25:
                if (arg is PdfPage)
                {
                    foreach (PdfObject image in (arg as PdfPage).Objects)
                    {
                        if (image.ObjectType == PdfObjectTypeEnum.Image)
                            result += string.Format(PdfGlobals.cu, image.Name, image.ID);
                    }
                    if (result != "")
                        result = "\r\n/XObject " + result.TrimEnd(new char[] { '\r', '\n' }) + "\r\n";
                }
                break;
            case PdfNameId.Entry26:
                if (arg is PdfPage)
                    result = PdfHelper.rx(arg as PdfPage, PdfGlobals.cu, PdfGlobals.du, PdfObjectTypeEnum.GraphicsState);
                break;
            case PdfNameId.Entry27:
                if (arg is PdfPage)
                    result = PdfHelper.rx(arg as PdfPage, StringDecoder.aad(25906), PdfGlobals.dv, PdfObjectTypeEnum.Hyperlink);
                break;
            case PdfNameId.Entry29:
                string hex = "";
                long length = 0L;
                if (arg is byte[])
                {
                    // BitConverter joins bytes with "-"; removing it gives two hex digits per
                    // byte, so the length is double the byte count. An empty or non-array argument
                    // gives a length of 0.
                    hex = BitConverter.ToString(arg as byte[]);
                    hex = hex.Replace("-", "");
                    length = hex.Length;
                }
                result = string.Format(PdfGlobals.da, length, hex);
                break;
            case PdfNameId.Entry30:
                result = string.Empty;
                if (arg is byte[])
                {
                    // The reported length is that of the hex text, twice the byte count of the
                    // processed array.
                    string str = BitConverter.ToString(PdfHelper.vs(arg as byte[])).Replace("-", "");
                    result = string.Format(PdfGlobals.es, StringDecoder.aad(25775), str.Length, str);
                }
                break;
            default:
                result = ObjectToString(format, arg, formatProvider);
                break;
        }
        return result;
    }
}

/// <summary>
/// Represents a link annotation placed over a text or path object.
/// </summary>
class HyperlinkObject : PdfObject
{
    private const string PagePrefix = "page://";
    private readonly PdfObject mTarget;
    private string mContent = "";
    private readonly string mUrl = "";
    private readonly RectangleF mBounds = RectangleF.Empty;
    private readonly RectangleF mPageBounds = RectangleF.Empty;

    /// <summary>
    /// Only text and path targets are accepted; they supply the bounds. Any other type throws
    /// ArgumentException.
    /// </summary>
    public HyperlinkObject(PdfObject target, string url)
        : base(PdfObjectTypeEnum.Hyperlink, target.Page)
    {
        mTarget = target;
        mUrl = url;
        if (target is TextObject)
            mBounds = (target as TextObject).layoutRect;
        else if (target is PathGraphic)
            mBounds = (target as PathGraphic).PathBounds;
        else
            throw new ArgumentException(string.Format(StringDecoder.aad(17058), target.GetType().ToString()));

        // Only two opposite corners are mapped, so under rotation the rectangle built from them
        // can be skewed or inverted.
        PointF[] corners = new PointF[] { new PointF(mBounds.Left, mBounds.Top), new PointF(mBounds.Right, mBounds.Bottom) };
        using (Matrix transform = PdfGlobals.et.Transform)
            transform.TransformPoints(corners);
        PdfGlobals.eq.TransformPoints(corners);
        mPageBounds = RectangleF.FromLTRB(corners[0].X, corners[0].Y, corners[1].X, corners[1].Y);
    }

    /// <inheritdoc/>
    public override byte[] GetContent()
    {
        // The text is built once and cached; later calls reuse it even if pages change.
        if (string.IsNullOrEmpty(mContent))
        {
            mContent = mUrl.StartsWith(StringDecoder.aad(19839)) ?
                string.Format(PdfGlobals.es, PdfGlobals.eb, mPageBounds.Left, mPageBounds.Top, mPageBounds.Right, mPageBounds.Bottom, document.pages[GetPageIndex(mUrl)].ID) :
                string.Format(PdfGlobals.es, PdfGlobals.ea, mPageBounds.Left, mPageBounds.Top, mPageBounds.Right, mPageBounds.Bottom, mUrl, 0);
        }
        byte[] content = PdfHelper.rw(new object[] { mContent });
        return PdfHelper.rw(new object[] { content });
    }

    private int GetPageIndex(string url)
    {
        int index;
        // Non-numeric page links fall back to the first page, and numbers past the end are clamped
        // to the last page. A negative number passes through and indexes out of range.
        if (int.TryParse(url.Remove(0, StringDecoder.aad(19475).Length), out index))
        {
            index = Math.Max(0, Math.Min(index, document.pages.Count - 1));
            return index;
        }
        return 0;
    }
}

/// <summary>
/// Represents an image XObject, optionally accompanied by a soft mask image.
/// </summary>
class ImageObject : PdfObject
{
    public readonly Image image;
    public readonly ImageObject maskImage;
    public readonly RectangleF bounds = RectangleF.Empty;
    private readonly byte[] mMaskBytes;
    private bool mIsOpaque;
    private bool mIsMask;

    /// <summary>
    /// The bytes of the image mask.
    /// </summary>
    public byte[] MaskBytes
    {
        get { return mMaskBytes; }
    }

    /// <summary>
    /// Gets or sets whether this object is the mask of another image.
    /// </summary>
    public bool IsMask
    {
        get { return mIsMask; }
        set { mIsMask = value; }
    }

    /// <summary>
    /// Gets whether this image has a mask image.
    /// </summary>
    public bool IsMasked
    {
        get { return maskImage != null; }
    }

    public ImageObject(Image image, RectangleF bounds, PdfPage page)
        : this(image, bounds, page, false)
    {
    }

    public ImageObject(Image image, RectangleF bounds, PdfPage page, bool isMask)
        : base(PdfObjectTypeEnum.Image, page)
    {
        // The clone is released and replaced below for non-mask images, so it is kept only for masks.
        this.image = image.Clone() as Image;
        this.bounds = bounds;
        if (!isMask)
        {
            this.image.Dispose();
            this.image = PdfHelper.tx(image, this.bounds, PdfGlobals.et.Graphics.Graphics, PdfGlobals.et.UnitScale);
            if (!PdfGlobals.ee)
            {
                // Computes opacity and mask bytes; a non-opaque image gets a companion mask image
                // added to the same page.
                mMaskBytes = PdfHelper.uc(this.image, ref mIsOpaque);
                if (!mIsOpaque)
                {
                    // The mask object is created after this object, so it always has a higher
                    // object number than its image.
                    maskImage = new ImageObject(this.image, bounds, page, true);
                    page.AddObject(maskImage);
                    return;
                }
            }
        }
        else
        {
            IsMask = isMask;
            mMaskBytes = PdfHelper.uc(this.image, ref mIsOpaque);
        }
    }

    /// <inheritdoc/>
    public override byte[] GetContent()
    {
        // The mask's data comes from the bytes captured at construction; ordinary images are
        // encoded at write time.
        byte[] data = PdfGlobals.ee ? PdfHelper.tp(image, IsMask) : IsMask ? mMaskBytes : PdfHelper.uk(image, IsMask);
        string header = string.Format(PdfGlobals.dr, image.Width, image.Height, Name, data.Length,
            IsMask ? StringDecoder.aad(19612) : StringDecoder.aad(19490),
            PdfGlobals.ee ? StringDecoder.aad(20234) : IsMasked ? string.Format(StringDecoder.aad(19701), maskImage.ID) : "",
            PdfGlobals.ee ? StringDecoder.aad(20252) : "");
        return PdfHelper.rw(new object[] { header, StringDecoder.aad(20279), data, StringDecoder.aad(20469) });
    }
}

/// <summary>
/// Draws an image XObject on a page at given bounds.
/// </summary>
class ImageHolderObject : PdfObject
{
    public readonly Image image;
    public readonly ImageObject imageObject;
    public readonly RectangleF bounds = RectangleF.Empty;
    public readonly RectangleF transformedBounds = RectangleF.Empty;
    public string drawCommand = "";

    /// <summary>
    /// Returns the image object for the specified image, reusing a cached one when enabled.
    /// </summary>
    public static ImageObject GetOrCreateImage(PdfPage page, Image image, RectangleF rect)
    {
        ImageAlign align = ImageAlign.Fit;
        RectangleF imageRect = RectangleF.Empty;
        ImageObject result = null;
        // When a finite clip is active, the rectangle is reduced to the clip bounds and stretched
        // rather than fitted.
        if (!PdfGlobals.et.Clip.IsInfinite(PdfGlobals.et.Graphics.Graphics))
        {
            rect.Intersect(PdfGlobals.et.ClipBounds);
            align = ImageAlign.Stretch;
        }
        imageRect = PdfHelper.ts(image, rect, align);
        if (PdfGlobals.et.ReuseImages)
        {
            // The cache keys by Image reference, so the same instance drawn twice on a page shares
            // one object; equal images in different instances do not.
            if (page.TempCache.ContainsKey(image))
            {
                result = page.document.objects[(long)page.TempCache[image]] as ImageObject;
            }
            else
            {
                result = new ImageObject(image, imageRect, page);
                page.document.ActivePage.AddObject(result);
                page.TempCache.Add(image, result.ID);
            }
        }
        else
        {
            result = new ImageObject(image, imageRect, page);
            page.document.ActivePage.AddObject(result);
        }
        return result;
    }

    public ImageHolderObject(PdfPage page, Image image, RectangleF rect)
        : base(PdfObjectTypeEnum.ImageHolder, page)
    {
        ImageAlign align = ImageAlign.Stretch;
        this.image = image;
        bounds = rect;
        // Both branches use Stretch, so the clip test does not change the result here.
        if (!PdfGlobals.et.Clip.IsInfinite(PdfGlobals.et.Graphics.Graphics))
            align = ImageAlign.Stretch;
        transformedBounds = PdfHelper.ts(image, bounds, align);
        if (PdfGlobals.et.ReuseImages)
        {
            if (Page.TempCache.ContainsKey(image))
            {
                imageObject = document.objects[(long)Page.TempCache[image]] as ImageObject;
            }
            else
            {
                imageObject = new ImageObject(image, transformedBounds, page);
                document.ActivePage.AddObject(imageObject);
                Page.TempCache.Add(image, imageObject.ID);
            }
        }
        else
        {
            imageObject = new ImageObject(image, transformedBounds, page);
            document.ActivePage.AddObject(imageObject);
        }
        // Maps the unit square onto the bounds with a negative height, flipping the image to match
        // the PDF y axis.
        Matrix matrix = PdfGlobals.et.Transform.Clone();
        matrix.Translate(transformedBounds.Left, transformedBounds.Bottom);
        matrix.Scale(transformedBounds.Width, -1f * transformedBounds.Height);
        drawCommand = string.Format(PdfGlobals.es, PdfGlobals.ds, Page.PageTransform, matrix, imageObject.Name);
        matrix.Dispose();
    }

    /// <inheritdoc/>
    public override byte[] GetContent()
    {
        // The clip region is written before the draw command so it applies to the image.
        byte[] content = PdfHelper.rw(new object[] { Page.PageClipRegion, drawCommand });
        return PdfHelper.rw(new object[] {
            string.Format(document.context, StringDecoder.aad(19464), content),
            content,
            string.Format(document.context, StringDecoder.aad(19483), content) });
    }
}
