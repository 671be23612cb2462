/*
 * Kinds of PDF objects, numbered explicitly from 1 to 15 with no gaps, so the default value 0
 * matches no named member.
 */
using System;

namespace IxvoTran.Pdf.Silverlight
{
    /// <summary>
    /// Defines the possible types of PDF objects.
    /// </summary>
    public enum PdfObjectTypeEnum
    {
        Catalog = 1,
        PagesRoot = 2,
        Page = 3,
        GraphicsState = 4,
        Font = 5,
        Pattern = 6,
        Shading = 7,
        SampledFunction = 8,
        FontDescription = 9,
        Object = 10,
        Rect = 11,
        Image = 12,
        ImageHolder = 13,
        Text = 14,
        Hyperlink = 15
    }
}
