/*
 * Declares static fields holding an operator dictionary, character-to-integer map, and arrays that
 * every evaluator instance shares; this partial part has no methods.
 */
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	/// <summary>
	/// Implements a formula evaluator.
	/// </summary>
	sealed partial class CoreEvaluator : IExpressionEvaluator
	{
		static Sequence _fnames;

		static Error[] _errors;

		static Dictionary<string, OperatorInfo> _operators;

		static Dictionary<char, int> _tripTokens;

		static int[] _tripPrecedence;

		static string[] _resultNames;
	}
}
