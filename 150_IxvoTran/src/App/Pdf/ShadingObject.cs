/*
 * Builds the PDF shading dictionary for a linear gradient on a PdfRect. Its constructor creates
 * the sampled function and registers it on the page, reads the colors and gradient endpoints from
 * the rect two steps up the parent chain, and converts those endpoints to page coordinates.
 * GetContent writes the converted coordinates and refers to the function by its ID.
 */
using System;
using System.Windows;
using System.Windows.Media;

using IxvoTran.Pdf.Silverlight;
namespace App.Pdf
{
    /* 
    * Inherits Pdf Object and represents shading dictionary (inside pattern dictionary) 
    * constucts shading dictionary - here linear gradient is implemented
    */
    internal class ShadingObject : PdfObject
    {
        /// <summary>
        /// Owned by this shading and registered on the page when the shading is constructed, so it
        /// is written as a separate object that the shading refers to by ID.
        /// </summary>
        public readonly SampledFunctionObject Function;
        public readonly Color[] ShadingColors;
        public readonly Point[] ShadingPostions;
        /// <summary>
        /// Endpoints already converted by Page.TransformPts; only these are written by GetContent,
        /// not ShadingPostions.
        /// </summary>
        private Point[] trPts;

        public ShadingObject(PdfObject _parent, Color[] colors, Point[] positions)
            : this(_parent)
        {
            ShadingColors = colors;
            ShadingPostions = positions;
        }

        public ShadingObject(PdfObject _parent)
            : base(PdfObjectTypeEnum.Shading, _parent.Page)
        {
            if (_parent == null) throw new ArgumentException(PdfObjectTypeEnum.Shading+PdfExceptions.PdfObjWrongArgsMessage);

            Parent = _parent;
            // Passing this makes the function's Parent.Parent.Parent resolve to the rect, which is
            // where it reads its colors.
            Function = new SampledFunctionObject(this);
            // Registration must happen here, because GetContent only writes Function.ID and never
            // the function itself.
            Parent.Parent.Page.AddObject(Function);
            ShadingColors = (Parent.Parent as PdfRect).Colors;
            Point[] tmp = new Point[2];
            tmp[0] = (Parent.Parent as PdfRect).GradientPtStart;
            tmp[1] = (Parent.Parent as PdfRect).GradientPtEnd;
            ShadingPostions = tmp;
            // The conversion is done once, at construction, so later changes to the page transform
            // do not affect the written coordinates.
            trPts = Page.TransformPts(new Point[2] { ShadingPostions[0], ShadingPostions[1] });
        }
       
        // returns PDF shading dictionary as array of bytes
        public override byte[] GetContent()
        {
            // The four converted coordinates are formatted with PdfDocument.formatter into a
            // bracketed array of the form "[ x0 y0 x1 y1 ]".
            return Extensions.ComposeBytes(
                string.Format(Const.ShadingPattern, "2", string.Format(PdfDocument.formatter, "[ {0} {1} {2} {3} ]", trPts[0].X, trPts[0].Y, trPts[1].X, trPts[1].Y), Function.ID));
        }

    }
}
