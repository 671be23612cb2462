/*
 * A non-generic dictionary that also exposes an ExpressionEvaluator and a second map, IdMap, which
 * StorageBase keys by int.
 */
using System.Collections;

namespace A
{
	internal interface IParameters : ICollection, IEnumerable, IDictionary
	{
		ExpressionEvaluator Evaluator
		{
			get;
		}

		IDictionary IdMap
		{
			get;
		}
	}
}
