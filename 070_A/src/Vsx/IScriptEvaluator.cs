using IxvoTran.Scripting;

namespace Vsx
{
	/// <summary>
	/// Just a simple wrapper around the scripting run-time.
	/// </summary>
	internal interface IScriptEvaluator
	{
		/// <summary>
		/// Evaluates an expression statement.
		/// </summary>
		/// <param name="expression">An object that represents the root node of the expression.</param>
		/// <returns>The result of the evaluation.</returns>
		object Evaluate(object expression);

		/// <summary>
		/// Gets the evaluation context used by the evaluator.
		/// </summary>
		EvaluationContext Context { get; }
	}
}
