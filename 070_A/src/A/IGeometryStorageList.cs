/*
 * A non-generic list that also exposes an ExpressionEvaluator, as FormulasBase provides.
 */
using System.Collections;

namespace A
{
	internal interface IGeometryStorageList : IList, ICollection, IEnumerable
	{
		ExpressionEvaluator Evaluator
		{
			get;
		}
	}
}
