/*
 * Serializes a gradient's colour stops as a PDF sampled-function object. The stops come either
 * from the caller or from the PathGraphic three source links above the given object. GetContent
 * packs them into bytes and puts a formatted header before them.
 */
using System;
using System.Drawing;

namespace IxvoTran.Pdf
{
    /// <summary>
    /// Represents a PDF representation of the gradient colors
    /// of a path graphic.
    /// </summary>
    internal class ColorSampledFunction : PdfObject
    {
        #region Construction

        public ColorSampledFunction(PdfObject mtrx, Color[] nStops) : this(mtrx)
        {
            Colors = nStops;
        }

        public ColorSampledFunction(PdfObject mtrx) : base(PdfObjectTypeEnum.SampledFunction, mtrx.Page)
        {
            if (mtrx == null)
                throw new ArgumentException("Color buffer (stops) is required");

            source = mtrx;
            // Expects a PathGraphic exactly three source links up. The two-argument constructor
            // runs this first and then replaces Colors with its own stops.
            Colors = (source.source.source as PathGraphic).GradientColors;
        }

        #endregion

        public readonly Color[] Colors;

        public override byte[] GetContent()
        {
            byte[] Bits = PdfHelper.getBytesFromColor(Colors);
            // The header takes the number of stops, or 2 when Colors is null, followed by the byte
            // length of the packed colours.
            string format = string.Format(PdfGlobals.SampledFunctionFormat, (Colors == null) ? 2 : Colors.Length, Bits.Length, PdfGlobals.formatString(1));
            return PdfHelper.getBytes(new object[] { format, Bits, PdfGlobals.formatString(2) });
        }
    }
}
