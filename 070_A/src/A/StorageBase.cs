/*
 * A dictionary of T0 keyed by string name. It also carries an ExpressionEvaluator and a second
 * map, IdMap, from int to T0; both are set once in the constructor.
 */
using System.Collections.Generic;
using System.Collections;

namespace A
{
	internal class StorageBase<T0> : Dictionary<string, T0>, IParameters, IDictionary, ICollection, IEnumerable
	{
		// Fields

		private ExpressionEvaluator evaluator;

		// Constructor
		public StorageBase(ExpressionEvaluator evaluator)
		{
			Evaluator = evaluator;
			IdMap = new Dictionary<int, T0>();
		}

		// Methods

		public ICollection<T0> GetUniqueValues()
		{
			// Values from both maps become keys of a temporary dictionary, so a value stored under
			// both a name and an id is returned once, by T0's equality. A null value makes the key
			// assignment throw.
			Dictionary<T0, object> dictionary = new Dictionary<T0, object>();

			foreach (T0 value in Values)
			{
				dictionary[value] = null;
			}

			using (Dictionary<int, T0>.ValueCollection.Enumerator enumerator2 = IdMap.Values.GetEnumerator())
			{
				while (enumerator2.MoveNext())
				{
					T0 s2 = enumerator2.Current;
					dictionary[s2] = null;
				}
			}
			return dictionary.Keys;
		}

		public ExpressionEvaluator Evaluator
		{
			get
			{
				return evaluator;
			}
			private set
			{
				evaluator = value;
			}
		}

		IDictionary IParameters.IdMap
		{
			get
			{
				return IdMap;
			}
		}

		public Dictionary<int, T0> IdMap
		{
			get;
			private set;
		}
	}
}
