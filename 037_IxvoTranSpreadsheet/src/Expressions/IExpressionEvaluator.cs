/*
 * Resolves identifiers and invokes named functions, each call receiving an evaluation context and
 * returning its result as object.
 */
using System.Collections;

namespace IxvoTran.Spreadsheet.Expressions
{
    /// <summary>
    /// Interface for evaluating expressions.
    /// </summary>
    public interface IExpressionEvaluator
    {
        object EvaluateIdentifier(IExpressionEvaluatorContext context, string identifier);
        object InvokeFunction(IExpressionEvaluatorContext context, string name, IList parameters);
    }
}
