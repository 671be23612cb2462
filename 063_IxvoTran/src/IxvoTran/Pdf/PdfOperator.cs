/*
 * Page object whose content is a raw operator string, composed into bytes and wrapped as a stream.
 */
namespace IxvoTran.Pdf
{
    internal class PdfOperator : PdfObject {
		string pdfOperator;

		public PdfOperator(string pdfOperator, PdfPage page) : base(PdfObjectTypeEnum.Operator, page) {
			this.pdfOperator = pdfOperator;
		}

		public override byte[] GetContent() {
			return Tools.ComposeStream(Tools.ComposeBytes(pdfOperator));
		}
	}
}
