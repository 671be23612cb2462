/*
 * Builds the body of a PDF font descriptor object from the metrics of one wrapped PdfFont. Each
 * property reads a value from the font's Metrics or TextMetrics, or returns a fixed number chosen
 * by boldness. GetContent gathers these values in a fixed order, formats them into FontDescPattern
 * with the document's formatter, and turns the resulting string into bytes through ComposeBytes.
 */
using System;

namespace App.Pdf
{
  class PdfFontDescriptor : IxvoTran.Pdf.Silverlight.PdfObject
  {
    public readonly IxvoTran.Pdf.Silverlight.PdfFont PdFont = null;
      
    public PdfFontDescriptor(IxvoTran.Pdf.Silverlight.PdfFont _font)
      : base ( IxvoTran.Pdf.Silverlight.PdfObjectTypeEnum.FontDescription, _font.Document)
    {
      if (_font==null) throw new ArgumentNullException(StringPool.ReadString(3665));
        
      PdFont = _font;
        
    }
    public int Ascent
    {
      get
      {
        IxvoTran.Pdf.Silverlight.TEXTMETRIC _tm = PdFont.Metrics;
        return _tm.tmAscent;
      }
    }

    public int AvgWidth
    {
      get
      {
        IxvoTran.Pdf.Silverlight.TEXTMETRIC _tm = PdFont.Metrics;
        return _tm.tmAveCharWidth;
      }
    }

    public int CapHeight
    {
      get
      {
        return (int)PdFont.TextMetrics.otmsCapEmHeight;
      }
    }

    public int Descent
    {
      get
      {
        IxvoTran.Pdf.Silverlight.TEXTMETRIC _tm = PdFont.Metrics;
        return _tm.tmDescent;
      }
    }

    public int Flags
    {
      get { return PdFont.Flags; }
    }

    public System.Windows.Rect BBox
    {
      get { return PdFont.FontBBox; }
    }

    
    
    public int ItalicAngle
    {
      get { return PdFont.TextMetrics.otmItalicAngle; }
    }

    public int Leading
    {
      get 
      {
        
        // Adds the Mac line gap to the span from Mac ascent to Mac descent; for example, ascent
        // 750, descent -250 and gap 0 give 750 - (-250) + 0 = 1000.
        return PdFont.TextMetrics.otmMacAscent - PdFont.TextMetrics.otmMacDescent + (int)PdFont.TextMetrics.otmMacLineGap;
      }
    }

    public int MaxWidth
    {
      get
      {
        IxvoTran.Pdf.Silverlight.TEXTMETRIC _tm = PdFont.Metrics;
        return _tm.tmMaxCharWidth;
      }
    }

    /// <summary>
    /// Reads tmMaxCharWidth, the same field that MaxWidth returns.
    /// </summary>
    public int MissingWidth
    {
      get
      {
        IxvoTran.Pdf.Silverlight.TEXTMETRIC _tm = PdFont.Metrics;
        return _tm.tmMaxCharWidth;
      }
    }

    public int StemH
    {
      get
      {
        
        
        // These are fixed values, not measured ones: 0x90 (144) when the font is bold, 0x48 (72)
        // otherwise; StemV uses the same rule.
        return PdFont.IsBold ? 0x90 : 0x48;
      }
    }

    public int StemV
    {
      get
      {
        return PdFont.IsBold ? 0x90 : 0x48;
      }
    }

    public int XHeight
    {
      get
      {
        return (int)PdFont.TextMetrics.otmsXHeight;
      }
    }

    public override byte[] GetContent()
    {

      // The argument order must match the placeholders in FontDescPattern. Swapping entries, such
      // as StemV and Descent, would write each value under the wrong key.
      return (IxvoTran.Pdf.Silverlight.Extensions.ComposeBytes(
        new object[] {
          string.Format(IxvoTran.Pdf.Silverlight.PdfDocument.formatter, IxvoTran.Pdf.Silverlight.Const.FontDescPattern, 
            new object[] 
            {

          PdFont.PdfFontName,
          PdFont.FontBBox,
          this.AvgWidth,
          this.Flags,
          this.XHeight,
          this.CapHeight,
          this.Ascent,
          this.ItalicAngle,
          this.Leading,
          this.MaxWidth,
          this.StemV,
          this.Descent,
          this.StemH,
          this.MissingWidth
          
    }
          )
          
        }
        ));
    }

  }
}
