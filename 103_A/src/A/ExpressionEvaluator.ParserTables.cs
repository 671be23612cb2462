/*
 * Holds static state shared by every ExpressionEvaluator instance: one PGF, an Error array,
 * string- and char-keyed dictionaries, and int and string arrays.
 */
namespace A
{
	using System.Collections.Generic;

	sealed partial class ExpressionEvaluator : IxvoTran.Spreadsheet.Wpf.Expressions.IExpressionEvaluator
	{
		static PGF parser;
		static IxvoTran.Spreadsheet.Wpf.Expressions.Error[] errors;
		static Dictionary<string, UXF> functions;
		static Dictionary<char, int> operatorPrecedence;
		static int[] tableValues;
		static string[] tableNames;
	}
}
