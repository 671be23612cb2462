/*
 * Untyped list contract that also exposes the list's evaluator.
 */
using System.Collections;
namespace A
{
	internal interface IEvaluatorList : IList, ICollection, IEnumerable
	{
		IEvaluator Evaluator
		{
			get;
		}
	}
}
