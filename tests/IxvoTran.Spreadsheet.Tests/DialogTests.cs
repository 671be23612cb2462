using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using IxvoTran.Spreadsheet;
using IxvoTran.Spreadsheet.WinForms;
using Xunit;

// The dialogs that read texts from the hidden ResourceStrings table (format, sort, find and
// replace, insert cells ...) cannot be constructed without it; these are the ones that can.
public class DialogTests
{
	static T Field<T>(object owner, string name)
	{
		return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
	}

	[Fact]
	public void UnhideSheetsFormListsHiddenSheetsAndShowsTheSelectedOnes()
	{
		var workbook = new Workbook();
		workbook.Worksheets.Add("Visible");
		Worksheet hidden = workbook.Worksheets.Add("Hidden");
		hidden.Visible = false;

		using (var form = new UnhideSheetsForm(workbook))
		{
			var list = Field<ListBox>(form, "UnhideItems");
			Assert.Single(list.Items);
			Assert.Same(hidden, list.Items[0]);
			form.Show();
			list.SelectedIndex = 0;
			form.Close();
			form.Apply();
		}
		Assert.True(hidden.Visible);
		workbook.Undo();
		Assert.False(hidden.Visible);
	}

	[Fact]
	public void DeleteCellsFormReportsTheChosenOption()
	{
		var workbook = new Workbook();
		workbook.Worksheets.Add("Data");
		using (var form = new DeleteCellsForm(workbook))
		{
			Assert.Equal(CellsFormResult.EntireRow, form.Result);
			Field<RadioButton>(form, "m_moveUpOption").Checked = true;
			Assert.Equal(CellsFormResult.ShiftVertical, form.Result);
		}
	}

	[Fact]
	public void CsvExportFormWritesTheWorksheetWithTheChosenSeparator()
	{
		var workbook = new Workbook();
		Worksheet sheet = workbook.Worksheets.Add("Data");
		sheet.Cells["A1"].Data = "a";
		sheet.Cells["B1"].Data = 1.5;
		sheet.Cells["B2"].Data = "=B1*2";
		string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
		try
		{
			using (var form = new CsvExportForm(workbook, path, '"', ';'))
			{
				Assert.Equal(';', form.Separator);
				form.Show();
				form.DialogResult = DialogResult.OK;
				form.Close();
				form.Export(sheet);
			}
			string[] lines = File.ReadAllLines(path);
			Assert.Equal("a;1.5", lines[0]);
			Assert.Equal(";3", lines[1]);
		}
		finally
		{
			File.Delete(path);
		}
	}

	[Fact]
	public void CsvImportFormOpensAnEmptyFile()
	{
		var workbook = new Workbook();
		string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
		File.WriteAllText(path, "");
		try
		{
			using (var form = new CsvImportForm(workbook, path))
				Assert.Equal(',', form.Separator);
		}
		finally
		{
			File.Delete(path);
		}
	}

	[Fact]
	public void FontPickerFormStartsFromTheStyle()
	{
		var workbook = new Workbook();
		Worksheet sheet = workbook.Worksheets.Add("Data");
		IStyle style = sheet.Cells["A1"].Style;
		style.FontName = "Arial";
		style.FontSize = 14;
		style.FontBold = true;
		using (var form = new FontPickerForm(workbook, style))
		{
			Assert.Equal("Arial", form.FontName);
			Assert.Equal(14.0, form.FontSize);
			Assert.True(form.Bold);
		}
	}

	[Fact]
	public void FontPickerFormReportsAnUnchangedColourAsGiven()
	{
		var workbook = new Workbook();
		IStyle style = workbook.Worksheets.Add("Data").Cells["A1"].Style;
		style.TextColor = Color.FromArgb(0, 0, 0);
		using (var form = new FontPickerForm(workbook, style))
			Assert.Equal(Color.FromArgb(0, 0, 0), form.TextColor);
	}

	[Fact]
	public void NamedRangeCollectionEditorOpensItsForm()
	{
		var editor = new IxvoTran.Spreadsheet.Design.NamedRangeCollectionEditor(typeof(NamedRangeCollection));
		MethodInfo create = typeof(System.ComponentModel.Design.CollectionEditor).GetMethod("CreateCollectionForm", BindingFlags.NonPublic | BindingFlags.Instance);
		using (var form = (Form)create.Invoke(editor, null))
			Assert.NotNull(form);
	}

	[Fact]
	public void LocalizationLeavesAnUnnamedControlUnchanged()
	{
		var localization = new IxvoTran.Spreadsheet.Localization();
		localization.SetSource(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(
			"<Localization><OkButton><Text>Fertig</Text></OkButton></Localization>")));
		using (var button = new Button { Text = "OK" })
		{
			localization.Localize(button);
			Assert.Equal("OK", button.Text);
		}
	}
}
