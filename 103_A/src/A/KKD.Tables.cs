/*
 * Declares six static fields, one object, two dictionaries and three arrays, that every instance
 * of this expression evaluator shares.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using static A.HKD;
using static A.VRD;

namespace A
{
    internal sealed partial class KKD : IExpressionEvaluator
	{
		private static XRD FQ;
		private static Error[] QQ;
		private static Dictionary<string, SCD> DQ;
		/// <summary>
		/// Keyed by single characters, each mapping to an integer.
		/// </summary>
		private static Dictionary<char, int> TQ;
		private static int[] BQ;
		private static string[] LQ;
	}
}
