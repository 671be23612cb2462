/*
 * Provides helpers and per-thread state for PDF output: a font equality comparer, an
 * XML-serializable record of font character metrics, and a static holder of lookup strings,
 * drawing state and byte-escaping routines. Many PdfGlobals fields are ThreadStatic, so each
 * thread keeps its own graphics object, scale, clip bounds and matrices. EnsureInitialized sets a
 * thread's defaults once, and SetClipRegion calls it before building the page transform.
 * ScalePoint, ScaledOrigin and TransformPoints then read the ScaleFactor, OriginPoint and matrices
 * that SetClipRegion stored. The escape methods rewrite strings or bytes so that carriage returns,
 * parentheses and backslashes get an escaped form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO.Compression;
using IxvoTran.Pdf;
#pragma warning disable CS1591 

namespace IxvoTran.Pdf
{ 
    /// <summary>
    /// Compares fonts for hashed collections: equality is delegated to Font.Equals, and the hash is
    /// built from name, size, style and unit.
    /// </summary>
    public class FontComparer : IEqualityComparer<Font>
    {
        #region IEqualityComparer<Font> Members

        /// <summary>
        /// Two nulls are equal, exactly one null is unequal, and otherwise the result comes from
        /// Font.Equals.
        /// </summary>
        public bool Equals(Font? x, Font? y)
        {
            if((x is null))
            {
                if((y is null))
                {
                    return true;
                }
            }
            // Reached with both null only if the first block did not return, so here at most one
            // side is null, and any null means not equal.
            if((x is null || y is null))
            {
                return false;
            }
            return x.Equals(y);
        }

        public int GetHashCode(Font font)
        {
            if((font is null))
            {
                return 0;
            }
            // Uses the usual 17/23 multiply-and-add mix over four properties; in the default
            // unchecked context, integer overflow wraps instead of throwing. A null font hashes to
            // 0.
            int hash = 17;
            int n = 23;
            hash = hash * n + font.Name.GetHashCode();
            hash = hash * n + font.Size.GetHashCode();
            hash = hash * n + font.Style.GetHashCode();
            hash = hash * n + font.Unit.GetHashCode();
            return hash;
        }
        #endregion
    }

    /// <summary>
    /// Holds one font's character metrics in a form XmlSerializer can write: the name, first and
    /// last covered character codes, per-character widths, and average and maximum widths.
    /// </summary>
    public class FontRecord
    {
        /// <summary>
        /// A parameterless constructor is needed for XML deserialization; it keeps the field
        /// defaults, including LastChar 256 and null Widths.
        /// </summary>
        public FontRecord()
        {
        }

        /// <summary>
        /// Stores the given metrics as they are, with no range check between FirstChar, LastChar
        /// and the length of the widths array.
        /// </summary>
        public FontRecord(
            string NameOfFont,
            int FirstCharP,
            int LastCharP,
            int[] WidthsP,
            int AveCharWidthP,
            int MaxCharWidthP
            ) {
            // The widths array is stored by reference, so later changes to the caller's array show
            // through this record.
            FontName = NameOfFont;
            FirstChar = FirstCharP;
            LastChar = LastCharP;
            Widths = WidthsP;

            AveCharWidth = AveCharWidthP;
            MaxCharWidth = MaxCharWidthP;
        }

        /// <summary>
        /// Gets or sets the font name.
        /// </summary>
        [XmlAttribute("FontName")]
        public string FontName = string.Empty;

        /// <summary>
        /// Gets or sets the first character.
        /// </summary>
        [XmlAttribute("FirstChar")]
        public int FirstChar = 0;

        /// <summary>
        /// Gets or sets the last character.
        /// </summary>
        [XmlAttribute("LastChar")]
        public int LastChar = 256;
        /// <summary>
        /// Gets or sets the widths.
        /// </summary>
        [XmlArrayItem(Type = typeof(int))]
        public int[]? Widths = null;

        /// <summary>
        /// Gets or sets the average character width.
        /// </summary>
        [XmlAttribute("AveCharWidth")]
        public int AveCharWidth = 0;

        /// <summary>
        /// Gets or sets the max character width.
        /// </summary>
        [XmlAttribute("MaxCharWidth")]
        public int MaxCharWidth = 0;
    }
}

/// <summary>
/// Static holder for process-wide lookup strings and byte blocks, plus ThreadStatic drawing state
/// such as scale, bounds, matrices, the current graphics and resources.
/// </summary>
internal class PdfGlobals
{
    /// <summary>
    /// Each lookup string comes from StringDecoder.aad with an integer key when the type
    /// initializes; these fields are not ThreadStatic, so every thread shares them.
    /// </summary>
    public static string LookupText01 = StringDecoder.aad(17828);
    public static string LookupText02 = StringDecoder.aad(16566);
    public static string LookupText03 = StringDecoder.aad(16614);
    public static string LookupText04 = StringDecoder.aad(17219);
    public static string LookupText05 = StringDecoder.aad(16913);
    public static string LookupText06 = StringDecoder.aad(16973);
    public static string LookupText07 = StringDecoder.aad(17003);
    public static string LookupText08 = StringDecoder.aad(17013);
    public static string LookupText09 = StringDecoder.aad(17044);
    public static string LookupText10 = StringDecoder.aad(17085);
    public static string LookupText11 = StringDecoder.aad(17100);
    public static string LookupText12 = StringDecoder.aad(17118);
    public static string LookupText13 = StringDecoder.aad(17125);
    public static string LookupText14 = StringDecoder.aad(19719);
    public static string LookupText15 = StringDecoder.aad(19748);
    public static string LookupText16 = StringDecoder.aad(19766);
    public static string LookupText17 = StringDecoder.aad(19847);
    public static string LookupText18 = StringDecoder.aad(19496);
    public static string LookupText19 = StringDecoder.aad(19628);
    public static string LookupText20 = StringDecoder.aad(20284);
    public static string LookupText21 = StringDecoder.aad(19975);
    public static string LookupText22 = StringDecoder.aad(20188);
    public static string LookupText23 = StringDecoder.aad(18778);
    public static string LookupText24 = StringDecoder.aad(21661);
    public static string LookupText25 = StringDecoder.aad(21750);
    public static string LookupText26 = StringDecoder.aad(22363);
    public static string LookupText27 = StringDecoder.aad(22376);
    public static string LookupText28 = StringDecoder.aad(22024);
    public static string LookupText29 = StringDecoder.aad(22271);
    public static string LookupText30 = StringDecoder.aad(20835);
    public static string LookupText31 = StringDecoder.aad(20573);
    public static string LookupText32 = StringDecoder.aad(20667);
    public static string LookupText33 = StringDecoder.aad(21320);
    public static string LookupText34 = StringDecoder.aad(23752);
    public static string LookupText35 = StringDecoder.aad(23789);
    public static string LookupText36 = StringDecoder.aad(24333);
    public static string LookupText37 = StringDecoder.aad(24401);
    public static string LookupText38 = StringDecoder.aad(24456);
    public static string LookupText39 = StringDecoder.aad(24468);
    public static string LookupText40 = StringDecoder.aad(24131);

    /// <summary>
    /// Built once by the static constructor and shared by all threads, unlike the ThreadStatic
    /// fields below.
    /// </summary>
    public static byte[]? PreambleBytes = null;
    public static byte[]? TrailerBytes = null;

    /// <summary>
    /// ThreadStatic field initializers run only on the thread that initializes the type; on other
    /// threads such fields start at their type defaults (false, 0, null, Empty) until code assigns
    /// them.
    /// </summary>
    [ThreadStatic]
    public static bool IsBatchActive = false;

    public static bool UseDefaultScale = true;

    [ThreadStatic]
    internal static bool IsClipping = false;

    [ThreadStatic]
    public static RectangleF PageBounds = RectangleF.Empty;

    [ThreadStatic]
    public static RectangleF ClipBounds = RectangleF.Empty;

    [ThreadStatic]
    public static RectangleF BoundsBackup = RectangleF.Empty;

    [ThreadStatic]
    public static PointF OriginPoint = PointF.Empty;

    /// <summary>
    /// On threads other than the initializing one this starts as null, which is why
    /// EnsureInitialized sets it again.
    /// </summary>
    [ThreadStatic]
    public static Encoding? TextEncoding = Encoding.ASCII;

    [ThreadStatic]
    public static int DefaultResolution = 100;

    [ThreadStatic]
    public static long BufferSize = 32;

    [ThreadStatic]
    public static float ScaleFactor = 1;

    [ThreadStatic]
    public static Matrix? ScaleMatrix = null;

    [ThreadStatic]
    public static Matrix? TransformMatrix = null;

    [ThreadStatic]
    public static Matrix? ExtraMatrix = null;

    [ThreadStatic]
    public static PdfFormatProvider? CurrentResources = null;

    [ThreadStatic]
    public static PdfGraphics? Graphics = null;

    [ThreadStatic]
    public static Encoding? FallbackEncoding = null;

    [ThreadStatic]
    public static bool IsInitialized = true;

    [ThreadStatic]
    public static Func<string, bool>? NameFilter = null;

    [ThreadStatic]
    public static bool IsPageStarted = false;

    [ThreadStatic]
    internal static string? ResourcePath;

    [ThreadStatic]
    internal static List<int>? EscapePositions;

    /// <summary>
    /// Per-thread flag for EnsureInitialized, so its setup runs once on each thread, not once per
    /// process.
    /// </summary>
    [ThreadStatic]
    private static bool posteval = false;

    /// <summary>
    /// Runs once per type, so the two shared byte blocks are built a single time from the mixed
    /// string and byte parts passed to PdfHelper.rw.
    /// </summary>
    static PdfGlobals()
    {
        PreambleBytes = PdfHelper.rw(new object[] { StringDecoder.aad(24256), new byte[] { 200, 201, 202, 203 }, StringDecoder.aad(24268) });
        TrailerBytes = PdfHelper.rw(new object[] { StringDecoder.aad(24291) });
    }

    /// <summary>
    /// Replaces carriage returns, spaces, parentheses and backslashes in a string with their escaped form.
    /// </summary>
    public static string EscapeSpecialChars(string text)
    {
        // Each byte is turned into its one-character string and every occurrence is replaced with
        // a formatted form of the byte value, one byte kind per pass.
        byte[] special = new byte[] { 13, 32, 40, 41, 92 };
        string result = text;
        for (int i = 0; i < special.Length; i++)
        {
            string character = Encoding.ASCII.GetString(new byte[] { special[i] });
            result = result.Replace(character, string.Format(StringDecoder.aad(24302), special[i]));
        }
        return result;
    }

    /// <summary>
    /// Escapes carriage returns, parentheses and backslashes in a byte sequence.
    /// </summary>
    public static byte[] EscapeBytes(byte[] data, Encoding encoding)
    {
        byte[] special = new byte[] { 13, 40, 41, 92 };
        // Capacity of twice the input length allows for growth from escapes; the list holds boxed
        // bytes, so ToArray(typeof(byte)) can unbox them at the end.
        ArrayList output = new ArrayList(data.Length * 2);
        foreach (byte value in data)
        {
            // BinarySearch is only correct because the special array is sorted ascending; adding a
            // value out of order would make lookups miss. Empty input gives an empty array.
            if (Array.BinarySearch(special, value) >= 0)
            {
                // The escaped text is encoded with the caller's encoding, so one input byte can
                // become several output bytes.
                string escaped = string.Format(StringDecoder.aad(22799), value);
                output.AddRange(encoding.GetBytes(escaped));
            }
            else
            {
                output.Add(value);
            }
        }
        output.TrimToSize();
        return (byte[])output.ToArray(typeof(byte));
    }

    /// <summary>
    /// Inserts a backslash before backslashes, carriage returns and unbalanced parentheses.
    /// Carriage returns are replaced with 'r'.
    /// </summary>
    public static byte[] EscapeUnbalancedBytes(byte[] data)
    {
        // Collects the indexes in the original data where a backslash must be inserted; the stack
        // tracks indexes of '(' that are still unmatched.
        ArrayList positions = new ArrayList();
        Stack openParentheses = new Stack();
        for (int i = 0; i < data.Length; i++)
        {
            switch (data[i])
            {
                // Every backslash is escaped, so it is doubled in the output.
                case 92:
                    positions.Add(i);
                    break;
                case 13:
                    positions.Add(i);
                    // The carriage return is overwritten in the caller's array with 'r'; the
                    // backslash inserted later makes it the two-byte sequence backslash r.
                    data[i] = 114;
                    break;
                case 40:
                    openParentheses.Push(i);
                    break;
                // A ')' closes the most recent open '('; with nothing open it is unbalanced and
                // gets escaped.
                case 41:
                    if (openParentheses.Count > 0)
                        openParentheses.Pop();
                    else
                        positions.Add(i);
                    break;
            }
        }
        // Any '(' still on the stack never found a match, so those indexes are escaped too.
        if (openParentheses.Count > 0)
        {
            positions.AddRange(openParentheses.ToArray());
        }
        // When nothing needs escaping, the same array instance is returned rather than a copy.
        if (positions.Count == 0)
        {
            return data;
        }

        // Positions must be ascending because each insert shifts every later byte one place right.
        positions.Sort();
        ArrayList result = new ArrayList(data.Length + positions.Count);
        result.AddRange(data);
        for (int offset = 0; offset < positions.Count; offset++)
        {
            // Adding the count of earlier inserts corrects for that shift. Example: for ")a(" the
            // positions are 0 and 2; inserting at 0+0 gives "\)a(" and at 2+1 gives "\)a\(".
            int index = (int)positions[offset]! + offset;
            result.Insert(index, (byte)92);
        }
        return (byte[])result.ToArray(typeof(byte));
    }

    /// <summary>
    /// Gets the unit scale value.
    /// </summary>
    public static float UnitScale => Graphics?.UnitScale ?? 1;

    /// <summary>
    /// Gets the user scale value.
    /// </summary>
    public static float UserScale => Graphics?.UserScale ?? 1;

    /// <summary>
    /// Gets the overall scale value.
    /// </summary>
    public static float OverallScale => Graphics?.OverallScale ?? 1;

    /// <summary>
    /// Gets the scaled origin.
    /// </summary>
    public static PointF ScaledOrigin => ScalePoint(OriginPoint);

    /// <summary>
    /// Gets the rotation angle.
    /// </summary>
    public static float RotationAngle => Graphics?.RotationAngle??0;

    /// <summary>
    /// Returns the size of the specified page measured in points (1/72").
    /// </summary>
    /// <param name="pageSize">The page size.</param>
    /// <param name="pageOrientation">The page orientation.</param>
    /// <returns>A SizeF value, containing the size of the specified page.</returns>
    public static SizeF GetPageSize(PageSize pageSize, PageOrientation pageOrientation)
    {
        // Looks up portrait dimensions in PageSizes; any value not listed falls back to A4.
        SizeF result;
        switch(pageSize)
        {
            case PageSize.Letter:
                result = PageSizes.Letter;
                break;
            case PageSize.Note:
                result = PageSizes.Note;
                break;
            case PageSize.Legal:
                result = PageSizes.Legal;
                break;
            case PageSize.A0:
                result = PageSizes.A0;
                break;
            case PageSize.A1:
                result = PageSizes.A1;
                break;
            case PageSize.A2:
                result = PageSizes.A2;
                break;
            case PageSize.A3:
                result = PageSizes.A3;
                break;
            case PageSize.A4:
                result = PageSizes.A4;
                break;
            case PageSize.A5:
                result = PageSizes.A5;
                break;
            case PageSize.A6:
                result = PageSizes.A6;
                break;
            case PageSize.B0:
                result = PageSizes.B0;
                break;
            case PageSize.B1:
                result = PageSizes.B1;
                break;
            case PageSize.B2:
                result = PageSizes.B2;
                break;
            case PageSize.B3:
                result = PageSizes.B3;
                break;
            case PageSize.B4:
                result = PageSizes.B4;
                break;
            case PageSize.B5:
                result = PageSizes.B5;
                break;
            default:
                result = PageSizes.A4;
                break;
        }
        // Landscape swaps width and height, so a W×H portrait size is returned as H×W.
        if(pageOrientation == PageOrientation.Landscape)
        {
            result = new SizeF(result.Height, result.Width);
        }
        return result;
    }

    internal static void EnsureInitialized()
    {
        // Assigns the per-thread defaults that ThreadStatic initializers gave only the
        // initializing thread, plus a fresh EscapePositions list.
        if(!posteval)
        {
            ResourcePath = StringDecoder.aad(23003);
            // Assembly.Location can be empty, for example when an assembly is loaded from bytes;
            // then the decoded relative value is kept as is.
            string location = System.Reflection.Assembly.GetExecutingAssembly().Location;
            if(!System.String.IsNullOrEmpty(location))
            {
                ResourcePath = System.IO.Path.GetDirectoryName(location) + System.IO.Path.DirectorySeparatorChar + ResourcePath;
            }
            IsInitialized = true;
            TextEncoding = Encoding.ASCII;
            DefaultResolution = 100;
            BufferSize = 32;
            ScaleFactor = 1;

            EscapePositions = new List<int>();
            posteval = true;
        }
    }

    /// <summary>
    /// Sets the clipping bounds and scale and rebuilds the page transformation.
    /// </summary>
    /// <param name="bounds">The clipping bounds.</param>
    /// <param name="scale">The scale factor.</param>
    public static void SetClipRegion(RectangleF bounds, float scale)
    {
        // Called first so per-thread defaults exist before ScaleFactor and the matrices are
        // replaced below.
        EnsureInitialized();
        ScaleFactor = scale;
        ClipBounds = bounds;
        // The origin sits at the bottom edge of the clip area; with the negative y scale below,
        // downward y values become upward ones.
        OriginPoint = new PointF(0, ClipBounds.Height);
        ScaleMatrix = new Matrix(scale, 0, 0, scale, 0, 0);
        TransformMatrix = new Matrix();
        // Matrix.Translate and Scale prepend by default, so a point gets the scale first, then the
        // margins, then the bounds offset, then the origin. Example with no Graphics, bounds at
        // (10,20) with height 500 and scale 2: point (5,5) becomes (10,-10), then (0,10), then
        // (0,510).
        TransformMatrix.Translate(OriginPoint.X, OriginPoint.Y);
        TransformMatrix.Translate(-bounds.Left, bounds.Top);
        if (Graphics != null)
        {
            TransformMatrix.Translate(Graphics.MarginLeft, Graphics.MarginTop);
        }
        // Margins are added only when a graphics object exists on this thread; otherwise the
        // transform uses bounds, origin and scale alone.
        TransformMatrix.Scale(ScaleFactor, -ScaleFactor);
    }

    /// <summary>
    /// Multiplies both coordinates of a point by the current scale factor.
    /// </summary>
    public static PointF ScalePoint(PointF point)
    {
        // Multiplies by ScaleFactor; with an origin of (0,500) and a scale of 2, ScaledOrigin
        // yields (0,1000).
        return new PointF(point.X * ScaleFactor, point.Y * ScaleFactor);
    }

    /// <summary>
    /// Applies the extra and the page transformation to the given points in place.
    /// </summary>
    public static PointF[] TransformPoints(PointF[] points)
    {
        // The array is changed in place and also returned; ExtraMatrix applies before the page
        // transform, which matters because matrix products don't commute, and a null matrix is
        // skipped.
        ExtraMatrix?.TransformPoints(points);
        TransformMatrix?.TransformPoints(points);
        return points;
    }
}

#pragma warning restore CS1591
