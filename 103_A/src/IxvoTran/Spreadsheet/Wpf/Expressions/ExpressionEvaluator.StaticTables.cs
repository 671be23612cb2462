/*
 * Static lookup tables shared by every ExpressionEvaluator instance: error symbols, FunctionInfo
 * entries keyed by string, stop characters mapped to integers, and token categories with names.
 */
using IxvoTran.Common.Wpf;
using IxvoTran.Graphs;
using System.Collections.Generic;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows;

using Node = IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionNode;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	internal sealed partial class ExpressionEvaluator : IExpressionEvaluator
	{
		static PXM ExcelFunctions;
		static Error[] ErrorSymbols;
		/// <summary>
		/// Static, so every evaluator instance reads and writes the same dictionary.
		/// </summary>
		static Dictionary<string, FunctionInfo> FunctionSymbols;
		static Dictionary<char, int> StopChars;
		static int[] TokenCategories;
		static string[] TokenNames;
	}
}
