/*
 * Holds static fields shared by every evaluator instance, including string-keyed and
 * character-keyed lookup tables; none is initialized here.
 */
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System.Collections.Generic;

namespace A
{
	internal sealed partial class ExpressionEvaluator : IExpressionEvaluator
	{
		private static DLH shared;

		private static Error[] errors;

		private static Dictionary<string, KXE> functions;

		/// <summary>
		/// Keys are single characters, so a multi-character operator cannot have its own entry.
		/// </summary>
		private static Dictionary<char, int> operatorPrecedence;

		private static int[] values;

		private static string[] names;
	}
}
