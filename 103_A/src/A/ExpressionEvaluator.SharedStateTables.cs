/*
 * Declares static tables for the evaluator, shared by every instance; each field starts as null
 * until assigned.
 */
using A;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System.Collections.Generic;
using System.IO.Compression;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
namespace A
{
	internal sealed partial class ExpressionEvaluator : IExpressionEvaluator
	{
		private static LNQ sharedState;

		private static Error[] errors;

		private static Dictionary<string, FYQ> functions;

		/// <summary>
		/// Holds at most one integer code per character.
		/// </summary>
		private static Dictionary<char, int> charCodes;

		private static int[] numbers;

		private static string[] names;
	}
}
