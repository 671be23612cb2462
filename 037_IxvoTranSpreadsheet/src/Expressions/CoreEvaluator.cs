using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Expressions
{
	/// <summary>
	///  Contains the core logic of expression evaluation.
	/// </summary>
	internal sealed partial class CoreEvaluator : IExpressionEvaluator
	{
		/// <summary>
		///  The sequence of compiled instructions.
		/// </summary>
		static Sequence sequence;

		/// <summary>
		///  List of errors used when a referenced worksheet cannot be found.
		/// </summary>
		static Error[] missingSheetErrors;

		/// <summary>
		///  Maps binary operator char to an operator code.
		/// </summary>
		static Dictionary<char, int> binaryOperators;

		/// <summary>
		///  Maps unary operator char to an operator code.
		/// </summary>
		static int[] unaryOperators;

		/// <summary>
		///  A cache of all messages that can result from expression evaluation.
		/// </summary>
		static string[] messages;
	}
}
