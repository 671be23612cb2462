using System.Windows;
using System.Windows.Media;
using IxvoTran.Pdf.Silverlight;

namespace App.Pdf
{
    /// <summary>
    /// A straight line on one page in a brush's colour and a width (one side of an uneven
    /// rectangle border). Its content is built in the constructor.
    /// </summary>
    class PdfLine : PdfObject
    {
        readonly string drawing;

        public PdfLine(PdfPage _page, Point start, Point end, Brush brush, double thickness)
            : base(PdfObjectTypeEnum.Rect, _page)
        {
            drawing = string.Format(PdfDocument.formatter, "q\n{0} {1:Point} w\n{2}S\nQ\n",
                Extensions.ToPdf(Extensions.ToColor(brush), true), thickness, Page.TransformPts(start, end).ToPdf());
        }

        public override byte[] GetContent()
        {
            byte[] content = Extensions.ComposeBytes(Page.PageClipRegion, drawing);
            return Extensions.ComposeBytes(string.Format("<< /Length {0} >>\n", content.Length), content.ToPdf());
        }
    }
}
