using System.Xml.Serialization;

namespace IxvoTran.Pdf.Silverlight
{
    [XmlRoot("OUTLINETEXTMETRIC")]
    public struct OUTLINETEXTMETRIC
    {
        /// <summary>
        /// The outline metrics the font cache stores for a font (1/1000 em units): the basic
        /// metrics, the italic angle, the ascent, descent and line gap that the font box and line
        /// height are made of, the cap and x heights.
        /// </summary>
        public TEXTMETRIC otmTextMetrics;
        public int otmItalicAngle;
        public int otmMacAscent;
        public int otmMacDescent;
        public uint otmMacLineGap;
        public uint otmsCapEmHeight;
        public uint otmsXHeight;
    }
}
