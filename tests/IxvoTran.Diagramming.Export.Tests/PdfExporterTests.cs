using System.Reflection;
using Microsoft.Maui.Graphics;
using Xunit;

namespace IxvoTran.Diagramming.Export.Tests
{
	public class PdfExporterTests
	{
		/// <summary>
		/// The paper of the PDF pages, in points: the chosen size, turned for landscape, and A4 for
		/// the sizes not listed (DiagramSize sizes its page from the diagram instead).
		/// </summary>
		[Fact]
		public void ChoosesThePaperSizeInPoints()
		{
			MethodInfo getPaperSize = typeof(PdfExporter).GetMethod("GetPaperSize", BindingFlags.NonPublic | BindingFlags.Static);
			System.Func<PageSize, PageOrientation, Size> paper = (size, orientation) =>
				(Size)getPaperSize.Invoke(null, new object[] { size, orientation });

			Assert.Equal(new Size(612, 792), paper(PageSize.Letter, PageOrientation.Portrait));
			Assert.Equal(new Size(1190, 842), paper(PageSize.A3, PageOrientation.Landscape));
			Assert.Equal(new Size(595, 842), paper(PageSize.DiagramSize, PageOrientation.Portrait));
		}
	}
}
