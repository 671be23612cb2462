/*
 * Untyped view of a dictionary that also exposes its evaluator and its integer-keyed id map.
 */
using System.Collections;
using System.Collections.Generic;
namespace A
{
	internal interface IEvaluatorDictionary : IDictionary, ICollection, IEnumerable
	{
		IEvaluator Evaluator
		{
			get;
		}
		IDictionary IdMap
		{
			get;
		}
	}
}
