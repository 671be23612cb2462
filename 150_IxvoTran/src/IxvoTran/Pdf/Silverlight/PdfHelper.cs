/*
 * Acts as a custom formatter for String.Format, turning format codes into PDF fragments such as
 * scaled numbers, object and stream headers, the page tree, the xref table, resource dictionaries,
 * colors and matrices. GetFormat returns this instance, so each placeholder in String.Format(this,
 * ...) is routed to Format. Format is also called recursively through nested patterns. The helper
 * also keeps the object ID counter. Formatting the DocumentId code advances that counter, so every
 * such placeholder uses up a new ID.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;
using System.Globalization;

using App.Pdf;

namespace IxvoTran.Pdf.Silverlight
{
    public class PdfHelper : ICustomFormatter, IFormatProvider
    {
        /// <summary>
        /// Numbers are written through NumberFi rather than the current culture, so the decimal
        /// separator is always a period.
        /// </summary>
        public PdfHelper()
        {
            // for setting floating point format to X.XX
            NumberFi.NumberDecimalSeparator = "."; 
            NumberFi.NumberDecimalDigits = 2;
        }

        /// <summary>
        /// NextId increments before returning, so the first ID handed out is 11 unless SetId is
        /// called first.
        /// </summary>
        private int _id = 10; //id numbering starts from 10

        private readonly NumberFormatInfo numberFormat = new NumberFormatInfo();

        public NumberFormatInfo NumberFi
        {
            get { return numberFormat; }
        }



        public float Scale
        {
            get { return PdfDocument.unitScale; }
        }

        public void SetId(int newId)
        {
            _id = newId;
        }

        /// <summary>
        /// Each call uses up one ID. CurrentId only reads the counter.
        /// </summary>
        public int NextId()
        {
            return ++_id;
        }

        public int CurrentId()
        {
            return _id;
        }

        /// <summary>
        /// Requests for any other format type fall back to the current culture.
        /// </summary>
        public object GetFormat(Type formatType)
        {
            if (formatType == typeof(ICustomFormatter))
                return this;
            else
                return CultureInfo.CurrentCulture.GetFormat(formatType);
        }

        /// <summary>
        /// An IFormattable arg receives the format string and provider. Any other arg uses plain
        /// ToString, which throws if arg is null.
        /// </summary>
        private string DefFormat(string format, object arg, IFormatProvider formatProvider)
        {
            return (arg is IFormattable)
                ? (arg as IFormattable).ToString(format, formatProvider)
                : arg.ToString();
        }

        /// <summary>
        /// Strips trailing zeros, and the point too if nothing follows it, but only in strings that
        /// contain a point. For example, "12.500" becomes "12.5", "3.000" becomes "3", and "100" is
        /// left unchanged.
        /// </summary>
        private static string Trim(string str)
        {
            if (str.IndexOf('.') != -1)
            {
                int i = str.Length - 1;
                while (str[i] == '0')
                    i--;
                return str.Substring(0, str[i] == '.' ? i : i + 1);
            }
            else
                return str;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            // A code whose _value is 0 is not a PDF code, so it gets ordinary .NET formatting.
            FormatCode type = (FormatCode)format;
            string ret = "";
            if (type._value == 0)
                return DefFormat(format, arg, formatProvider);            
            switch ((FormatCode)format)
            {
                case FormatCode.DocumentId:
                    // The arg is ignored here, and each occurrence takes a fresh ID.
                    ret = (NextId()).ToString();
                    break;
                case FormatCode.Point:
                    // A numeric arg is scaled by the document-wide Scale before formatting. For
                    // example, with a Scale of 0.75 an arg of 100 is formatted as 75. Non-numeric
                    // args are passed through ToString.
                    ret = !Extensions.IsNumber(arg)
                        ? arg.ToString()
                        : String.Format(NumberFi, Const.PointPattern, Convert.ToDouble(arg) * Scale);
                    break;
                case FormatCode.PointTrim:
                    // Unlike Point, this case does no scaling. Trailing zeros are removed
                    // afterwards by Trim.
                    ret = !Extensions.IsNumber(arg)
                        ? arg.ToString()
                        : Trim(String.Format(NumberFi, Const.PointPatternTrim, Convert.ToDouble(arg)));
                    break;
                case FormatCode.PointNS:
                    ret = !Extensions.IsNumber(arg)
                         ? arg.ToString()
                         : Trim(String.Format(NumberFi, Const.PointPatternNS, Convert.ToDouble(arg)));
                    break;
                case FormatCode.ObjHeader:
                    ret = (arg is PdfObject)
                        ? String.Format(Const.ObjHeaderPattern, (arg as PdfObject).ID, 0)
                        : "";
                    break;
                case FormatCode.ObjFooter:
                    ret = (arg is PdfObject)
                        ? Const.ObjFooterPattern
                        : "";
                    break;
                case FormatCode.StreamHeader:
                    ret = (arg is byte[])
                        ? String.Format(Const.StmHeaderPattern, (arg as byte[]).Length)
                        : "";
                    break;
                case FormatCode.StreamFooter:
                    ret = (arg is byte[])
                        ? Const.StmFooterPattern
                        : "";
                    break;
                case FormatCode.PgRootKids:
                    // Writes one array entry per page, drops the last line break and adds the page
                    // count. Any arg that is not a page collection yields "".
                    if (arg is PdfPageCollection)
                    {
                        StringBuilder temp = new StringBuilder();
                        foreach (PdfPage page in (arg as PdfPageCollection).Values)
                            temp.Append(String.Format(Const.ArrayEntryPattern, page.ID));
                        ret = String.Format(Const.PageRootPattern, temp.ToString().TrimEnd('\r', '\n'), (arg as PdfPageCollection).Count);
                    }
                    break;
                case FormatCode.PageHeader:
                    // The header is formatted through this helper, so its nested placeholders
                    // reach the Rectangle and PdfPage cases here. The rect starts at the origin
                    // and has the crop size.
                    Rect lctm = new Rect(0, 0, (arg as PdfPage).CropRect.Width, (arg as PdfPage).CropRect.Height);
                    ret = (arg is PdfPage)
                        ? String.Format(this, Const.PageHeaderPattern, (arg as PdfPage).ID, lctm, arg as PdfPage, lctm)
                        : "";
                    break;
                case FormatCode.Rectangle:
                     // Formatting again with this lets the pattern apply point codes to each
                     // coordinate.
                     if (arg is Rect)
                     {
                         Rect tr = (Rect)arg;
                         ret = (arg is Rect)
                            ? String.Format(this, Const.RectanglePattern, tr.X, tr.Y, tr.Width, tr.Height)
                            : "";
                     }
                    break;
                case FormatCode.RectangleX:
                    // RectangleX and RectangleY are rejected, and so is RectangleY below.
                    throw new ArgumentException(PdfExceptions.PdfHelperWrongFormatMessage);
                case FormatCode.RectangleY:
                    throw new ArgumentException(PdfExceptions.PdfHelperWrongFormatMessage);
                case FormatCode.Color:
                    // A Brush is converted to a Color first and written with false, while Color6
                    // and Color3 take a Color and pass true.
                    if (arg != null && arg is Brush)
                        ret = !(arg is Brush) ? "" : Extensions.ToPdf(Extensions.ToColor(arg as Brush), false);
                    break;
                case FormatCode.Color6:
                case FormatCode.Color3:
                    ret = (arg is Color)
                        ? Extensions.ToPdf((Color)arg, true)
                        : "";
                    break;
                case FormatCode.Trailer:
                    ret = (arg is PdfDocument)
                        ? String.Format(Const.TrailerPattern, (PdfDocument.formatter.CurrentId() + 1), (arg as PdfDocument).XRefPos)
                        : "";
                    break;
                case FormatCode.RefTable:
                    if (arg is PdfDocument)
                    {
                        StringBuilder temp = new StringBuilder();
                        (arg as PdfDocument).objects.ForEach(obj => temp.Append(String.Format(Const.XRefEntryPattern, obj != null ? obj.Offset : 0000000000, 0, (obj == null ? "f" : "n"))));
                        ret = temp.ToString();
                    }
                    break;
                case FormatCode.Catalog: 
                    // There is no type check here, so arg must be a PdfDocument. HasSinglePage
                    // decides between StreamStr.Null and StreamStr.One.
                    ret = String.Format(Const.CatalogPattern, ((arg as PdfDocument).HasSinglePage ? StreamStr.Null : StreamStr.One));
                    break;
                case FormatCode.ObjectCollection:
                    if (arg is PdfPage)
                    {
                        StringBuilder temp = new StringBuilder();
                        // Only Rect, Text and ImageHolder objects are listed, in square brackets.
                        List<PdfObjectTypeEnum> toPrint = new List<PdfObjectTypeEnum>();
                        toPrint.Add(PdfObjectTypeEnum.Rect); 
                        toPrint.Add(PdfObjectTypeEnum.Text); 
                        toPrint.Add(PdfObjectTypeEnum.ImageHolder);
                        (arg as PdfPage).Objects.ForSome(toPrint, obj => temp.Append(String.Format(Const.ArrayEntryPattern, obj.ID)));
                        ret = String.Concat(@"[", temp.ToString().TrimEnd('\r', '\n'), @"]");
                    }
                    break;
                case FormatCode.Matrix:
                    if (arg is Matrix)                     
                        ret = Extensions.ToPdf((Matrix)arg, this);
                    break;
                case FormatCode.PatternTypeDict:
                    if (arg is PdfPage)
                    {
                        StringBuilder temp = new StringBuilder();
                        List<PdfObjectTypeEnum> toPrint = new List<PdfObjectTypeEnum>();
                        toPrint.Add(PdfObjectTypeEnum.Pattern);
                        (arg as PdfPage).Objects.ForSome(toPrint, obj => temp.Append(String.Format(Const.DictionaryEntryPattern, obj.Name, obj.ID)));
                        // Produces a name-to-ID dictionary of the page's patterns. It stays ""
                        // when the page has none, so the caller can leave the entry out. The Font
                        // and Image cases work the same way.
                        if ((ret = temp.ToString()) != "")
                            ret = String.Concat(@"<< ", "\r\n" , ret.TrimEnd('\r', '\n'), "\r\n" , @" >>");
                    }
                    break;
                case FormatCode.FontDict:
                    if (arg is PdfPage)
                    {
                        StringBuilder temp = new StringBuilder();
                        List<PdfObjectTypeEnum> toPrint = new List<PdfObjectTypeEnum>();
                        toPrint.Add(PdfObjectTypeEnum.Font);
                        (arg as PdfPage).Objects.ForSome(toPrint, obj => temp.Append(String.Format(Const.DictionaryEntryPattern, obj.Name, obj.ID)));
                        if ((ret = temp.ToString()) != "")
                            ret = String.Concat(@"<< ", "\r\n", ret.TrimEnd('\r', '\n'), "\r\n", @" >>");
                    }
                    break;
                case FormatCode.DecodeArr:
                    // For example, {0, 1, 0, 1} gives "[0 1 0 1]", and an empty array gives "".
                    if (arg is int[])
                    {
                        StringBuilder temp = new StringBuilder();
                        foreach(int i in (arg as int[]))
                            temp.Append(i.ToString()).Append(' ');
                        if ((ret = temp.ToString()) != "")
                            ret = String.Concat(@"[", ret.TrimEnd(' '), @"]");
                    } 
                    break;
                case FormatCode.ImageDict:
                    if (arg is PdfPage)
                    {
                        StringBuilder temp = new StringBuilder();
                        List<PdfObjectTypeEnum> toPrint = new List<PdfObjectTypeEnum>();
                        toPrint.Add(PdfObjectTypeEnum.Image);
                        (arg as PdfPage).Objects.ForSome(toPrint, obj => temp.Append(String.Format(Const.DictionaryEntryPattern, obj.Name, obj.ID)));
                        if ((ret = temp.ToString()) != "")
                            ret = String.Concat(@"<< ", "\r\n", ret.TrimEnd('\r', '\n'), "\r\n", @" >>");
                    }
                    break;
                case FormatCode.ExtGStatDict:
                     if (arg is PdfPage)
                          ret = Extensions.FormatObjectsOfType(arg as PdfPage, Const.DictionaryEntryPattern, Const.GSStatDictPattern, PdfObjectTypeEnum.GraphicsState);
                    break;
                case FormatCode.Annots:
                    if (arg is PdfPage)
                        ret = Extensions.FormatObjectsOfType(arg as PdfPage, "/Annots", Const.AnnotsPattern, PdfObjectTypeEnum.Hyperlink);
                    break;                
                case FormatCode.StreamHexLength:
                     string hex = "";
                     long len = 0;
                     if (arg is byte[])
                     {
                         // The bytes become hex digits with the dashes removed, so the length
                         // counts characters, two per byte. For example, {0x0A, 0xFF} gives "0AFF"
                         // with a length of 4.
                         hex = BitConverter.ToString(arg as byte[]);
                         hex = hex.Replace("-", "");
                         len = hex.Length;
                     }
                     else ret = ""; 
                     // This line runs for every arg, so anything that is not a byte[] still
                     // produces the pattern, with length 0 and empty data.
                     ret = String.Format(Const.StmHexadecimalPattern, len, hex);
                    break;
                default:
                    // Any code without a case of its own gets ordinary formatting.
                    ret = DefFormat(format, arg, formatProvider);
                    break;
            }
            // Any case whose type check failed returns "".
            return ret;
        }

    }
}
