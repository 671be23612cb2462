/*
 * Declares static tables for the partial evaluator class; all its instances share them, and each
 * stays null until some code assigns it.
 */
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using IxvoTran.Spreadsheet;
namespace A
{
	internal sealed partial class ExpressionEvaluator : IExpressionEvaluator
	{
		private static RDF context;

		private static Error[] errors;

		private static Dictionary<string, TLF> functions;

		private static Dictionary<char, int> charMap;

		private static int[] indices;

		private static string[] names;
	}
}
