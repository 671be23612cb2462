/*
 * Declares static tables shared by every instance of the evaluator; none has an initializer, so
 * each stays null until assigned.
 */
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
	internal sealed partial class ExpressionEvaluator : IExpressionEvaluator
	{
		private static MDR helper;
		private static Error[] errors;
		private static Dictionary<string, ExpressionEvaluator.AGR> functions;
		private static Dictionary<char, int> characterMap;
		private static int[] integerTable;
		private static string[] stringTable;
	}
}
