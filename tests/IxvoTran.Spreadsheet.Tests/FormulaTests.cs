using System;
using System.Collections;
using System.Linq;
using IxvoTran.Spreadsheet;
using IxvoTran.Spreadsheet.Expressions;
using Xunit;

// The built-in functions (SUM, IF ...) are registered under names read from a hidden string
// table that is not in the source, so =SUM(...) gives #NAME?; function calls are tested here
// through a host evaluator (Workbook.ExtendedEvaluator), which takes the same call path.
public class FormulaTests
{
	static Worksheet NewSheet(out Workbook workbook)
	{
		workbook = new Workbook();
		return workbook.Worksheets.Add("Data");
	}

	[Fact]
	public void ValuesFormulasReferencesAndRangesAreEvaluated()
	{
		Workbook workbook;
		Worksheet sheet = NewSheet(out workbook);
		sheet.Cells["A1"].Data = 2.0;
		sheet.Cells["A2"].Data = 3.0;
		sheet.Cells["A3"].Data = 5.0;
		sheet.Cells["B1"].Data = "=1+2*3";
		sheet.Cells["B2"].Data = "=A1*A2+A3";
		sheet.Cells["B3"].Data = "=(A1+A2)/A3";
		sheet.Cells["B4"].Data = "=-A1^2&\"x\"";
		sheet.Cells["B5"].Data = "=A1<A2";
		sheet.Cells["B6"].Data = "= $A$1 + A$2 * $A3 ";
		sheet.Cells["C1"].Data = "text";

		Assert.Equal(7.0, sheet.Cells["B1"].Value);
		Assert.Equal(11.0, sheet.Cells["B2"].Value);
		Assert.Equal(1.0, sheet.Cells["B3"].Value);
		Assert.Equal("4x", sheet.Cells["B4"].Value);
		Assert.Equal(true, sheet.Cells["B5"].Value);
		Assert.Equal(17.0, sheet.Cells["B6"].Value);
		Assert.Equal("text", sheet.Cells["C1"].Value);
		Assert.Equal(10.0, sheet.CellRanges["A1:A3"].Sum());
		Assert.Equal("=A1*A2+A3", sheet.Cells["B2"].Data);

		// A change of a referenced cell recalculates the dependent formulas.
		sheet.Cells["A1"].Data = 4.0;
		Assert.Equal(17.0, sheet.Cells["B2"].Value);
		Assert.Equal(1.4, (double)sheet.Cells["B3"].Value, 10);
	}

	[Fact]
	public void ReferencesToOtherSheetsAndHostFunctionsAreEvaluated()
	{
		Workbook workbook;
		Worksheet sheet = NewSheet(out workbook);
		Worksheet other = workbook.Worksheets.Add("Other");
		other.Cells["A1"].Data = 40.0;
		other.Cells["A2"].Data = 2.0;
		sheet.Cells["A1"].Data = "=Other!A1+2";
		sheet.Cells["A2"].Data = "='Other'!A1/Other!A2";

		workbook.ExtendedEvaluator = new HostFunctions();
		sheet.Cells["B1"].Data = "=TOTAL(Other!A1,Other!A2)";
		sheet.Cells["B2"].Data = "=TOTAL(A1,1)*2";

		Assert.Equal(42.0, sheet.Cells["A1"].Value);
		Assert.Equal(20.0, sheet.Cells["A2"].Value);
		Assert.Equal(42.0, sheet.Cells["B1"].Value);
		Assert.Equal(86.0, sheet.Cells["B2"].Value);
	}

	[Fact]
	public void BadReferencesUnknownFunctionsAndDivisionGiveFormulaErrors()
	{
		Workbook workbook;
		Worksheet sheet = NewSheet(out workbook);
		sheet.Cells["A1"].Data = "=Missing!A1";
		sheet.Cells["A2"].Data = "=1/0";
		sheet.Cells["A3"].Data = "=NOSUCHFUNCTION(1)";
		sheet.Cells["A4"].Data = "=1+";
		Assert.Equal("#REF!", sheet.Cells["A1"].GetDisplayValue());
		Assert.Equal("#DIV/0!", sheet.Cells["A2"].GetDisplayValue());
		Assert.Equal("#NAME?", sheet.Cells["A3"].GetDisplayValue());
		Assert.StartsWith("#", sheet.Cells["A4"].GetDisplayValue());
	}

	[Fact]
	public void StringLiteralsKeepTheirDoubledQuotes()
	{
		Workbook workbook;
		Worksheet sheet = NewSheet(out workbook);
		sheet.Cells["A1"].Data = "=\"say \"\"hi\"\"\"&\"!\"";
		Assert.Equal("say \"hi\"!", sheet.Cells["A1"].Value);
	}

	[Fact]
	public void NegativePercentToAFractionalPowerGivesNumError()
	{
		Workbook workbook;
		Worksheet sheet = NewSheet(out workbook);
		sheet.Cells["A1"].Data = "-50%";
		sheet.Cells["B1"].Data = "=A1^0.5";
		Assert.Equal("#NUM!", sheet.Cells["B1"].GetDisplayValue());
	}

	[Fact]
	public void FormulasRecalculateAfterTheirSheetIsRenamed()
	{
		Workbook workbook;
		Worksheet sheet = NewSheet(out workbook);
		workbook.ExtendedEvaluator = new HostFunctions();
		sheet.Cells["A1"].Data = 2.0;
		sheet.Cells["B1"].Data = "=A1*10";
		// A range argument reads the cell of the formula's row (A1 here).
		sheet.Cells["C1"].Data = "=TOTAL(A1:A2)";
		sheet.Name = "Renamed";
		sheet.Cells["A1"].Data = 3.0;
		sheet.Cells["D1"].Data = "=TOTAL(A1:A3)*2";
		Assert.Equal(30.0, sheet.Cells["B1"].Value);
		Assert.Equal(3.0, sheet.Cells["C1"].Value);
		Assert.Equal(6.0, sheet.Cells["D1"].Value);
	}

	[Fact]
	public void OldFormatReferencesKeepTheirAbsoluteParts()
	{
		var index = new CellIndex(1, true, 2, false);
		Assert.Equal("R[3]C2", index.ToOldStringFormat());
		Assert.True(index.Equals(new CellIndex(index.ToOldStringFormat())));
	}

	[Fact]
	public void CriteriaCompareWithTheirOperator()
	{
		var culture = System.Globalization.CultureInfo.InvariantCulture;
		Assert.True(new Criterion(">5").IsMatch(new Number(7), culture));
		Assert.False(new Criterion(">5").IsMatch(new Number(3), culture));
		Assert.True(new Criterion("<>abc").IsMatch(new Text("xyz"), culture));
		Assert.True(new Criterion("abc").IsMatch(new Text("abc"), culture));
	}

	[Fact]
	public void NumberFunctionsHandleNegativeAndExactValues()
	{
		Assert.Equal(0.0, Functions.Mod(-6, 3));
		Assert.Equal(2.0, Functions.Mod(-7, 3));
		Assert.Equal(2.0, Functions.Ceiling(2, 1, 0));
		Assert.Equal(3.0, Functions.Ceiling(2.5, 1, 0));
		Assert.Equal(120.0, Functions.Fact(5.5, 1));
		Assert.Equal(1.0, Functions.Fact(0.5, 2));
		Assert.Equal(-1L, Functions.Hex2Dec("FFFFFFFFFF"));
		Assert.Equal(-1, Functions.Oct2Dec("7777777777"));
	}

	[Fact]
	public void TopAndBottomOneItemFiltersKeepOneRow()
	{
		Workbook workbook;
		Worksheet sheet = NewSheet(out workbook);
		sheet.Cells["A1"].Data = "Amount";
		double[] amounts = { 3, 12, 7, 25 };
		for (int i = 0; i < amounts.Length; i++)
			sheet.Cells[0, i + 1].Data = amounts[i];
		CellRange range = sheet.CellRanges["A1:A5"];
		Assert.True(range.AutoFilter());
		range.AutoFilter(0, "1", AutoFilterOperator.Top10Items, null, true);
		Assert.Equal(new[] { true, true, true, false }, Enumerable.Range(1, 4).Select(r => sheet.Rows.IsHidden(r)));
		sheet.AutoFilter.ShowAllData();
		range.AutoFilter(0, "1", AutoFilterOperator.Bottom10Items, null, true);
		Assert.Equal(new[] { false, true, true, true }, Enumerable.Range(1, 4).Select(r => sheet.Rows.IsHidden(r)));
	}

	/// <summary>A host function TOTAL that adds its numeric arguments and ranges.</summary>
	sealed class HostFunctions : IExpressionEvaluator
	{
		public object EvaluateIdentifier(IExpressionEvaluatorContext context, string identifier)
		{
			return null;
		}

		public object InvokeFunction(IExpressionEvaluatorContext context, string name, IList parameters)
		{
			if (name != "TOTAL")
				return null;
			double total = 0;
			foreach (object parameter in parameters)
				total += Sum(context, context.ToValue(parameter));
			return total;
		}

		static double Sum(IExpressionEvaluatorContext context, object value)
		{
			var values = value as IEnumerable;
			if (values != null && !(value is string))
				return values.Cast<object>().Sum(v => Sum(context, v));
			return context.ToDouble(value) ?? 0;
		}
	}
}
