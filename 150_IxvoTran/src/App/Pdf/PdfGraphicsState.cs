/*
 * Holds a PDF graphics state object for a fill alpha and a border alpha. Its bytes are built once
 * in the constructor, and GetContent returns that same array each time.
 */
namespace App.Pdf
{
  class PdfGraphicsState : IxvoTran.Pdf.Silverlight.PdfObject
  {
    byte[] content;

    public PdfGraphicsState(IxvoTran.Pdf.Silverlight.PdfObject parent, float AlphaFill, float AlphaBorder)
      : base(IxvoTran.Pdf.Silverlight.PdfObjectTypeEnum.GraphicsState, parent.Page)
    {
      this.Parent = parent;

      // The two alphas are formatted with the document's NumberFi provider, and that result is
      // then placed into GStatePattern.
      this.content = IxvoTran.Pdf.Silverlight.Extensions.ComposeBytes(new object[] {
        
        string.Format(IxvoTran.Pdf.Silverlight.Const.GStatePattern, 
        string.Format(IxvoTran.Pdf.Silverlight.PdfDocument.formatter.NumberFi, StringPool.ReadString(3914), 
          AlphaFill, AlphaBorder))
        
      });

    }

    public override byte[] GetContent()
    {
      return this.content;
    }

  }
}
