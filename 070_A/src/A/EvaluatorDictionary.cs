/*
 * Extends a name-keyed dictionary with the evaluator it was built for and a second map from
 * integer ids to the same value type. The untyped interface exposes that map as a plain
 * IDictionary.
 */
using System.Collections;
using System.Collections.Generic;
namespace A
{
	internal class EvaluatorDictionary<T> : Dictionary<string, T>, IEvaluatorDictionary, IDictionary, ICollection, IEnumerable
	{
		private IEvaluator evaluator;
		private Dictionary<int, T> idMap;
		public EvaluatorDictionary(IEvaluator evaluator)
		{
			this.Evaluator = evaluator;
			this.IdMap = new Dictionary<int, T>();
		}
		/// <summary>
		/// Collects the values of both maps into a set-like dictionary, so a value stored under
		/// both a name and an id is returned once.
		/// </summary>
		public ICollection<T> GetAllValues()
		{
			Dictionary<T, object> dictionary = new Dictionary<T, object>();
			foreach (T current in base.Values)
			{
				dictionary[current] = null;
			}
			foreach (T current2 in this.IdMap.Values)
			{
				dictionary[current2] = null;
			}
			return dictionary.Keys;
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
		IDictionary IEvaluatorDictionary.IdMap
		{
			get
			{
				return this.IdMap;
			}
		}
		public Dictionary<int, T> IdMap
		{
			get
			{
				return this.idMap;
			}
			private set
			{
				this.idMap = value;
			}
		}
	}
}
