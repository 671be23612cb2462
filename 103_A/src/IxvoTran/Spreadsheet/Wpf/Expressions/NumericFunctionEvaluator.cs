/*
 * Holds static lookup state that every instance of this evaluator shares.
 */
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	internal sealed partial class NumericFunctionEvaluator : IExpressionEvaluator
	{
		private static QLD sharedContext;
		private static Error[] errors;
		private static Dictionary<string, NFD> functions;
		/// <summary>
		/// Keyed by a single char, so each priority entry covers a one-character operator.
		/// </summary>
		private static Dictionary<char, int> operatorPriorities;
		private static int[] numbers;
		private static string[] names;
	}
}
