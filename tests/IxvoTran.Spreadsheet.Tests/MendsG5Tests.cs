using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Text;
using IxvoTran.Spreadsheet;
using Xunit;

public class MendsG5Tests : IDisposable
{
	readonly string folder = Path.Combine(Path.GetTempPath(), "ixvotran-spreadsheet-" + Guid.NewGuid().ToString("N"));

	public MendsG5Tests()
	{
		Directory.CreateDirectory(folder);
	}

	public void Dispose()
	{
		try { Directory.Delete(folder, true); } catch (IOException) { }
	}

	[Fact]
	public void BinaryLoadReadsATextureBrushBackground()
	{
		var workbook = new Workbook();
		Worksheet sheet = workbook.Worksheets.Add("Data");
		sheet.Cells["A1"].Data = "x";
		sheet.Cells["A1"].Style.Background = new IxvoTran.Drawing.TextureBrush(new Bitmap(2, 2));
		var stream = new MemoryStream();
		workbook.SaveToStream(stream);

		var loaded = new Workbook();
		loaded.LoadFromStream(new MemoryStream(stream.ToArray()));
		Assert.Equal("x", loaded.Worksheets["Data"].Cells["A1"].Value);
		Assert.IsType<IxvoTran.Drawing.TextureBrush>(loaded.Worksheets["Data"].Cells["A1"].Style.Background);
	}
}
