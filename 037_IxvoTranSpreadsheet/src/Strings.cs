namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Messages of the row collection, the views and the formula evaluator (looked up by name).
	/// </summary>
	internal static class Strings
	{
		internal const string ErrWrongCount = "The number of rows must be positive.";
		internal const string ErrWrongRow = "The row is out of range.";
		internal const string ErrWrongRowTo = "The row to move to is out of range.";
		internal const string ErrWrongRowOrder = "The first row must not follow the last row.";
		internal const string ErrMaxRow = "The worksheet cannot hold more rows.";
		internal const string ErrRowCollectionChanged = "The row collection has changed; the enumeration cannot go on.";
		internal const string ErrEnumNotStarted = "The enumeration has not started.";
		internal const string ErrEnumEnded = "The enumeration has ended.";
		internal const string CellDoesNotBelongToTheWorksheet = "The cell does not belong to the worksheet of the view.";
		internal const string InvalidRange = "Invalid range in function '{0}'.";
		internal const string InvalidNumericParameter = "Invalid numeric parameter in function '{0}'.";
		internal const string ExpectedTypeReference = "A reference is expected in function '{0}'.";
		internal const string ExpectedReference = "A reference is expected.";
		internal const string ExpectedValueOfType = "A value of another type is expected in function '{0}'.";
		internal const string ExpectedNumberParam2 = "Function '{0}' expects two numeric parameters.";
		internal const string ExpectedNumberParam2Args = "Function '{0}' expects two arguments of the same size.";
		internal const string SuitableValues = "There are no suitable values.";
		internal const string SuitableValuesYalues = "There are no suitable x and y values.";
		internal const string SuitableValues7108 = "There are not enough suitable values.";
		internal const string NumberTooBig = "The number is too big.";
		internal const string StatisticsFunctionMinTwoArguments = "Function '{0}' needs at least two values.";
		internal const string AverageCalculation = "The average of no values cannot be calculated.";
	}
}
