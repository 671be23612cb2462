/*
 * Builds a PDF font-descriptor object for one PdfFont. Each metric is read lazily from the font's
 * text metrics when GetContent formats the descriptor.
 */
using System;
using System.Drawing;

namespace IxvoTran.Pdf
{
    /// <summary>
    /// Describes the metrics of a font.
    /// </summary>
    internal class FontDescriptor2 : PdfObject
    {
        public readonly PdfFont Font;

        #region Construction

        public FontDescriptor2(PdfFont font)
            : base(PdfObjectTypeEnum.FontDescription, font.document) 
        {

            if (font == null)
                throw new ArgumentNullException("font");

            Font = font;
        }

        #endregion

        #region Properties

        public int Ascent { get { return Font.Metrics.tmAscent; } }

        public int AvgWidth { get { return Font.Metrics.tmAveCharWidth; } }

        public int CapHeight { get { return (int)Font.textMetrics.otmsCapEmHeight; } }

        public int Descent { get { return Font.Metrics.tmDescent; } }

        public int Flags { get { return Font.Flags; } }

        public RectangleF BBox { get { return Font.FontBBox; } }
        
        /// <summary>
        /// Angle stored in tenths of a degree, so the managed metrics path's -120 for italic
        /// becomes -12.
        /// </summary>
        public int ItalicAngle { get { return Font.textMetrics.otmItalicAngle / 10; } }

        /// <summary>
        /// Mac ascent minus descent plus line gap, the same sum PdfFont uses for its line height.
        /// </summary>
        public int Leading { get { return Font.textMetrics.otmMacAscent - Font.textMetrics.otmMacDescent + (int)Font.textMetrics.otmMacLineGap; } }

        public int MaxWidth { get { return Font.Metrics.tmMaxCharWidth; } }

        public int MissingWidth { get { return Font.Metrics.tmMaxCharWidth; } }
    
        /// <summary>
        /// Fixed stem width: 72, or 144 for bold fonts; StemV uses the same rule.
        /// </summary>
        public int StemH { get { return (!Font.IsBold) ? 72 : 144; } }

        public int StemV { get { return (!Font.IsBold) ? 72 : 144; } }

        public int XHeight { get { return (int)Font.textMetrics.otmsXHeight; } }

        #endregion

        public override byte[] GetContent()
        {
            string nFontFile = "";

            // A font-file reference is added only when an embedded font exists for the system
            // font; otherwise that slot formats as an empty string.
            EmbeddedFontFile embfont = PdfContext.getEmbeddedFont(Font.SystemFont);

            if (embfont != null)
                nFontFile = string.Format(PdfGlobals.getFormatString(32), embfont.ID);

            // The arguments are positional, so their order must match the placeholders in
            // FontDescriptorFormat.
            return PdfHelper.getBytes(new object[] { 
				string.Format((IFormatProvider)PdfGlobals.Document, PdfGlobals.FontDescriptorFormat,
                new object[]{
					Font.BriefFontName,
					Font.FontBBox,
					AvgWidth,
					Flags,
					XHeight,
					CapHeight,
					Ascent,
					ItalicAngle, 
					Leading,
					MaxWidth,
					StemV,
					Descent,
					StemH,
					MissingWidth,
					nFontFile
				})	
			});
        }
    }
}
