// Stand-in for the Excel host program (not served): the enumerations the add-in uses, with
// Excel's values.
namespace Microsoft.Office.Interop.Excel
{
	public enum XlListObjectSourceType
	{
		xlSrcExternal = 0,
		xlSrcRange = 1,
		xlSrcXml = 2,
	}

	public enum XlYesNoGuess
	{
		xlGuess = 0,
		xlYes = 1,
		xlNo = 2,
	}

	public enum XlAutoFilterOperator
	{
		xlAnd = 1,
		xlOr = 2,
		xlFilterValues = 7,
	}

	public enum XlXmlImportResult
	{
		xlXmlImportSuccess = 0,
		xlXmlImportElementsTruncated = 1,
		xlXmlImportValidationFailed = 2,
	}
}
