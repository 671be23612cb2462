using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Pdf.Silverlight;

namespace App.Pdf
{
    /// <summary>
    /// A rectangle on one page, filled with a solid colour or a linear gradient (through a
    /// <see cref="ShadingPatternObject"/>, which takes the gradient's colours and end points from
    /// here) and outlined with a border of one width. Its content is built in the constructor.
    /// </summary>
    class PdfRect : PdfObject
    {
        public readonly Color[] Colors;
        public readonly Point GradientPtStart;
        public readonly Point GradientPtEnd;

        readonly string drawing;

        public PdfRect(PdfPage _page, Rect rect, Brush background, Brush borderBrush, double borderThickness)
            : base(PdfObjectTypeEnum.Rect, _page)
        {
            string fill = string.Empty;
            LinearGradientBrush gradient = background as LinearGradientBrush;
            if (gradient != null && gradient.GradientStops.Count > 0)
            {
                // The gradient's end points are relative to the rectangle unless given absolutely.
                Colors = gradient.GradientStops.OrderBy(stop => stop.Offset).Select(stop => stop.Color).ToArray();
                bool relative = gradient.MappingMode == BrushMappingMode.RelativeToBoundingBox;
                GradientPtStart = relative ? new Point(rect.Left + gradient.StartPoint.X * rect.Width, rect.Top + gradient.StartPoint.Y * rect.Height) : gradient.StartPoint;
                GradientPtEnd = relative ? new Point(rect.Left + gradient.EndPoint.X * rect.Width, rect.Top + gradient.EndPoint.Y * rect.Height) : gradient.EndPoint;
                ShadingPatternObject pattern = new ShadingPatternObject(this);
                Page.AddObject(pattern);
                fill = string.Format("/Pattern cs /{0} scn\n", pattern.Name);
            }
            else if (background != null)
                fill = Extensions.ToPdf(Extensions.ToColor(background), false) + "\n";

            bool stroke = borderBrush != null && borderThickness > 0;
            string outline = stroke
                ? string.Format(PdfDocument.formatter, "{0} {1:Point} w\n", Extensions.ToPdf(Extensions.ToColor(borderBrush), true), borderThickness)
                : string.Empty;

            // B fills and strokes, f only fills, S only strokes, n ends the path unpainted.
            string paint = fill.Length > 0 ? (stroke ? "B" : "f") : (stroke ? "S" : "n");
            Point[] corners = Page.TransformPts(rect.TopLeft, rect.TopRight, rect.BottomRight, rect.BottomLeft);
            drawing = "q\n" + fill + outline + corners.ToPdf() + "h " + paint + "\nQ\n";
        }

        public override byte[] GetContent()
        {
            // The page clip region comes first, so that it applies to the drawing.
            byte[] content = Extensions.ComposeBytes(Page.PageClipRegion, drawing);
            return Extensions.ComposeBytes(string.Format("<< /Length {0} >>\n", content.Length), content.ToPdf());
        }
    }
}
