/*
 * Glyph measurements: the black box width and height, the glyph origin as an inline POINT struct,
 * and 16-bit cell advances in x and y.
 */
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace IxvoTran.Pdf.Silverlight
{
    [XmlRoot("GLYPHMETRICS")]
    public struct GLYPHMETRICS
    {
        public int gmBlackBoxX;
        public int gmBlackBoxY;
        [MarshalAs(UnmanagedType.Struct)]
        public POINT gmptGlyphOrigin;
        public short gmCellIncX;
        public short gmCellIncY;
    }
}
