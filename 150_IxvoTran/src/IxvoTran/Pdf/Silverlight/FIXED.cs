/*
 * A 16-bit fractional part paired with a 16-bit integer value, serialized under the XML root
 * FIXED.
 */
using System.Xml.Serialization;

namespace IxvoTran.Pdf.Silverlight
{
    [XmlRoot("FIXED")]
    public struct FIXED
    {
        public short fract;
        public short value;
    }
}
