/*
 * Holds PDF syntax as composite format strings whose numbered placeholders are filled in to
 * produce catalog, page, font, image, shading, text and annotation objects. It also holds the
 * fixed document header and footer bytes. Placeholders written as "{n} 0 R" expect object numbers,
 * so the objects written from these patterns refer to one another by number. Every field is a
 * public, mutable static shared across the process. PageSize names common formats and PageSizes
 * gives their dimensions in points.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace IxvoTran.Pdf.Silverlight
{
    /// <summary>
    /// Defines frequently used constants and internal patterns,
    /// PDF dictionaries, and keywords.
    /// </summary>
    public static class Const
    {
        /// <summary>
        /// {0} is the object number of the page tree root, and the trailing "0 R" makes it an
        /// indirect reference with generation 0, so 2 gives "/Pages 2 0 R".
        /// </summary>
        public static string CatalogPattern                 = "/Type /Catalog /Pages {0} 0 R";
        /// <summary>
        /// {0} is the page count, {1} to {4} are the MediaBox corners, {5} is the space-separated
        /// kid references and {6} is the shared resources object; for two A4 pages, {1} to {4}
        /// would be 0 0 595 842.
        /// </summary>
        public static string PageRootPattern                = "/Type /Pages /Count {0} /MediaBox [{1} {2} {3} {4}] /Kids [{5}] /Resources {6} 0 R";
        /// <summary>
        /// Defines a state named /GS{0}, and GStatePattern selects it in page content by the same
        /// number; because {1} is followed by "0 R", the opacity value comes from object {1}.
        /// </summary>
        public static string GraphicsStatePatterns          = "/GS{0} << /Type /ExtGState /CA {1} 0 R >> ";

        /// <summary>
        /// {0} is the parent pages object and {1} the content stream object; {2} to {4} fill the
        /// font, XObject and ExtGState resource dictionaries, and {5} is the annotations array
        /// object.
        /// </summary>
        public static string PageHeaderPattern              = "/Type /Page /Parent {0} 0 R /Contents {1} 0 R " +
                                                              "/Resources << /ProcSet [ /PDF /Text /ImageB /ImageC] /Font << {2} >> " +
                                                              "/XObject << {3} >> /ExtGState << {4} >> >>  /Annots {5} 0 R >>";

        /// <summary>
        /// {0} is the number of cross-reference entries, {1} the catalog object and {2} the byte
        /// offset where the xref section starts.
        /// </summary>
        public static string TrailerPattern                 = "trailer <</Size {0} /Root {1} 0 R>> startxref {2} %%EOF";
        public static string RectanglePattern               = "/Rect [{0} {1} {2} {3}]";
        /// <summary>
        /// The "F" standard format rounds to the current culture's default number of decimal digits
        /// and uses that culture's separator, so under the invariant culture 12.5 becomes "12.50";
        /// the three point patterns are identical.
        /// </summary>
        public static string PointPattern                   = "{0:F}";
        public static string PointPatternTrim               = "{0:F}";
        public static string PointPatternNS                 = "{0:F}";
        public static string XRefPattern                    = "xref{0}:{0}{1}:{0}";
        public static string XRefEntryPattern               = "{0} 1 : {0} {1} {2} . {0}";
        public static string ArrayEntryPattern              = "[{0}]";
        public static string DictionaryEntryPattern         = "<<{0}>>";

        /// <summary>
        /// {0} is the object number, with the generation fixed at 0, and {1} is the body that
        /// follows.
        /// </summary>
        public static string ObjHeaderPattern               = "{0} 0 obj {1}";
        public static string ObjFooterPattern               = "{0}endobj {0}";
        /// <summary>
        /// {0} is the compressed byte length and {1} the line break that must come before the
        /// stream data; this pattern only closes the dictionary, so the opening "&lt;&lt;" has to
        /// be written earlier.
        /// </summary>
        public static string StmHeaderPattern               = "/Length {0} /Filter /FlateDecode >> stream{1}";
        /// <summary>
        /// Filters are undone in array order when decoding: the Flate layer is removed first, then
        /// the DCT (JPEG) data is decoded.
        /// </summary>
        public static string StmHeaderPatternEx             = "/Length {0} /Filter [/FlateDecode /DCTDecode] >> stream{1}";
        public static string StmFooterPattern               = "{0}endstream {0}";
        /// <summary>
        /// Unlike StmFooterPattern, the line breaks here are fixed to a single line feed.
        /// </summary>
        public static string EndStreamPattern               = "\nendstream\n";

        /// <summary>
        /// The body is always ten zero bytes in hex brackets; only the length and the separator
        /// change.
        /// </summary>
        public static string StmHexadecimalPattern          = "/Length {0} >> stream{1}<00 00 00 00 00 00 00 00 00 00>{1}endstream {1}";

        /// <summary>
        /// A type 0 sampled function over the domain 0 to 1 with two samples, so values are
        /// interpolated between a start and an end; {1} gives the output range pairs and {2} the
        /// bits per sample.
        /// </summary>
        public static string SampledFunctionPattern         = "/Length {0} /FunctionType 0 /Domain [0 1] /Range [{1}] /Size [2] /BitsPerSample {2} >> stream{3}";
        public static string PatternPattern                 = "<< /Type /Pattern /PatternType 2 /Matrix [1 0 0 1 0 0] /Shading {0} 0 R >>";

        /// <summary>
        /// {1} and {2} set both the tile box and the step, so each tile starts exactly where the
        /// previous one ends; {3} and {4} bind the /F1 font and /Im1 image used by content {7}, {5}
        /// is its length and {6} the break before it.
        /// </summary>
        public static string TilingPattern                  = "<< /Type /Pattern {0} /PatternType 1 /PaintType 1 /TilingType 1 " +
                                                              "/BBox [0 0 {1} {2}] /XStep {1} /YStep {2} " +
                                                              "/Resources << /ProcSet [/PDF] /Font << /F1 {3} 0 R >> /XObject << /Im1 {4} 0 R >> >> " +
                                                              "/Matrix [1 0 0 1 0 0] /Length {5} >> stream{6} {7} endstream";

        /// <summary>
        /// ShadingType 3 is radial: the six coordinates are x0 y0 r0 x1 y1 r1 of the start and end
        /// circles, {1} is the color space object and {9} the function object; ShadingPatternRad
        /// has identical text.
        /// </summary>
        public static string ShadingPattern                 = "<< /Matrix [1 0 0 1 0 0] /ShadingType 3 {0} " +
                                                              "/ColorSpace {1} 0 R {2} " +
                                                              "/Coords [{3} {4} {5} {6} {7} {8}] /Function {9} 0 R{10}{11} >>";

        public static string ShadingPatternRad              = "<< /Matrix [1 0 0 1 0 0] /ShadingType 3 {0} " +
                                                              "/ColorSpace {1} 0 R {2} " +
                                                              "/Coords [{3} {4} {5} {6} {7} {8}] /Function {9} 0 R{10}{11} >>";

        public static string TextPattern                    = "{0}[{1}]{2}{3}";
        /// <summary>
        /// Opens a text object, selects font /{0} at size {1}, moves by {2} {3} and shows the array
        /// {4}; {5} is appended after it.
        /// </summary>
        public static string TextPatternFirst               = "BT/{0} {1} Tf{2} {3} Td[{4}]{5}";
        /// <summary>
        /// Closes the text object opened by TextPatternFirst, since every BT needs a matching ET.
        /// </summary>
        public static string TextPatternLast                = "ET ";

        /// <summary>
        /// Widths start at code 32, so the array in {2} must hold LastChar minus 31 entries; for
        /// example, {1} = 126 needs 95 widths.
        /// </summary>
        public static string FontPattern                    = "/Type/Font/Subtype/Type1/BaseFont/{0}/FirstChar 32 " +
                                                              "/LastChar {1} /Widths [{2}] /Encoding /WinAnsiEncoding >> ";

        public static string OrientalFontPatternD           = "/Type /Font /Subtype /{0} /BaseFont /{1} /Encoding /WinAnsiEncoding ";
        /// <summary>
        /// A composite font with Identity-H encoding, so two-byte codes map directly to glyph ids
        /// in descendant font object {2}.
        /// </summary>
        public static string OrientalFontPattern            = "/Type /Font /Subtype /{0} /BaseFont /{1} /DescendantFonts [ {2} 0 R ] /Encoding /Identity-H ";
        /// <summary>
        /// Flags 32 marks the font as nonsymbolic; {2}, the lower y of the bounding box, is also
        /// written as CapHeight, {5} and {6} are the ascent and descent, and {7} adds further
        /// entries.
        /// </summary>
        public static string FontDescPattern                = "/Type /FontDescriptor /FontName /{0} /Flags 32 /FontBBox [{1} {2} {3} {4}] /ItalicAngle 0 " +
                                                              "/Ascent {5} /Descent {6} /CapHeight {2} /StemV 1 /XHeight 0 /AvgWidth 0 /MaxWidth 0 /Leading 0 {7} >>";

        /// <summary>
        /// {1} references the font descriptor object and {2} supplies the /W array of glyph widths.
        /// </summary>
        public static string OrientalFontDescPattern        = "/Type /Font /Subtype /CIDFontType2 /BaseFont /{0} /CIDSystemInfo << /Registry (Adobe) /Ordering (Identity) /Supplement 0 >> " +
                                                              "/FontDescriptor {1} 0 R /W {2} >>";

        /// <summary>
        /// The placeholders are out of order: {0} fills both Width and the predictor's Columns, {3}
        /// is the colour count, {5} the filter, {6} the bits inside DecodeParms while the outer
        /// BitsPerComponent stays 8, {7} the soft mask and {8} extra entries; Predictor 15 picks
        /// PNG prediction per row.
        /// </summary>
        public static string ImagePattern                   = "<</Type /XObject /Subtype /Image /Width {0} /Height {1} /Length {2} /Filter /{5} /DecodeParms <</Colors {3}/BitsPerComponent {6}/Columns {0}/Predictor 15>> /BitsPerComponent 8 " +
                                                              "/ColorSpace /{4} /SMask {7} 0 R {8}>> stream";

        public static string ImageHolderPattern             = "<</Type /XObject /Subtype /Form /Resources << /ProcSet [ /PDF ] /XObject << {0} >> >>";
		
        /// <summary>
        /// Selects the state defined by GraphicsStatePatterns with the same number, so 3 gives
        /// "/GS3 gs".
        /// </summary>
        public static string GStatePattern                  = "/GS{0} gs ";
        public static string GSStatDictPattern              = "/ExtGState << {0} >>";
        public static string AnnotsPattern                  = "[ {0} ] ";
        /// <summary>
        /// Space, tab, line feed and carriage return: the whitespace that separates tokens.
        /// </summary>
        public static string Delimiters                     = " \t\n\r";

        /// <summary>
        /// The tile box and both steps are 7, so the 7 by 7 hatch cell repeats edge to edge.
        /// </summary>
        public static string HatchImageTilingPattern        = "/Length {0} /Filter /FlateDecode /PatternType 1 /TilingType 1 /BBox [0 0 7 7] " +
                                                              "/XStep 7 /YStep 7 /PaintType 1 /Resources << >> >>";

        /// <summary>
        /// %1% is not a composite format placeholder, so String.Format leaves it in place and the
        /// URI has to be substituted separately; {0} takes extra dictionary entries.
        /// </summary>
        public static string HyperlinkPattern = "<</Type /Annot /Subtype /Link {0} /Border [0 0 0] /A << /S /URI /URI (%1%) >> >>";

        /// <summary>
        /// Static fields are initialized in textual order when Const is first used, so the string
        /// pool must be readable by then; the header joins a pooled string, four literal bytes and
        /// a second pooled string.
        /// </summary>
        public static byte[] DocumentHeader                 = Extensions.ComposeBytes(App.Pdf.StringPool.ReadString(9173), new byte[] { 200, 201, 202, 203 }, App.Pdf.StringPool.ReadString(9196));
        public static byte[] DocumentFooter                 = Extensions.ComposeBytes(App.Pdf.StringPool.ReadString(9201));

        /// <summary>
        /// These flags are mutable statics, so a change affects every later reader in the process.
        /// </summary>
        public static bool EncodeImagesAsJPEG               = false;
        public static bool ReuseFonts                       = true;

        /// <summary>
        /// Defines common page size identifiers.
        /// </summary>
        public enum PageSize
        {
            /// <summary>
            /// Values are implicit and start at 0, so Letter is 0 and DiagramSize is 16.
            /// </summary>
            Letter, Note, Legal, A0, A1, A2, A3, A4, A5, A6, B0, B1, B2, B3, B4, B5, DiagramSize
        }

        /// <summary>
        /// Contains the sizes of common pages in one point units.
        /// </summary>
        public sealed class PageSizes
        {
            /// <summary>
            /// Sizes are in points of 1/72 inch, so Letter at 612 by 792 is 8.5 by 11 inches.
            /// </summary>
            public static readonly Size Letter = new Size(612, 792);
            public static readonly Size Note = new Size(540, 720);
            public static readonly Size Legal = new Size(612, 1008);
            public static readonly Size A0 = new Size(2380, 3368);
            public static readonly Size A1 = new Size(1684, 2380);
            public static readonly Size A2 = new Size(1190, 1684);
            public static readonly Size A3 = new Size(842, 1190);
            public static readonly Size A4 = new Size(595, 842);
            public static readonly Size A5 = new Size(421, 595);
            public static readonly Size A6 = new Size(297, 421);
            public static readonly Size A7 = new Size(210, 297);
            public static readonly Size A8 = new Size(148, 210);
            public static readonly Size A9 = new Size(105, 148);
            public static readonly Size A10 = new Size(74, 105);
            public static readonly Size B0 = new Size(2836, 4008);
            public static readonly Size B1 = new Size(2004, 2836);
            public static readonly Size B2 = new Size(1418, 2004);
            public static readonly Size B3 = new Size(1002, 1418);
            public static readonly Size B4 = new Size(709, 1002);
            public static readonly Size B5 = new Size(501, 709);
            public static readonly Size ArchE = new Size(2592, 3456);
            public static readonly Size ArchD = new Size(1728, 2592);
            public static readonly Size ArchC = new Size(1296, 1728);
            public static readonly Size ArchB = new Size(864, 1296);
            public static readonly Size ArchA = new Size(648, 864);
            public static readonly Size Flsa = new Size(612, 936);
            public static readonly Size HalfLetter = new Size(396, 612);
            public static readonly Size Letter11x17 = new Size(792, 1224);
            /// <summary>
            /// Ledger is Letter11x17 with width and height swapped, which gives landscape
            /// orientation.
            /// </summary>
            public static readonly Size Ledger = new Size(1224, 792);
            
            /// <summary>
            /// Throwing here also blocks creating an instance through reflection, so only the
            /// static fields can be used.
            /// </summary>
            private PageSizes()
            {
                throw new NotSupportedException();
            }
        }

    }
}
