/*
 * Supports PDF document generation. A resolver loads an assembly held as a manifest resource, and
 * StringTable supplies interned strings from a length-prefixed resource blob. PdfGlobals keeps
 * per-thread page geometry, transform matrices and output templates. CompositeFont, its descriptor
 * and CMapObject produce the font dictionaries for multi-byte encodings. DocumentBuilder owns the
 * page and object collections, caches embedded fonts by content hash, and writes the header, root
 * objects, pages, fonts and trailer in a fixed order. Its constructor sets
 * PdfGlobals.FormatContext before calling Reset, which reads that context's Scale.
 */
#define TRACE
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using IxvoTran.Drawing;
using IxvoTran.Pdf;

namespace A
{
    /// <summary>
    /// Resolves assembly and resource requests from an assembly stored as a manifest resource of
    /// the executing assembly. All setup happens in the static constructor.
    /// </summary>
    [SecuritySafeCritical]
    internal class EmbeddedAssemblyResolver
    {
        public EmbeddedAssemblyResolver()
        {
        }

        /// <summary>
        /// Both handlers are registered before Assembly.Load runs, because loading the derived name
        /// fails normal probing and reaches OnAssemblyResolve. During that load embeddedAssembly is
        /// still null, so OnResourceResolve answers null until the assignment completes.
        /// </summary>
        static EmbeddedAssemblyResolver()
        {
            AppDomain.CurrentDomain.ResourceResolve += EmbeddedAssemblyResolver.OnResourceResolve;
            AppDomain.CurrentDomain.AssemblyResolve += EmbeddedAssemblyResolver.OnAssemblyResolve;
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string text = EmbeddedAssemblyResolver.GetResourceName(executingAssembly);
            EmbeddedAssemblyResolver.embeddedAssembly = Assembly.Load(text);
        }

        /// <summary>
        /// Empty on purpose: any call is a first static access, which runs the static constructor
        /// and so installs the handlers.
        /// </summary>
        internal static void Initialize()
        {
        }

        /// <summary>
        /// Handles every failed assembly load in the AppDomain but only answers names starting with
        /// the derived resource name. It passes that resource's stream, with 97, to GOQ.QQ and
        /// loads the returned bytes as an assembly. Every other name gets null, so the runtime
        /// keeps its usual failure.
        /// </summary>
        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string text = EmbeddedAssemblyResolver.GetResourceName(executingAssembly);
            // A prefix test, so a full display name such as the resource name followed by version
            // details still matches.
            if (args.Name.StartsWith(text))
            {
                byte[] array = GOQ.QQ(97L, executingAssembly.GetManifestResourceStream(text));
                return Assembly.Load(array);
            }
            return null;
        }

        private static string GetResourceName(Assembly assembly)
        {
            string text = assembly.FullName;
            int num = text.IndexOf(',');
            if (num >= 0)
            {
                text = text.Substring(0, num);
            }
            text += '&';
            return text;
        }

        /// <summary>
        /// Returns the embedded assembly only when one of its manifest resource names equals the
        /// requested name exactly. Otherwise it returns null, which leaves the request unresolved.
        /// When embeddedAssembly is null the final return also yields null.
        /// </summary>
        private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
        {
            if (EmbeddedAssemblyResolver.embeddedAssembly != null)
            {
                foreach (string text in EmbeddedAssemblyResolver.embeddedAssembly.GetManifestResourceNames())
                {
                    if (text == args.Name)
                    {
                        return EmbeddedAssemblyResolver.embeddedAssembly;
                    }
                }
                return null;
            }
            return EmbeddedAssemblyResolver.embeddedAssembly;
        }

        /// <summary>
        /// Set once by the static constructor and read by OnResourceResolve.
        /// </summary>
        private static readonly Assembly embeddedAssembly;
    }

    /// <summary>
    /// Holds one resource blob of length-prefixed UTF-16 strings. Callers address each string by
    /// its byte offset.
    /// </summary>
    [SecuritySafeCritical]
    internal class StringTable
    {
        public StringTable()
        {
        }

        /// <summary>
        /// Loads the blob on first use of the class. The resource name comes from a Base64 literal
        /// decoded as UTF-8. The stream is passed with 97 to GOQ.QQ, and the returned bytes become
        /// Data.
        /// </summary>
        static StringTable()
        {
            if (StringTable.Data == null)
            {
                string text = "TWluZEZ1c2lvbi5QZGYk";
                byte[] array = Convert.FromBase64String(text);
                text = Encoding.UTF8.GetString(array, 0, array.Length);
                Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(text);
                StringTable.Data = GOQ.QQ(97L, manifestResourceStream);
            }
        }

        /// <summary>
        /// Reads a variable-size length prefix at offset, then decodes that many bytes as UTF-16.
        /// With the top bit clear, one byte is the length: 0x05 gives 5 bytes and the text starts
        /// at offset+1. With bits 10, two bytes form a 14-bit length: 0x81 0x20 gives 0x120 = 288
        /// bytes from offset+2. With bits 11, four bytes form a 30-bit length. The length counts
        /// bytes, so 288 bytes give 144 chars.
        /// </summary>
        internal static string Get(int offset)
        {
            int length;
            if ((StringTable.Data[offset] & 128) == 0)
            {
                length = (int)StringTable.Data[offset];
                offset++;
            }
            else if ((StringTable.Data[offset] & 64) == 0)
            {
                // -129 is ~0x80, which clears only the marker bit before shifting.
                length = ((int)StringTable.Data[offset] & -129) << 8;
                length |= (int)StringTable.Data[offset + 1];
                offset += 2;
            }
            else
            {
                // -193 is ~0xC0, which clears both marker bits of the four-byte form.
                length = ((int)StringTable.Data[offset] & -193) << 24;
                length |= (int)StringTable.Data[offset + 1] << 16;
                length |= (int)StringTable.Data[offset + 2] << 8;
                length |= (int)StringTable.Data[offset + 3];
                offset += 4;
            }
            // A zero length returns the empty string without decoding.
            if (length < 1)
            {
                return string.Empty;
            }
            string @string = Encoding.Unicode.GetString(StringTable.Data, offset, length);
            // Interning makes every call for the same offset return one shared instance.
            return string.Intern(@string);
        }

        internal static readonly byte[] Data;
    }

    /// <summary>
    /// Per-thread state and helpers shared by the PDF writer: escaping, page sizes, scale values
    /// read from the active PdfGraphics, and the page transform. Most fields are [ThreadStatic], so
    /// each thread that builds a document sees its own values.
    /// </summary>
    internal class PdfGlobals
    {
        public PdfGlobals()
        {
        }

        /// <summary>
        /// Replaces each of the five listed byte values with the StringTable.Get(1348) format
        /// applied to that value. Each pass runs over the previous pass's output, so text inserted
        /// for an earlier value is scanned again by later passes. The order of the array therefore
        /// matters.
        /// </summary>
        public static string EscapeString(string value)
        {
            byte[] array = new byte[]
            {
                13,
                32,
                40,
                41,
                92
            };
            string result = value;
            for (int i = 0; i < array.Length; i++)
            {
                result = result.Replace(Encoding.ASCII.GetString(new byte[] { array[i] }), string.Format(StringTable.Get(1348), array[i]));
            }
            return result;
        }

        /// <summary>
        /// Byte-level counterpart of EscapeString without value 32. Each matching byte is replaced
        /// by the formatted text encoded with the given encoding, and every other byte is copied as
        /// is.
        /// </summary>
        public static byte[] EscapeBytes(byte[] data, Encoding encoding)
        {
            // Array.BinarySearch needs ascending order, so any value added here must keep the
            // array sorted.
            byte[] array = new byte[]
            {
                13,
                40,
                41,
                92
            };
            // Capacity is only a starting size; the list grows as needed if replacements expand
            // past twice the input.
            ArrayList arrayList = new ArrayList(data.Length * 2);
            for (int i = 0; i < data.Length; i++)
            {
                if (Array.BinarySearch<byte>(array, data[i]) >= 0)
                {
                    string @string = string.Format(StringTable.Get(1348), data[i]);
                    arrayList.AddRange(encoding.GetBytes(@string));
                }
                else
                {
                    arrayList.Add(data[i]);
                }
            }
            arrayList.TrimToSize();
            return (byte[])arrayList.ToArray(typeof(byte));
        }

        /// <summary>
        /// Puts byte 92 before every byte that needs it, keeping balanced 40/41 pairs unmarked. A
        /// 13 is rewritten in place to 114 and marked, and a 92 is always marked. A 41 with no open
        /// 40 is marked, and any 40 still open at the end is marked. Example: [40,65,92] marks
        /// index 2, then the leftover 0, sorted to [0,2], giving [92,40,65,92,92]. The caller's
        /// array is changed in place, and it is returned unchanged when nothing is marked.
        /// </summary>
        public static byte[] EscapeLiteral(byte[] data)
        {
            ArrayList arrayList = new ArrayList();
            Stack stack = new Stack();
            for (int i = 0; i < data.Length; i++)
            {
                byte b = data[i];
                switch (b)
                {
                    case 13:
                        arrayList.Add(i);
                        data[i] = 114;
                        break;
                    case 40:
                        // The stack holds indices of open 40 bytes, so a later 41 pairs with the
                        // nearest one.
                        stack.Push(i);
                        break;
                    case 41:
                        if (stack.Count > 0)
                        {
                            stack.Pop();
                        }
                        else
                        {
                            arrayList.Add(i);
                        }

                        break;
                    case 92:
                        arrayList.Add(i);
                        break;
                }
            }
            if (stack.Count > 0)
            {
                // Opening bytes never closed are escaped too, because without a partner they would
                // leave the sequence unbalanced.
                arrayList.AddRange(stack.ToArray());
            }
            if (arrayList.Count > 0)
            {
                // Sorting is required because the leftover stack indices are appended after the
                // loop's indices and can be smaller.
                arrayList.Sort();
                ArrayList arrayList2 = new ArrayList(data.Length + arrayList.Count);
                arrayList2.AddRange(data);
                for (int i = 0; i < arrayList.Count; i++)
                {
                    // Each earlier insertion shifts later bytes right by one, so the i-th marked
                    // index moves by i. For example, marks 0 and 2 go in at 0 and then at 3.
                    int index = (int)arrayList[i] + i;
                    arrayList2.Insert(index, (byte)92);
                }

                return (byte[])arrayList2.ToArray(typeof(byte));
            }
            else
            {
                return data;
            }
        }

        /// <summary>
        /// This and the following scale and rotation properties read the active PdfGraphics. With
        /// none, they fall back to 1 for scales and 0 for rotation.
        /// </summary>
        public static float UnitScale
        {
            get
            {
                if (PdfGlobals.ActiveGraphics != null)
                {
                    return PdfGlobals.ActiveGraphics.UnitScale;
                }
                return 1f;
            }
        }

        public static float UserScale
        {
            get
            {
                if (PdfGlobals.ActiveGraphics != null)
                {
                    return PdfGlobals.ActiveGraphics.UserScale;
                }
                return 1f;
            }
        }

        public static float OverallScale
        {
            get
            {
                if (PdfGlobals.ActiveGraphics != null)
                {
                    return PdfGlobals.ActiveGraphics.OverallScale;
                }
                return 1f;
            }
        }

        /// <summary>
        /// Origin multiplied by the thread's Scale, not by the active graphics' scale.
        /// </summary>
        public static PointF ScaledOrigin
        {
            get
            {
                return PdfGlobals.ScalePoint(PdfGlobals.Origin);
            }
        }

        public static float RotationAngle
        {
            get
            {
                if (PdfGlobals.ActiveGraphics != null)
                {
                    return PdfGlobals.ActiveGraphics.RotationAngle;
                }
                return 0f;
            }
        }

        /// <summary>
        /// Maps the enum to a size from PageSizes, with any unlisted value treated as A4. Landscape
        /// swaps the two sides, so a portrait width W and height H become width H and height W.
        /// </summary>
        public static SizeF GetPageSize(PageSize size, PageOrientation orientation)
        {
            SizeF result;
            switch (size)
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
            if (orientation == PageOrientation.Landscape)
            {
                result = new SizeF(result.Height, result.Width);
            }
            return result;
        }

        /// <summary>
        /// Runs once per thread, guarded by the thread-static flag. It resets the defaults here
        /// because [ThreadStatic] initializers take effect only on the thread that initialises the
        /// type. Other threads start with false, null or zero.
        /// </summary>
        internal static void EnsureInitialized()
        {
            if (!PdfGlobals.initialized)
            {
                PdfGlobals.ResourcePath = StringTable.Get(1363);
                string location = Assembly.GetExecutingAssembly().Location;
                // Location is empty for an assembly loaded from bytes; ResourcePath then stays the
                // bare relative string.
                if (!string.IsNullOrEmpty(location))
                {
                    PdfGlobals.ResourcePath = Path.GetDirectoryName(location) + Path.DirectorySeparatorChar + PdfGlobals.ResourcePath;
                }
                PdfGlobals.DefaultsFlag = true;
                PdfGlobals.TextEncoding = Encoding.ASCII;
                PdfGlobals.Quality = 100;
                PdfGlobals.Threshold = 32L;
                PdfGlobals.IdList = new List<int>();
                PdfGlobals.initialized = true;
            }
        }

        /// <summary>
        /// Stores scale and bounds, then rebuilds both matrices and disposes the old ones first.
        /// Translate and Scale prepend by default, so a point is first scaled by (s, -s), then
        /// shifted by the margins, then by (-Left, Top), then by (0, Height). With bounds
        /// 0,0,612,792, scale 1 and no graphics, (10,20) becomes (10,772), so y measured down from
        /// the top becomes PDF y measured up from the bottom.
        /// </summary>
        public static void SetupTransform(RectangleF bounds, float scale)
        {
            PdfGlobals.EnsureInitialized();
            PdfGlobals.Scale = scale;
            PdfGlobals.PageBounds = bounds;
            PdfGlobals.Origin = new PointF(0f, PdfGlobals.PageBounds.Height);
            PdfGlobals.ScaleMatrix?.Dispose();
            PdfGlobals.PageMatrix?.Dispose();
            PdfGlobals.ScaleMatrix = new Matrix(scale, 0f, 0f, scale, 0f, 0f);
            PdfGlobals.PageMatrix = new Matrix();
            PdfGlobals.PageMatrix.Translate(PdfGlobals.Origin.X, PdfGlobals.Origin.Y);
            PdfGlobals.PageMatrix.Translate(-1f * bounds.Left, bounds.Top);
            if (PdfGlobals.ActiveGraphics != null)
            {
                // Margins apply only when a PdfGraphics is active at setup time; a later change of
                // ActiveGraphics does not update this matrix.
                PdfGlobals.PageMatrix.Translate(PdfGlobals.ActiveGraphics.MarginLeft, PdfGlobals.ActiveGraphics.MarginTop);
            }
            PdfGlobals.PageMatrix.Scale(PdfGlobals.Scale, -1f * PdfGlobals.Scale);
        }

        public static PointF ScalePoint(PointF point)
        {
            return new PointF(point.X * PdfGlobals.Scale, point.Y * PdfGlobals.Scale);
        }

        /// <summary>
        /// Transforms the given array in place, user matrix first and then page matrix, and returns
        /// the same array. Either step is skipped while its matrix is null.
        /// </summary>
        public static PointF[] TransformPoints(PointF[] points)
        {
            if (PdfGlobals.UserMatrix != null)
            {
                PdfGlobals.UserMatrix.TransformPoints(points);
            }
            if (PdfGlobals.PageMatrix != null)
            {
                PdfGlobals.PageMatrix.TransformPoints(points);
            }
            return points;
        }

        /// <summary>
        /// These static initializers read StringTable when PdfGlobals is first used, so the string
        /// blob must load at that point.
        /// </summary>
        public static string Template01 = StringTable.Get(1408);

        public static string Template02 = StringTable.Get(1495);

        public static string Template03 = StringTable.Get(1590);

        public static string Template04 = StringTable.Get(1687);

        public static string Template05 = StringTable.Get(2105);

        public static string Template06 = StringTable.Get(2224);

        public static string Template07 = StringTable.Get(2275);

        public static string Template08 = StringTable.Get(2302);

        public static string Template09 = StringTable.Get(2363);

        public static string Template10 = StringTable.Get(2382);

        public static string Template11 = StringTable.Get(2411);

        public static string Template12 = StringTable.Get(2438);

        public static string Template13 = StringTable.Get(2459);

        public static string Template14 = StringTable.Get(2518);

        public static string Template15 = StringTable.Get(2583);

        public static string Template16 = StringTable.Get(2610);

        public static string Template17 = StringTable.Get(2752);

        public static string Template18 = StringTable.Get(2924);

        public static string Template19 = StringTable.Get(3134);

        public static string Template20 = StringTable.Get(3280);

        public static string Template21 = StringTable.Get(3648);

        public static string Template22 = StringTable.Get(4080);

        public static string Template23 = StringTable.Get(4324);

        public static string Template24 = StringTable.Get(4562);

        public static string Template25 = StringTable.Get(4714);

        public static string Template26 = StringTable.Get(4846);

        public static string Template27 = StringTable.Get(4879);

        /// <summary>
        /// Filled by CompositeFont.GetContent for a descendant font with nine arguments, indices 0
        /// to 8.
        /// </summary>
        public static string CidFontTemplate = StringTable.Get(5197);

        /// <summary>
        /// Filled by CompositeFont.GetContent for the parent font with five arguments.
        /// </summary>
        public static string Type0FontTemplate = StringTable.Get(5577);

        public static string Template30 = StringTable.Get(5777);

        /// <summary>
        /// Filled by CompositeFontDescriptor.GetContent with four arguments: name, flags, bounding
        /// box and the optional embedded-font reference.
        /// </summary>
        public static string FontDescriptorTemplate = StringTable.Get(6283);

        public static string Template32 = StringTable.Get(6455);

        public static string Template33 = StringTable.Get(6729);

        public static string Template34 = StringTable.Get(6804);

        public static string Template35 = StringTable.Get(6863);

        public static string Template36 = StringTable.Get(6912);

        public static string Template37 = StringTable.Get(6955);

        public static string Template38 = StringTable.Get(7010);

        public static string Template39 = StringTable.Get(7033);

        public static string Template40 = StringTable.Get(7373);

        /// <summary>
        /// Passed to OOQ.QV as a string, four literal bytes and a second string. DocumentBuilder
        /// writes it first in every save.
        /// </summary>
        public static byte[] FileHeader = OOQ.QV(new object[]
        {
            StringTable.Get(7615),
            new byte[]
            {
                200,
                201,
                202,
                203
            },
            StringTable.Get(7638)
        });

        /// <summary>
        /// Written last by DocumentBuilder.Save, after the cross-reference text.
        /// </summary>
        public static byte[] FileEnd = OOQ.QV(new object[]
        {
            StringTable.Get(7643)
        });

        [ThreadStatic]
        public static bool StateFlag = false;

        /// <summary>
        /// Not thread-static, so a change here is seen by every thread.
        /// </summary>
        public static bool GlobalFlag = true;

        [ThreadStatic]
        internal static bool InternalFlag = false;

        /// <summary>
        /// The [ThreadStatic] initializers below hold only on the first thread. Elsewhere these
        /// start at default values until EnsureInitialized or SetupTransform assigns them.
        /// </summary>
        [ThreadStatic]
        public static RectangleF SourceBounds = RectangleF.Empty;

        [ThreadStatic]
        public static RectangleF PageBounds = RectangleF.Empty;

        [ThreadStatic]
        public static RectangleF ViewBounds = RectangleF.Empty;

        [ThreadStatic]
        public static PointF Origin = PointF.Empty;

        [ThreadStatic]
        public static Encoding TextEncoding = Encoding.ASCII;

        [ThreadStatic]
        public static int Quality = 100;

        [ThreadStatic]
        public static long Threshold = 32L;

        [ThreadStatic]
        public static float Scale = 1f;

        /// <summary>
        /// Created by SetupTransform, which disposes the previous instance before replacing it.
        /// </summary>
        [ThreadStatic]
        public static Matrix ScaleMatrix = null;

        /// <summary>
        /// Maps page coordinates to PDF coordinates; see SetupTransform for the order of its steps.
        /// </summary>
        [ThreadStatic]
        public static Matrix PageMatrix = null;

        /// <summary>
        /// When set, TransformPoints applies it before PageMatrix.
        /// </summary>
        [ThreadStatic]
        public static Matrix UserMatrix = null;

        /// <summary>
        /// Assigned by the DocumentBuilder constructor. DocumentBuilder.Reset reads its Scale, and
        /// CompositeFontDescriptor formats with it.
        /// </summary>
        [ThreadStatic]
        public static JYQ FormatContext = null;

        [ThreadStatic]
        public static PdfGraphics ActiveGraphics = null;

        [ThreadStatic]
        public static Encoding ForcedEncoding = null;

        [ThreadStatic]
        public static bool DefaultsFlag = true;

        /// <summary>
        /// GetEmbeddedFont embeds a font only when this is non-null and returns true for the font
        /// name. While it is null, no font is embedded.
        /// </summary>
        [ThreadStatic]
        public static Func<string, bool> FontEmbedFilter = null;

        [ThreadStatic]
        public static bool ExtraFlag = false;

        [ThreadStatic]
        internal static string ResourcePath;

        [ThreadStatic]
        internal static List<int> IdList;

        [ThreadStatic]
        private static bool initialized = false;
    }

    /// <summary>
    /// A composite font appears as two linked PDF objects. The parent, made with isDescendant
    /// false, builds its own descendant and takes the CMap for its encoding. The descendant holds
    /// the descriptor and the width data.
    /// </summary>
    internal class CompositeFont : VYQ
    {
        /// <summary>
        /// Field initializers have already set Subtype and Registry when this body runs. Setting
        /// Enc before formatting GlyphWidth matters, because the Enc setter fills glyphWidth, which
        /// the format then reads.
        /// </summary>
        public CompositeFont(Font font, PdfPage page, bool isDescendant, Encoding encoding) : base(font, page, encoding)
        {
            this.IsDescendant = isDescendant;
            this.Enc = encoding;
            if (!this.IsDescendant)
            {
                this.Subtype = StringTable.Get(8116);
                // The descendant is built with isDescendant true, so it takes the other branch and
                // the recursion stops after one level.
                this.Descendant = new CompositeFont(font, page, true, encoding);
                base.Page._fonts.V(this.Descendant);
                base.Page.AddObject(this.Descendant);
                // GetCMap returns null for encodings that VYQ.BK rejects; GetContent then leaves
                // the CMap reference out.
                base.CMap = base.EV.GetCMap(encoding);
            }
            else
            {
                // Code page 1252 gets a different subtype string from all other code pages.
                this.Subtype = ((encoding.WindowsCodePage == 1252) ? StringTable.Get(8163) : StringTable.Get(8138));
                this.TQ = new CompositeFontDescriptor(this);
                base.EV.ActivePage.AddObject(this.TQ);
            }
            this.chineseEncoder = new ChineseEncoder(font);
            this.GlyphWidth = string.Format(base.EV.Context, StringTable.Get(8188), new object[]
            {
                base.Widths,
                1,
                this.GlyphWidth
            });
        }

        public Encoding Enc
        {
            get
            {
                return this.encoding;
            }
            // Besides storing the encoding, the setter has VYQ.VK refill encoding name, glyph
            // widths, ordering, supplement and default width through ref parameters. Every
            // assignment therefore overwrites those five fields.
            set
            {
                this.encoding = value;
                VYQ.VK(this.encoding, base.SystemFont, ref this.fontEncoding, ref this.glyphWidth, ref this.fontOrdering, ref this.fontSupplement, ref this.defaultWidth);
            }
        }

        public string GlyphWidth
        {
            get
            {
                return this.glyphWidth;
            }
            set
            {
                this.glyphWidth = value;
            }
        }

        public int DefaultWidth
        {
            get
            {
                return this.defaultWidth;
            }
            set
            {
                this.defaultWidth = value;
            }
        }

        public ChineseEncoder ChiEnc
        {
            get
            {
                return this.chineseEncoder;
            }
            set
            {
                this.chineseEncoder = value;
            }
        }

        public string FontOrdering
        {
            get
            {
                return this.fontOrdering;
            }
        }

        public string DefaultFontName
        {
            get
            {
                return this.defaultFontName;
            }
        }

        public string FontEncoding
        {
            get
            {
                return this.fontEncoding;
            }
        }

        public string FontSupplement
        {
            get
            {
                return this.fontSupplement;
            }
        }

        /// <summary>
        /// Uses DefaultFontName when it is non-empty; otherwise VYQ.NK derives a name from the
        /// system font and FontEncoding.
        /// </summary>
        public string FontName
        {
            get
            {
                if (!string.IsNullOrEmpty(this.DefaultFontName))
                {
                    return this.DefaultFontName;
                }
                return VYQ.NK(base.SystemFont, this.FontEncoding);
            }
        }

        /// <summary>
        /// The descendant fills CidFontTemplate, and the width array is wrapped in two fixed
        /// strings only when GlyphWidth is non-empty. The parent fills Type0FontTemplate with its
        /// descendant's ID and an encoding that falls back to a fixed name when empty. It adds a
        /// CMap reference only when base.HasCMap is true.
        /// </summary>
        public override byte[] GetContent()
        {
            StringBuilder stringBuilder = new StringBuilder();
            string text = string.Empty;
            if (this.IsDescendant)
            {
                stringBuilder.AppendFormat(base.EV.Context, PdfGlobals.CidFontTemplate, new object[]
                {
                    this.Subtype,
                    this.FontName,
                    this.Registry,
                    this.FontOrdering,
                    this.FontSupplement,
                    this.TQ.ID,
                    this.DefaultWidth,
                    string.IsNullOrEmpty(this.GlyphWidth) ? "" : (StringTable.Get(7974) + this.GlyphWidth + StringTable.Get(7638)),
                    ""
                });
            }
            else
            {
                stringBuilder.AppendFormat(base.EV.Context, PdfGlobals.Type0FontTemplate, new object[]
                {
                    this.Subtype,
                    this.Descendant.ID,
                    this.FontName,
                    string.IsNullOrEmpty(this.FontEncoding) ? StringTable.Get(7981) : this.FontEncoding,
                    base.HasCMap ? string.Format(StringTable.Get(8002), base.CMap.ID) : string.Empty
                });
            }
            text = stringBuilder.ToString();
            // Logging happens only when enabled. A note is written first when OOQ.PQ returns true
            // for the text, then the text itself.
            if (Logger.LoggingEnabled)
            {
                if (OOQ.PQ(text))
                {
                    Logger.Log(StringTable.Get(8043));
                }
                Logger.Log(text);
            }
            return OOQ.QV(new object[]
            {
                text
            });
        }

        public readonly bool IsDescendant;

        public CompositeFont Descendant;

        private Encoding encoding;

        private int defaultWidth;

        private ChineseEncoder chineseEncoder;

        private string glyphWidth = "";

        public string Subtype = StringTable.Get(8116);

        public string Registry = StringTable.Get(8127);

        private string fontOrdering = "";

        private string defaultFontName = "";

        private string fontEncoding = "";

        private string fontSupplement = "";
    }

    /// <summary>
    /// Builds the font descriptor for a descendant CompositeFont and links it to an embedded font
    /// file when one exists.
    /// </summary>
    internal class CompositeFontDescriptor : NYQ
    {
        public CompositeFontDescriptor(VYQ font) : base(font)
        {
            this.BaseFontName = font.SystemFont.Name;
        }

        /// <summary>
        /// The embedded-font reference is empty unless DocumentBuilder.GetEmbeddedFont returns an
        /// object for the system font. The as-cast assumes the wrapped font is a CompositeFont; for
        /// any other type it yields null and reading FontName throws.
        /// </summary>
        public override byte[] GetContent()
        {
            string text = "";
            QYQ embeddedFont = base.EV.GetEmbeddedFont(this.PQ.SystemFont);
            if (embeddedFont != null)
            {
                text = string.Format(StringTable.Get(8229), embeddedFont.ID);
            }
            return OOQ.QV(new object[]
            {
                string.Format(PdfGlobals.FormatContext, PdfGlobals.FontDescriptorTemplate, new object[]
                {
                    (this.PQ as CompositeFont).FontName,
                    base.Flags,
                    this.PQ.FontBBox,
                    text
                })
            });
        }

        /// <summary>
        /// The constructor replaces this default with the system font's name.
        /// </summary>
        public string BaseFontName = StringTable.Get(8270);

        public int DescriptorFlags = 34;
    }

    /// <summary>
    /// Holds the raw bytes of a CMap resource for one code page, read once in the constructor.
    /// </summary>
    internal class CMapObject : MYQ
    {
        /// <summary>
        /// The resource name is formatted from the code page. A missing resource gives a null
        /// stream, and reading its Length then throws. The catch turns that, and any other failure,
        /// into FileNotFoundException naming the code page.
        /// </summary>
        public CMapObject(Encoding encoding, DocumentBuilder document) : base(PdfObjectTypeEnum.CMap, document)
        {
            try
            {
                Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(string.Format(StringTable.Get(8343), encoding.CodePage));
                try
                {
                    this.data = new byte[manifestResourceStream.Length];
                    manifestResourceStream.Read(this.data, 0, (int)manifestResourceStream.Length);
                }
                finally
                {
                    if (manifestResourceStream != null)
                    {
                        manifestResourceStream.Dispose();
                    }
                }
            }
            catch (Exception)
            {
                throw new FileNotFoundException(string.Format(StringTable.Get(8390), encoding.CodePage));
            }
        }

        /// <summary>
        /// Writes the data between two formatted strings that each receive the byte array as their
        /// argument.
        /// </summary>
        public override byte[] GetContent()
        {
            return OOQ.QV(new object[]
            {
                string.Format(base.EV.Context, StringTable.Get(8317), this.data),
                this.data,
                string.Format(base.EV.Context, StringTable.Get(8330), this.data)
            });
        }

        private byte[] data;
    }

    /// <summary>
    /// Holds the pages and numbered objects of one PDF document and writes them out. Reset empties
    /// all state and recreates the two root objects. Save streams everything to a path or stream.
    /// </summary>
    internal class DocumentBuilder
    {
        public DocumentBuilder(IGraphics graphics)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException(StringTable.Get(8736), StringTable.Get(8755));
            }
            this.graphics = graphics;
            // FormatContext must be set before Reset, because Reset reads
            // PdfGlobals.FormatContext.Scale to build the transform.
            PdfGlobals.FormatContext = this.Context = new JYQ(this.graphics);
            this.Reset();
        }

        public IGraphics Graphics
        {
            get
            {
                return this.graphics;
            }
        }

        /// <summary>
        /// Caches at two levels. fontCache maps each Font, compared by FontComparer, to its result,
        /// so a refused font is stored as null and not checked again. fontsByHash maps the SHA-256
        /// of the font bytes to one object, so two Font instances with identical data share it. A
        /// null filter, a false filter result or null bytes from OOQ.XQ all give null.
        /// </summary>
        internal QYQ GetEmbeddedFont(Font font)
        {
            if (this.fontCache.TryGetValue(font, out QYQ cached))
            {
                return cached;
            }
            Func<string, bool> filter = PdfGlobals.FontEmbedFilter;
            if (filter == null || !filter(font.Name))
            {
                this.fontCache.Add(font, null);
                return null;
            }
            byte[] array = OOQ.XQ(font);
            if (array == null)
            {
                this.fontCache.Add(font, null);
                return null;
            }
            string key = this.ComputeHash(array);
            if (this.fontsByHash.TryGetValue(key, out QYQ existing))
            {
                this.fontCache.Add(font, existing);
                return existing;
            }
            QYQ created = new QYQ(array, this);
            this.fontsByHash.Add(key, created);
            this.fontCache.Add(font, created);
            return created;
        }

        /// <summary>
        /// Returns the Base64 of the 32-byte SHA-256 digest, always a 44-character key.
        /// </summary>
        private string ComputeHash(byte[] data)
        {
            string result;
            using (SHA256 sha = SHA256.Create())
            {
                result = Convert.ToBase64String(sha.ComputeHash(data));
            }
            return result;
        }

        public Matrix Transform
        {
            get
            {
                if (this.graphics != null)
                {
                    return ((this.graphics as PdfGraphics).TransformMatrix ?? null);
                }
                return null;
            }
        }

        public SizeF PageSize
        {
            get
            {
                if (PdfGlobals.ActiveGraphics != null)
                {
                    return PdfGlobals.ActiveGraphics.PageSize;
                }
                return SizeF.Empty;
            }
        }

        public IxvoTran.Pdf.PageSize PageFormat
        {
            get
            {
                if (PdfGlobals.ActiveGraphics != null)
                {
                    return PdfGlobals.ActiveGraphics.PageFormat;
                }
                return IxvoTran.Pdf.PageSize.A4;
            }
        }

        /// <summary>
        /// The setter rejects any value not below Pages.Count, so a page must be added before it
        /// can be selected.
        /// </summary>
        public int PageId
        {
            get
            {
                return this.pageId;
            }
            set
            {
                if (value >= this.Pages.Count)
                {
                    throw new ArgumentOutOfRangeException(StringTable.Get(8445), StringTable.Get(8458));
                }
                this.pageId = value;
            }
        }

        public void AddObject(MYQ item)
        {
            this.Objects.V(item);
        }

        public MYQ this[long ID]
        {
            get
            {
                return this.Objects[ID];
            }
        }

        public int OverallCount
        {
            get
            {
                return this.Objects.Count;
            }
        }

        /// <summary>
        /// Indexes Pages with PageId, so it needs at least one added page.
        /// </summary>
        public PdfPage ActivePage
        {
            get
            {
                return this.Pages[this.PageId];
            }
        }

        /// <summary>
        /// Exceptions from clearing are written to Trace and not rethrown.
        /// </summary>
        public void Clear()
        {
            try
            {
                this.Pages.Clear();
                this.Objects.Clear();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        public void ClearPages()
        {
            try
            {
                this.Pages.Clear();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Builds the transform from this thread's PageBounds and the context's Scale before
        /// replacing Objects. The cmap and both font caches are dropped, so fonts and CMaps are
        /// created again for the new document.
        /// </summary>
        public void Reset()
        {
            this.Pages = new PdfPageCollection();
            PdfGlobals.SetupTransform(PdfGlobals.PageBounds, PdfGlobals.FormatContext.Scale);
            this.Objects = new UYQ();
            this.cmap = null;
            this.fontCache.Clear();
            this.fontsByHash.Clear();
            // These two are the first objects made after Objects is replaced, and Save writes
            // object IDs 1 and 2 right after the header.
            new MYQ(PdfObjectTypeEnum.Catalog, this);
            new MYQ(PdfObjectTypeEnum.PagesRoot, this);
            this.Context.O(this.Objects.Count);
        }

        /// <summary>
        /// In landscape, width and height are swapped while the top-left corner stays. The new page
        /// becomes the current one.
        /// </summary>
        public int AddPage(RectangleF bounds, PageOrientation orientation)
        {
            PdfPage item = new PdfPage(this, (orientation == PageOrientation.Landscape) ? new RectangleF(new PointF(bounds.Left, bounds.Top), new SizeF(bounds.Height, bounds.Width)) : bounds);
            this.PageId = this.Pages.Add(item);
            return this.PageId;
        }

        public int AddPage(RectangleF bounds)
        {
            this.PageId = this.Pages.Add(new PdfPage(this, bounds));
            return this.PageId;
        }

        public int AddPage()
        {
            this.PageId = this.Pages.Add(new PdfPage(this));
            return this.PageId;
        }

        public bool IsSinglePage
        {
            get
            {
                return this.Pages == null || this.Pages.Count <= 1;
            }
        }

        /// <summary>
        /// A null or empty path is rejected. The missing directory is created, and an existing
        /// read-only file is refused before any write. FYQ receives the path as given, not the
        /// resolved full path.
        /// </summary>
        public void Save(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException(StringTable.Get(8511));
            }
            if (path.Length == 0)
            {
                throw new ArgumentException(StringTable.Get(8528));
            }
            string fullPath = Path.GetFullPath(path);
            string directoryName = Path.GetDirectoryName(fullPath);
            if (!Directory.Exists(directoryName))
            {
                Directory.CreateDirectory(directoryName);
            }
            if (File.Exists(fullPath) && (File.GetAttributes(fullPath) & FileAttributes.ReadOnly) != (FileAttributes)0)
            {
                throw new ArgumentException(StringTable.Get(8597) + fullPath);
            }
            using (FYQ fyq = new FYQ(path))
            {
                this.Save(fyq);
            }
        }

        public void Save(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(StringTable.Get(7882));
            }
            using (FYQ fyq = new FYQ(stream))
            {
                this.Save(fyq);
            }
        }

        /// <summary>
        /// Write order: header, objects 1 and 2, each page in collection order, each distinct
        /// embedded font, then the two trailing strings and FileEnd. Fonts are written from
        /// fontsByHash, so a shared font is written once.
        /// </summary>
        private void Save(FYQ writer)
        {
            writer.Document = this;
            writer.P(PdfGlobals.FileHeader);
            writer.P((PYQ)this[1L]);
            writer.P((PYQ)this[2L]);
            foreach (object page in this.Pages)
            {
                ((PdfPage)page).Save(writer);
            }
            using (Dictionary<string, QYQ>.ValueCollection.Enumerator enumerator = this.fontsByHash.Values.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    QYQ qyq = enumerator.Current;
                    if (qyq != null)
                    {
                        qyq.Save(writer);
                    }
                }
            }
            // The position is stored before the trailing strings are written, and both are
            // formatted with this builder as their argument.
            this.XrefOffset = writer.Position;
            writer.P(string.Format(this.Context, StringTable.Get(8700), this));
            writer.P(string.Format(this.Context, StringTable.Get(8717), this));
            writer.P(PdfGlobals.FileEnd);
        }

        /// <summary>
        /// Returns null for encodings that VYQ.BK rejects. Otherwise the first call creates the
        /// CMapObject and adds it to the current page. Later calls return that same object,
        /// whatever encoding they pass, until Reset clears it.
        /// </summary>
        internal CMapObject GetCMap(Encoding encoding)
        {
            if (!VYQ.BK(encoding))
            {
                return null;
            }
            if (this.cmap == null)
            {
                this.cmap = new CMapObject(encoding, this);
                this.ActivePage.AddObject(this.cmap);
            }
            return this.cmap;
        }

        public long XrefOffset;

        private IGraphics graphics;

        public PdfPageCollection Pages;

        public UYQ Objects;

        public readonly JYQ Context;

        private int pageId;

        private CMapObject cmap;

        /// <summary>
        /// Null values are stored on purpose to remember fonts that will not be embedded.
        /// </summary>
        private readonly Dictionary<Font, QYQ> fontCache = new Dictionary<Font, QYQ>(new FontComparer());

        /// <summary>
        /// Holds only created fonts; Save writes from this map.
        /// </summary>
        private readonly Dictionary<string, QYQ> fontsByHash = new Dictionary<string, QYQ>();
    }
}
