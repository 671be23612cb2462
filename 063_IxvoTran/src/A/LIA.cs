namespace A
{
	/// <summary>
	/// Wraps raw content text as a page object and emits it unchanged in the stream.
	/// </summary>
	internal class LIA : ZIA
	{
		private string operatorText;

		/// <summary>
		/// Initializes a new instance of the PdfOperator class with a given text and PDF page.
		/// </summary>
		/// <param name="text">Text between BT and ET marks</param>
		/// <param name="page">Page instance</param>
		public LIA(string text, PIA page) : base(IxvoTran.Pdf.PdfObjectTypeEnum.Operator, page)
		{
			operatorText = text;
		}

		/// <summary>
		/// Gets the byte array
		/// </summary>
		/// <returns>Returns a byte array representing current operator</returns>
		public override byte[] CG()
		{
			// The inner call turns the text into bytes and the outer call passes those bytes on.
			return WSA.XZ(WSA.AZ(operatorText));
		}
	}
}
