/*
 * Holds a file's raw bytes, either read from disk or given as an array. GetContent emits them
 * through the helper's FLD format as one PDF object.
 */
using System.IO;

namespace IxvoTran.Pdf
{
	internal class PdfEmbeddedFile : PdfObject
	{
		private byte[] _content;

		public PdfEmbeddedFile( string fileName, PdfDocument document )
			: base( PdfObjectTypeEnum.EmbeddedFile, document )
		{
			_content = File.ReadAllBytes( fileName );
		}

		public PdfEmbeddedFile( byte[] fileData, PdfDocument document )
			: base( PdfObjectTypeEnum.EmbeddedFile, document )
		{
			// The array is stored as given, so later changes by the caller appear in the output.
			_content = fileData;
		}

		public override byte[] GetContent()
		{
			return
				Tools.ComposeBytes(
				string.Format( Globals.Helper, "{0:FLD}", _content ) );
		}
	}
}
