/*
 * A dictionary of objects whose indexer does not throw: reading a missing key gives null, and
 * writing adds or replaces an entry.
 */
using System.Collections.Generic;

namespace IxvoTran.Diagramming
{
	internal class Hashtable : Dictionary<object, object>
	{
		public Hashtable() : base () { }

		public Hashtable (int capacity) : base (capacity) { }

		public Hashtable (IEqualityComparer<object> comparer) : base (comparer) { }
		public Hashtable (IDictionary<object, object> source) : base (source) { }

		public Hashtable (int capacity, IEqualityComparer<object> comparer) : base (capacity, comparer) { }

		public Hashtable (IDictionary<object, object> source, IEqualityComparer<object> comparer) : base (source, comparer) { }
		
		public new object this[object key]
		{
			// This hides the base indexer only when it is called through a Hashtable reference;
			// through Dictionary or IDictionary, a missing key still throws KeyNotFoundException.
			get { return ContainsKey(key) ? base[key] : null; }
			set { base[key] = value; }
		}
	}
}
