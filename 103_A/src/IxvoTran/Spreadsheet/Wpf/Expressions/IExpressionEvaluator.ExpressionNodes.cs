/*
 * Contract for turning expression strings into ExpressionNode trees, evaluating those trees with
 * or without an ExpressionContext, listing references, and registering or resetting custom
 * functions and callbacks.
 */
namespace IxvoTran.Spreadsheet.Wpf.Expressions
{

	/// <summary>
	/// Interface for an expression evaluator.
	/// </summary>
	public interface IExpressionEvaluator
	{
		object Evaluate(ExpressionNode node);
		ExpressionNode Parse(string expression);
		ExpressionNode Parse(string expression, bool useR1C1);
		object Evaluate(ExpressionNode node, ExpressionContext context);
		/// <summary>
		/// Same inputs as the two-argument overload, but also hands a flag back to the caller
		/// through hasVolatileRef.
		/// </summary>
		object Evaluate(ExpressionNode node, ExpressionContext context, out bool hasVolatileRef);
		string NormalizeExpression(string expression);
		ExpressionRef[] GetRefs(string expression);
		void SetCustomFunction(string name, object function);
		void SetCustomFunctionResource(string name, string resource);
		void SetFunctionCallback(string name, FunctionCallback callback);
		void ResetCustomFunctions();
		ExpressionNode RemoveRefAbsoluteRefModifiers(ExpressionNode node);
	}
}
