using System.Xml.Serialization;

namespace IxvoTran.Pdf.Silverlight
{
    [XmlRoot("TEXTMETRIC")]
    public struct TEXTMETRIC
    {
        /// <summary>
        /// The font's basic metrics as the font cache stores them, in the 1/1000 em units of the
        /// PDF glyph space; tmPitchAndFamily holds the fixed-pitch (1), sans-serif (32) and script
        /// (64) bits, and a tmCharSet of 2 marks a symbol font.
        /// </summary>
        public int tmAscent;
        public int tmDescent;
        public int tmAveCharWidth;
        public int tmMaxCharWidth;
        public byte tmFirstChar;
        public byte tmLastChar;
        public byte tmPitchAndFamily;
        public byte tmCharSet;
    }
}
