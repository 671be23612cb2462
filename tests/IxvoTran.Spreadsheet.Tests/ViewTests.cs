using System.Drawing;
using System.Windows.Forms;
using IxvoTran.Spreadsheet;
using Xunit;

public class ViewTests
{
	[Fact]
	public void WorkbookViewShowsTheWorkbookAndSwitchesSheets()
	{
		var workbook = new Workbook();
		Worksheet first = workbook.Worksheets.Add("First");
		Worksheet second = workbook.Worksheets.Add("Second");
		first.Cells["A1"].Data = 1.0;
		first.Cells["A2"].Data = "=A1*2";

		using (var form = new Form { ClientSize = new Size(600, 400) })
		using (var view = new WorkbookView { Dock = DockStyle.Fill })
		{
			form.Controls.Add(view);
			view.Workbook = workbook;
			form.Show();
			Application.DoEvents();

			Assert.Same(first, view.ActiveWorksheet);
			Assert.Equal(0, view.ActiveCell.Column);
			Assert.Equal(0, view.ActiveCell.Row);

			view.ActiveWorksheet = second;
			Assert.Same(second, view.ActiveWorksheet);

			// A sheet added to the workbook gets its tab and can be shown.
			Worksheet third = workbook.Worksheets.Add("Third");
			view.ActiveWorksheet = third;
			Assert.Same(third, view.ActiveWorksheet);
			form.Close();
		}
	}
}
