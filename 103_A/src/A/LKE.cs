/*
 * Holds only static state for a partial expression evaluator: lookup dictionaries keyed by string
 * and char, arrays, and delegates that map Base, YYM and Numeric values to bool, double or int.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
	internal sealed partial class LKE : IExpressionEvaluator
	{
		static EYM EE;

		static Error[] ME;

		static Dictionary<string, TKE> TE;

		static Dictionary<char, int> HE;

		static int[] AE;

		static string[] XE;

		static Func<Base, bool> VE;

		static Func<Base, double> QE;

		static Func<Base, double> FE;

		static Func<YYM, int> CE;

		static Func<YYM, int> UE;

		static Func<YYM, int> IE;

		static Func<YYM, int> NE;

		static Func<Numeric, double> ZE;

		static Func<Base, bool> PE;
	}
}
