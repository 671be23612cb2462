/*
 * Three integer widths for a glyph: the space before it, the glyph itself, and the space after it.
 */
using System.Xml.Serialization;

namespace IxvoTran.Pdf.Silverlight
{
    [XmlRoot("ABC")]
    public struct ABC
    {
        public int LeadingWidth;
        public int GlyphWidth;
        public int TrailingWidth;
    }
}
