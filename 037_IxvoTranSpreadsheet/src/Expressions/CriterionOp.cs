/*
 * Lists the six comparisons a criterion can apply to a value.
 */
namespace IxvoTran.Spreadsheet.Expressions
{
	internal enum CriterionOp
	{
		Equal, NotEqual, LessThan, LessThanOrEqual, GreaterThan, GreaterThanOrEqual
	}
}
