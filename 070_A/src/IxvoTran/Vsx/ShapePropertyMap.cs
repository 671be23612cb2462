/*
 * Dictionary of shape values keyed by name, plus a second map keyed by integer id for row-id
 * lookups and the evaluator it was created with. AllValues merges both maps, dropping entries that
 * compare equal.
 */
using System.Collections;
using System.Collections.Generic;

namespace IxvoTran.Vsx
{
	internal class ShapePropertyMap<T> : Dictionary<string, T>, IShapePropertyMap
	{
		public ShapePropertyMap(IFormulaEvaluator evaluator)
		{
			Evaluator = evaluator;
			IdMap = new Dictionary<int, T>();
		}

		IDictionary IShapePropertyMap.IdMap
		{
			get { return IdMap;}
		}

		public Dictionary<int, T> IdMap { get; private set; }

		public IFormulaEvaluator Evaluator { get; private set; }

		public ICollection<T> AllValues()
		{
			Dictionary<T, object> all = new Dictionary<T, object>();
			foreach (var value in Values)
				all[value] = null;

			foreach(var value in IdMap.Values)
				all[value] = null;

			return all.Keys;
		}
	}
}
