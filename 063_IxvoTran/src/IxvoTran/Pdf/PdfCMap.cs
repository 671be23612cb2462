/*
 * Reads the CMap bytes from an embedded resource named after the encoding's code page; code page
 * 936, for example, reads "IxvoTran.Pdf.936.cmap". GetContent writes those bytes between the
 * helper's SH and SF formatted header and footer.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;

namespace IxvoTran.Pdf
{
	internal class PdfCMap : PdfObject
	{
		private byte[] _content;
		public PdfCMap( Encoding encoding, PdfDocument document )
			: base( PdfObjectTypeEnum.CMap, document )
		{
			try
			{
				using( Stream _stream = Assembly.GetExecutingAssembly().
					GetManifestResourceStream(
					string.Format( "IxvoTran.Pdf.{0}.cmap", encoding.CodePage ) ) )
				{
					_content = new byte[_stream.Length];
					_stream.Read( _content, 0, ( int )_stream.Length );
				}
			}
			catch( Exception )
			{
				// Any load failure is reported as FileNotFoundException with the code page,
				// including a missing resource whose stream access throws.
				throw new FileNotFoundException( string.Format( "Error loading CMap:{0}.cmap", encoding.CodePage ) );
			}

		}

		public override byte[] GetContent()
		{
			return
				Tools.ComposeBytes(
				string.Format( Document._helper, "{0:SH}", _content ),
				_content,
				string.Format( Document._helper, "{0:SF}", _content ) );
		}
	}
}
