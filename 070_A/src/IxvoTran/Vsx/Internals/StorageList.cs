/*
 * A generic list that keeps the ShapeEvaluator given at construction, exposed read-only through
 * Evaluator.
 */
namespace IxvoTran.Vsx.Internals
{
	using System.Collections;
	using System.Collections.Generic;

	internal class StorageList<T> : List<T>, IStorageList, IList, ICollection, IEnumerable
	{
		public StorageList(ShapeEvaluator evaluator)
		{
			Evaluator = evaluator;
		}

		public ShapeEvaluator Evaluator { get; private set; }
	}
}
