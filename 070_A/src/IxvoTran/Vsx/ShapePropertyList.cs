/*
 * List of shape values that keeps the evaluator it was created with, for use through
 * IShapePropertyList.
 */
using System.Collections.Generic;

namespace IxvoTran.Vsx
{
	internal class ShapePropertyList<T> : List<T>, IShapePropertyList
	{
		public ShapePropertyList(IFormulaEvaluator evaluator)
		{
			Evaluator = evaluator;
		}
		public IFormulaEvaluator Evaluator { get; private set; }
	}
}
