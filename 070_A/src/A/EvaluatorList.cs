/*
 * A typed list that keeps the evaluator it was built with, read-only, so untyped callers can reach
 * it through IEvaluatorList.
 */
using System.Collections;
using System.Collections.Generic;
namespace A
{
	internal class EvaluatorList<T> : List<T>, IEvaluatorList, IList, ICollection, IEnumerable
	{
		private IEvaluator evaluator;
		public EvaluatorList(IEvaluator evaluator)
		{
			this.Evaluator = evaluator;
		}
		public IEvaluator Evaluator
		{
			get
			{
				return this.evaluator;
			}
			private set
			{
				this.evaluator = value;
			}
		}
	}
}
