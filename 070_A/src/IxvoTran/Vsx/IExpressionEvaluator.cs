/*
 * Contract for evaluating a stored value within an evaluation context.
 */
using IxvoTran.Scripting;

namespace IxvoTran.Vsx
{
    internal interface IExpressionEvaluator
    {
        EvaluationContext Context
        {
            get;
        }

        object EvaluateValue(object value);
    }
}
