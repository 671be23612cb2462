/*
 * Provides the building blocks for writing a PDF file: format-string templates for PDF objects,
 * byte-level escaping helpers for literal strings and names, a page-size lookup, and per-thread
 * rendering state. Init must run on a thread before its geometry is used. Init first calls
 * InitThread to reset the per-thread defaults, then stores the layout rectangle and scale and
 * builds DefaultTransform2, which maps drawing coordinates into PDF page space with the y axis
 * flipped. TransformPolygon applies CurrentTransform and then DefaultTransform2 to point arrays.
 * The scale and rotation properties read from the thread's Graphics object when one is set.
 */
using System;
using System.Drawing;
using IxvoTran.Drawing;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using IxvoTran.Svg;
using System.Reflection;
using System.Text;
using PdfColor = System.Drawing.Color;
using SysFontStyle = System.Drawing.FontStyle;


namespace IxvoTran.Pdf
{
	internal class Globals
	{
        /// <summary>
        /// The catalog always points at object 2 as its page tree, so the page root built from
        /// PageRootPattern has to be written as object 2.
        /// </summary>
        public static string CatalogPattern =
            "<<\r\n/Type /Catalog\r\n/Pages 2 0 R\r\n{0}\r\n>>\r\n";

        public static string PageRootPattern =
            "<<\r\n/Type /Pages\r\n/Kids [{0}]\r\n/Count {1}\r\n>>\r\n";

		public static string GraphicsStatePatterns = 
			"<<\r\n/Type /ExtGState /SA false /BM /Normal\r\n>>\r\n";
			                                                                  
		/// <summary>
		/// Argument {2} is used with several specifiers (PDCON, GSDICT, PDPAT, XOBJ, FONTS,
		/// ANNOTS), so it has to be formatted by something that understands each of them. The
		/// parent is hard-wired to object 2.
		/// </summary>
		public static string PageHeaderPattern =
			"{0} 0 obj\r\n<<\r\n/Type /Page\r\n/Parent 2 0 R\r\n/MediaBox {1:PDFRECT}\r\n/Contents {2:PDCON}\r\n/Resources\r\n<<\r\n{2:GSDICT}{2:PDPAT}{2:XOBJ}{2:FONTS}\r\n/ProcSet [/PDF /Text /ImageB /ImageC]\r\n>>{2:ANNOTS}\r\n>>\r\n\r\nendobj\r\n";

		/// <summary>
		/// The trailer names object 1 as the root, so the catalog must be object 1; {1} is the byte
		/// offset of the xref table.
		/// </summary>
		public static string TrailerPattern =
			"trailer\r\n<<\r\n/Root 1 0 R\r\n/Size {0}\r\n>>\r\n\r\nstartxref\r\n{1}\r\n";

        public static string RectanglePattern =
            "[{0:U} {1:U} {2:U} {3:U}]";

        public static string XRefPattern =
            "xref\r\n0 {0}\r\n";

        /// <summary>
        /// Each entry comes to 20 bytes: a 10-digit offset, a space, a 5-digit generation, a space,
        /// the one-letter entry type and CRLF (10+1+5+1+1+2).
        /// </summary>
        public static string XRefEntryPattern =
            "{0:0000000000} {1:00000} {2}\r\n";

        /// <summary>
        /// Both entry patterns write indirect references with generation 0.
        /// </summary>
        public static string ArrayEntryPattern =
            "{0} 0 R\r\n";

        public static string DictionaryEntryPattern =
            "/{0} {1} 0 R\r\n";

        public static string ObjHeaderPattern =
            "{0} {1} obj\r\n";

        public static string ObjFooterPattern = "\r\nendobj\r\n";

        public static string StmHeaderPattern =
            "<<\r\n/Length {0}\r\n>>\r\nstream\r\n";

        /// <summary>
        /// {1} is inserted verbatim ahead of /Length, so callers can add extra dictionary keys to
        /// the stream header.
        /// </summary>
        public static string StmHeaderPatternEx =
            "<<\r\n{1}/Length {0}\r\n>>\r\nstream\r\n";

        public static string StmFooterPattern = "\r\nendstream\r\n";

        public static string StmHexadecimalPattern =
            "<<\r\n/Length {0}\r\n/Filter /ASCIIHexDecode\r\n>>\r\nstream\r\n{1}\r\nendstream\r\n";

        /// <summary>
        /// Filters are undone in the listed order, so {1} must be deflated data written out as hex
        /// text, and {0} must give the length of that hex text.
        /// </summary>
        public static string StmFlatePattern =
            "<<\r\n/Length {0}\r\n/Filter [/ASCIIHexDecode /FlateDecode]\r\n>>\r\nstream\r\n{1}\r\nendstream\r\n";

        /// <summary>
        /// {0} is the sample count, {1} the stream length and {2} the output range array; each
        /// sample is one byte over the input domain 0 to 1.
        /// </summary>
        public static string SampledFunctionPattern =
            "<<\r\n/Range {2}\r\n/BitsPerSample 8\r\n/Size [{0}]\r\n/Length {1}\r\n/FunctionType 0\r\n/Domain [0 1]\r\n>>\r\nstream\r\n";

        public static string PatternPattern =
            "<<\r\n/Type /Pattern\r\n/Shading {0} 0 R\r\n/Name /{1}\r\n/PatternType {2}\r\n>>\r\n";

        /// <summary>
        /// The same value {5} sets both sides of the square bounding box, and {2} sets both XStep
        /// and YStep.
        /// </summary>
        public static string TilingPattern =
            "<<\r\n/Type /Pattern\r\n/PatternType 1\r\n/PaintType 1\r\n/TilingType {0}\r\n/BBox [0 0 {5} {5}]\r\n/XStep {2}\r\n/YStep {2}\r\n/Resources\r\n<<\r\n{4}/ProcSet [/PDF /Text /ImageC]\r\n>>\r\n/Length {3}\r\n>>\r\n";
		/// <summary>
		/// Unlike TilingPattern, this one takes separate steps {1}/{2} and box sides {5}/{6}, and a
		/// matrix with scale {7}, {8} and offset {9}, {10}.
		/// </summary>
		public static string TilingPatternMtx = "<<\r\n/Type /Pattern\r\n/PatternType 1\r\n/PaintType 1\r\n/TilingType {0}\r\n/BBox [0 0 {5} {6}]\r\n/Matrix [{7} 0 0 {8} {9} {10}]\r\n/XStep {1}\r\n/YStep {2}\r\n/Resources\r\n<<\r\n{4}/ProcSet [/PDF /Text /ImageC]\r\n>>\r\n/Length {3}\r\n>>\r\n";

        public static string ShadingPattern =
            "<<\r\n/ColorSpace /DeviceRGB\r\n/ShadingType {0}\r\n/AntiAlias false\r\n/Coords {1}\r\n/Function {2} 0 R\r\n/Extend [true true]\r\n>>\r\n";

        /// <summary>
        /// Unlike ShadingPattern, this variant adds an explicit Domain and drops AntiAlias; both
        /// extend the shading past each end.
        /// </summary>
        public static string ShadingPatternRad =
            "<<\r\n/ColorSpace /DeviceRGB\r\n/ShadingType {0}\r\n/Coords {1}\r\n/Domain [0 1]\r\n/Function {2} 0 R\r\n/Extend [true true]\r\n>>\r\n";		
            
        /// <summary>
        /// Writes one complete text run: {7} and {8} wrap it, {9} sets the transform, {0}/{1}
        /// choose the font and size, {6} is the text matrix, {4} the colour and {5} the already
        /// escaped string.
        /// </summary>
        public static string TextPattern =
            "{7}" + 
            "{9:MTX} cm\r\n" + 
            "BT\r\n" + 
            "/{0} {1:U6} Tf\r\n" +
            "{6:MTX}Tm\r\n" +
            "{4:BCLR}\t\n" +
            " ({5})" + 
            "  Tj\r\n" +
            "ET\r\n" +
            "{8}";
        
        /// <summary>
        /// TextPatternFirst and TextPatternLast split the TextPattern sequence in two so a string
        /// body can be written between them; {10} goes before BT and {11} opens the string.
        /// </summary>
        public static string TextPatternFirst = 
            "{7}" + 
            "{9:MTX} cm\r\n" + 
            "{10}BT\r\n" + 
            "/{0} {1:U6} Tf\r\n" +
            "{6:MTX}Tm\r\n" +
            "{4:BCLR}\t\n" +
            " {11}";
        
        public static string TextPatternLast = 
            "{1}" + 		        
            "  Tj\r\n" +
            "ET\r\n" +
            "{0}";

        public static string FontPattern =
            "<<\r\n/Subtype /TrueType\r\n/FirstChar {0}\r\n/LastChar {1}\r\n/BaseFont /{2}\r\n/Type /Font\r\n/Widths {3:IARR}\r\n/Name /{4}\r\n/Encoding {6}\r\n/FontDescriptor {5} 0 R\r\n{7}>>\r\n";
            
		/// <summary>
		/// A CID descendant font with an identity CID-to-glyph map and default width {6};
		/// OrientalFontPattern references it through {1}.
		/// </summary>
		public static string OrientalFontPatternD =
			"<<\r\n/Type /Font\r\n/Subtype /{0}\r\n/BaseFont /{1}\r\n/CIDSystemInfo <<\r\n/Registry ({2})\r\n/Ordering ({3})\r\n/Supplement {4}\r\n>>\r\n/CIDToGIDMap/Identity\r\n/FontDescriptor {5} 0 R\r\n/DW {6}\r\n{7}{8}>>\r\n";

		public static string OrientalFontPattern =
			"<<\r\n/Type /Font\r\n/Subtype /{0}\r\n/DescendantFonts [{1} 0 R]\r\n/BaseFont /{2}\r\n/Encoding /{3}\r\n{4}>>\r\n";
			
        public static string FontDescPattern =		    
		    "<<\r\n/AvgWidth {2}\r\n/Flags {3}\r\n/XHeight {4}\r\n/CapHeight {5}\r\n/Ascent {6}\r\n/ItalicAngle {7}\r\n/Leading {8}\r\n/Type /FontDescriptor\r\n/MaxWidth {9}\r\n/StemV {10}\r\n/FontBBox {1:PDFRECT}\r\n/Descent {11}\r\n/StemH {12}\r\n/MissingWidth {13}\r\n/FontName /{0}\r\n>>\r\n";

		public static string OrientalFontDescPattern =
			"<<\r\n/Type /FontDescriptor\r\n/FontName /{0}\r\n/Flags {1}\r\n/FontBBox {2:PDFRECT}\r\n>>\r\n";

        public static string ImagePattern =
		    "<<\r\n/Subtype /Image\r\n/Width {0}\r\n/Height {1}\r\n/Name /{2}\r\n/Length {3}\r\n/Type /XObject\r\n/ColorSpace /{4}\r\n{5}" + "/BitsPerComponent 8\r\n" + "{6}" + ">>\r\n";

        /// <summary>
        /// The q/Q pair keeps the two cm transforms from leaking into later page content.
        /// </summary>
        public static string ImageHolderPattern =
		    "q\r\n{0:MTX} cm\r\n{1:MTX} cm\r\n/{2} Do\r\nQ";

        public static string GStatePattern =
		    "<<\r\n/Type /ExtGState\r\n{0}>>\r\n";

		public static string GSStatDictPattern =
            "/ExtGState <<\r\n{0}\r\n>>\r\n";

        public static string AnnotsPattern = "\r\n/Annots [\r\n{0}\r\n]\r\n";

        public static string HatchImageTilingPattern = "q\r\n{1:MTX} cm\r\n/{0} Do\r\nQ\r\n";

        public static string Delimiters = "()<>[]{}/%}";

        /// <summary>
        /// The second header line is a comment holding four bytes above 127, which by PDF
        /// convention marks the file as binary.
        /// </summary>
        public static byte[] DocumentHeader = Tools.ComposeBytes(
            "%PDF-1.5\r\n%", new byte[] { 200, 201, 202, 203 }, "\r\n");
        public static byte[] DocumentFooter = Tools.ComposeBytes(
            "%%EOF\r\n");

        [ThreadStatic]
        public static bool EncodeImagesAsJPEG = false;
        /// <summary>
        /// ReuseFonts is not thread-static, so every thread shares the one value.
        /// </summary>
        public static bool ReuseFonts = true;
        [ThreadStatic]
        internal static bool PerformPathFlattening = false; 

        public static string HyperlinkPattern =
            "<<\r\n/Type /Annot\r\n/Subtype /Link\r\n/Rect [{0:U} {1:U} {2:U} {3:U}]\r\n/BS<</S/S/W {5}/Type/Border>>\r\n/H /I /Border[0 0 1]\r\n/A\r\n<< /Type /Action\r\n/S /URI\r\n/URI ({4})\r\n>>\r\n>>";
        
        public static string PageLinkPattern =
            "<<\r\n/Type /Annot\r\n/Subtype /Link\r\n/Rect [{0:U} {1:U} {2:U} {3:U}]\r\n/Dest [{4} 0 R /Fit]\r\n/BS<</S/S/W 0/Type/Border>>\r\n>>";

        /// <summary>
        /// Escapes CR, space, '(', ')' and '\' with the #XX hex form used in PDF names. For
        /// example, "A B(" becomes "A#20B#28". The replacements only insert '#' and hex digits,
        /// none of which are in the list, so later passes never rewrite earlier output.
        /// </summary>
        public static string PreparePdfText(string s)
        {
            byte[] escapable = { 0x0D, 0x20, 0x28, 0x29, 0x5c };
            string escaped = s;
            for (int i = 0; i < escapable.Length; i++)
                escaped = escaped.Replace(
                    Encoding.ASCII.GetString(new byte[] { escapable[i] }),
                    string.Format("#{0:X2}", escapable[i]));
            return escaped;
        }

        /// <summary>
        /// Works like PreparePdfText on raw bytes, but leaves spaces alone, and the #XX text is
        /// encoded with e. Array.BinarySearch relies on escapable staying in ascending order.
        /// </summary>
        public static byte[] PrepareAsPdfText(byte[] bytes, Encoding e)
        {
            byte[] escapable = { 0x0D, 0x28, 0x29, 0x5c };
            ArrayList res = new ArrayList(bytes.Length * 2);
            for (int i = 0; i < bytes.Length; i++)
                if (Array.BinarySearch(escapable, bytes[i]) >= 0)
                {
                    string hex = string.Format("#{0:X2}", bytes[i]);
                    res.AddRange(e.GetBytes(hex));
                }
                else
                    res.Add(bytes[i]);

            res.TrimToSize();
            return (byte[])res.ToArray(typeof(byte));
        }

        /// <summary>
        /// Escapes bytes for a PDF literal string by putting a backslash before every backslash,
        /// every CR and every unmatched parenthesis. Balanced pairs are left as they are, since
        /// literal strings allow them. Each CR is also rewritten in the caller's array to 'r', so
        /// it comes out as \r. When nothing needs escaping, the same array is returned.
        /// </summary>
        public static byte[] HandleEscapeSequences(byte[] bytes)
        {
            ArrayList svpos = new ArrayList();
            Stack previousParens = new Stack();
            for (int i = 0; i < bytes.Length; i++)
            {
                switch (bytes[i])
                {
                    case 0x5c:
                        svpos.Add(i);
                        break;
                    case 0x0D:
                        svpos.Add(i);
                        bytes[i] = 0x72;
                        // replace loose 0x0D with 0x72
                        break;
                    case 0x28:
                        previousParens.Push(i);
                        break;
                    case 0x29:
                        // A ')' with no '(' before it to close is unmatched, so it is escaped.
                        if (previousParens.Count > 0)
                            previousParens.Pop();
                        else
                            svpos.Add(i);
                        break;
                }
            }
            // Any '(' still on the stack never got closed and is escaped too.
            if (previousParens.Count > 0) svpos.AddRange(previousParens.ToArray());

            if (svpos.Count > 0)
            {
                svpos.Sort();
                ArrayList res = new ArrayList(bytes.Length + svpos.Count);
                res.AddRange(bytes);

                // Each earlier insertion shifts later bytes right by one, hence the +i. For
                // example, ")\" collects positions 0 and 1, inserts at 0 and 2, and gives "\)\\".
                for (int i = 0; i < svpos.Count; i++)
                {
                    int n = (int)svpos[i] + i;
                    res.Insert(n, (byte)0x5c);
                }

                return (byte[])res.ToArray(typeof(byte));
            }
            return bytes;
        }

        /// <summary>
        /// Field initializers of thread-static fields run only on the thread that initializes the
        /// class; on any other thread these start at default values (Scale 0, encodings null) until
        /// InitThread and Init set them.
        /// </summary>
        [ThreadStatic]	public static RectangleF DocumentRect = RectangleF.Empty;
		[ThreadStatic]	public static RectangleF LayoutRect = RectangleF.Empty;
		[ThreadStatic]	public static RectangleF InitialRect = RectangleF.Empty;
		[ThreadStatic]	public static PointF Origin = PointF.Empty;
        [ThreadStatic]	public static Encoding DetectedEncoding = Encoding.ASCII;
        [ThreadStatic]	public static int ImageQuality = 100;
        [ThreadStatic]	public static long ColorDepth = 32;
		[ThreadStatic]	public static float Scale = 1;
        [ThreadStatic]  public static Matrix DefaultTransform = null;
        [ThreadStatic]  public static Matrix DefaultTransform2 = null;
        [ThreadStatic]  public static Matrix CurrentTransform = null;
        [ThreadStatic]	public static PdfHelper Helper = null;
        [ThreadStatic]	public static PdfGraphics Graphics = null;
        [ThreadStatic]  public static Encoding DefaultEncoding = null;
        [ThreadStatic]  public static bool AutoDetectEncoding = true;
        [ThreadStatic]  public static bool SuppressUnmanagedCode = false;
        [ThreadStatic] internal static string FontCachePath;


        /// <summary>
        /// Each scale property returns the Graphics value when one is set on this thread, and
        /// otherwise 1 (rotation 0).
        /// </summary>
        public static float UnitScale
        {
            get
            {
                if (Graphics != null)
                    return Graphics.UnitScale;
                return 1.0f;
            }
        }

        public static float UserScale
        {
            get
            {
                if (Graphics != null)
                    return Graphics.UserScale;
                return 1.0f;
            }
        }

        public static float OverallScale
        {
            get
            {
                if (Graphics != null)
                    return Graphics.OverallScale;
                return 1.0f;
            }
        }
        
        public static PointF ScaledOrigin
        {
            get
            {
                return ScalePoint(Origin);
            }
        }

        public static float RotationAngle
        {
            get
            {
                if (Graphics != null)
                    return Graphics.RotationAngle;
                return 0.0f;
            }
        }

        [ThreadStatic]
        internal static List<int> CodepagesAsCompositesList;


        /// <summary>
        /// Page sizes not handled by the switch fall back to A4. Landscape swaps the dimensions, so
        /// a portrait W×H becomes H×W.
        /// </summary>
        public static SizeF GetPageSize(PageSize sizeE,
           PageOrientation orientation)
        {
            SizeF pageSize;

            switch (sizeE)
            {
                case PageSize.A0:
                    pageSize = PageSizes.A0;
                    break;
                case PageSize.A1:
                    pageSize = PageSizes.A1;
                    break;
                case PageSize.A2:
                    pageSize = PageSizes.A2;
                    break;
                case PageSize.A3:
                    pageSize = PageSizes.A3;
                    break;
                case PageSize.A4:
                    pageSize = PageSizes.A4;
                    break;
                case PageSize.A5:
                    pageSize = PageSizes.A5;
                    break;
                case PageSize.A6:
                    pageSize = PageSizes.A6;
                    break;
                case PageSize.B0:
                    pageSize = PageSizes.B0;
                    break;
                case PageSize.B1:
                    pageSize = PageSizes.B1;
                    break;
                case PageSize.B2:
                    pageSize = PageSizes.B2;
                    break;
                case PageSize.B3:
                    pageSize = PageSizes.B3;
                    break;
                case PageSize.B4:
                    pageSize = PageSizes.B4;
                    break;
                case PageSize.B5:
                    pageSize = PageSizes.B5;
                    break;
                case PageSize.Letter:
                    pageSize = PageSizes.Letter;
                    break;
                case PageSize.Note:
                    pageSize = PageSizes.Note;
                    break;
                case PageSize.Legal:
                    pageSize = PageSizes.Legal;
                    break;
                default:
                    pageSize = PageSizes.A4;
                    break;
            }

            if (orientation == PageOrientation.Landscape)
                pageSize = new SizeF(pageSize.Height, pageSize.Width);

            return pageSize;
        }


        [ThreadStatic]
		private static bool threadStaticInited = false;

		/// <summary>
		/// Runs only once per thread, guarded by a thread-static flag, and restores the defaults
		/// that thread-static initializers do not give other threads.
		/// </summary>
		internal static void InitThread()
		{
			if (!threadStaticInited)
			{
				FontCachePath = "pdflib-fontrecords.xml";
				string location = Assembly.GetExecutingAssembly().Location;
				// When the assembly has no file location, the cache path stays a bare file name,
				// resolved against the current directory.
				if (!string.IsNullOrEmpty(location))
					FontCachePath = Path.GetDirectoryName(location) + Path.DirectorySeparatorChar + FontCachePath;

                AutoDetectEncoding = true;
                DetectedEncoding = Encoding.ASCII;
                ImageQuality = 100;
                ColorDepth = 32;
                CodepagesAsCompositesList = new List<int>();

				threadStaticInited = true;
			}
		}

		/// <summary>
		/// Margins from Graphics are only included if Graphics is set before this call.
		/// </summary>
		public static void Init(RectangleF rect, float scale)
		{
			InitThread();

			Scale = scale;
			LayoutRect = rect;
			Origin = new PointF(0, LayoutRect.Height);

			DefaultTransform = new Matrix(scale, 0.0f, 0.0f, scale, 0.0f, 0.0f);

			// Matrix operations prepend by default, so points are scaled with y flipped first,
			// then offset by the margins, then by (-Left, Top), then by Origin. With rect
			// (0,0,100,200), scale 1 and no Graphics, (10,20) becomes (10,-20) and then (10,180).
			DefaultTransform2 = new Matrix();
			DefaultTransform2.Translate(Origin.X, Origin.Y);
			DefaultTransform2.Translate(-1 * rect.Left, rect.Top);	
			if(Graphics != null)
				DefaultTransform2.Translate(Graphics.MarginLeft, Graphics.MarginTop);
			DefaultTransform2.Scale(Scale, -1 * Scale);
		}

		public static PointF ScalePoint(PointF pt)
		{
			return new PointF(pt.X * Scale, pt.Y * Scale);
		}

        /// <summary>
        /// The array is transformed in place and returned as-is; CurrentTransform is applied before
        /// the page mapping from Init.
        /// </summary>
        public static PointF[] TransformPolygon(PointF[] pts)
        {
            if (CurrentTransform != null)
                CurrentTransform.TransformPoints(pts);
            if (DefaultTransform2 != null)
                DefaultTransform2.TransformPoints(pts);

            return pts;
        }
    }
}
