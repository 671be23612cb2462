using System;
using System.Drawing;
using System.Linq;
using IxvoTran.Spreadsheet;
using Xunit;

public class ModelTests
{
	static Worksheet NewTable(out Workbook workbook)
	{
		workbook = new Workbook();
		Worksheet sheet = workbook.Worksheets.Add("Data");
		sheet.Cells["A1"].Data = "Item";
		sheet.Cells["B1"].Data = "Amount";
		string[] items = { "Pen", "Book", "Lamp", "Desk" };
		double[] amounts = { 3, 12, 7, 25 };
		for (int i = 0; i < items.Length; i++)
		{
			sheet.Cells[0, i + 1].Data = items[i];
			sheet.Cells[1, i + 1].Data = amounts[i];
		}
		return sheet;
	}

	static object[] Column(Worksheet sheet, int column, int first, int last)
	{
		return Enumerable.Range(first, last - first + 1).Select(r => sheet.Cells[column, r].Value).ToArray();
	}

	[Fact]
	public void SortOrdersRowsByAKey()
	{
		Workbook workbook;
		Worksheet sheet = NewTable(out workbook);
		var options = new SortOptions { Direction = SortDirection.TopToBottom };
		options.Keys.Add(new SortKey(1) { Order = SortOrder.Descending });
		Assert.True(sheet.CellRanges["A2:B5"].Sort(options));
		Assert.Equal(new object[] { 25.0, 12.0, 7.0, 3.0 }, Column(sheet, 1, 1, 4));
		Assert.Equal(new object[] { "Desk", "Book", "Lamp", "Pen" }, Column(sheet, 0, 1, 4));

		options = new SortOptions();
		options.Keys.Add(new SortKey(0));
		Assert.True(sheet.CellRanges["A2:B5"].Sort(options));
		Assert.Equal(new object[] { "Book", "Desk", "Lamp", "Pen" }, Column(sheet, 0, 1, 4));
	}

	[Fact]
	public void CaseSensitiveSortFollowsTheLocale()
	{
		var workbook = new Workbook();
		Worksheet sheet = workbook.Worksheets.Add("Data");
		sheet.Cells["A1"].Data = "cherry";
		sheet.Cells["A2"].Data = "Banana";
		sheet.Cells["A3"].Data = "apple";
		var options = new SortOptions { CaseSensitive = true, Locale = System.Globalization.CultureInfo.GetCultureInfo("en-US") };
		options.Keys.Add(new SortKey(0));
		Assert.True(sheet.CellRanges["A1:A3"].Sort(options));
		Assert.Equal(new object[] { "apple", "Banana", "cherry" }, Column(sheet, 0, 0, 2));
	}

	[Fact]
	public void AutoFilterHidesRowsThatDoNotMatch()
	{
		Workbook workbook;
		Worksheet sheet = NewTable(out workbook);
		CellRange range = sheet.CellRanges["A1:B5"];
		Assert.True(range.AutoFilter());
		Assert.NotNull(sheet.AutoFilter);
		range.AutoFilter(1, ">5", AutoFilterOperator.And, null, true);
		Assert.True(sheet.Rows.IsHidden(1));   // Pen 3
		Assert.False(sheet.Rows.IsHidden(2));  // Book 12
		Assert.False(sheet.Rows.IsHidden(3));  // Lamp 7
		Assert.False(sheet.Rows.IsHidden(4));  // Desk 25

		sheet.AutoFilter.ShowAllData();
		Assert.False(sheet.Rows.IsHidden(1));
	}

	[Fact]
	public void ConditionalFormatAppliesItsStyleWhenTheConditionHolds()
	{
		Workbook workbook;
		Worksheet sheet = NewTable(out workbook);
		IConditionalFormat format = sheet.CellRanges["B2:B5"].Style.ConditionalFormats.Add(
			ConditionalFormatType.CellValue, ComparisonOperator.GreaterThan, "10", null);
		format.Style.FontBold = true;

		Assert.True(format.Check(workbook, sheet.Cells["B3"], sheet.Cells["B3"].Value));
		Assert.False(format.Check(workbook, sheet.Cells["B2"], sheet.Cells["B2"].Value));
		Assert.True(sheet.Cells["B3"].GetStyle().FontBold);
		Assert.NotEqual(true, sheet.Cells["B2"].GetStyle().FontBold);

		IConditionalFormat expression = sheet.Cells["A2"].Style.ConditionalFormats.Add(
			ConditionalFormatType.Expression, ComparisonOperator.Equal, "=B2<5", null);
		Assert.True(expression.Check(workbook, sheet.Cells["A2"], sheet.Cells["A2"].Value));
	}

	[Fact]
	public void DataValidationAcceptsOnlyAllowedInput()
	{
		Workbook workbook;
		Worksheet sheet = NewTable(out workbook);
		IValidation whole = sheet.CellRanges["B2:B5"].Validation;
		whole.Type = ValidationType.WholeNumber;
		whole.Operator = ComparisonOperator.Between;
		whole.First = "1";
		whole.Second = "100";
		IValidation b2 = sheet.Cells["B2"].GetValidation();
		Assert.Equal(ValidationType.WholeNumber, b2.Type);
		Assert.True(Validator.Validate(b2, workbook, sheet.Cells["B2"], "50"));
		Assert.False(Validator.Validate(b2, workbook, sheet.Cells["B2"], "500"));
		Assert.False(Validator.Validate(b2, workbook, sheet.Cells["B2"], "2.5"));

		IValidation list = sheet.Cells["C2"].Validation;
		list.Type = ValidationType.List;
		list.Operator = ComparisonOperator.OneOf;
		list.First = "=A2:A5";
		IValidation c2 = sheet.Cells["C2"].GetValidation();
		Assert.Equal(ValidationType.List, c2.Type);
		Assert.True(Validator.Validate(c2, workbook, sheet.Cells["C2"], "Lamp"));
		Assert.False(Validator.Validate(c2, workbook, sheet.Cells["C2"], "Chair"));
	}

	[Fact]
	public void ListValidationWithoutSourceGivesEmptyList()
	{
		var workbook = new Workbook();
		Worksheet sheet = workbook.Worksheets.Add("Data");
		sheet.Cells["C2"].Validation.Type = ValidationType.List;
		Assert.Empty(Validator.GetValidationList(sheet.Cells["C2"].GetValidation(), workbook, sheet.Cells["C2"]));
	}

	[Fact]
	public void ListValidationReadsANamedRangeFromItsWorksheet()
	{
		var workbook = new Workbook();
		Worksheet sheet = workbook.Worksheets.Add("Data");
		sheet.Cells["A1"].Data = "Other";
		Worksheet lists = workbook.Worksheets.Add("Lists");
		lists.Cells["A1"].Data = "Red";
		lists.Cells["A2"].Data = "Blue";
		workbook.NamedRanges.Add(new NamedRange("Colours", "Lists!A1:A2"));
		sheet.Cells["C2"].Validation.Type = ValidationType.List;
		sheet.Cells["C2"].Validation.First = "Colours";
		Assert.Equal(new[] { "Red", "Blue" }, Validator.GetValidationList(sheet.Cells["C2"].GetValidation(), workbook, sheet.Cells["C2"]));
	}

	[Fact]
	public void EqualValidationsAreOneEntryInASet()
	{
		var workbook = new Workbook();
		Worksheet sheet = workbook.Worksheets.Add("Data");
		foreach (string name in new[] { "A1", "C3" })
		{
			IValidation validation = sheet.Cells[name].Validation;
			validation.Type = ValidationType.WholeNumber;
			validation.Operator = ComparisonOperator.Between;
			validation.First = "1";
			validation.Second = "9";
		}
		IValidation a1 = sheet.Cells["A1"].GetValidation();
		IValidation c3 = sheet.Cells["C3"].GetValidation();
		Assert.NotSame(a1, c3);
		Assert.Single(new System.Collections.Generic.HashSet<IValidation> { a1, c3 });
	}

	[Fact]
	public void MergedCellsAreReportedAndUnmerged()
	{
		Workbook workbook;
		Worksheet sheet = NewTable(out workbook);
		Assert.True(sheet.CellRanges["D1:E2"].Merge());
		CellRange merged = sheet.GetMergedCell(sheet.Cells["E2"]);
		Assert.NotNull(merged);
		Assert.Equal(3, merged.Left);
		Assert.Equal(1, merged.Bottom);
		Assert.Single(sheet.MergedCells);

		sheet.Unmerge("D1:E2");
		Assert.Null(sheet.GetMergedCell(sheet.Cells["E2"]));
	}

	[Fact]
	public void FindReplaceAndUndo()
	{
		Workbook workbook;
		Worksheet sheet = NewTable(out workbook);
		Cell found = workbook.Find("Lamp", sheet.Cells["A1"], FindWithin.Worksheet, LookIn.Value, SearchOrder.ByRows, SearchDirection.Forward, false, false);
		Assert.NotNull(found);
		Assert.Equal(new[] { 0, 3 }, new[] { found.Column, found.Row });
		Assert.Equal(1, workbook.ReplaceAll("Lamp", "Light", sheet, FindWithin.Worksheet, false, false));
		Assert.Equal("Light", sheet.Cells["A4"].Value);

		using (workbook.StartChangeOperation(sheet))
			sheet.Cells["B2"].Data = 99.0;
		Assert.Equal(99.0, sheet.Cells["B2"].Value);
		workbook.Undo();
		Assert.Equal(3.0, sheet.Cells["B2"].Value);
	}

	[Fact]
	public void CurrencyFormatWithCodeIsDisplayed()
	{
		var workbook = new Workbook();
		Cell cell = workbook.Worksheets.Add("Data").Cells["A1"];
		cell.Data = 12.5;
		cell.Style.Format = "[$USD-409]#,##0.00";
		Assert.Contains("12.50", cell.GetDisplayValue());
	}

	[Fact]
	public void ChangingACellsLocaleReformatsItsText()
	{
		var workbook = new Workbook();
		Cell cell = workbook.Worksheets.Add("Data").Cells["A1"];
		cell.Data = 1234.5;
		cell.Style.Format = "#,##0.00";
		cell.Locale = System.Globalization.CultureInfo.GetCultureInfo("en-US");
		Assert.Equal("1,234.50", cell.GetDisplayValue());
		cell.Locale = System.Globalization.CultureInfo.GetCultureInfo("de-DE");
		Assert.Equal("1.234,50", cell.GetDisplayValue());
	}

	[Fact]
	public void AutoFillContinuesTimesAfterAText()
	{
		var workbook = new Workbook();
		Worksheet sheet = workbook.Worksheets.Add("Data");
		sheet.Cells["A1"].Data = "Start";
		sheet.Cells["A2"].Data = "8:00";
		sheet.Cells["A3"].Data = "9:00";
		sheet.CellRanges["A1:A3"].AutoFill(sheet.CellRanges["A4:A6"], false, false);
		Assert.Equal("Start", sheet.Cells["A4"].Value);
		Assert.Equal("10:00:00", sheet.Cells["A5"].GetDisplayValue());
	}

	[Fact]
	public void NamedRangeNamesMayStartWithALetter()
	{
		var workbook = new Workbook();
		workbook.Worksheets.Add("Data");
		workbook.NamedRanges.Add(new NamedRange("Total", "Data!A1:A3"));
		Assert.Equal("Total", workbook.NamedRanges[0].Name);
	}

	[Fact]
	public void UnionKeepsABandLyingBetweenTheOtherRegionsBands()
	{
		var top = new PlainRegion();
		top.FromRect(new Rectangle(0, 0, 10, 2));
		var bottom = new PlainRegion();
		bottom.FromRect(new Rectangle(0, 4, 10, 2));
		var middle = new PlainRegion();
		middle.FromRect(new Rectangle(0, 2, 10, 2));

		PlainRegion union = PlainRegion.Union(PlainRegion.Union(top, bottom), middle);
		Assert.True(union.Contains(5, 3));
		Assert.Single(union.ScanLines);
	}

	[Fact]
	public void InsertingRowsInOtherColumnsKeepsARegionsTopRows()
	{
		var left = new PlainRegion();
		left.FromRect(new Rectangle(0, 0, 2, 2));
		var right = new PlainRegion();
		right.FromRect(new Rectangle(5, 4, 2, 2));

		PlainRegion moved = PlainRegion.InflateVertically(PlainRegion.Union(left, right), 5, 10, 0, 3);
		Assert.True(moved.Contains(0, 0));
	}

	[Fact]
	public void AValueJustBelowAnIntegerCountsAsAnInteger()
	{
		Assert.True(NumberUtilities.IsInteger(0.29 * 100));
	}

	[Fact]
	public void ATimeTooLongForATimeSpanIsKeptAsText()
	{
		var workbook = new Workbook();
		Worksheet sheet = workbook.Worksheets.Add("Data");
		sheet.Cells["A1"].Data = "20000000:0:0:0";
		Assert.Equal("20000000:0:0:0", sheet.Cells["A1"].Value);
	}

	[Fact]
	public void LinearFillAcrossStepsAlongTheRow()
	{
		var workbook = new Workbook();
		Worksheet sheet = workbook.Worksheets.Add("Data");
		sheet.Cells["A1"].Data = 1.0;
		sheet.CellRanges["A1:D1"].FillData(FillType.Linear, FillDirection.Across, FillDate.Day, 2, null, false);
		Assert.Equal(new object[] { 1.0, 3.0, 5.0, 7.0 }, Enumerable.Range(0, 4).Select(c => sheet.Cells[c, 0].Value).ToArray());
	}

	[Fact]
	public void AutofillContinuesTheSeriesOfTheSourceValues()
	{
		var workbook = new Workbook();
		Worksheet sheet = workbook.Worksheets.Add("Data");
		sheet.Cells["A1"].Data = 1.0;
		sheet.Cells["B1"].Data = 2.0;
		sheet.CellRanges["A1:D1"].FillData(FillType.Autofill, FillDirection.Across, FillDate.Day, 1, null, false);
		Assert.Equal(new object[] { 1.0, 2.0, 3.0, 4.0 }, Enumerable.Range(0, 4).Select(c => sheet.Cells[c, 0].Value).ToArray());
	}

	[Fact]
	public void CurrencyTextIsCheckedAgainstTheCurrencyGrouping()
	{
		var format = (System.Globalization.NumberFormatInfo)System.Globalization.CultureInfo.InvariantCulture.NumberFormat.Clone();
		format.CurrencyGroupSizes = new[] { 3, 2 };
		double value;
		Assert.True(NumberUtilities.TryParseDouble("\u00a412,34,567", System.Globalization.NumberStyles.Currency, format, out value));
		Assert.Equal(1234567.0, value);
	}
}
