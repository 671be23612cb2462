/*
 * A generic list that also holds the ExpressionEvaluator passed to its constructor. Through
 * IGeometryStorageList, non-generic code can reach both the items and that evaluator.
 */
using System.Collections.Generic;
using System.Collections;

namespace A
{
	internal class FormulasBase<T0> : List<T0>, IGeometryStorageList, IList, ICollection, IEnumerable
	{
		// Fields

		private ExpressionEvaluator evaluator;

		// Constructor
		public FormulasBase(ExpressionEvaluator evaluator)
		{
			Evaluator = evaluator;
		}

		public ExpressionEvaluator Evaluator
		{
			get
			{
				return evaluator;
			}
			// The setter is private, so the evaluator cannot change after the constructor sets it.
			private set
			{
				evaluator = value;
			}
		}
	}

}
