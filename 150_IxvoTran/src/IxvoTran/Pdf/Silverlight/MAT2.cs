/*
 * A 2 by 2 matrix of four FIXED entries, each marshaled inline as a struct, so the layout is four
 * consecutive pairs of shorts in field order.
 */
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace IxvoTran.Pdf.Silverlight
{
    [XmlRoot("MAT2")]
    public struct MAT2
    {
        [MarshalAs(UnmanagedType.Struct)]
        public FIXED Matrix11;
        [MarshalAs(UnmanagedType.Struct)]
        public FIXED Matrix12;
        [MarshalAs(UnmanagedType.Struct)]
        public FIXED Matrix21;
        [MarshalAs(UnmanagedType.Struct)]
        public FIXED Matrix22;
    }
}
