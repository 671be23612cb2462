/*
 * Builds the PDF sampled-function stream that a shading uses for its gradient colors. When built
 * from a parent alone, it reads the colors from the PdfRect three steps up the parent chain
 * (function, shading, pattern, rect). GetContent writes those color bytes as the stream body,
 * between a formatted header and the end-stream marker.
 */
using System;
using System.Windows;
using System.Windows.Media;

using IxvoTran.Pdf.Silverlight;
namespace App.Pdf
{
    /* 
    * Inherits Pdf Object and represents function dictionary (inside shading dictionary) 
    * constucts function dictionary - sampled function is implemented
    */
    internal class SampledFunctionObject : PdfObject
    {
        public readonly Color[] FunctionColors;

        public SampledFunctionObject(PdfObject _parent, Color[] colors)
            : this(_parent)
        {
            FunctionColors = colors;
        }

        public SampledFunctionObject(PdfObject _parent)
            : base(PdfObjectTypeEnum.SampledFunction, _parent.Page)
        {
            if (_parent == null) throw new ArgumentException(PdfObjectTypeEnum.SampledFunction + PdfExceptions.PdfObjWrongArgsMessage);
            
            Parent = _parent;
            // The parent's grandparent must be a PdfRect, which holds when the parent is a
            // ShadingObject whose own parent is a ShadingPatternObject.
            FunctionColors = (Parent.Parent.Parent as PdfRect).Colors;
        }

        public override byte[] GetContent()
        {
            // The byte count is computed once here and passed into the header, so the stream's
            // declared length matches the body that follows.
            byte[] colorBytes = Extensions.toBytes(FunctionColors);
            return Extensions.ComposeBytes(
                string.Format(Const.SampledFunctionPattern, 2, colorBytes.Length, ""),
                colorBytes,
                Const.EndStreamPattern
                );
        }
    }
}
