using System.Collections;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	/// <summary>
	/// Provides methods for evaluating expressions.
	/// </summary>
	public interface IExpressionEvaluator
	{
		/// <summary>
		/// Evaluates an identifier.
		/// </summary>
		/// <param name="context">The evaluation context.</param>
		/// <param name="identifier">An undefined identifier.</param>
		/// <returns>The evaluation result.</returns>
		object EvaluateIdentifier(IExpressionEvaluatorContext context, string identifier);

		/// <summary>
		/// Evaluates a function call.
		/// </summary>
		/// <param name="context">The evaluation context.</param>
		/// <param name="name">An undefined function name.</param>
		/// <param name="parameters">The function parameters.</param>
		/// <returns>The evaluation result.</returns>
		object InvokeFunction(IExpressionEvaluatorContext context, string name, IList parameters);
	}
}
