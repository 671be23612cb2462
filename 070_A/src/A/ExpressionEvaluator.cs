/*
 * Gives callers an EvaluationContext, which the polyline operator uses to read page scales, and
 * one object-to-object method.
 */
using IxvoTran.Scripting;

namespace A
{
	internal interface ExpressionEvaluator
	{
		// Properties

		EvaluationContext Context
		{
			get;
		}

		// Methods

		object YH(object value);
	}

}
