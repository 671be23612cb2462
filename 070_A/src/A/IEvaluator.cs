/*
 * Something that evaluates a value and exposes the evaluation context it uses.
 */
using IxvoTran.Scripting;
namespace A
{
	internal interface IEvaluator
	{
		EvaluationContext Context
		{
			get;
		}
		object Evaluate(object value);
	}
}
