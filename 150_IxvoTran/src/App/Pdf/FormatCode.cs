using System;

namespace App.Pdf
{
    /// <summary>
    /// The format codes the PDF formatter (<see cref="IxvoTran.Pdf.Silverlight.PdfHelper"/>) knows,
    /// written in a format item by name, e.g. "{0:Point}". A name that is no code (or no format)
    /// gives the value 0, which is formatted as usual.
    /// </summary>
    internal struct FormatCode
    {
        public const int DocumentId = 1;
        public const int Point = 2;
        public const int PointTrim = 3;
        public const int PointNS = 4;
        public const int ObjHeader = 5;
        public const int ObjFooter = 6;
        public const int StreamHeader = 7;
        public const int StreamFooter = 8;
        public const int PgRootKids = 9;
        public const int PageHeader = 10;
        public const int Rectangle = 11;
        public const int RectangleX = 12;
        public const int RectangleY = 13;
        public const int Color = 14;
        public const int Color6 = 15;
        public const int Color3 = 16;
        public const int Trailer = 17;
        public const int RefTable = 18;
        public const int Catalog = 19;
        public const int ObjectCollection = 20;
        public const int Matrix = 21;
        public const int PatternTypeDict = 22;
        public const int FontDict = 23;
        public const int DecodeArr = 24;
        public const int ImageDict = 25;
        public const int ExtGStatDict = 26;
        public const int Annots = 27;
        public const int StreamHexLength = 28;

        /// <summary>The names of the codes, at their values.</summary>
        static readonly string[] names = { null, "DocumentId", "Point", "PointTrim", "PointNS", "ObjHeader",
            "ObjFooter", "StreamHeader", "StreamFooter", "PgRootKids", "PageHeader", "Rectangle", "RectangleX",
            "RectangleY", "Color", "Color6", "Color3", "Trailer", "RefTable", "Catalog", "ObjectCollection",
            "Matrix", "PatternTypeDict", "FontDict", "DecodeArr", "ImageDict", "ExtGStatDict", "Annots",
            "StreamHexLength" };

        public int _value;

        public static explicit operator FormatCode(string format)
        {
            return new FormatCode { _value = format == null ? 0 : Math.Max(Array.IndexOf(names, format), 0) };
        }

        public static implicit operator int(FormatCode code)
        {
            return code._value;
        }
    }
}
